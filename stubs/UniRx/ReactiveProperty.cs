// Stand-in for UniRx (UniRx.ReactiveProperty): a settable value that notifies on change and gives its current value to each new subscriber; hands on to System.Reactive.
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;

namespace UniRx
{
    public interface IReadOnlyReactiveProperty<T> : IObservable<T>
    {
        T Value { get; }
    }

    public interface IReactiveProperty<T> : IReadOnlyReactiveProperty<T>
    {
        new T Value { get; set; }
    }

    public class ReactiveProperty<T> : IReactiveProperty<T>, IDisposable
    {
        private static readonly IEqualityComparer<T> s_Comparer = EqualityComparer<T>.Default;

        private readonly Subject<T> m_Subject = new Subject<T>();
        private T m_Value;
        private bool m_Disposed;

        public ReactiveProperty() : this(default(T)) { }

        public ReactiveProperty(T initialValue) { m_Value = initialValue; }

        public T Value
        {
            get { return m_Value; }
            set
            {
                if (s_Comparer.Equals(m_Value, value)) return;
                SetValueAndForceNotify(value);
            }
        }

        public void SetValueAndForceNotify(T value)
        {
            m_Value = value;
            if (!m_Disposed) m_Subject.OnNext(value);
        }

        /// <summary>The subscriber gets the current value at once, then every change.</summary>
        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (m_Disposed)
            {
                observer.OnCompleted();
                return System.Reactive.Disposables.Disposable.Empty;
            }
            var subscription = m_Subject.Subscribe(observer);
            observer.OnNext(m_Value);
            return subscription;
        }

        public void Dispose()
        {
            if (m_Disposed) return;
            m_Disposed = true;
            m_Subject.OnCompleted();
            m_Subject.Dispose();
        }

        public override string ToString() { return m_Value == null ? "(null)" : m_Value.ToString(); }
    }
}
