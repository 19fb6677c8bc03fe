/*
 * Shows one selectable floor entry as a button labelled with its floor number, with a lock icon
 * shown or hidden from the model's IsLocked. Binding sets Result to the floor number, so a
 * listener that receives this view from the Click stream can read the chosen floor through
 * IViewResult<int>. Changes to IsLocked are followed through SourcePropertyChangedEvent, while
 * FloorNumber is read only when a model is bound.
 */
using System;

using WelneLio;
using WelneLio.UI;
using WelneLio.UI.Controls;

using BrateVo.DotRike.UI;

using TaskNavigation.Navigatables;

using UnityEngine;

namespace BrateVo.DotRike.Pages.Home
{
    /// <summary>
    /// ギャラリーRPG選択画面にあるしたの階層の選択コンテンツを表すコンポーネントです。
    /// </summary>
    [DataContextType(typeof(PuzzleFloorSelectionContentModel))]
    public class PuzzleFloorSelectionContent : CommonView, IDataContextType, IViewResult<int>
    {
        [SerializeField]
        private CommonButton _contentButton;

        [SerializeField]
        private CanvasGroup _lockIconGroup;

        Type IDataContextType.DataContextType
        {
            get { return typeof(PuzzleFloorSelectionContentModel); }
        }

        /// <summary>
        /// このビューか保持する ModelView を取得します。
        /// </summary>
        public PuzzleFloorSelectionContentModel ViewModel
        {
            get { return (PuzzleFloorSelectionContentModel)DataContext; }
        }

        private void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null) { return; }
                SetBindingThis(ViewModel);
                // The lock state is applied together with the binding whenever a new model
                // arrives.
                SetIsLocked(ViewModel == null ? false : ViewModel.IsLocked);
            });
            SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case nameof(PuzzleFloorSelectionContentModel.IsLocked):
                        SetIsLocked(ViewModel == null ? false : ViewModel.IsLocked);
                        break;
                    default:
                        break;
                }
            });
            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetIsLocked(ViewModel == null ? false : ViewModel.IsLocked);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();

            this.OnStart();

            // Button clicks are forwarded as this view on _Click; the subscription is added to
            // Disposables rather than DataContextDisposables.
            Disposables.Add(
                _contentButton.Click.Subscribe(
                    _ =>
                    {
                        _Click.OnNext(this);
                    }));
        }

        /// <summary>
        /// このViewが返した値を取得もしくは設定します。
        /// </summary>
        public int Result { get; private set; }

        /// <summary>
        /// このViewが格納するViewModelをセットします。
        /// </summary>
        /// <param name="value"></param>
        private void SetBindingThis(PuzzleFloorSelectionContentModel value)
        {
            // Result keeps the last bound floor number; for floor 3 the label is FloorNumberFormat
            // with 3 as argument 0.
            Result = value.FloorNumber;
            _contentButton.Label = string.Format(TermDefinition.PuzzleFloorSelectionContent.FloorNumberFormat, value.FloorNumber);
        }

        private void SetIsLocked(bool value)
        {
            // Only the icon's alpha changes, 1 when locked and 0 otherwise; the button itself is
            // left untouched.
            _lockIconGroup.alpha = value ? 1F : 0F;
        }
    }
}
