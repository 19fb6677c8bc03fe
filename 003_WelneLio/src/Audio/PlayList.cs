/*
 * Keeps a fixed category and path; equality stays by reference, so a new PlayList with the same
 * path counts to AudioPlayer as other music.
 */
namespace WelneLio.Audio
{
    public class PlayList : IPlayList
    {
        public PlayList(AudioCategories category, string path)
        {
            Category = category;
            Path = path;
        }

        public AudioCategories Category { get; }
        public string Path { get; }

        public override string ToString() => Path;
    }
}
