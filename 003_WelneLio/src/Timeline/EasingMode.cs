/*
 * Selects how EasingFunctionBase.Ease shapes progress from its EaseIn curve.
 */
namespace WelneLio.Timeline
{
    public enum EasingMode
    {
        EaseIn,
        EaseOut,
        EaseInOut,
    }
}
