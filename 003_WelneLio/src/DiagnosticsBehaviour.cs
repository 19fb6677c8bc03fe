using System;
using UnityEngine;
using Application = GeneratedCommon.ApplicationModel.Application;

namespace WelneLio
{
    /// <summary>
    /// While enabled, writes the exceptions reported to the application to the log.
    /// </summary>
    public class DiagnosticsBehaviour : MonoBehaviour
    {
        private IDisposable _subscription;

        private void OnEnable()
        {
            _subscription = Application.Current.UnhandledException.Subscribe(e => Debug.LogException(e));
        }

        private void OnDisable()
        {
            _subscription?.Dispose();
        }
    }
}
