using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.EventSystems;

namespace WelneLio.UI.Controls
{
    /// <summary>
    /// A data-bound view that can be pressed and clicked. A pointer released within HoldSeconds of
    /// its press is a short click; one held longer is a hold. Click reports both.
    /// </summary>
    public class CommonView : AsyncFrameworkElement, IView, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        const float HoldSeconds = 0.5f;

        protected readonly Subject<ViewEventPattern> _Click = new Subject<ViewEventPattern>();
        readonly Subject<ViewEventPattern> _shortClick = new Subject<ViewEventPattern>();
        readonly Subject<ViewEventPattern> _hold = new Subject<ViewEventPattern>();
        readonly Subject<PressEventPattern> _press = new Subject<PressEventPattern>();
        float? _pressedAt;

        public bool IsEnabled { get; set; } = true;

        public bool IsVisible
        {
            get { return gameObject.activeSelf; }
            set { gameObject.SetActive(value); }
        }

        public IObservable<PressEventPattern> Press => _press;
        public IObservable<ViewEventPattern> Click => _Click;
        public IObservable<ViewEventPattern> ShortClick => _shortClick;
        public IObservable<ViewEventPattern> Hold => _hold;

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (!IsEnabled) return;
            _pressedAt = Time.unscaledTime;
            _press.OnNext(new PressEventPattern(this, true));
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (_pressedAt == null) return;
            _press.OnNext(new PressEventPattern(this, false));
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsEnabled) return;
            var held = _pressedAt.HasValue && Time.unscaledTime - _pressedAt.Value >= HoldSeconds;
            _pressedAt = null;
            (held ? _hold : _shortClick).OnNext(new ViewEventPattern(this));
            _Click.OnNext(new ViewEventPattern(this));
        }

        protected Task Delay(float seconds) => TaskHelper.Delay(seconds, this);

        /// <summary>
        /// Runs the update (at once, if asked) and then once each interval of game time, until the
        /// data context is replaced.
        /// </summary>
        protected void AddIntervalUpdateForDataContext(Action update, TimeSpan interval, bool immediately)
        {
            DataContextDisposables.Add(TaskHelper.StartInterval(update, interval, immediately));
        }

        protected override void OnDestroyInternal()
        {
            base.OnDestroyInternal();
            _Click.OnCompleted();
            _shortClick.OnCompleted();
            _hold.OnCompleted();
            _press.OnCompleted();
        }
    }
}
