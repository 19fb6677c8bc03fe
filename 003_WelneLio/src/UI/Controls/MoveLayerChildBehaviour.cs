/*
 * On Start, moves this object under a RectTransform looked up through the composite data bag under
 * ParentKey, and keeps its world position.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WelneLio.UI.Controls
{
    public class MoveLayerChildBehaviour : MonoBehaviour, IComposite
    {
        [SerializeField]
        public string ParentKey = DefaultKeys.MoveLayerParentChild;


        /// <summary>
        /// It has no initializer, so this component's own bag is null.
        /// </summary>
        Dictionary<string, object> IComposite.DataBag { get; }

        IEnumerable<IComposite> IComposite.Parents => transform.GetVisualParent();

        void Start()
        {
            StartInternal();
        }

        protected virtual void StartInternal()
        {
            var p = this.GetDataBagValue<RectTransform>(ParentKey);
            if(p != null) transform.SetParent(p, true);
        }
    }
}
