using System;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using UnityEngine;
using WelneLio.ComponentModel;

namespace WelneLio.UI.Controls
{
    /// <summary>
    /// A component that holds a data context and tells of its changes. Views that show one type of
    /// data context also implement IDataContextType, so item views can be reused by type.
    /// </summary>
    public class BindingTarget : MonoBehaviour, IBindingTarget
    {
        private object _dataContext;
        private readonly Subject<object> _dataContextChanged = new Subject<object>();
        private DisposeOnDetachingBindableBase _attached;

        /// <summary>
        /// Setting a new value first disposes what was bound to the old one (DataContextDisposables).
        /// </summary>
        public virtual object DataContext
        {
            get { return _dataContext; }
            set
            {
                if (ReferenceEquals(_dataContext, value)) return;
                (this as IBindingTargetInternal)?.OnDataContextChanging();
                DataContextDisposables.Clear();
                _dataContext = value;
                AttachTo(value);
                OnDataContextChanged();
                _dataContextChanged.OnNext(value);
            }
        }

        public IObservable<object> DataContextChanged => _dataContextChanged;

        /// <summary>
        /// Detaches the view model attached so far and attaches the given one (none for null).
        /// </summary>
        protected void AttachTo(object dataContext)
        {
            _attached?.Detach();
            _attached = dataContext as DisposeOnDetachingBindableBase;
            _attached?.Attach();
        }

        protected virtual void OnDataContextChanged()
        {
        }

        /// <summary>
        /// Disposed each time the data context is replaced.
        /// </summary>
        public CompositeDisposable DataContextDisposables { get; } = new CompositeDisposable();
    }
}
