/*
 * Shows a support menu with an optional FAQ entry and three contact entries, each of which opens a
 * prepared mail. The list is built from the view model when the context is bound. A list click and
 * a gamepad selection both run the chosen entry's SelectedAction. At start the dialog also plays a
 * help sequence, and B closes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UniRx;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.UI.Controls;
using TaskNavigation.Navigatables.Dialogs;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using UniRx.Triggers;

namespace BrateVo.DotRike.Pages
{
    [DataContextType(typeof(SupportMenuDialogModel))]
    public class SupportMenuDialog : DialogBase, IDataContextType, IDialogUser, IAudioConsumer
    {
        [SerializeField]
        private Text _titleText;
        [SerializeField]
        private ScrollRect _scrollRect;
        [SerializeField]
        private ListView _contentListView;
        [SerializeField]
        private CommonButton _closeButton;

        Type IDataContextType.DataContextType
        {
            get { return typeof(SupportMenuDialogModel); }
        }

        public SupportMenuDialogModel ViewModel
        {
            get { return (SupportMenuDialogModel)DataContext; }
        }

        private void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null)
                {
                    return;
                }
                this.SetBindingThis(ViewModel);
            });
		    this.SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                default:
                    break;
                }
            });
            if (ViewModel != null)
            {
                this.SetBindingThis(ViewModel);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();
			this.OnStart();

            this.Play(SoundEffects.SystemOpenDialog);

            this._titleText.text = TermDefinition.SupportMenuDialog.Title;
            this._closeButton.Label = TermDefinition.Common.Close;
            this._closeButton.Sound = SoundEffects.SystemCancel;

            var gamePadController = this.GetDataBagValue<GamePadController>();
            gamePadController.ClickButtonDown(GamePadController.ButtonType.B, _closeButton, Disposables, () =>
            {
                this.Close();
            });
            // GamePadScroll reports a row index into the list's items source. The entry at that
            // index is cast back and run the same way a click would run it, and the scroller is
            // disposed with the dialog.
            this.Disposables.Add(new GamePadScroll(gamePadController, this._scrollRect, index =>
            {
                var optionMenuContentModel = (OptionMenuContentModel)this._contentListView.ItemsSource[index];
                optionMenuContentModel.SelectedAction(optionMenuContentModel);
            }));
        }

        /// <summary>
        /// Passes a fixed help id to the help manager; the returned task is the dialog's start
        /// work.
        /// </summary>
        protected override Task StartAsync(CancellationToken ct)
        {
            var helpManager = this.GetDataBagValue<HelpManager>();
            return helpManager.PlayHelpAsync(2008);
        }

        private void SetBindingThis(SupportMenuDialogModel value)
        {
            // The lazy sequence is materialised, so the list receives a fixed array and the
            // entries are created only once per binding.
            var source = this.CreateContentModels(value).ToArray();
            this._contentListView.DataContext = source;
            // Each click passes the entry to its own action, which lets the action read the
            // entry's label.
            this.DataContextDisposables.Add(this._contentListView.ItemClicked
                .Subscribe<OptionMenuContentModel>(m =>
                {
                    m.SelectedAction(m);
                }));
        }

        /// <summary>
        /// Builds the entries in display order. The FAQ entry exists only when the model has
        /// document items; it opens a how-to-play dialog without awaiting it and closes this dialog
        /// at once. The mail entries use their own label as the mail subject.
        /// </summary>
        private IEnumerable<OptionMenuContentModel> CreateContentModels(SupportMenuDialogModel model)
        {
            if (model.DocumentItems != null)
            {
                yield return new OptionMenuContentModel(TermDefinition.SupportMenuDialog.Faq, m =>
                {
                    var dialog = this.GetDataBagValue<DialogModelFactory>().CreateHowToPlay(TermDefinition.SupportMenuDialog.Faq, model.DocumentItems);
                    this.GetDialogGroup().ShowAsync(dialog).FireAndForget();
                    this.Close();
                });
            }

            yield return new OptionMenuContentModel(TermDefinition.SupportMenuDialog.OpinionAndRequestButtonLabel, m =>
            {
                SendMail(m.Label, TermDefinition.SupportMenuDialog.MailTemplate1);
            });
            yield return new OptionMenuContentModel(TermDefinition.SupportMenuDialog.GameRelatedProblemButtonLabel, m =>
            {
                SendMail(m.Label, TermDefinition.SupportMenuDialog.MailTemplate2);
            });
            yield return new OptionMenuContentModel(TermDefinition.SupportMenuDialog.InGamePurchaseRelatedProblemButtonLabel, m =>
            {
                SendMail(m.Label, TermDefinition.SupportMenuDialog.MailTemplate3);
            });
        }

        /// <summary>
        /// Builds a mailto URL whose body is the template header, a blank line and the device and
        /// build info. Subject and body are percent-encoded with Uri.EscapeDataString so spaces,
        /// newlines and symbols survive in the URL, which Application.OpenURL passes to the
        /// platform.
        /// </summary>
        private static void SendMail(string subject, string bodyHeader)
        {
            var body = string.Format("{0}\n\n{1}", bodyHeader, UserInfo);
            var recipient = "game-support@mail.example";
            subject = Uri.EscapeDataString(subject);
            body = Uri.EscapeDataString(body);
            Application.OpenURL("mailto:" + recipient + "?subject=" + subject + "&body=" + body);
        }

        /// <summary>
        /// Formatted afresh on each access from the product name, app version, build number, device
        /// model and operating system.
        /// </summary>
        private static string UserInfo
        {
            get
            {
                return string.Format(TermDefinition.SupportMenuDialog.UserInfoFormat, Application.productName, Application.version, BuildNumber.GetBuildNumber(), SystemInfo.deviceModel, SystemInfo.operatingSystem);
            }
        }
    }
}
