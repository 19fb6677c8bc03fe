/*
 * Dialog that shows a tip's title and picture and closes with a bool. The buttons are bound per
 * data context in SetBindingThis, not in StartInternal: A closes with true after writing the
 * suppression choice to the model, and B closes with false only when the tip is cancellable.
 */
using System;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;

namespace BrateVo.DotRike.Pages.Dungeon
{
    /// <summary>
    /// Shows a tip; closes with true on OK and with false when a cancellable tip is declined.
    /// </summary>
    [DataContextType(typeof(DungeonTipsDialogModel))]
    public class DungeonTipsDialog : ResultDialogBase<bool>, IDataContextType, IAudioConsumer, IComposite
    {
        [SerializeField] private Text _titleText;
        [SerializeField] private Image _tipsImage;
        [SerializeField] private CommonToggle _suppressionToggle;
        [SerializeField] private CommonButton _okButton;
        [SerializeField] private CommonButton _cancelButton;

        Type IDataContextType.DataContextType => typeof(DungeonTipsDialogModel);

        public DungeonTipsDialogModel ViewModel => (DungeonTipsDialogModel)DataContext;

        private void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null) return;
                SetBindingThis(ViewModel);
            });
            if (ViewModel != null) SetBindingThis(ViewModel);
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();

            this.Play(SoundEffects.SystemOpenDialog);
            _suppressionToggle.Label = TermDefinition.DungeonTipsDialog.Suppression;
            _okButton.Label = TermDefinition.Common.Ok;
            _cancelButton.Label = TermDefinition.Common.Cancel;
            _cancelButton.Sound = SoundEffects.SystemCancel;
        }

        private void SetBindingThis(DungeonTipsDialogModel value)
        {
            _titleText.text = value.Master.Memo;
            // The sprite is loaded from the asset bundle at the path the model builds from the tip
            // id.
            _tipsImage.SetSprite(AssetBundleAssetLoader.Load<Sprite>(value.ImagePath), false);
            _suppressionToggle.gameObject.SetActive(value.IsSuppressible);
            // The toggle starts from the model's current IsSuppressed value.
            _suppressionToggle.IsOn = value.IsSuppressed;
            _cancelButton.gameObject.SetActive(value.IsCancellable);

            var gamePad = this.GetDataBagValue<GamePadController>();
            gamePad.ClickButtonDown(GamePadController.ButtonType.A, _okButton, DataContextDisposables, () =>
            {
                // IsSuppressed is written only here, on OK; a tip that is not suppressible gets
                // false even if the hidden toggle was on, and a cancel leaves the value as it was.
                value.IsSuppressed = value.IsSuppressible && _suppressionToggle.IsOn;
                Close(true);
            }, true);
            // For a tip that cannot be cancelled B is left unbound, matching the hidden cancel
            // button.
            if (value.IsCancellable)
                gamePad.ClickButtonDown(GamePadController.ButtonType.B, _cancelButton, DataContextDisposables, () => Close(false), true);
        }
    }
}
