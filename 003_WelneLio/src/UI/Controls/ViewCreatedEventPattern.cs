using UnityEngine;

namespace WelneLio.UI.Controls
{
    /// <summary>
    /// An items control created a view for an item.
    /// </summary>
    public struct ViewCreatedEventPattern
    {
        public object Sender { get; }
        public GameObject View { get; }

        public ViewCreatedEventPattern(object sender, GameObject view)
        {
            this.Sender = sender;
            this.View = view;
        }
    }
}
