/*
 * Holds the fixed placeholder string used for an invalidated time-attack time.
 */
namespace BrateVo.DotRike
{
    public static class TextConstants
    {
        public const string TimeAttackInvalidationTime = "--:--";
    }
}
