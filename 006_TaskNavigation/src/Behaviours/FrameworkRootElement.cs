using System;
using UnityEngine;
using WelneLio.UI.Controls;
using Application = GeneratedCommon.ApplicationModel.Application;

namespace TaskNavigation.Behaviours
{
    /// <summary>
    /// The element at the root of the scene: the views below it find its data bag, and the
    /// exceptions reported to the application are logged while it lives.
    /// </summary>
    public abstract class FrameworkRootElement : AsyncFrameworkElement
    {
        protected FrameworkRootElement()
        {
            Disposables.Add(Application.Current.UnhandledException.Subscribe(Debug.LogException));
        }
    }
}
