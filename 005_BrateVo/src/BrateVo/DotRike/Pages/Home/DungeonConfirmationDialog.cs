/*
 * Shows the chosen dungeon and character with the bag's count and capacity, and offers five
 * buttons, each also bound to a gamepad button. Four of them close at once with only a navigation
 * type, and the caller then opens the bag, the storehouse or the character selection. Go instead
 * runs a coroutine that may show further dialogs and can end without closing. The texts bind when
 * the dialog starts and again whenever its data context changes. The Go coroutine refreshes the
 * count text itself after it moves items.
 */
using System;
using System.Collections;
using GeneratedCommon.Tasks;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;

namespace BrateVo.DotRike.Pages.Home
{
    /// <summary>
    /// The last step before a dungeon. Closes with GoForward (floor and level to start at), with
    /// the bag, the storehouse or the character selection to open, or with Back.
    /// </summary>
    [DataContextType(typeof(DungeonConfirmationDialogModel))]
    public class DungeonConfirmationDialog : ResultDialogBase<HomeViewBase.DungeonSelectionResult>, IDataContextType, IDialogUser, IAudioConsumer, IComposite
    {
        [SerializeField] private Text _titleText;
        [SerializeField] private Text _descriptionText;
        [SerializeField] private Text _selectedCharacterLabelText;
        [SerializeField] private Text _characterNameText;
        [SerializeField] private Text _holdingItemsText;
        [SerializeField] private CommonButton _goButton;
        [SerializeField] private CommonButton _changeCharacterButton;
        [SerializeField] private CommonButton _myBagButton;
        [SerializeField] private CommonButton _storehouseButton;
        [SerializeField] private CommonButton _backButton;

        Type IDataContextType.DataContextType => typeof(DungeonConfirmationDialogModel);

        public DungeonConfirmationDialogModel ViewModel => (DungeonConfirmationDialogModel)DataContext;

        /// <summary>
        /// Subscribes first and then binds at once if a model is already set, so the texts fill
        /// whether the model arrives before or after start.
        /// </summary>
        private void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                // A data context cleared to null keeps the last texts on screen.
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
            // Fixed labels and button sounds come from the term table here, since they do not
            // depend on the model.
            _selectedCharacterLabelText.text = TermDefinition.DungeonConfirmationDialog.SelectedCharacter;
            _goButton.Label = TermDefinition.DungeonConfirmationDialog.GoDungeon;
            _goButton.Sound = SoundEffects.SystemOk;
            _changeCharacterButton.Label = TermDefinition.Common.Change;
            _myBagButton.Label = TermDefinition.HomeItemSelectionDialog.BaggageTab;
            _storehouseButton.Label = TermDefinition.DungeonConfirmationDialog.OpenStoreHouse;
            _backButton.Label = TermDefinition.Common.Back;
            _backButton.Sound = SoundEffects.SystemCancel;

            var gamePad = this.GetDataBagValue<GamePadController>();
            // Go reads ViewModel at the moment of the press and runs GoIterator without waiting,
            // so the dialog stays open while its questions are shown.
            gamePad.ClickButtonDown(GamePadController.ButtonType.A, _goButton, Disposables, () => TaskHelper.StartCoroutine(GoIterator(ViewModel)).FireAndForget());
            // The other buttons close straight away; the subscriptions of all five buttons are
            // held in Disposables.
            gamePad.ClickButtonDown(GamePadController.ButtonType.X, _changeCharacterButton, Disposables, () => CloseWith(HomeViewBase.SelectDungeonNavigationType.CharacterSelection));
            gamePad.ClickButtonDown(GamePadController.ButtonType.Y, _myBagButton, Disposables, () => CloseWith(HomeViewBase.SelectDungeonNavigationType.MyBag));
            gamePad.ClickButtonDown(GamePadController.ButtonType.RB, _storehouseButton, Disposables, () => CloseWith(HomeViewBase.SelectDungeonNavigationType.StoreHouse));
            gamePad.ClickButtonDown(GamePadController.ButtonType.B, _backButton, Disposables, () => CloseWith(HomeViewBase.SelectDungeonNavigationType.Back));
        }

