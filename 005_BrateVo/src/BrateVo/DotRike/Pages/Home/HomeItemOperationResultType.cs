/*
 * Names the results of a home item operation; Close, value 0, is the default.
 */
namespace BrateVo.DotRike.Pages.Home
{
    public enum HomeItemOperationResultType
    {
        Close,
        Equip,
        Sell,
        Move,

    }
}
