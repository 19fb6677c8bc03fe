/*
 * Shortens a UI Text that does not fit its area and ends it with two dots. Each LateUpdate
 * compares the text with the last one handled; on a change it asks IsOverflow, uses the layout
 * text generator to count the visible characters, and AppendEllipsis cuts the text there and then
 * drops one more character at a time while it still overflows.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace WelneLio.Support.Unity
{
    [ExecuteInEditMode, RequireComponent(typeof(Text))]
    public class TextTrimmer : MonoBehaviour
    {
        [Tooltip("TextのRectTransformが可変の場合、ここで明示的にサイズを指定する。")]
        [SerializeField]
        Vector2 _rectSize = Vector2.zero;

        string _cachedText;
        RectTransform _transform;

        private Text UIText { get; set; }

        private void Start()
        {
            UIText = this.GetComponent<Text>();
            // LateUpdate and IsOverflow read the fields set here, so both rely on Start having
            // run.
            this._transform = this.GetComponent<RectTransform>();
        }

        private void LateUpdate()
        {
            if (_cachedText == UIText.text)
                return;

            var generator = UIText.cachedTextGeneratorForLayout; // template.cachedTextGeneratorなのだが、lastValue扱いで更新されてない時があるのでこっち使う。
            if (IsOverflow)
            {
                // 更新が必要
                generator.Populate(UIText.text.Replace(' ', '.'), UIText.GetGenerationSettings(UIText.rectTransform.rect.size));
                AppendEllipsis(generator.characterCountVisible);
            }

            // The cache takes the trimmed text, so the next frame sees no change and does not trim
            // again.
            _cachedText = UIText.text;
        }

        void AppendEllipsis(int count)
        {
            var sb = new StringBuilder();
            if (UIText.text.Length > 0)
            {
                // Keeps count minus one characters: with 12 visible, the first 11 remain before
                // the dots; a count of zero keeps none.
                sb.Append(UIText.text.Remove(System.Math.Max(0, count - 1)));
            }

            sb.Append("..");
            UIText.text = sb.ToString();

            // Drops the character just before the two dots until it fits or only the dots remain; a
            // three-character text of "a.." makes the index zero.
            while (IsOverflow && sb.Length > 2)
            {
                sb.Remove(UIText.text.Length - 3, 1);
                UIText.text = sb.ToString();
            }
        }

        /// <summary>
        /// 現在のサイズで表示しきれないか。
        /// </summary>
        private bool IsOverflow
        {
            get
            {
                float width = _rectSize.x == 0 ? Mathf.Max(0, _transform.rect.size.x) : _rectSize.x;
                float height = _rectSize.y == 0 ? Mathf.Max(0, _transform.rect.size.y) : _rectSize.y;
                // Overflow needs both preferred width and height to exceed the area; a non-zero
                // _rectSize component replaces the matching rect dimension.
                return UIText.preferredWidth > width && UIText.preferredHeight > height;
            }
        }
    }
}
