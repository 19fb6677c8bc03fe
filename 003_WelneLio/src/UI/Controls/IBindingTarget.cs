/*
 * Exposes a settable data context and an observable stream of its changes, plus an internal
 * interface with one data-context-changing callback.
 */
using WelneLio.EventTriggers;
using System;
using UnityEngine.EventSystems;

namespace WelneLio.UI.Controls
{
    public interface IBindingTarget : IBindingMarker
    {
        object DataContext { get; set; }
        IObservable<object> DataContextChanged { get; }
    }

    internal interface IBindingTargetInternal
    {
        void OnDataContextChanging();
    }
}
