using GeneratedCommon.Common;
using System.Runtime.CompilerServices;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace WelneLio.UI.Controls
{
    public abstract partial class VirtualizingHorizontalOrVerticalListView : LayoutSelector
    {
        #region inspector values

        [SerializeField]
        protected float _defaultContentSize = 100;
        [SerializeField]
        protected float _margin = 0;

        [SerializeField]
        protected ScrollRect _scrollRect = null;

        private LayoutElement _layoutElement = null;
        /// <summary>
        /// The found or added component is stored on first access and reused afterwards.
        /// </summary>
        public LayoutElement LayoutElement { get { return _layoutElement ?? (_layoutElement = GetComponent<LayoutElement>() ?? ItemsContainerTransform.GetComponent<LayoutElement>() ?? ItemsContainerTransform.gameObject.AddComponent<LayoutElement>()); } }

        #endregion

        #region preferred and property

        /// <summary>
        /// The null comparison uses Unity's overload, so a destroyed object reports false here.
        /// </summary>
        protected virtual bool CanUpdate { get { return this != null && gameObject.activeInHierarchy; } }

        public Vector2 ScrollRectNormalized { get { return ScrollRect.normalizedPosition; } }
        /// <summary>
        /// The scroll rect set in the inspector, or else the one around the list.
        /// </summary>
        public override ScrollRect ScrollRect { get { return _scrollRect != null ? _scrollRect : base.ScrollRect; } }
        public RectTransform RectTransform { get { return (RectTransform)transform; } }
        public float DefaultContentSize { get { return _defaultContentSize; } }
        #endregion
    }
}
