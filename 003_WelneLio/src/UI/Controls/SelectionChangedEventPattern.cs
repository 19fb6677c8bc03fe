using System.Collections;

namespace WelneLio.UI.Controls
{
    /// <summary>
    /// The items that a selector's selection gained and lost.
    /// </summary>
    public struct SelectionChangedEventPattern
    {
        public object Sender { get; }
        public IList NewItems { get; }
        public IList OldItems { get; }

        public SelectionChangedEventPattern(object sender, IList newItems, IList oldItems)
        {
            this.Sender = sender;
            this.NewItems = newItems;
            this.OldItems = oldItems;
        }
    }
}
