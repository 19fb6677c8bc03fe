/*
 * Button that shows a DebugContentModel's Text as its label. It applies the model once at start if
 * one is already set, and again whenever the data context changes to a non-null model.
 */
using System;
using WelneLio;
using WelneLio.ComponentModel;
using WelneLio.UI.Controls;
using UI = UnityEngine.UI;

namespace BrateVo.DotRike.Development
{
    // ReSharper disable once RedundantEmptyObjectOrCollectionInitializer
    [DataContextType(typeof(DebugContentModel))]
    public class DebugButtonContent : BrateVo.DotRike.UI.CommonButton, IDataContextType
    {
        Type IDataContextType.DataContextType { get { return typeof(DebugContentModel); } }

        /// <summary>
        /// Casts DataContext to the expected model type; a null context passes through as null,
        /// while a context of any other type makes the cast throw.
        /// </summary>
        public new DebugContentModel ViewModel { get { return (DebugContentModel)DataContext; } }

        void SetBindingThis(DebugContentModel value)
        {
            Label = value.Text;
        }

        void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null) { return; }
                SetBindingThis(ViewModel);
            });

            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
            }
        }

        protected sealed override void StartInternal()
        {
            base.StartInternal();
            OnStart();
        }
    }
}
