// Stand-in for the Unity UI event system (UnityEngine.EventSystems): event data, handler interfaces, EventSystem (selection, raycast over UI graphics) and EventTrigger.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
    public interface IUpdateSelectedHandler : IEventSystemHandler { void OnUpdateSelected(BaseEventData eventData); }

    public abstract class AbstractEventData
    {
        protected bool m_Used;

        public virtual bool used { get { return m_Used; } }
        public virtual void Reset() { m_Used = false; }
        public virtual void Use() { m_Used = true; }
    }

    public class BaseEventData : AbstractEventData
    {
        private readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }

        public GameObject selectedObject
        {
            get { return m_EventSystem != null ? m_EventSystem.currentSelectedGameObject : null; }
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
        public int clickCount { get; set; }
        public InputButton button { get; set; }
        public GameObject pointerPress { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public int depth;
        public Vector2 screenPosition;
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnRectTransformDimensionsChange() { }
        protected virtual void OnTransformParentChanged() { }

        public virtual bool IsActive() { return isActiveAndEnabled; }

        public bool IsDestroyed() { return this == null; }
    }

    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_Systems = new List<EventSystem>();
        private GameObject m_Selected;

        /// <summary>The most recently enabled EventSystem (null when none is in the scene).</summary>
        public static EventSystem current
        {
            // Unity keeps the first enabled system as current, and its setter only moves a known
            // system to the front, logging an error for an unknown one. Here current is the last
            // in the list, so it is the most recently enabled or set system, and setting an
            // unknown system adds it.
            get { return s_Systems.Count > 0 ? s_Systems[s_Systems.Count - 1] : null; }
            set
            {
                s_Systems.Remove(value);
                if (value != null) s_Systems.Add(value);
            }
        }

        public GameObject currentSelectedGameObject { get { return m_Selected; } }

        protected override void OnEnable()
        {
            base.OnEnable();
            s_Systems.Remove(this);
            s_Systems.Add(this);
        }

        protected override void OnDisable()
        {
            s_Systems.Remove(this);
            base.OnDisable();
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            // This only stores the object. Unity also sends Deselect to the old selection and
            // Select to the new one, which this stub never does.
            m_Selected = selected;
        }

        /// <summary>Selected object gets OnUpdateSelected each frame, as in Unity.</summary>
        protected virtual void Update()
        {
            // Unity's EventSystem.Update runs the current input module instead, which handles
            // pointer, keyboard and navigation input as well as this update call. Here no input is
            // read.
            if (m_Selected == null || !m_Selected.activeInHierarchy) return;
            ExecuteEvents.Execute<IUpdateSelectedHandler>(m_Selected, h => h.OnUpdateSelected(new BaseEventData(this)));
        }

        /// <summary>
        /// The UI graphics that take raycasts and whose world rectangle holds the position, topmost
        /// (last drawn) first. There is no camera projection: world and screen coordinates are the same.
        /// </summary>
        public void RaycastAll(PointerEventData eventDataCurrentPosition, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var p = eventDataCurrentPosition.position;
            var corners = new Vector3[4];
            var hits = new List<GameObject>();
            // Every active Graphic in the scene is tested. Unity only hits graphics under a canvas
            // with a GraphicRaycaster, and it orders results by canvas sort order and graphic
            // depth rather than by hierarchy walk order.
            foreach (var root in EngineLoop.GetRootGameObjects())
                foreach (var go in EngineLoop.Walk(root, false))
                {
                    var g = go.GetComponent<UI.Graphic>();
                    if (g == null || !g.isActiveAndEnabled || !g.raycastTarget || !BlocksRaycasts(go)) continue;
                    var rt = go.transform as RectTransform;
                    if (rt == null) continue;
                    rt.GetWorldCorners(corners);
                    if (p.x >= corners[0].x && p.x <= corners[2].x && p.y >= corners[0].y && p.y <= corners[2].y) hits.Add(go);
                }
            hits.Reverse();
            for (int i = 0; i < hits.Count; i++)
                raycastResults.Add(new RaycastResult { gameObject = hits[i], depth = hits.Count - i, screenPosition = p });
        }

        private static bool BlocksRaycasts(GameObject go)
        {
            for (var t = go.transform; t != null; t = t.parent)
            {
                var cg = t.GetComponent<CanvasGroup>();
                if (cg == null || !cg.enabled) continue;
                if (!cg.blocksRaycasts) return false;
                if (cg.ignoreParentGroups) break;
            }
            return true;
        }

        internal static void ClearAll() { s_Systems.Clear(); }
    }

    public enum EventTriggerType
    {
        PointerEnter = 0,
        PointerExit = 1,
        PointerDown = 2,
        PointerUp = 3,
        PointerClick = 4,
        Drag = 5,
        Drop = 6,
        Scroll = 7,
        UpdateSelected = 8,
        Select = 9,
        Deselect = 10,
        Move = 11,
        InitializePotentialDrag = 12,
        BeginDrag = 13,
        EndDrag = 14,
        Submit = 15,
        Cancel = 16,
    }

    /// <summary>
    /// Only eight of the seventeen trigger types are handled. Entries for enter, exit, drop,
    /// scroll, select, deselect, move, potential drag and cancel never fire here, unlike Unity's
    /// EventTrigger.
    /// </summary>
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, ISubmitHandler, IUpdateSelectedHandler
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField] private List<Entry> m_Delegates;

        public List<Entry> triggers
        {
            get { return m_Delegates ?? (m_Delegates = new List<Entry>()); }
            set { m_Delegates = value; }
        }

        private void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (var entry in triggers.ToArray())
                if (entry.eventID == id && entry.callback != null) entry.callback.Invoke(eventData);
        }

        public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
        public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
        public virtual void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }
        public virtual void OnBeginDrag(PointerEventData eventData) { Execute(EventTriggerType.BeginDrag, eventData); }
        public virtual void OnDrag(PointerEventData eventData) { Execute(EventTriggerType.Drag, eventData); }
        public virtual void OnEndDrag(PointerEventData eventData) { Execute(EventTriggerType.EndDrag, eventData); }
        public virtual void OnSubmit(BaseEventData eventData) { Execute(EventTriggerType.Submit, eventData); }
        public virtual void OnUpdateSelected(BaseEventData eventData) { Execute(EventTriggerType.UpdateSelected, eventData); }
    }

    /// <summary>Sends an event to the handlers on an object, or on the nearest ancestor that has one.</summary>
    internal static class ExecuteEvents
    {
        private static List<T> Handlers<T>(GameObject go) where T : IEventSystemHandler
        {
            var list = new List<T>();
            foreach (var c in go.GetComponents<Component>())
            {
                if (!(c is T h)) continue;
                if (c is Behaviour b && !b.isActiveAndEnabled) continue;
                list.Add(h);
            }
            return list;
        }

        internal static bool Execute<T>(GameObject target, Action<T> call) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy) return false;
            var handlers = Handlers<T>(target);
            foreach (var h in handlers)
            {
                try { call(h); } catch (Exception e) { EngineLoop.LogException(e); }
            }
            return handlers.Count > 0;
        }

        internal static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (var t = root != null ? root.transform : null; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy && Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
            return null;
        }

        /// <summary>Pointer down, up and click on the target, each going to the nearest handler up the hierarchy.</summary>
        internal static bool Click(GameObject target)
        {
            if (target == null || !target.activeInHierarchy) return false;
            var corners = new Vector3[4];
            var position = Vector2.zero;
            if (target.transform is RectTransform rt)
            {
                rt.GetWorldCorners(corners);
                position = (corners[0] + corners[2]) * 0.5f;
            }
            var data = new PointerEventData(EventSystem.current) { position = position, pressPosition = position, clickCount = 1 };
            var down = GetEventHandler<IPointerDownHandler>(target);
            if (down != null) Execute<IPointerDownHandler>(down, h => h.OnPointerDown(data));
            var click = GetEventHandler<IPointerClickHandler>(target);
            data.pointerPress = click;
            var up = GetEventHandler<IPointerUpHandler>(target);
            if (up != null) Execute<IPointerUpHandler>(up, h => h.OnPointerUp(data));
            if (click == null) return false;
            Execute<IPointerClickHandler>(click, h => h.OnPointerClick(data));
            return true;
        }
    }
}
