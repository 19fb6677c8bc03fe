using System.Linq;
using WelneLio;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.Drama
{
    /// <summary>
    /// An actor's face: its state name is its number with two digits ("00"), the name of its
    /// animator trigger and of its sprite.
    /// </summary>
    public static class DramaActorExtensions
    {
        public enum FaceType
        {
            /// <summary>
            /// The plain face, also shown when the actor blinks.
            /// </summary>
            None,
        }

        public static string ToElementStateName(this FaceType faceType)
        {
            return ((int)faceType).ToZeroPadding(2);
        }

        /// <summary>
        /// Shows on the target's image the sprite named after the state; with no such sprite the
        /// face stays as it is.
        /// </summary>
        public static void SetFaceState(this string state, Sprite[] sprites, GameObject target)
        {
            var sprite = sprites.FirstOrDefault(x => x != null && x.name == state);
            var image = target.GetComponent<Image>();
            if (sprite != null && image != null)
            {
                image.sprite = sprite;
            }
        }
    }
}
