/*
 * Lists the expeditions and returns the one the player confirms. Choosing an entry, by click or
 * gamepad scroll, runs SelectExpeditionIterator. An unlocked entry opens a detail dialog, and a
 * true result closes this dialog with that entry's ExpeditionMaster. A locked entry shows its
 * unlock message or a purchase dialog and leaves this dialog open. ExpeditionSelectionDialogModel
 * builds one content model per expedition master and mirrors the ExpeditionModel's ticket count
 * once first attached; the dialog redraws the ticket, list and remaining-count texts when the data
 * context is set or the matching property changes.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.ComponentModel;
using WelneLio.Inventories;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using TaskNavigation;
using TaskNavigation.Navigatables.Dialogs;
using UniRx;
using UnityEngine.UI;
using UnityEngine;

namespace BrateVo.DotRike.Pages.Home
{
    /// <summary>
    /// ExpeditionMaster is the result type that Close(data.Master) hands back to the caller.
    /// </summary>
    [DataContextType(typeof(ExpeditionSelectionDialogModel))]
    public class ExpeditionSelectionDialog : ResultDialogBase<ExpeditionMaster>, IDataContextType, IDialogUser
    {
        [SerializeField] private Text _titleText;
        [SerializeField] private Text _ticketCountLabelText;
        [SerializeField] private Text _ticketCountValueText;
        [SerializeField] private Text _availableCountLabelText;
        [SerializeField] private Text _availableCountValueText;
        [SerializeField] private ScrollRect _scrollRect;
        [SerializeField] private ListView _contentListView;
        [SerializeField] private CommonButton _closeButton;
        [SerializeField] private CommonButton _buyTicketButton;


        Type IDataContextType.DataContextType => typeof(ExpeditionSelectionDialogModel);

        public ExpeditionSelectionDialogModel ViewModel => (ExpeditionSelectionDialogModel)DataContext;


        void OnStart()
        {
            // A new data context replays the help and redraws every value.
            this.DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null)
                {
                    return;
                }

                SetBindingThis(ViewModel);
                SetExpeditionTicket(ViewModel?.ExpeditionTicket ?? 0);
                SetContentModels(ViewModel?.ContentModels);
                SetCompleteInstantlyRemainingCount(ViewModel?.CompleteInstantlyRemainingCount ?? 0);
            });

            SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case nameof(ExpeditionSelectionDialogModel.ExpeditionTicket):
                        SetExpeditionTicket(ViewModel?.ExpeditionTicket ?? 0);
                        break;
                    case nameof(ExpeditionSelectionDialogModel.ContentModels):
                        SetContentModels(ViewModel?.ContentModels);
                        break;
                    case nameof(ExpeditionSelectionDialogModel.CompleteInstantlyRemainingCount):
                        SetCompleteInstantlyRemainingCount(ViewModel?.CompleteInstantlyRemainingCount ?? 0);
                        break;
                }
            });

            // Covers a data context set before StartInternal ran.
            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetExpeditionTicket(ViewModel?.ExpeditionTicket ?? 0);
                SetContentModels(ViewModel?.ContentModels);
                SetCompleteInstantlyRemainingCount(ViewModel?.CompleteInstantlyRemainingCount ?? 0);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();

            OnStart();

            this.Play(SoundEffects.SystemOpenDialog);
            _titleText.text = TermDefinition.ExpeditionSelectionDialog.Title;
            _ticketCountLabelText.text = TermDefinition.ExpeditionSelectionDialog.TicketCounts;
            _availableCountLabelText.text = TermDefinition.ExpeditionSelectionDialog.AvailableCounts;
            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;
            _buyTicketButton.Label = TermDefinition.ExpeditionSelectionDialog.BuyTicket;
            var ctrl = this.GetDataBagValue<GamePadController>();
            // B closes the dialog with no result.
            ctrl.ClickButtonDown(GamePadController.ButtonType.B, _closeButton, Disposables, () => { Close(); });
            // Y opens the ticket shop without waiting for it, so the ticket count here follows the
            // model's ExpeditionTicket updates, not the shop's result.
            ctrl.ClickButtonDown(GamePadController.ButtonType.Y, _buyTicketButton, Disposables, () =>
            {
                var dm = this.GetDataBagValue<DialogModelFactory>().CreateTicketShop();
                this.GetDialogGroup().ShowAsync(dm).FireAndForget();
            });

            // A gamepad selection in the scroll view looks up the chosen index in the list's
            // ItemsSource and runs the same selection flow as a click; the scroll helper is
            // disposed with the dialog.
            Disposables.Add(new GamePadScroll(this.GetDataBagValue<GamePadController>(), _scrollRect, index =>
            {
                var dm = (ExpeditionSelectionContentModel)_contentListView.ItemsSource[index];
                TaskHelper.StartCoroutine(SelectExpeditionIterator(dm)).FireAndForget();
            }));
        }

        void SetBindingThis(ExpeditionSelectionDialogModel value)
        {
            var helpManager = this.GetDataBagValue<HelpManager>();
            // Started without awaiting, so binding does not wait for the help to finish.
            helpManager.PlayHelpAsync(HelpType.充消化試合選択画面).FireAndForget();
        }

        void SetContentModels(ExpeditionSelectionContentModel[] value)
        {
            // The array becomes the list's data context, and each item click runs the selection
            // flow; the click subscription goes into DataContextDisposables.
            _contentListView.DataContext = value;
            DataContextDisposables.Add(_contentListView.ItemClicked.Subscribe<ExpeditionSelectionContentModel>(x =>
                {
                    TaskHelper.StartCoroutine(SelectExpeditionIterator(x)).FireAndForget();
                }
            ));
        }

        void SetExpeditionTicket(int value)
        {
            _ticketCountValueText.text = string.Format(TermDefinition.ExpeditionSelectionDialog.TicketCountsFormat, value);
        }

        void SetCompleteInstantlyRemainingCount(int value)
        {
            _availableCountValueText.text = string.Format(TermDefinition.ExpeditionSelectionDialog.AvailableCountsFormat, value);
        }

        IEnumerator SelectExpeditionIterator(ExpeditionSelectionContentModel data)
        {
            // For an unlocked entry, the detail dialog's bool decides: true closes this dialog
            // with the master as its result, and false returns to the list.
            if (!data.IsLocked)
            {
                var dm = this.GetDataBagValue<DialogModelFactory>().CreateExpeditionDetail(data.Master.Id);
                var dialog = this.GetDialogGroup().ShowAsync<bool>(dm);
                yield return dialog;

                if (dialog.Result)
                {
                    Close(data.Master);
                }
            }
            else
            {
                // For a locked entry, the unlock condition's Discriminator picks the response; any
                // other discriminator value does nothing.
                switch (data.Master.UnlockCondition.Discriminator)
                {
                    // Both this case and UnlockByScenario only show the master's UnlockMessage.
                    case UnlockConditionType.Unimplemented:
                        yield return this.GetDialogGroup().ShowAsync(data.Master.UnlockMessage);
                        break;
                    case UnlockConditionType.UnlockByScenario:
                        yield return this.GetDialogGroup().ShowAsync(data.Master.UnlockMessage);
                        break;
                    case UnlockConditionType.Paid:
                        {
                            // A Paid discriminator is taken to mean the condition is an
                            // UnlockConditionPaid. The purchase dialog gets its product and the
                            // expedition-specific confirm and completed message formats, and this
                            // dialog stays open afterwards.
                            var paid = (UnlockConditionPaid)data.Master.UnlockCondition;
                            var dm = this.GetDataBagValue<DialogModelFactory>().CreatePurchase(paid.ProductMaster, TermDefinition.PurchaseDialog.ConfirmPurchaseExpeditionMessageFormat, TermDefinition.PurchaseDialog.CompletedPurchaseExpeditionMessageFormat);
                            var dialog = this.GetDialogGroup().ShowAsync(dm);
                            yield return dialog;
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Holds the ticket count and expedition entries as notifying properties and forwards unlock
    /// and remaining-count queries to the ExpeditionModel.
    /// </summary>
    public class ExpeditionSelectionDialogModel : DisposeOnDetachingBindableBase
    {
        public int ExpeditionTicket
        {
            get { return _value.ExpeditionTicket; }
            set { SetProperty(ref _value.ExpeditionTicket, value, ExpeditionTicketProperty); }
        }

        public ExpeditionSelectionContentModel[] ContentModels
        {
            get { return _value.ContentModels; }
            set { SetProperty(ref _value.ContentModels, value, ContentModelsProperty); }
        }

        /// <summary>
        /// Read from the ExpeditionModel on each access; it has no setter or cached event args
        /// here, so the view picks up a new value when the data context is applied.
        /// </summary>
        public int CompleteInstantlyRemainingCount
        {
            get { return _model.GetCompleteInstantlyRemainingCount(); }
        }

        static readonly PropertyChangedEventArgs ExpeditionTicketProperty = new PropertyChangedEventArgs(nameof(ExpeditionTicket));
        static readonly PropertyChangedEventArgs ContentModelsProperty = new PropertyChangedEventArgs(nameof(ContentModels));

        /// <summary>
        /// Backing fields for the two notifying properties.
        /// </summary>
        struct NotifyRecord
        {
            public int ExpeditionTicket;
            public ExpeditionSelectionContentModel[] ContentModels;
        }

        NotifyRecord _value;

        ExpeditionModel _model;

        public ExpeditionSelectionDialogModel(ExpeditionModel expeditionModel, MasterRepository masters)
        {
            _model = expeditionModel;

            // One content model per expedition master, in MasterRepository order, all sharing the
            // same ExpeditionModel.
            ContentModels = masters.Expeditions.Select(x => new ExpeditionSelectionContentModel(x, _model)).ToArray();
        }

        public bool IsUnlocked(int expeditionId)
        {
            return _model.IsUnlocked(expeditionId);
        }

        /// <summary>
        /// The ticket subscription starts only on first attach and is kept in Disposables; copying
        /// the current value right after gives the view a count before any update arrives.
        /// </summary>
        protected override void OnFirstAttaching()
        {
            base.OnFirstAttaching();

            Disposables.Add(_model.ExpeditionTicket.ItemUpdated()
                .Subscribe(x => ExpeditionTicket = x));

            ExpeditionTicket = _model.ExpeditionTicket.Item;
        }
    }
}
