/*
 * Takes its Order from the nearest ancestor that implements IOrderableObject, or 0 when none is
 * found, and then reparents as MoveLayerChildBehaviour does.
 */
using UnityEngine;

namespace WelneLio.UI.Controls
{
    public class RelayOrderableObjectBehaviour : MoveLayerChildBehaviour, IOrderableObject
    {
        [SerializeField] private bool _initOnEnable = false;
        
        private IOrderableObject _source;

        float IOrderableObject.Order => _source?.Order ?? 0;

        protected override void StartInternal()
        {
            // The ancestor search runs before base.StartInternal reparents the object, so the
            // Order still comes from the object's original place in the hierarchy.
            var trans = transform;
            var parent = trans.parent;
            while (parent != null)
            {
                var comp = parent.GetComponent<IOrderableObject>();
                if (comp != null)
                {
                    _source = comp;
                    break;
                }

                parent = parent.parent;
            }

            base.StartInternal();
        }

        void OnEnable()
        {
            if (_initOnEnable)
            {
                StartInternal();
            }
        }
    }
}
