/*
 * Blends floats linearly; progress 0.25 from 0 to 8 gives 2.
 */
namespace WelneLio.Timeline
{
    public class FloatAnimation : AnimationBase<float>
    {
        protected override float Interpolate(float from, float to, float progress) => from + (to - from) * progress;
    }
}
