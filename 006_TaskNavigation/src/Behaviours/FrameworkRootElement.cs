using System;
using UnityEngine;
using WelneLio.UI.Controls;
using Application = GeneratedCommon.ApplicationModel.Application;

namespace TaskNavigation.Behaviours
{
    /// <summary>
    /// The element at the root of the scene: the views below it find its data bag, and the
    /// exceptions reported to the application are logged while it is enabled.
    /// </summary>
    public abstract class FrameworkRootElement : AsyncFrameworkElement
    {
        private IDisposable _logging;

        protected override void OnEnableInternal()
        {
            _logging = Application.Current.UnhandledException.Subscribe(Debug.LogException);
        }

        protected override void OnDisableInternal()
        {
            _logging?.Dispose();
        }
    }
}
