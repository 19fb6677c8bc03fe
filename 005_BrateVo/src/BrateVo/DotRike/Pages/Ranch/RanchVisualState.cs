/*
 * Integer state ids for the ranch navigator: Close ends it, and Ranch shows the page.
 */
namespace BrateVo.DotRike.Pages.Ranch
{
    class RanchVisualState
    {
        public const int Close = 0;
        public const int Ranch = 1;
    }
}
