using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.UI
{
    /// <summary>
    /// Fades every graphic of the object and its children together.
    /// </summary>
    public class ImageGroup : MonoBehaviour
    {
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            foreach (var graphic in GetComponentsInChildren<Graphic>())
            {
                graphic.CrossFadeAlpha(alpha, duration, ignoreTimeScale);
            }
        }
    }
}
