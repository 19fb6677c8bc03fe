using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using UnityEngine;
using Application = GeneratedCommon.ApplicationModel.Application;

namespace WelneLio.UI.Controls
{
    /// <summary>
    /// Base of every data-bound view: a binding target that keeps a data bag for the views below
    /// it and forwards the Unity messages to overridable hooks whose exceptions are reported to
    /// the application. Every element can play sounds (IAudioConsumer).
    /// </summary>
    public abstract class FrameworkElement : BindingTarget, IComposite, IAudioConsumer
    {
        private readonly Dictionary<string, object> _dataBag = new Dictionary<string, object>();

        /// <summary>
        /// PropertyChanged of the current data context, following it when it is replaced.
        /// </summary>
        public IObservable<EventPattern<PropertyChangedEventArgs>> SourcePropertyChangedEvent =>
            DataContextChanged.StartWith(DataContext)
                .Select(dc => dc is INotifyPropertyChanged npc
                    ? Observable.FromEventPattern<PropertyChangedEventHandler, PropertyChangedEventArgs>(h => npc.PropertyChanged += h, h => npc.PropertyChanged -= h)
                    : Observable.Empty<EventPattern<PropertyChangedEventArgs>>())
                .Switch();

        /// <summary>
        /// Disposed when the element is destroyed.
        /// </summary>
        public CompositeDisposable Disposables { get; } = new CompositeDisposable();

        /// <summary>
        /// The context of the thread that created the element.
        /// </summary>
        public SynchronizationContext SynchronizationContext { get; private set; }

        Dictionary<string, object> IComposite.DataBag => _dataBag;

        IEnumerable<IComposite> IComposite.Parents => transform.GetVisualParent();

        protected virtual void Awake()
        {
            SynchronizationContext = SynchronizationContext.Current;
            Invoke(AwakeInternal);
        }

        protected virtual void Start()
        {
            Invoke(StartInternal);
        }

        protected virtual void OnEnable()
        {
            Invoke(OnEnableInternal);
        }

        protected virtual void OnDisable()
        {
            Invoke(OnDisableInternal);
        }

        protected virtual void OnDestroy()
        {
            Invoke(OnDestroyInternal);
            AttachTo(null);
            DataContextDisposables.Dispose();
            Disposables.Dispose();
        }

        protected virtual void AwakeInternal()
        {
        }

        protected virtual void StartInternal()
        {
        }

        protected virtual void OnEnableInternal()
        {
        }

        protected virtual void OnDisableInternal()
        {
        }

        protected virtual void OnDestroyInternal()
        {
        }

        /// <summary>
        /// Runs the action; an exception goes to the application's unhandled-exception report
        /// instead of breaking the Unity message that called it.
        /// </summary>
        protected void Invoke(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Application.Current.ReportUnhandledException(ex);
            }
        }
    }
}
