using WelneLio.Audio;

namespace BrateVo.DotRike.ResourceModel
{
    /// <summary>
    /// The background music, one id per clip under Sounds/Musics/.
    /// </summary>
    public static class Musics
    {
        public static readonly IPlayList BgmHome = Create("BgmHome");
        public static readonly IPlayList BgmTitle = Create("BgmTitle");

        static IPlayList Create(string name)
        {
            return new PlayList(AudioCategories.Bgm, "Musics/" + name);
        }
    }
}
