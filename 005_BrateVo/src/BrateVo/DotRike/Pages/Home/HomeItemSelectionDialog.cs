/*
 * Lists the items of the open tab, bag or storehouse, with their count over capacity, and runs the
 * operations chosen on them as coroutines that show further dialogs. Every change goes through the
 * model, which rebuilds its content list and count and raises property changes. The dialog redraws
 * the list, the tabs and the count from those events rather than after each call. Gamepad and
 * button handlers are bound again for each data context and held in DataContextDisposables, while
 * fixed labels are set once at start.
 */
using System;
using System.Collections;
using System.Linq;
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
    /// The bag and the storehouse. A chosen item opens its operations (sell, move, equip); the
    /// dialog always closes with Back, for the caller to go on where it was.
    /// </summary>
    [DataContextType(typeof(HomeItemSelectionDialogModel))]
    public class HomeItemSelectionDialog : ResultDialogBase<HomeViewBase.SelectDungeonNavigationType>, IDataContextType, IDialogUser, IAudioConsumer, IComposite
    {
        [SerializeField] private Text _titleText;
        [SerializeField] private CommonToggle _baggageTab;
        [SerializeField] private CommonToggle _storehouseTab;
        [SerializeField] private Text _itemCountLabelText;
        [SerializeField] private Text _itemCountValueText;
        [SerializeField] private Text _contentListText;
        [SerializeField] private ScrollRect _scrollRect;
        [SerializeField] private ListView _contentListView;
        [SerializeField] private CommonButton _sortButton;
        [SerializeField] private CommonButton _sellButton;
        [SerializeField] private CommonButton _expandButton;
        [SerializeField] private CommonButton _closeButton;

        Type IDataContextType.DataContextType => typeof(HomeItemSelectionDialogModel);

        public HomeItemSelectionDialogModel ViewModel => (HomeItemSelectionDialogModel)DataContext;

        private void OnStart()
        {
            // On a new data context the handlers are bound again for that model and the list is
            // redrawn.
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null) return;
                SetBindingThis(ViewModel);
                SetContentModels(ViewModel.ContentModels);
            });
            // Only these three properties are redrawn; ItemCount is set by every Invalidate, so
            // the count text follows each move, sale, sort or purchase.
            SourcePropertyChangedEvent.Subscribe(x =>
            {
                switch (x.EventArgs.PropertyName)
                {
                    case nameof(ViewModel.ContentModels):
                        // ViewModel may already be null here; SetContentModels then shows the
                        // no-items message.
                        SetContentModels(ViewModel?.ContentModels);
                        break;
                    case nameof(ViewModel.StorageType):
                    case nameof(ViewModel.ItemCount):
                        // The tabs, the expand button and the count share one redraw, since the
                        // open tab decides which capacity the count uses.
                        SetStorageType(ViewModel);
                        break;
                }
            });
            // Binds at once when the model was set before start, as the subscription only sees
            // later changes.
            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetContentModels(ViewModel.ContentModels);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();

            this.Play(SoundEffects.SystemOpenDialog);
            _titleText.text = TermDefinition.HomeItemSelectionDialog.Title;
            _baggageTab.Label = TermDefinition.HomeItemSelectionDialog.BaggageTab;
            _storehouseTab.Label = TermDefinition.HomeItemSelectionDialog.StorehouseTab;
            _sortButton.Label = TermDefinition.HomeItemSelectionDialog.Sort;
            _sellButton.Label = TermDefinition.Common.Sell;
            _expandButton.Label = TermDefinition.Common.ExpandCapacity;
            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;
        }

        private void SetBindingThis(HomeItemSelectionDialogModel value)
        {
            SetStorageType(value);
            var gamePad = this.GetDataBagValue<GamePadController>();
            // Only the tab turned on changes the model, and turning the other tab off is ignored;
            // the model also skips a switch to the tab already open.
            gamePad.ToggleChangedButtonDown(GamePadController.ButtonType.Left, _baggageTab, DataContextDisposables, on => { if (on) value.SetStorageType(ItemStorageType.Baggage); });
            gamePad.ToggleChangedButtonDown(GamePadController.ButtonType.Right, _storehouseTab, DataContextDisposables, on => { if (on) value.SetStorageType(ItemStorageType.Storehouse); });
            gamePad.ClickButtonDown(GamePadController.ButtonType.X, _sortButton, DataContextDisposables, () => value.SortItems());
            // Sell offers every item of the open tab at once, read at the moment the button is
            // pressed.
            gamePad.ClickButtonDown(GamePadController.ButtonType.Y, _sellButton, DataContextDisposables, () => Run(SellIterator(value, value.Items)));
            gamePad.ClickButtonDown(GamePadController.ButtonType.RB, _expandButton, DataContextDisposables, () => Run(ExpandStorehouseIterator(value)));
            // Back is the only result this dialog closes with.
            gamePad.ClickButtonDown(GamePadController.ButtonType.B, _closeButton, DataContextDisposables, () => Close(HomeViewBase.SelectDungeonNavigationType.Back));
            DataContextDisposables.Add(_contentListView.ItemClicked.Subscribe<HomeItemSelectionContentModel>(x => Run(OperationIterator(value, x.Item))));
            // Scrolling with the gamepad picks a row by its index in the list's source, which
            // holds the content models set by SetContentModels.
            DataContextDisposables.Add(new GamePadScroll(gamePad, _scrollRect, index =>
                Run(OperationIterator(value, ((HomeItemSelectionContentModel)_contentListView.ItemsSource[index]).Item))));
        }

        private void SetStorageType(HomeItemSelectionDialogModel value)
        {
            if (value == null) return;
            _baggageTab.IsOn = value.IsBaggage;
            _storehouseTab.IsOn = !value.IsBaggage;
            // Extension is offered only on the storehouse tab; the bag's capacity comes from the
            // character.
            _expandButton.gameObject.SetActive(!value.IsBaggage);
            _itemCountLabelText.text = value.StorageType.FormatItemCountFormat();
            _itemCountValueText.text = value.ItemCount.Format();
        }

        private void SetContentModels(HomeItemSelectionContentModel[] value)
        {
            // A null or empty list shows the no-items message; any item clears it.
            _contentListText.text = value.EmptyIfNull().Any() ? string.Empty : TermDefinition.Common.NoItemsFoundMessage;
            _contentListView.DataContext = value;
        }

        private void Run(IEnumerator routine)
        {
            // Each operation runs as its own coroutine, and the handler does not wait for it.
            TaskHelper.StartCoroutine(routine).FireAndForget();
        }

        private IEnumerator OperationIterator(HomeItemSelectionDialogModel model, Item item)
        {
            // The operation dialog is told whether equip is offered, whether the item is equipped,
            // and where a move would send it.
            var dm = this.GetDataBagValue<DialogModelFactory>().CreateHomeItemOperation(item, model.CanEquip(item), model.IsEquipped(item), model.MoveDestination);
            var t = this.GetDialogGroup().ShowAsync<HomeItemOperationResultType>(dm);
            yield return t;
            // Results not listed here change nothing.
            switch (t.Result)
            {
                case HomeItemOperationResultType.Sell:
                    yield return SellIterator(model, new[] { item });
                    break;
                case HomeItemOperationResultType.Equip:
                    model.ToggleEquipment(item);
                    break;
                case HomeItemOperationResultType.Move:
                    // Move has already read the tab again whether or not it succeeded, so only a
                    // failure goes on.
                    if (model.Move(item)) break;
                    // A full storehouse may be extended; a full bag can only be sorted.
                    if (model.IsBaggage)
                    {
                        var labels = new[] { TermDefinition.Common.Close, TermDefinition.HomeItemSelectionDialog.ExpandStorehouse };
                        var confirm = this.GetDialogGroup().ShowAsync(TermDefinition.HomeItemSelectionDialog.ConfirmStorehouseExtension, CommonDialogMode.YesNo, buttonLabels: labels);
                        yield return confirm;
                        if (confirm.Result) yield return ExpandStorehouseIterator(model);
                    }
                    else
                    {
                        // From the storehouse tab the destination is the bag, whose capacity comes
                        // from the character.
                        yield return this.GetDialogGroup().ShowAsync(TermDefinition.Common.CanNotMoveItem);
                    }
                    break;
            }
        }

        private IEnumerator SellIterator(HomeItemSelectionDialogModel model, Item[] items)
        {
            // An empty tab skips the selling dialog.
            if (!items.Any()) yield break;
            var dm = this.GetDataBagValue<DialogModelFactory>().CreateHomeItemSelling(items);
            yield return this.GetDialogGroup().ShowAsync<bool>(dm);
            // The list is read again whatever the selling dialog returned.
            model.Invalidate();
        }

        /// <summary>
        /// Buys the next storehouse extension; the capacity grows once the purchase is done.
        /// </summary>
        private IEnumerator ExpandStorehouseIterator(HomeItemSelectionDialogModel model)
        {
            var product = model.ExtendStorehouseCapacityProductMaster;
            // With nothing left to buy, only the maximum message is shown.
            if (product == null)
            {
                yield return this.GetDialogGroup().ShowAsync(TermDefinition.ExtendStorehouseCapacityDialog.StorehouseCapacityMaxErrorMessage);
                yield break;
            }
            var dm = this.GetDataBagValue<DialogModelFactory>().CreatePurchase(product,
                TermDefinition.PurchaseDialog.ConfirmPurchaseExpandMessageFormat,
                TermDefinition.PurchaseDialog.CompletedPurchaseExpandMessageFormat);
            yield return this.GetDialogGroup().ShowAsync<bool>(dm);
            // The tab is read again whatever the purchase returned, so a bought extension shows in
            // the count.
            model.Invalidate();
        }
    }
}
