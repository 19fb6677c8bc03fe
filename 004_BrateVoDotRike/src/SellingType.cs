/*
 * An entry sells any number of times or once; default is Anytime.
 */
namespace BrateVo.DotRike
{
    public enum SellingType
    {
        Anytime = 0,
        JustOnce = 1,
    }
}
