/*
 * Squares the progress, so EaseIn at 0.5 gives 0.25.
 */
namespace WelneLio.Timeline
{
    public class QuadraticEase : EasingFunctionBase
    {
        protected override double EaseInCore(double t) => t * t;
    }
}
