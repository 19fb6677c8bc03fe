namespace WelneLio.UI.Controls
{
    /// <summary>
    /// An item's view was clicked or held.
    /// </summary>
    public struct ItemEventPattern
    {
        public object Sender { get; }
        public object Item { get; }

        public ItemEventPattern(object sender, object item)
        {
            this.Sender = sender;
            this.Item = item;
        }
    }
}
