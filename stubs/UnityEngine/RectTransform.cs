// Stand-in for the Unity engine (UnityEngine.RectTransform): anchors, pivot, size and rect as plain values.
using System;

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        private Vector2 m_AnchoredPosition;
        private Vector2 m_SizeDelta = new Vector2(100f, 100f);
        private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        private Vector2 ParentSize
        {
            get
            {
                var p = m_Parent as RectTransform;
                return p != null ? p.rect.size : Vector2.zero;
            }
        }

        /// <summary>Where the anchors put the pivot in the parent's space, before anchoredPosition.</summary>
        private Vector2 AnchorReference
        {
            get
            {
                var p = m_Parent as RectTransform;
                if (p == null) return Vector2.zero;
                var pr = p.rect;
                var a = new Vector2(Mathf.Lerp(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x), Mathf.Lerp(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y));
                return new Vector2(pr.xMin + pr.width * a.x, pr.yMin + pr.height * a.y);
            }
        }

        internal override void CopyLocalValues(Transform src)
        {
            base.CopyLocalValues(src);
            var r = src as RectTransform;
            if (r == null) return;
            m_AnchorMin = r.m_AnchorMin;
            m_AnchorMax = r.m_AnchorMax;
            m_AnchoredPosition = r.m_AnchoredPosition;
            m_SizeDelta = r.m_SizeDelta;
            m_Pivot = r.m_Pivot;
        }

        internal override Vector3 GetLocalPosition()
        {
            var r = AnchorReference + m_AnchoredPosition;
            return new Vector3(r.x, r.y, m_LocalPosition.z);
        }

        internal override void SetLocalPosition(Vector3 value)
        {
            m_LocalPosition = value;
            m_AnchoredPosition = new Vector2(value.x, value.y) - AnchorReference;
        }

        public Vector2 anchoredPosition
        {
            get { return m_AnchoredPosition; }
            set { m_AnchoredPosition = value; }
        }

        public Vector2 anchorMin
        {
            get { return m_AnchorMin; }
            set { ChangeSize(() => m_AnchorMin = value); }
        }

        public Vector2 anchorMax
        {
            get { return m_AnchorMax; }
            set { ChangeSize(() => m_AnchorMax = value); }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { ChangeSize(() => m_SizeDelta = value); }
        }

        public Vector2 pivot
        {
            get { return m_Pivot; }
            set { m_Pivot = value; }
        }

        public Rect rect
        {
            get
            {
                var ps = ParentSize;
                var size = m_SizeDelta + Vector2.Scale(m_AnchorMax - m_AnchorMin, ps);
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        private void GetLocalCorners(Vector3[] fourCornersArray)
        {
            var r = rect;
            fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
            fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
            fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
            fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
        }

        /// <summary>
        /// A null array, or one with fewer than four elements, throws here. Unity logs an error and
        /// returns without touching the array.
        /// </summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            GetLocalCorners(fourCornersArray);
            for (int i = 0; i < 4; i++) fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
        }

        private void ChangeSize(Action change)
        {
            var before = rect;
            change();
            if (rect != before) EngineLoop.SendMessageToObject(m_GameObject, "OnRectTransformDimensionsChange");
        }
    }
}
