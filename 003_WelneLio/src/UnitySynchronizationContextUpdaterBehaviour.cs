using System.Threading;
using UnityEngine;
using Application = GeneratedCommon.ApplicationModel.Application;

namespace WelneLio
{
    /// <summary>
    /// Makes the main thread's context the application's, so work from other threads can be
    /// posted back to it (Application.Current.SynchronizationContext).
    /// </summary>
    public class UnitySynchronizationContextUpdaterBehaviour : MonoBehaviour
    {
        void Awake()
        {
            Application.Current.SetSynchronizationContext(SynchronizationContext.Current);
        }
    }
}
