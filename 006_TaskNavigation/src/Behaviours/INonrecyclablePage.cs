namespace TaskNavigation.Behaviours
{
    /// <summary>
    /// A page that is never reused for the next navigation to its own type: a new one is made.
    /// </summary>
    public interface INonrecyclablePage
    {
    }
}
