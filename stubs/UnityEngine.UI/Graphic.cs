// Stand-in for Unity UI (UnityEngine.UI.Graphic, MaskableGraphic, Text, Image, RawImage): components that keep their values; nothing is drawn.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;
        [SerializeField] private Material m_Material;
        internal Color m_CrossFadeColor = Color.white;
        internal float m_CrossFadeAlpha = 1f;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
        public virtual Material material { get { return m_Material; } set { m_Material = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }

        /// <summary>Tweens finish at once: the renderer colour is set straight away.</summary>
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            m_CrossFadeColor = useAlpha ? targetColor : new Color(targetColor.r, targetColor.g, targetColor.b, m_CrossFadeColor.a);
        }

        /// <summary>Tweens finish at once: the renderer alpha is set straight away.</summary>
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            m_CrossFadeAlpha = alpha;
        }

        /// <summary>
        /// SetAllDirty marks nothing here, not even layout, and SetVerticesDirty does nothing
        /// either; Unity's SetAllDirty marks layout, vertices and material for rebuild.
        /// </summary>
        public virtual void SetAllDirty() { }
        public virtual void SetLayoutDirty() { LayoutPass.MarkParentDirty(transform); }
        public virtual void SetVerticesDirty() { }
    }

    public abstract class MaskableGraphic : Graphic
    {
        [SerializeField] private bool m_Maskable = true;

        public bool maskable { get { return m_Maskable; } set { m_Maskable = value; } }
    }

    public class Text : MaskableGraphic, ILayoutElement
    {
        [SerializeField] private string m_Text = "";
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private float m_LineSpacing = 1f;
        [SerializeField] private TextAnchor m_Alignment = TextAnchor.UpperLeft;
        [SerializeField] private Font m_Font;
        [SerializeField] private bool m_RichText = true;
        [SerializeField] private HorizontalWrapMode m_HorizontalOverflow;
        [SerializeField] private VerticalWrapMode m_VerticalOverflow;
        private TextGenerator m_LayoutGenerator;
        private TextGenerator m_Generator;

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                var v = value ?? "";
                if (m_Text == v) return;
                m_Text = v;
                SetLayoutDirty();
            }
        }

        /// <summary>
        /// Setting font size, line spacing, alignment, font or overflow marks no layout dirty here,
        /// whereas Unity's setters do.
        /// </summary>
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
        public float lineSpacing { get { return m_LineSpacing; } set { m_LineSpacing = value; } }
        public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; } }
        public Font font { get { return m_Font; } set { m_Font = value; } }
        public HorizontalWrapMode horizontalOverflow { get { return m_HorizontalOverflow; } set { m_HorizontalOverflow = value; } }
        public VerticalWrapMode verticalOverflow { get { return m_VerticalOverflow; } set { m_VerticalOverflow = value; } }

        public TextGenerator cachedTextGenerator { get { return m_Generator ?? (m_Generator = new TextGenerator()); } }
        public TextGenerator cachedTextGeneratorForLayout { get { return m_LayoutGenerator ?? (m_LayoutGenerator = new TextGenerator()); } }

        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            // scaleFactor is fixed at 1 here, while Unity derives it from the canvas.
            return new TextGenerationSettings
            {
                font = m_Font,
                color = color,
                fontSize = m_FontSize,
                lineSpacing = m_LineSpacing,
                richText = m_RichText,
                scaleFactor = 1f,
                textAnchor = m_Alignment,
                horizontalOverflow = m_HorizontalOverflow,
                verticalOverflow = m_VerticalOverflow,
                generationExtents = extents,
                pivot = rectTransform != null ? rectTransform.pivot : new Vector2(0.5f, 0.5f),
            };
        }

        public virtual float minWidth { get { return 0f; } }
        /// <summary>
        /// Preferred sizes come from TextMetrics, which is given only the text, font size, line
        /// spacing and wrap width. The font, rich text and alignment play no part, unlike Unity,
        /// which measures with the font through a TextGenerator.
        /// </summary>
        public virtual float preferredWidth { get { return TextMetrics.PreferredWidth(m_Text, m_FontSize); } }
        public virtual float flexibleWidth { get { return -1f; } }
        public virtual float minHeight { get { return 0f; } }

        public virtual float preferredHeight
        {
            get
            {
                var width = m_HorizontalOverflow == HorizontalWrapMode.Wrap && rectTransform != null ? rectTransform.rect.width : 0f;
                return TextMetrics.PreferredHeight(m_Text, m_FontSize, m_LineSpacing, width);
            }
        }

        public virtual float flexibleHeight { get { return -1f; } }
        public virtual int layoutPriority { get { return 0; } }
        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
    }

    public class Image : MaskableGraphic, ILayoutElement
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                if (m_Sprite == value) return;
                m_Sprite = value;
                SetLayoutDirty();
            }
        }

        public void SetNativeSize()
        {
            if (m_Sprite != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
        }

        public virtual float minWidth { get { return 0f; } }
        /// <summary>
        /// Preferred size is the sprite's pixel rect as it stands, without Unity's pixels-per-unit
        /// scaling or its minimum size for sliced and tiled images.
        /// </summary>
        public virtual float preferredWidth { get { return m_Sprite != null ? m_Sprite.rect.width : 0f; } }
        public virtual float flexibleWidth { get { return -1f; } }
        public virtual float minHeight { get { return 0f; } }
        public virtual float preferredHeight { get { return m_Sprite != null ? m_Sprite.rect.height : 0f; } }
        public virtual float flexibleHeight { get { return -1f; } }
        public virtual int layoutPriority { get { return 0; } }
        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;

        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
    }
}
