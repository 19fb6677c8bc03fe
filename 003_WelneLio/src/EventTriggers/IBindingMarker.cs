namespace WelneLio.EventTriggers
{
    /// <summary>
    /// Marks a component that takes part in data binding.
    /// </summary>
    public interface IBindingMarker
    {
    }
}
