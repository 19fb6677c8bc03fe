/*
 * Blends vectors per component; progress 0.5 from zero to (2,4,6) gives (1,2,3).
 */
using UnityEngine;

namespace WelneLio.Timeline.Unity
{
    public class Vector3Animation : AnimationBase<Vector3>
    {
        protected override Vector3 Interpolate(Vector3 from, Vector3 to, float progress) => from + (to - from) * progress;
    }
}
