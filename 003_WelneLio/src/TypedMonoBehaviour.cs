using System.Reactive.Disposables;
using UnityEngine;

namespace WelneLio
{
    /// <summary>
    /// A MonoBehaviour whose Disposables are disposed when it is destroyed.
    /// </summary>
    public class TypedMonoBehaviour : MonoBehaviour
    {
        public CompositeDisposable Disposables { get; } = new CompositeDisposable();

        protected virtual void Awake()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDestroy()
        {
            Disposables.Dispose();
        }
    }
}
