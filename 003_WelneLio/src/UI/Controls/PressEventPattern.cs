namespace WelneLio.UI.Controls
{
    /// <summary>
    /// A view was pressed (IsPressed) or released.
    /// </summary>
    public struct PressEventPattern
    {
        public object Sender { get; }
        public bool IsPressed { get; }

        public PressEventPattern(object sender, bool isPressed)
        {
            this.Sender = sender;
            this.IsPressed = isPressed;
        }
    }
}
