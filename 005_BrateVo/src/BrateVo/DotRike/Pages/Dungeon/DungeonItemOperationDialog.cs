/*
 * Shows an item's name, thumbnail and description, with one button per operation from
 * DungeonItemOperationDialogModel.Actions, and closes with the ItemActionType of the pressed
 * button. The buttons are rebuilt on each data context change: all are hidden, then each offered
 * operation shows and labels its button and binds it to a pad button. B or Close closes with
 * ItemActionType.Close.
 */
using System;
using InGame;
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
    /// Shows one item and its operations; closes with the chosen operation, or with Close.
    /// </summary>
    [DataContextType(typeof(DungeonItemOperationDialogModel))]
    public class DungeonItemOperationDialog : ResultDialogBase<ItemActionType>, IDataContextType, IAudioConsumer, IComposite
    {
        [SerializeField] private Text _titleText;
        [SerializeField] private ContentControl _thumbnailControl;
        [SerializeField] private Text _descriptionText;
        [SerializeField] private CommonButton _useButton;
        [SerializeField] private CommonButton _throwButton;
        [SerializeField] private CommonButton _placeButton;
        [SerializeField] private CommonButton _identifyButton;
        [SerializeField] private CommonButton _closeButton;

        Type IDataContextType.DataContextType => typeof(DungeonItemOperationDialogModel);

        public DungeonItemOperationDialogModel ViewModel => (DungeonItemOperationDialogModel)DataContext;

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
            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;
            // Close is bound once, in Disposables, for the dialog's whole life, unlike the
            // operation buttons.
            this.GetDataBagValue<GamePadController>().ClickButtonDown(GamePadController.ButtonType.B, _closeButton, Disposables, () => Close(ItemActionType.Close), true);
        }

        /// <summary>
        /// Each operation has its button (put, pick up and exchange share one); the buttons of
        /// operations not offered are hidden.
        /// </summary>
        private void SetBindingThis(DungeonItemOperationDialogModel value)
        {
            _titleText.text = value.ItemName;
            _thumbnailControl.DataContext = value.Thumbnail;
            _descriptionText.text = value.Description;

            // Hiding all four buttons first clears any button from a previous model that the new
            // model does not offer.
            foreach (var button in new[] { _useButton, _throwButton, _placeButton, _identifyButton })
                button.gameObject.SetActive(false);
            var gamePad = this.GetDataBagValue<GamePadController>();
            // Example: a potion from the bag with an item underfoot gives Use, Throw and Exchange.
            // Use goes on A, Throw on X, and Exchange on the place button with Y. An unidentified
            // item with a scroll in the bag would also add Identify on RB.
            foreach (var action in value.Actions)
            {
                CommonButton button;
                GamePadController.ButtonType pad;
                switch (action)
                {
                    case ItemActionType.Use: button = _useButton; pad = GamePadController.ButtonType.A; break;
                    case ItemActionType.Throw: button = _throwButton; pad = GamePadController.ButtonType.X; break;
                    case ItemActionType.Identify: button = _identifyButton; pad = GamePadController.ButtonType.RB; break;
                    // Put, Take and Exchange all land here. Actions offers at most one of them, so
                    // the shared place button is never claimed twice.
                    default: button = _placeButton; pad = GamePadController.ButtonType.Y; break;
                }
                button.gameObject.SetActive(true);
                button.Label = value.GetLabel(action);
                // These pad bindings are made anew for each model and kept in
                // DataContextDisposables, apart from the dialog's Disposables.
                gamePad.ClickButtonDown(pad, button, DataContextDisposables, () => Close(action), true);
            }
        }
    }
}
