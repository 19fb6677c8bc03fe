using BrateVo.DotRike;

namespace BrateVo.Drama
{
    public static class DramaLibrettoExtensions
    {
        /// <summary>
        /// The drama that plays one libretto under a title, laid out for a view of the given size
        /// in whole pixels.
        /// </summary>
        public static DotRike.Drama ToGeneralDrama(this DramaLibretto libretto, string title, int width, int height, GameSettingMasterDrama setting)
        {
            return new DotRike.Drama(0, title, libretto == null ? new DramaLibretto[0] : new[] { libretto });
        }
    }
}
