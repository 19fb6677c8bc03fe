/*
 * Names the two home result kinds, Normal (value 0, the default) and Special.
 */
namespace BrateVo.DotRike.Pages.Home
{
    public enum ResultType
    {
        Normal,
        Special,
    }
}
