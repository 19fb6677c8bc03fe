namespace WelneLio.Audio
{
    /// <summary>
    /// A sound to play: the clip at Path, on the channel of its category.
    /// </summary>
    public interface IPlayList
    {
        AudioCategories Category { get; }
        string Path { get; }
    }
}
