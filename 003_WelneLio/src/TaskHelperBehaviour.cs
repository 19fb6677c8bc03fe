using System;
using System.Reactive.Subjects;
using UnityEngine;

namespace WelneLio
{
    /// <summary>
    /// Runs the coroutines that TaskHelper starts. The main scene carries one; without it, one is
    /// made on a hidden object when first needed.
    /// </summary>
    public class TaskHelperBehaviour : MonoBehaviour
    {
        public static TaskHelperBehaviour Instance { get; private set; }

        readonly Subject<Null> _destroyed = new Subject<Null>();

        public IObservable<Null> Destroyed => _destroyed;

        internal static TaskHelperBehaviour Runner
        {
            get
            {
                if (Instance == null) new GameObject(nameof(TaskHelperBehaviour)).AddComponent<TaskHelperBehaviour>();
                return Instance;
            }
        }

        void Awake()
        {
            if (Instance == null) Instance = this;
        }

        void OnDestroy()
        {
            if (Instance == this) Instance = null;
            _destroyed.OnNext(null);
            _destroyed.OnCompleted();
        }
    }
}
