/*
 * On Awake, publishes Layer under Key in the inherited data bag, ahead of the children's Start
 * lookups.
 */
using UnityEngine;

namespace WelneLio.UI.Controls
{
    public class MoveLayerParentBehaviour : SimpleMoveLayerParentBehaviour, IComposite
    {
        [SerializeField]
        public RectTransform Layer;

        void Awake()
        {
            this.SetDataBagValue(Key, Layer);
        }
    }
}
