/*
 * Two currencies numbered from 1; default zero matches no member.
 */
namespace BrateVo.DotRike
{
    public enum PriceType
    {
        Gold = 1,
        Medal = 2,
    }
}
