/*
 * Shows the dungeon shop as a dialog whose result is a RewardItem. DungeonShopDialogModel supplies
 * the content models and the medal value, the list view renders the entries, and clicking an entry
 * closes the dialog with that entry's item as the result. Binding runs at start if a model is
 * already set, and again on each data-context change. Start also sets fixed texts, sounds and
 * gamepad handlers, and the async start step plays a help entry.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.ResourceModel;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Home
{
    [WelneLio.DataContextType(typeof(DungeonShopDialogModel))]
    public class DungeonShopDialog : ResultDialogBase<RewardItem>
    {
        [SerializeField] Text _titleText = default;
        [SerializeField] BrateVo.DotRike.UI.CommonButton _tipsButton = default;
        [SerializeField] ScrollRect _scrollRect = default;
        [SerializeField] WelneLio.UI.Controls.ListView _contentListView = default;
        [SerializeField] Text _medalLabelText = default;
        [SerializeField] Text _medalValueText = default;
        [SerializeField] BrateVo.DotRike.UI.CommonButton _closeButton = default;

        public DungeonShopDialogModel ViewModel => DataContext as DungeonShopDialogModel;

        private void SetBindingThis(DungeonShopDialogModel value)
        {
            // The click subscription goes into DataContextDisposables, the set used for bindings
            // to the current model, not the dialog-wide Disposables that hold the gamepad
            // handlers. A click closes the dialog with the clicked content's x.Item.Item as the
            // RewardItem result.
            this.DataContextDisposables.Add(_contentListView.ItemClicked.Subscribe((DungeonShopContentModel x) =>
            {
                Close(x.Item.Item);
            }));
            // Medal is read only when binding. The property-change switch below has no cases, so
            // this text keeps the value from bind time.
            _medalValueText.text = value.Medal.ToSeparateString();
            _contentListView.DataContext = value.ContentModels;
        }

        private void OnStart()
        {
            this.DataContextChanged.Subscribe((dc) =>
            {
                if (ViewModel == null)
                {
                    return;
                }

                SetBindingThis(ViewModel);
            });

            this.SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                }
            });

            // Binds a model that is already present at start. Models assigned later go through the
            // DataContextChanged handler above.
            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();

            this.Play(SoundEffects.SystemOpenDialog);
            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;
            _titleText.text = TermDefinition.DungeonShopDialog.Title;
            _medalLabelText.text = TermDefinition.ShopPurchaseDialog.PossessionMedal;

            var gamePad = this.GetDataBagValue<GamePadController>();
            // B closes the dialog without passing a chosen item. LB starts the forced help
            // playback for entry 5900 and does not wait for it.
            gamePad.ClickButtonDown(GamePadController.ButtonType.B, _closeButton, Disposables, () =>
            {
                Close();
            });
            gamePad.ClickButtonDown(GamePadController.ButtonType.LB, _tipsButton, Disposables, () =>
            {
                var helpManager = this.GetDataBagValue<HelpManager>();
                helpManager.ForcePlayHelpAsync(5900).FireAndForget();
            });
        }

        protected override Task StartAsync(CancellationToken ct)
        {
            // Returns the help playback task for the same entry the LB handler uses. Here it goes
            // through PlayHelpAsync, not the forced call.
            var helpManager = this.GetDataBagValue<HelpManager>();
            return helpManager.PlayHelpAsync(5900);
        }
    }
}
