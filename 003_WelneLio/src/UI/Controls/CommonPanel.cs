namespace WelneLio.UI.Controls
{
    /// <summary>
    /// A view whose content is built from its data context: SetData runs each time the data context
    /// changes.
    /// </summary>
    public class CommonPanel : FrameworkElement
    {
        protected override void OnDataContextChanged()
        {
            base.OnDataContextChanged();
            SetData(DataContext);
        }

        protected virtual void SetData(object data)
        {
        }
    }
}
