/*
 * Shows a dialog for entering a dungeon either from the first floor or from a saved checkpoint,
 * and yields a nullable bool result. The model fetches the dungeon's master record once and keeps
 * the checkpoint it was given. On start the view sets its fixed labels and binds gamepad A to a
 * first-floor start and B to back. The checkpoint label, level text and Y binding are applied from
 * the view model, and applied again each time the data context changes. Choosing the checkpoint
 * closes with true only after the tips step reports success.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using GeneratedCommon;
using GeneratedCommon.Data;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using TaskNavigation;
using TaskNavigation.Navigatables.Dialogs;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Home
{
    /// <summary>
    /// View model for the dialog; Title reads from the master record fetched in the constructor.
    /// </summary>
    public class DungeonCheckpointDialogModel : BindableBase
    {
        private DungeonMaster _dungeonMaster;

        public DungeonCheckpointDialogModel(MasterRepository masters, int dungeonMasterId, Checkpoint checkpoint)
        {
            _dungeonMaster = masters.GetDungeon(dungeonMasterId);
            Checkpoint = checkpoint;
        }

        public string Title => _dungeonMaster.DungeonName;

        public Checkpoint Checkpoint { get; private set; }
    }

    [DataContextType(typeof(DungeonCheckpointDialogModel))]
    public class DungeonCheckpointDialog : ResultDialogBase<bool?>, IDataContextType, IDialogUser, IAudioConsumer, IComposite
    {
        [SerializeField]
        private Text _titleText;

        [SerializeField]
        private Text _descriptionText;

        [SerializeField]
        private Text _startLevelText;

        [SerializeField]
        private Text _firstFloorHeaderText;

        [SerializeField]
        private CommonButton _firstFloorStartButton;

        [SerializeField]
        private Text _checkpointHeaderText;

        [SerializeField]
        private CommonButton _checkpointStartButton;

        [SerializeField]
        private CommonButton _backButton;

        public DungeonCheckpointDialog()
            : base()
        {
        }

        Type IDataContextType.DataContextType => typeof(DungeonCheckpointDialogModel);

        public DungeonCheckpointDialogModel ViewModel => (DungeonCheckpointDialogModel)DataContext;

        /// <summary>
        /// Subscribes so a new data context rebinds the checkpoint widgets, then binds any context
        /// that is already present.
        /// </summary>
        private void OnStart()
        {
            DataContextChanged.Subscribe((object dc) =>
            {
                // A context change to null leaves the previous labels in place.
                if (ViewModel == null) return;
                SetBindingThis(ViewModel);
            });

            SourcePropertyChangedEvent.Subscribe((value) =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case "Checkpoint": break;
                }
            });

            // Covers a context assigned before start, so the widgets are filled without waiting
            // for a change event.
            if (ViewModel != null) SetBindingThis(ViewModel);
        }

        protected override void StartInternal()
        {
            base.StartInternal();

            OnStart();

            this.Play(SoundEffects.SystemOpenDialog);

            _descriptionText.text = TermDefinition.DungeonCheckpointDialog.Description;
            _firstFloorHeaderText.text = TermDefinition.DungeonCheckpointDialog.FirstFloor;
            _checkpointHeaderText.text = TermDefinition.Common.Checkpoint;
            _firstFloorStartButton.Label = TermDefinition.DungeonCheckpointDialog.FirstFloorStart;
            _backButton.Label = TermDefinition.Common.Back;
            _firstFloorStartButton.Sound = SoundEffects.SystemOk;
            _backButton.Sound = SoundEffects.SystemCancel;

            var c = this.GetDataBagValue<GamePadController>();
            // A starts from the first floor by closing with false; both bindings are registered
            // under Disposables, tied to the dialog's lifetime.
            c.ClickButtonDown(GamePadController.ButtonType.A, _firstFloorStartButton, Disposables, () =>
            {
                Close(false);
            }, true);
            c.ClickButtonDown(GamePadController.ButtonType.B, _backButton, Disposables, () =>
            {
                // Back closes without passing a result argument.
                Close();
            }, true);
        }

        /// <summary>
        /// Fills the title and formats the checkpoint's floor number and starting player level into
        /// their templates.
        /// </summary>
        private void SetBindingThis(DungeonCheckpointDialogModel value)
        {
            _titleText.text = value.Title;
            _checkpointStartButton.Label = string.Format(TermDefinition.DungeonCheckpointDialog.CheckpointStartFormat, value.Checkpoint.FloorNumber);
            _startLevelText.text = string.Format(TermDefinition.DungeonCheckpointDialog.StartLevelFormat, value.Checkpoint.StartPlayerLevel);

            var c = this.GetDataBagValue<GamePadController>();
            // Registered under DataContextDisposables rather than Disposables, separating it from
            // the dialog-wide A and B bindings.
            c.ClickButtonDown(GamePadController.ButtonType.Y, _checkpointStartButton, DataContextDisposables, () =>
            {
                // The handler does not await; the task runs on its own.
                ConfirmAsync().FireAndForget();
            }, true);
        }

        /// <summary>
        /// Plays suppressible tip 7200 and closes with true only when its result is true; on false
        /// the dialog stays open.
        /// </summary>
        private Task ConfirmAsync()
        {
            var helpManager = this.GetDataBagValue<HelpManager>();
            return helpManager.PlaySuppressibleTipsAsync(7200, true)
                .OnSuccess(r =>
                {
                    if (r)
                    {
                        Close(true);
                    }
                });
        }
    }
}
