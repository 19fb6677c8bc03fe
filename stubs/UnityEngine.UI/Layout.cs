// Stand-in for Unity UI layout (UnityEngine.UI.ILayoutElement, LayoutElement, LayoutGroup, HorizontalOrVerticalLayoutGroup, VerticalLayoutGroup, GridLayoutGroup, LayoutUtility): a plain stacking/grid pass run at the end of each frame for groups marked dirty.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public interface ILayoutElement
    {
        void CalculateLayoutInputHorizontal();
        void CalculateLayoutInputVertical();
        float minWidth { get; }
        float preferredWidth { get; }
        float flexibleWidth { get; }
        float minHeight { get; }
        float preferredHeight { get; }
        float flexibleHeight { get; }
        int layoutPriority { get; }
    }

    public class LayoutElement : UIBehaviour, ILayoutElement
    {
        [SerializeField] private bool m_IgnoreLayout;
        [SerializeField] private float m_MinWidth = -1f;
        [SerializeField] private float m_MinHeight = -1f;
        [SerializeField] private float m_PreferredWidth = -1f;
        [SerializeField] private float m_PreferredHeight = -1f;
        [SerializeField] private float m_FlexibleWidth = -1f;
        [SerializeField] private float m_FlexibleHeight = -1f;
        [SerializeField] private int m_LayoutPriority = 1;

        public virtual bool ignoreLayout { get { return m_IgnoreLayout; } set { m_IgnoreLayout = value; SetDirty(); } }
        public virtual float minWidth { get { return m_MinWidth; } set { m_MinWidth = value; SetDirty(); } }
        public virtual float minHeight { get { return m_MinHeight; } set { m_MinHeight = value; SetDirty(); } }
        public virtual float preferredWidth { get { return m_PreferredWidth; } set { m_PreferredWidth = value; SetDirty(); } }
        public virtual float preferredHeight { get { return m_PreferredHeight; } set { m_PreferredHeight = value; SetDirty(); } }
        public virtual float flexibleWidth { get { return m_FlexibleWidth; } set { m_FlexibleWidth = value; SetDirty(); } }
        public virtual float flexibleHeight { get { return m_FlexibleHeight; } set { m_FlexibleHeight = value; SetDirty(); } }
        public virtual int layoutPriority { get { return m_LayoutPriority; } set { m_LayoutPriority = value; SetDirty(); } }
        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }

        protected void SetDirty()
        {
            if (m_GameObject != null) LayoutPass.MarkParentDirty(transform);
        }
    }

    public static class LayoutUtility
    {
        /// <summary>The larger of the minimum and preferred size that the element's layout components report (the highest priority wins).</summary>
        public static float GetPreferredSize(RectTransform rect, int axis)
        {
            return Mathf.Max(GetValue(rect, axis == 0 ? (Func<ILayoutElement, float>)(e => e.minWidth) : e => e.minHeight),
                             GetValue(rect, axis == 0 ? (Func<ILayoutElement, float>)(e => e.preferredWidth) : e => e.preferredHeight));
        }

        private static float GetValue(RectTransform rect, Func<ILayoutElement, float> get)
        {
            if (rect == null) return 0f;
            float best = 0f;
            int priority = int.MinValue;
            foreach (var c in rect.GetComponents<Component>())
            {
                var e = c as ILayoutElement;
                if (e == null || (c is Behaviour b && !b.isActiveAndEnabled)) continue;
                if (c is LayoutElement le && le.ignoreLayout) continue;
                var v = get(e);
                if (v < 0f) continue;
                if (e.layoutPriority > priority) { priority = e.layoutPriority; best = v; }
                else if (e.layoutPriority == priority && v > best) best = v;
            }
            return best;
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour, ILayoutElement
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();
        [SerializeField] protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;
        private Vector2 m_TotalMin;
        private Vector2 m_TotalPreferred;

        public RectOffset padding { get { return m_Padding; } set { m_Padding = value; SetDirty(); } }
        public TextAnchor childAlignment { get { return m_ChildAlignment; } set { m_ChildAlignment = value; SetDirty(); } }

        protected RectTransform rectTransform { get { return transform as RectTransform; } }

        /// <summary>Active children that take part in layout (no LayoutElement with ignoreLayout).</summary>
        protected List<RectTransform> rectChildren
        {
            get
            {
                var list = new List<RectTransform>();
                var rt = rectTransform;
                if (rt == null) return list;
                for (int i = 0; i < rt.childCount; i++)
                {
                    var child = rt.GetChild(i) as RectTransform;
                    if (child == null || !child.gameObject.activeInHierarchy) continue;
                    var le = child.GetComponent<LayoutElement>();
                    if (le != null && le.isActiveAndEnabled && le.ignoreLayout) continue;
                    list.Add(child);
                }
                return list;
            }
        }

        public virtual float minWidth { get { return m_TotalMin.x; } }
        public virtual float preferredWidth { get { return m_TotalPreferred.x; } }
        public virtual float flexibleWidth { get { return -1f; } }
        public virtual float minHeight { get { return m_TotalMin.y; } }
        public virtual float preferredHeight { get { return m_TotalPreferred.y; } }
        public virtual float flexibleHeight { get { return -1f; } }
        public virtual int layoutPriority { get { return 0; } }

        public virtual void CalculateLayoutInputHorizontal() { }
        public abstract void CalculateLayoutInputVertical();
        public abstract void SetLayoutHorizontal();
        public abstract void SetLayoutVertical();

        protected void SetLayoutInputForAxis(float totalMin, float totalPreferred, float totalFlexible, int axis)
        {
            // totalFlexible is dropped and flexibleWidth and flexibleHeight always report -1,
            // whereas Unity keeps the flexible total for parent layouts.
            m_TotalMin[axis] = totalMin;
            m_TotalPreferred[axis] = totalPreferred;
        }

        /// <summary>Anchors the child to the top-left and places it at pos with the given size along the axis (0 = x, 1 = y).</summary>
        protected void SetChildAlongAxis(RectTransform rect, int axis, float pos, float size)
        {
            if (rect == null) return;
            rect.anchorMin = new Vector2(0f, 1f);
            rect.anchorMax = new Vector2(0f, 1f);
            var sd = rect.sizeDelta;
            sd[axis] = size;
            rect.sizeDelta = sd;
            var ap = rect.anchoredPosition;
            ap[axis] = axis == 0 ? pos + size * rect.pivot[axis] : -pos - size * (1f - rect.pivot[axis]);
            rect.anchoredPosition = ap;
        }

        protected void SetChildAlongAxis(RectTransform rect, int axis, float pos)
        {
            if (rect == null) return;
            SetChildAlongAxis(rect, axis, pos, rect.sizeDelta[axis]);
        }

        protected float GetStartOffset(int axis, float requiredSpaceWithoutPadding)
        {
            var required = requiredSpaceWithoutPadding + (axis == 0 ? m_Padding.horizontal : m_Padding.vertical);
            var available = rectTransform.rect.size[axis];
            var surplus = available - required;
            var alignment = axis == 0 ? ((int)m_ChildAlignment % 3) * 0.5f : ((int)m_ChildAlignment / 3) * 0.5f;
            return (axis == 0 ? m_Padding.left : m_Padding.top) + surplus * alignment;
        }

        protected void SetDirty()
        {
            if (m_GameObject == null) return;
            LayoutPass.MarkDirty(this);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetDirty();
        }

        protected override void OnRectTransformDimensionsChange()
        {
            base.OnRectTransformDimensionsChange();
            SetDirty();
        }

        protected virtual void OnTransformChildrenChanged() { SetDirty(); }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] protected float m_Spacing;
        [SerializeField] protected bool m_ChildForceExpandWidth = true;
        [SerializeField] protected bool m_ChildForceExpandHeight = true;
        [SerializeField] protected bool m_ChildControlWidth = true;
        [SerializeField] protected bool m_ChildControlHeight = true;

        public float spacing { get { return m_Spacing; } set { m_Spacing = value; SetDirty(); } }
        public bool childForceExpandWidth { get { return m_ChildForceExpandWidth; } set { m_ChildForceExpandWidth = value; SetDirty(); } }
        public bool childForceExpandHeight { get { return m_ChildForceExpandHeight; } set { m_ChildForceExpandHeight = value; SetDirty(); } }
        public bool childControlWidth { get { return m_ChildControlWidth; } set { m_ChildControlWidth = value; SetDirty(); } }
        public bool childControlHeight { get { return m_ChildControlHeight; } set { m_ChildControlHeight = value; SetDirty(); } }

        private float ChildSize(RectTransform child, int axis, bool controlSize)
        {
            // A controlled child that reports no preferred size keeps its current size here,
            // whereas Unity takes the reported zero as its base size.
            if (!controlSize) return child.sizeDelta[axis];
            var preferred = LayoutUtility.GetPreferredSize(child, axis);
            return preferred > 0f ? preferred : child.rect.size[axis];
        }

        /// <summary>Total size along the axis: children stacked when the axis is the group's own, else the largest child.</summary>
        protected void CalcAlongAxis(int axis, bool isVertical)
        {
            var children = rectChildren;
            var control = axis == 0 ? m_ChildControlWidth : m_ChildControlHeight;
            var pad = axis == 0 ? m_Padding.horizontal : m_Padding.vertical;
            float total = 0f;
            var alongOwnAxis = (axis == 1) == isVertical;
            foreach (var child in children)
            {
                var size = ChildSize(child, axis, control);
                total = alongOwnAxis ? total + size : Mathf.Max(total, size);
            }
            if (alongOwnAxis && children.Count > 1) total += m_Spacing * (children.Count - 1);
            // Minimum and preferred totals are the same here, both built from preferred child
            // sizes. Unity sums child minimum, preferred and flexible sizes separately.
            SetLayoutInputForAxis(total + pad, total + pad, -1f, axis);
        }

        /// <summary>Stacks the children along the group's own axis; across it, each child is aligned inside the padding.</summary>
        protected void SetChildrenAlongAxis(int axis, bool isVertical)
        {
            var children = rectChildren;
            var control = axis == 0 ? m_ChildControlWidth : m_ChildControlHeight;
            var expand = axis == 0 ? m_ChildForceExpandWidth : m_ChildForceExpandHeight;
            var size = rectTransform.rect.size[axis];
            var alongOwnAxis = (axis == 1) == isVertical;
            if (!alongOwnAxis)
            {
                var inner = size - (axis == 0 ? m_Padding.horizontal : m_Padding.vertical);
                foreach (var child in children)
                {
                    var s = control && expand ? inner : ChildSize(child, axis, control);
                    SetChildAlongAxis(child, axis, GetStartOffset(axis, s), s);
                }
                return;
            }
            // Along the group's own axis, children keep their own sizes. Force-expand and flexible
            // sizes hand out no surplus space, as they would in Unity; leftover space only shifts
            // the stack by the child alignment.
            float required = 0f;
            foreach (var child in children) required += ChildSize(child, axis, control);
            if (children.Count > 1) required += m_Spacing * (children.Count - 1);
            var pos = GetStartOffset(axis, required);
            foreach (var child in children)
            {
                var s = ChildSize(child, axis, control);
                SetChildAlongAxis(child, axis, pos, s);
                pos += s + m_Spacing;
            }
        }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        public override void CalculateLayoutInputHorizontal() { CalcAlongAxis(0, true); }
        public override void CalculateLayoutInputVertical() { CalcAlongAxis(1, true); }
        public override void SetLayoutHorizontal() { SetChildrenAlongAxis(0, true); }
        public override void SetLayoutVertical() { SetChildrenAlongAxis(1, true); }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Corner { UpperLeft = 0, UpperRight = 1, LowerLeft = 2, LowerRight = 3 }

        public enum Axis { Horizontal = 0, Vertical = 1 }

        public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }

        [SerializeField] protected Corner m_StartCorner = Corner.UpperLeft;
        [SerializeField] protected Axis m_StartAxis = Axis.Horizontal;
        [SerializeField] protected Vector2 m_CellSize = new Vector2(100f, 100f);
        [SerializeField] protected Vector2 m_Spacing = Vector2.zero;
        [SerializeField] protected Constraint m_Constraint = Constraint.Flexible;
        [SerializeField] protected int m_ConstraintCount = 2;

        public Corner startCorner { get { return m_StartCorner; } set { m_StartCorner = value; SetDirty(); } }
        public Axis startAxis { get { return m_StartAxis; } set { m_StartAxis = value; SetDirty(); } }
        public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; SetDirty(); } }
        public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; SetDirty(); } }
        public Constraint constraint { get { return m_Constraint; } set { m_Constraint = value; SetDirty(); } }
        public int constraintCount { get { return m_ConstraintCount; } set { m_ConstraintCount = Math.Max(1, value); SetDirty(); } }

        private int Columns(int count)
        {
            if (count == 0) return 1;
            switch (m_Constraint)
            {
                case Constraint.FixedColumnCount: return m_ConstraintCount;
                case Constraint.FixedRowCount: return Mathf.CeilToInt(count / (float)m_ConstraintCount);
                default:
                    var width = rectTransform.rect.size.x - m_Padding.horizontal;
                    return Math.Max(1, Mathf.FloorToInt((width + m_Spacing.x + 0.001f) / (m_CellSize.x + m_Spacing.x)));
            }
        }

        public override void CalculateLayoutInputHorizontal()
        {
            // The preferred column count for Flexible comes from the current width here. Unity
            // uses one column as the minimum and the square root of the child count, rounded up,
            // as the preferred count.
            var cols = Math.Min(Columns(rectChildren.Count), Math.Max(1, rectChildren.Count));
            var w = m_Padding.horizontal + (m_CellSize.x + m_Spacing.x) * cols - m_Spacing.x;
            SetLayoutInputForAxis(w, w, -1f, 0);
        }

        public override void CalculateLayoutInputVertical()
        {
            var count = rectChildren.Count;
            var rows = Mathf.CeilToInt(count / (float)Columns(count));
            var h = m_Padding.vertical + (m_CellSize.y + m_Spacing.y) * rows - m_Spacing.y;
            SetLayoutInputForAxis(h, h, -1f, 1);
        }

        public override void SetLayoutHorizontal() { SetCells(0); }
        public override void SetLayoutVertical() { SetCells(1); }

        /// <summary>
        /// startCorner, startAxis and childAlignment have no effect: cells always fill rows from
        /// left to right, starting at the top-left padding corner, whereas Unity honours all three.
        /// </summary>
        private void SetCells(int axis)
        {
            var children = rectChildren;
            var cols = Columns(children.Count);
            for (int i = 0; i < children.Count; i++)
            {
                var x = i % cols;
                var y = i / cols;
                if (axis == 0) SetChildAlongAxis(children[i], 0, m_Padding.left + (m_CellSize.x + m_Spacing.x) * x, m_CellSize.x);
                else SetChildAlongAxis(children[i], 1, m_Padding.top + (m_CellSize.y + m_Spacing.y) * y, m_CellSize.y);
            }
        }
    }

    /// <summary>The end-of-frame layout rebuild (Unity's canvas update): dirty, active layout groups lay out their children.</summary>
    internal static class LayoutPass
    {
        private static readonly List<LayoutGroup> s_Dirty = new List<LayoutGroup>();

        internal static void MarkDirty(LayoutGroup group)
        {
            if (!s_Dirty.Contains(group)) s_Dirty.Add(group);
        }

        /// <summary>
        /// Only the immediate parent's LayoutGroup is marked, whereas Unity walks up through every
        /// ancestor that is a layout group to the root one.
        /// </summary>
        internal static void MarkParentDirty(Transform t)
        {
            if (t == null) return;
            var group = t.parent != null ? t.parent.GetComponent<LayoutGroup>() : null;
            if (group != null) MarkDirty(group);
        }

        /// <summary>
        /// Each dirty group runs its four steps on its own, in the order it was marked. Groups
        /// marked dirty during a round run again in the next, for at most 10 rounds. Unity's
        /// rebuild instead computes sizes children first and sets them parents first across the
        /// whole root group, doing all horizontal work before vertical.
        /// </summary>
        internal static void RunLayout()
        {
            for (int round = 0; round < 10 && s_Dirty.Count > 0; round++)
            {
                var items = s_Dirty.ToArray();
                s_Dirty.Clear();
                foreach (var g in items)
                {
                    if (!g || !g.isActiveAndEnabled || !g.gameObject.m_IsLive) continue;
                    try
                    {
                        g.CalculateLayoutInputHorizontal();
                        g.SetLayoutHorizontal();
                        g.CalculateLayoutInputVertical();
                        g.SetLayoutVertical();
                    }
                    catch (Exception e)
                    {
                        EngineLoop.LogException(e);
                    }
                }
            }
        }

        internal static void Clear() { s_Dirty.Clear(); }
    }
}
