namespace WelneLio.UI.Controls
{
    /// <summary>
    /// The view that raised the event.
    /// </summary>
    public struct ViewEventPattern
    {
        public object Sender { get; }

        public ViewEventPattern(object sender)
        {
            this.Sender = sender;
        }

        /// <summary>
        /// A view reports itself as the sender.
        /// </summary>
        public static implicit operator ViewEventPattern(CommonView sender) => new ViewEventPattern(sender);
    }
}
