// Stand-in for UniRx (UniRx.Triggers): trigger components and the animator state trigger that turn Unity callbacks into observables; hands on to System.Reactive.
using System;
using System.Reactive.Subjects;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UniRx.Triggers
{
    /// <summary>
    /// Empty here; the UniRx base class also offers Awake, Start and OnDestroy as observables.
    /// </summary>
    public abstract class ObservableTriggerBase : MonoBehaviour
    {
    }

    /// <summary>
    /// Only pointer clicks are passed on, unlike UniRx, whose class also turns the other
    /// EventSystem callbacks such as drag, enter, exit and scroll into observables.
    /// </summary>
    public class ObservableEventTrigger : ObservableTriggerBase, IPointerClickHandler
    {
        private Subject<PointerEventData> m_OnPointerClick;

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData) { m_OnPointerClick?.OnNext(eventData); }

        public IObservable<PointerEventData> OnPointerClickAsObservable()
        {
            return m_OnPointerClick ?? (m_OnPointerClick = new Subject<PointerEventData>());
        }

        private void OnDestroy()
        {
            m_OnPointerClick?.OnCompleted();
        }
    }

    public class ObservablePointerClickTrigger : ObservableTriggerBase, IPointerClickHandler
    {
        private Subject<PointerEventData> m_OnPointerClick;

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData) { m_OnPointerClick?.OnNext(eventData); }

        public IObservable<PointerEventData> OnPointerClickAsObservable()
        {
            return m_OnPointerClick ?? (m_OnPointerClick = new Subject<PointerEventData>());
        }

        private void OnDestroy() { m_OnPointerClick?.OnCompleted(); }
    }

    public class ObservableRectTransformTrigger : ObservableTriggerBase
    {
        private Subject<Unit> m_OnDimensionsChange;

        private void OnRectTransformDimensionsChange() { m_OnDimensionsChange?.OnNext(Unit.Default); }

        public IObservable<Unit> OnRectTransformDimensionsChangeAsObservable()
        {
            return m_OnDimensionsChange ?? (m_OnDimensionsChange = new Subject<Unit>());
        }

        private void OnDestroy() { m_OnDimensionsChange?.OnCompleted(); }
    }

    public static class ObservableTriggerExtensions
    {
        private static T GetOrAddComponent<T>(GameObject gameObject) where T : Component
        {
            var component = gameObject.GetComponent<T>();
            return component != null ? component : gameObject.AddComponent<T>();
        }

        public static IObservable<PointerEventData> OnPointerClickAsObservable(this UIBehaviour component)
        {
            if (component == null || component.gameObject == null) return System.Reactive.Linq.Observable.Empty<PointerEventData>();
            return GetOrAddComponent<ObservablePointerClickTrigger>(component.gameObject).OnPointerClickAsObservable();
        }

        public static IObservable<Unit> OnRectTransformDimensionsChangeAsObservable(this Component component)
        {
            if (component == null || component.gameObject == null) return System.Reactive.Linq.Observable.Empty<Unit>();
            return GetOrAddComponent<ObservableRectTransformTrigger>(component.gameObject).OnRectTransformDimensionsChangeAsObservable();
        }
    }

    /// <summary>
    /// Only state enter and exit are passed on, unlike UniRx, whose class also has state update,
    /// move and IK and state machine enter and exit.
    /// </summary>
    public class ObservableStateMachineTrigger : StateMachineBehaviour
    {
        public class OnStateInfo
        {
            public OnStateInfo(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
            {
                Animator = animator;
                StateInfo = stateInfo;
                LayerIndex = layerIndex;
            }

            public Animator Animator { get; private set; }
            public AnimatorStateInfo StateInfo { get; private set; }
            public int LayerIndex { get; private set; }
        }

        private Subject<OnStateInfo> m_OnStateEnter;
        private Subject<OnStateInfo> m_OnStateExit;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            m_OnStateEnter?.OnNext(new OnStateInfo(animator, stateInfo, layerIndex));
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            m_OnStateExit?.OnNext(new OnStateInfo(animator, stateInfo, layerIndex));
        }

        public IObservable<OnStateInfo> OnStateEnterAsObservable()
        {
            return m_OnStateEnter ?? (m_OnStateEnter = new Subject<OnStateInfo>());
        }

        public IObservable<OnStateInfo> OnStateExitAsObservable()
        {
            return m_OnStateExit ?? (m_OnStateExit = new Subject<OnStateInfo>());
        }
    }
}
