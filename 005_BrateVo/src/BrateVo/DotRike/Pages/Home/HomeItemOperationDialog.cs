/*
 * Offers the actions for one item in the home screen and returns the chosen one as a
 * HomeItemOperationResultType: sell, move, equip or unequip, or close. The model holds the item,
 * flags for whether it can be and is equipped, the storage it would move to, and the item model
 * used for comparison text. The dialog relabels the equip button from IsEquipped and the move
 * button from SelectionType. Each button and its gamepad button close the dialog with the matching
 * result.
 */
using System;
using System.Collections.Generic;
using GeneratedCommon.Data;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using BrateVo.DotRike.Common.Thumbnail;
using TaskNavigation;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.Game;

namespace BrateVo.DotRike.Pages.Home
{
    [DataContextType(typeof(HomeItemOperationDialogModel))]
    public partial class HomeItemOperationDialog : ResultDialogBase<HomeItemOperationResultType>, IDataContextType
    {
        [SerializeField]
        private Text _titleText;

        [SerializeField]
        private Image _cursedIconImage;

        [SerializeField]
        private ContentControl _thumbnailControl;

        [SerializeField]
        private Text _comparisonText;

        [SerializeField]
        private Text _descriptionText;

        #region Buttons

        /// <summary>
        /// This list is read by position: index 0 is sell, 1 is move and 2 is equip, so it needs at
        /// least three entries in that order.
        /// </summary>
        [SerializeField]
        private List<CommonButton> _operationButtons;

        [SerializeField]
        private CommonButton _closeButton;

        #endregion

        Type IDataContextType.DataContextType
        {
            get { return typeof(HomeItemOperationDialogModel); }
        }

        public HomeItemOperationDialogModel ViewModel
        {
            get { return (HomeItemOperationDialogModel)DataContext; }
        }

        private void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null) return;

                SetBindingThis(ViewModel);
                // Without a model, the fallbacks are false and the zero value of ItemStorageType.
                SetIsEquipped(ViewModel != null ? ViewModel.IsEquipped : false);
                SetSelectionType(ViewModel != null ? ViewModel.SelectionType : 0);
            });
            SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case nameof(ViewModel.Item):
                        break;
                    // Item and CanEquip changes are matched but change nothing on screen; only
                    // IsEquipped and SelectionType relabel buttons.
                    case nameof(ViewModel.CanEquip):
                        break;
                    case nameof(ViewModel.IsEquipped):
                        SetIsEquipped(ViewModel != null ? ViewModel.IsEquipped : false);
                        break;
                    case nameof(ViewModel.SelectionType):
                        SetSelectionType(ViewModel != null ? ViewModel.SelectionType : 0);
                        break;
                }
            });
            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetIsEquipped(ViewModel != null ? ViewModel.IsEquipped : false);
                SetSelectionType(ViewModel != null ? ViewModel.SelectionType : 0);
            }
        }

        /// <summary>
        /// These accessors fix the meaning of each list position; reordering the list in the scene
        /// swaps which action each button performs.
        /// </summary>
        private CommonButton SellButton { get { return _operationButtons[0]; } }
        private CommonButton MoveButton{ get { return _operationButtons[1]; } }
        private CommonButton EquipButton { get { return _operationButtons[2]; } }

        protected override void StartInternal()
        {
            base.StartInternal();

            OnStart();

            //------------
            //  ボタン
            //------------

            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;

            // Only the sell and close labels are fixed here. The move and equip labels come from
            // SetSelectionType and SetIsEquipped, which run in OnStart first.
            SellButton.Label = TermDefinition.Common.Sell;

            var gamePad = this.GetDataBagValue<GamePadController>();
            // Gamepad mapping: Y sells, RB moves, X equips or unequips, and B closes. Each one
            // closes with its own result value.
            gamePad.ClickButtonDown(GamePadController.ButtonType.Y, SellButton, Disposables, () => Close(HomeItemOperationResultType.Sell));
            gamePad.ClickButtonDown(GamePadController.ButtonType.RB, MoveButton, Disposables, () => Close(HomeItemOperationResultType.Move));
            gamePad.ClickButtonDown(GamePadController.ButtonType.X, EquipButton, Disposables, () => Close(HomeItemOperationResultType.Equip));
            gamePad.ClickButtonDown(GamePadController.ButtonType.B, _closeButton, Disposables, () => Close(HomeItemOperationResultType.Close));
        }

        private void SetIsEquipped(bool value)
        {
            // One button serves both directions. For example, IsEquipped true shows the remove
            // label, and the caller still receives Equip as the result.
            EquipButton.Label = value ? TermDefinition.Common.RemoveEquipment : TermDefinition.Common.Equipment;
        }

        private void SetSelectionType(ItemStorageType value)
        {
            // Storage shows the move-to-storehouse label and Baggage the move-to-baggage label.
            // Any other value leaves the move label as it was.
            switch (value)
            {
                case ItemStorageType.Storage:
                    MoveButton.Label = TermDefinition.HomeItemSelectionDialog.MoveToStorehouse;
                    break;
                case ItemStorageType.Baggage:
                    MoveButton.Label = TermDefinition.HomeItemSelectionDialog.MoveToBaggage;
                    break;
            }
        }
    }

    public class HomeItemOperationDialogModel : BindableBase
    {
        private ItemModel _itemModel;

        /// <summary>
        /// All values are fixed at construction; the setters are private auto-properties that
        /// nothing else assigns.
        /// </summary>
        public HomeItemOperationDialogModel(ItemModel itemModel, Item item, bool canEquip, bool isEquipped, ItemStorageType selectionType)
        {
            _itemModel = itemModel;
            Item = item;
            CanEquip = canEquip;
            IsEquipped = isEquipped;
            SelectionType = selectionType;
        }

        public Item Item
        {
            get;
            private set;
        }

        public bool CanEquip
        {
            get;
            private set;
        }

        public bool IsEquipped
        {
            get;
            private set;
        }

        public string ComparisonText
        {
            get
            {
                // The comparison is recomputed on every read from the item and the item model it
                // was given.
                return this.Item.GetComparisonText(_itemModel);
            }
        }

        public ItemStorageType SelectionType
        {
            get;
            private set;
        }
    }
}
