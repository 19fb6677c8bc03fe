/*
 * Lays a tutorial highlight over a target UI element, with an optional guide balloon of text.
 * StartNavigation copies the target's anchors and size onto this view, turns on the square or
 * circle highlight, and shows or hides the balloon depending on the message. SetGuideBalloonLayout
 * separately mirrors the balloon's art and anchor between two corners.
 */
using UnityEngine;
using UnityEngine.UI;

using WelneLio.UI.Controls;

namespace BrateVo.DotRike.Common.Tutorial
{
    /// <summary>
    /// チュートリアルナビゲーションを表示するViewです。
    /// </summary>
    public class TutorialNavigationView : CommonView
    {
        [SerializeField]
        private Image[] _highlightImages;

        [SerializeField]
        private CanvasGroup _guideCanvasGroup = null;

        [SerializeField]
        private Image[] _guideImages;

        [SerializeField]
        private Text _guideText = null;

        public enum NavigationType
        {
            Square, Circle
        }

        private Image SqureImage
        {
            // Indexes the array by the enum's numeric value, so _highlightImages must hold at
            // least two entries, in Square then Circle order.
            get { return _highlightImages[(int)NavigationType.Square]; }
        }
        private Image CircleImage
        {
            get { return _highlightImages[(int)NavigationType.Circle]; }
        }

        /// <summary>
        /// チュートリアルのナビゲーションを開始します。
        /// </summary>
        /// <param name="target">言及する対象のオブジェクトです。</param>
        /// <param name="type">言及する際に使用するハイライトオブジェクトのタイプです。</param>
        public void StartNavigation(GameObject target, NavigationType type, string message = null)
        {
            var rt = target.GetComponent<RectTransform>();
            var thisRt = GetComponent<RectTransform>();

            // The pivot goes to the top-left corner. Anchors and sizeDelta are copied from the
            // target, and the anchored position is reset to zero.
            thisRt.pivot = new Vector2(0, 1);
            thisRt.anchorMax = rt.anchorMax;
            thisRt.anchorMin = rt.anchorMin;
            thisRt.anchoredPosition = Vector2.zero;
            thisRt.sizeDelta = rt.sizeDelta;

            switch (type)
            {
                case NavigationType.Square:
                    SqureImage.gameObject.SetActive(true);
                    break;
                case NavigationType.Circle:
                    CircleImage.gameObject.SetActive(true);
                    break;
            }

            // A null or empty message hides the balloon with alpha 0 and leaves the previous text
            // in place.
            if (string.IsNullOrEmpty(message))
            {
                _guideCanvasGroup.alpha = 0;
            }
            else
            {
                _guideText.text = message;
                _guideCanvasGroup.alpha = 1;
            }
        }

        public void SetGuideBalloonLayout(bool isLeftHanded)
        {
            // Exactly one of the first two balloon images is active: index 0 for the normal layout
            // and index 1 for left-handed.
            _guideImages[0].gameObject.SetActive(!isLeftHanded);
            _guideImages[1].gameObject.SetActive(isLeftHanded);

            var rt = _guideCanvasGroup.GetComponent<RectTransform>();
            // Vector2.right is (1,0). A left-handed layout therefore pins the balloon to the
            // bottom-right corner with x offset +2, and the normal layout pins it to the
            // bottom-left corner with x offset -2, both at y -66.
            rt.pivot = isLeftHanded ? Vector2.right : Vector2.zero;
            rt.anchorMin = isLeftHanded ? Vector2.right : Vector2.zero;
            rt.anchorMax = isLeftHanded ? Vector2.right : Vector2.zero;
            rt.anchoredPosition = new Vector2(isLeftHanded ? 2 : -2, -66);
        }
    }
}
