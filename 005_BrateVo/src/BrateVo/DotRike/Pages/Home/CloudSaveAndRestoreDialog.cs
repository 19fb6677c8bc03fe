/*
 * Fills in a confirmation dialog that compares cloud save data with local save data before a save
 * to the cloud or a restore from it, and closes it with true to go ahead or false to cancel. The
 * view reads a CloudSaveAndRestoreDialogModel from its DataContext and writes its text into fixed
 * UI elements. The cloud side and the local side each use a SaveDataProperty. StartInternal binds
 * the model through OnStart first, then sets the fixed labels and maps gamepad A and B to the two
 * outcomes. A single IsSaveToCloud flag decides the title, the description, the OK label and which
 * way the arrow faces.
 */
namespace BrateVo.DotRike.Pages.Home
{
    using System;
    using System.ComponentModel;
    using TaskNavigation.Navigatables.Dialogs;
    using WelneLio;
    using WelneLio.UI;
    using WelneLio.UI.Controls;
    using BrateVo.DotRike.UI;
    using UnityEngine;
    using UnityEngine.UI;
    using UniRx;

    /// <summary>
    /// The attribute and the explicit IDataContextType member name the same model type, and
    /// ViewModel casts DataContext to it, giving null for any other type.
    /// </summary>
    [DataContextType(typeof(CloudSaveAndRestoreDialogModel))]
    public class CloudSaveAndRestoreDialog : ResultDialogBase<bool>, IDataContextType, IAudioConsumer
    {
        [SerializeField]
        private Text _titleText = null;
        [SerializeField]
        private Text _descriptionText = null;
        [SerializeField]
        private SaveDataProperty _cloudProperty = default;
        [SerializeField]
        private SaveDataProperty _localProperty = default;
        [SerializeField]
        private RectTransform _arrowRectTransform = null;
        [SerializeField]
        private CommonButton _okButton = null;
        [SerializeField]
        private CommonButton _backButton = null;

        Type IDataContextType.DataContextType => typeof(CloudSaveAndRestoreDialogModel);

        public CloudSaveAndRestoreDialogModel ViewModel => this.DataContext as CloudSaveAndRestoreDialogModel;

        /// <summary>
        /// Binds in two ways: again on each DataContextChanged that yields a model, and once
        /// straight away, so a model that is already assigned is shown even though no change event
        /// follows.
        /// </summary>
        private void OnStart()
        {
            this.DataContextChanged.Subscribe(dc =>
            {

                if (this.ViewModel == null)
                    return;


                this.SetBindingThis(this.ViewModel);

            });
            this.SourcePropertyChangedEvent.Subscribe(value =>
            {

                switch (value.EventArgs.PropertyName)
                {

                    case nameof(this.ViewModel.IsSaveToCloud):
                    case nameof(this.ViewModel.CloudPlayTime):
                    case nameof(this.ViewModel.CloudModifiedTime):
                    case nameof(this.ViewModel.LocalPlayTime):
                        break;
                }
            });


            // Covers a DataContext set before the subscriptions above existed.
            if (this.ViewModel != null)
                this.SetBindingThis(this.ViewModel);
        }

        /// <summary>
        /// OnStart runs before the labels are set, so the view is bound by the time the static text
        /// is written. Close(true) means the player confirmed and Close(false) means they backed
        /// out. Both handlers are tied to Disposables, so they end with the dialog.
        /// </summary>
        protected override void StartInternal()
        {
            base.StartInternal();

            this.OnStart();

            this.Play(ResourceModel.SoundEffects.SystemOpenDialog);

            this._cloudProperty.Label.text = TermDefinition.CloudSaveAndRestoreDialog.CloudPropertyLabel;
            this._localProperty.Label.text = TermDefinition.CloudSaveAndRestoreDialog.LocalPropertyLabel;
            this._backButton.Label = TermDefinition.Common.Back;
            this._backButton.Sound = ResourceModel.SoundEffects.SystemCancel;
            var gamePad = this.GetDataBagValue<GamePadController>();

            gamePad.ClickButtonDown(GamePadController.ButtonType.A, this._okButton, this.Disposables, () =>
            {

                this.Close(true);
            });

            gamePad.ClickButtonDown(GamePadController.ButtonType.B, this._backButton, this.Disposables, () =>
            {

                this.Close(false);
            });
        }

        /// <summary>
        /// Every field comes from the model alone, so binding again with a different model
        /// overwrites the whole display.
        /// </summary>
        private void SetBindingThis(CloudSaveAndRestoreDialogModel value)
        {
            if (value.IsSaveToCloud)
            {

                this._titleText.text = TermDefinition.CloudSaveAndRestoreDialog.TitleIsSaveToCloud;
                this._descriptionText.text = TermDefinition.CloudSaveAndRestoreDialog.DescriptionIsSaveToCloud;
                // Restore mode mirrors the same arrow transform on its vertical axis (Y scale -1),
                // so one graphic serves both directions.
                this._arrowRectTransform.localScale = new Vector3(1, 1, 1);
                this._okButton.Label = TermDefinition.CloudSaveAndRestoreDialog.OkButtonIsSaveToCloud;
            }
            else
            {

                this._titleText.text = TermDefinition.CloudSaveAndRestoreDialog.Title;
                this._descriptionText.text = TermDefinition.CloudSaveAndRestoreDialog.Description;
                this._arrowRectTransform.localScale = new Vector3(1, -1, 1);
                this._okButton.Label = TermDefinition.CloudSaveAndRestoreDialog.OkButton;
            }

            // A null CloudPlayTime means the cloud has no save. The modified time is shown only in
            // the non-null branch, so CloudModifiedTime is never checked on its own.
            if (value.CloudPlayTime != null)
            {

                this._cloudProperty.ModifiedTime.text = string.Format(TermDefinition.CloudSaveAndRestoreDialog.ModifiedTimeFormat, value.CloudModifiedTime.FormatShortened());
                // The play time is formatted through the PlayTimeFormat term, for example a cloud
                // play time of 2h 3m 4s is passed to FormatDigital and then placed into that
                // format.
                this._cloudProperty.PlayTime.text = string.Format(TermDefinition.CloudSaveAndRestoreDialog.PlayTimeFormat, value.CloudPlayTime.Value.FormatDigital());
            }
            else
            {

                this._cloudProperty.ModifiedTime.text = string.Empty;
                this._cloudProperty.PlayTime.text = TermDefinition.Common.None;
            }

            // Local play time is not nullable, so the local side always shows a value. Its
            // ModifiedTime text is never written here.
            this._localProperty.PlayTime.text = string.Format(TermDefinition.CloudSaveAndRestoreDialog.PlayTimeFormat, value.LocalPlayTime.FormatDigital());
        }

        /// <summary>
        /// Groups the label, modified time and play time Text references for one side. It is
        /// serializable so that the cloud and local instances can be assigned as fields in the
        /// Unity inspector.
        /// </summary>
        [Serializable]
        protected struct SaveDataProperty
        {
            [SerializeField]
            private Text _label;
            [SerializeField]
            private Text _modifiedTime;
            [SerializeField]
            private Text _playTime;

            public Text Label => this._label;
            public Text ModifiedTime => this._modifiedTime;
            public Text PlayTime => this._playTime;
        }
    }
}