        private void SetBindingThis(DungeonConfirmationDialogModel value)
        {
            _titleText.text = value.DungeonMaster.DungeonName;
            _descriptionText.text = value.DungeonMaster.Description;
            _characterNameText.text = value.CharacterMaster.Name;
            _holdingItemsText.text = value.HoldingItemsText;
        }

        private void CloseWith(HomeViewBase.SelectDungeonNavigationType type)
        {
            // Uses the result constructor that takes only the type; a floor and a level are passed
            // only with GoForward.
            Close(new HomeViewBase.DungeonSelectionResult(type));
        }

        /// <summary>
        /// Checks the bag, empties it for a dungeon that takes no items, then asks for the start
        /// point when a checkpoint is reached. Declining anywhere leaves the dialog open.
        /// </summary>
        private IEnumerator GoIterator(DungeonConfirmationDialogModel model)
        {
            if (model.IsOverCapacity)
            {
                // The coroutine stops after the error whatever the answer; choosing the second
                // button there closes the whole dialog with MyBag.
                yield return ShowOverCapacityIterator();
                yield break;
            }

            if (model.MustEmptyBaggage)
            {
                var labels = new[] { TermDefinition.Common.Close, TermDefinition.DungeonConfirmationDialog.SendToStorehouse };
                var t = this.GetDialogGroup().ShowAsync(TermDefinition.DungeonConfirmationDialog.SendToStorehouseConfirmMessage, CommonDialogMode.Confirm, buttonLabels: labels);
                yield return t;
                // False means the first (Close) button: nothing is moved and the dialog stays
                // open.
                if (!t.Result) yield break;
                // Moving stops at the first item the storehouse refuses, so some items may already
                // have moved; the count text is refreshed before the error so it shows what is
                // left.
                if (!model.MoveAllBaggageItems())
                {
                    _holdingItemsText.text = model.HoldingItemsText;
                    yield return ShowOverCapacityIterator();
                    yield break;
                }
                // On success the bag is empty and the count reads zero.
                _holdingItemsText.text = model.HoldingItemsText;
                yield return this.GetDialogGroup().ShowAsync(TermDefinition.DungeonConfirmationDialog.SendToStorehouseFinishedMessage);
            }

            // The defaults are the first floor at the dungeon's initial level, which is 1 when the
            // dungeon sets none.
            var floorNumber = 1;
            var playerLevel = model.InitialLevel;
            if (model.TryGetCheckpoint(out var checkpoint))
            {
                var dm = this.GetDataBagValue<DialogModelFactory>().CreateDungeonCheckpoint(model.DungeonMaster.Id, checkpoint);
                var t = this.GetDialogGroup().ShowAsync<bool?>(dm);
                yield return t;
                // Null cancels and leaves the dialog open. True starts at the checkpoint, for
                // example floor 10 at level 15 when the checkpoint holds those values. False keeps
                // the defaults.
                if (t.Result == null) yield break;
                if (t.Result.Value)
                {
                    floorNumber = checkpoint.FloorNumber;
                    playerLevel = checkpoint.StartPlayerLevel;
                }
            }

            Close(new HomeViewBase.DungeonSelectionResult(HomeViewBase.SelectDungeonNavigationType.GoForward, floorNumber, playerLevel));
        }

        /// <summary>
        /// The second button closes with MyBag so the player can sort the bag.
        /// </summary>
        private IEnumerator ShowOverCapacityIterator()
        {
            // True comes from the second button, Sort, which closes the whole dialog with MyBag;
            // Close just returns to the confirmation.
            var labels = new[] { TermDefinition.Common.Close, TermDefinition.DungeonConfirmationDialog.SortItems };
            var t = this.GetDialogGroup().ShowAsync(TermDefinition.DungeonConfirmationDialog.OwnItemsOverCapacityErrorMessage, CommonDialogMode.Confirm, buttonLabels: labels);
            yield return t;
            if (t.Result) CloseWith(HomeViewBase.SelectDungeonNavigationType.MyBag);
        }
    }
}
