/*
 * Owns a data bag that child composites reach through Parents. Key defaults to the same value as a
 * child's ParentKey.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WelneLio.UI.Controls
{
    public class SimpleMoveLayerParentBehaviour : MonoBehaviour, IComposite
    {
        [SerializeField]
        public string Key = DefaultKeys.MoveLayerParentChild;


        Dictionary<string, object> IComposite.DataBag { get; } = new Dictionary<string, object>();

        IEnumerable<IComposite> IComposite.Parents => transform.GetVisualParent();
    }
}
