/*
 * Binds the sale dialog to its model: the list, the total, and three buttons, each doubled by a
 * gamepad key (X picks all, Y sells, B closes). Taps and gamepad scroll selection toggle rows.
 * Selling runs as a coroutine that first lists the picked unsellable items and stops if nothing
 * sellable is left. It then asks to confirm the total and, when an equipped item is picked, asks
 * once more before the model sells. Bindings made per data context go into DataContextDisposables,
 * so they belong to that context.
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
    /// Picks items and sells them after a confirmation showing the total, and a second one when an
    /// equipped item is among them. Closes with true once something was sold.
    /// </summary>
    [DataContextType(typeof(HomeItemSellingDialogModel))]
    public class HomeItemSellingDialog : ResultDialogBase<bool>, IDataContextType, IDialogUser, IAudioConsumer, IComposite
    {
        [SerializeField] private Text _titleText;
        [SerializeField] private Text _listHeaderText;
        [SerializeField] private Text _totalLabelText;
        [SerializeField] private Text _totalValueText;
        [SerializeField] private ScrollRect _scrollRect;
        [SerializeField] private ListView _contentListView;
        [SerializeField] private CommonButton _allSelectButton;
        [SerializeField] private CommonButton _sellButton;
        [SerializeField] private CommonButton _closeButton;

        Type IDataContextType.DataContextType => typeof(HomeItemSellingDialogModel);

        public HomeItemSellingDialogModel ViewModel => (HomeItemSellingDialogModel)DataContext;

        private void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null) return;
                SetBindingThis(ViewModel);
            });
            SourcePropertyChangedEvent.Subscribe(x =>
            {
                // Only total changes are followed here; the list rows track their own picked mark.
                if (x.EventArgs.PropertyName == nameof(ViewModel.TotalSellingPrice))
                    _totalValueText.text = ViewModel?.TotalSellingPrice.ToString();
            });
            if (ViewModel != null) SetBindingThis(ViewModel);
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();

            this.Play(SoundEffects.SystemOpenDialog);
            _titleText.text = TermDefinition.HomeItemSellingDialog.Title;
            _listHeaderText.text = TermDefinition.HomeItemSelectionDialog.ListHeader;
            _totalLabelText.text = TermDefinition.ConfirmSellItemsDialog.TotalSellingPrice;
            _allSelectButton.Label = TermDefinition.HomeItemSelectionDialog.AllSelect;
            _sellButton.Label = TermDefinition.Common.Sell;
            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;
        }

        private void SetBindingThis(HomeItemSellingDialogModel value)
        {
            // The list gets the model's own array, so row clicks hand back those same content
            // models for Toggle.
            _contentListView.DataContext = value.ContentModels;
            _totalValueText.text = value.TotalSellingPrice.ToString();
            var gamePad = this.GetDataBagValue<GamePadController>();
            gamePad.ClickButtonDown(GamePadController.ButtonType.X, _allSelectButton, DataContextDisposables, () => value.SelectAll());
            // Selling starts as a detached coroutine that nothing waits for. It ends by closing
            // the dialog, or quietly when a confirmation is declined.
            gamePad.ClickButtonDown(GamePadController.ButtonType.Y, _sellButton, DataContextDisposables, () => TaskHelper.StartCoroutine(SellIterator(value)).FireAndForget());
            gamePad.ClickButtonDown(GamePadController.ButtonType.B, _closeButton, DataContextDisposables, () => Close(false));
            DataContextDisposables.Add(_contentListView.ItemClicked.Subscribe<HomeItemSellingContentModel>(x => value.Toggle(x)));
            // The gamepad scroll reports a row index into ContentModels, and that row is toggled
            // as a click would toggle it.
            DataContextDisposables.Add(new GamePadScroll(gamePad, _scrollRect, index => value.Toggle(value.ContentModels[index])));
        }

        private IEnumerator SellIterator(HomeItemSellingDialogModel model)
        {
            // Items that cannot be sold are listed first, then left out.
            var unsellable = model.SelectedUnsellableItems;
            // The notice about unsellable items is awaited before going on, but nothing it returns
            // is read.
            if (unsellable.Any())
                yield return this.GetDialogGroup().ShowAsync(new HomeFeedItemSellingDialogModel(unsellable));
            // With only unsellable items picked, or none, selling stops here: picking two price-0
            // items ends after the notice.
            if (!model.SelectedSellableContents.Any()) yield break;

            var description = TermDefinition.ConfirmSellItemsDialog.Description + "\n\n"
                + TermDefinition.ConfirmSellItemsDialog.TotalSellingPrice + " : " + model.TotalSellingPrice;
            var confirm = this.GetDialogGroup().ShowAsync(description, CommonDialogMode.YesNo);
            yield return confirm;
            if (!confirm.Result) yield break;

            // Asked only after the total is accepted, so selling an equipped item takes two Yes
            // answers.
            if (model.ContainsEquipped)
            {
                var equipped = this.GetDialogGroup().ShowAsync(TermDefinition.ConfirmSellItemsDialog.ConfirmEquipped, CommonDialogMode.YesNo);
                yield return equipped;
                if (!equipped.Result) yield break;
            }

            // Removes the sold items, adds the gold, then unpicks every row and resets the total
            // before the dialog closes.
            model.Sell();
            this.Play(SoundEffects.EffectMoneyCheckOut);
            Close(true);
        }
    }
}
