/*
 * Startup dialog that shows the Unity Analytics opt-out status and lets the player open the data
 * privacy page. The status is fetched on start and again after each visit to that page, and is
 * written into the description text. The opt-out action (A button) fetches the privacy URL from
 * Unity Analytics, opens it, and then refreshes the status; if the fetch fails, an error dialog is
 * shown first. When the model has a privacy policy, the Y button opens its URL, and B closes the
 * dialog. The callback-based analytics calls are wrapped in TaskCompletionSource tasks tied to the
 * cancellation token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace BrateVo.DotRike.Pages.Startup
{
    [DataContextType(typeof(OptOutDialogModel))]
    public class OptOutDialog : ResultDialogBase<bool>, IDataContextType, IAudioConsumer, IDialogUser
    {
        [SerializeField]
        Text _descriptionText = null;
        [SerializeField]
        CommonButton _privacyPolicyButton = null;
        [SerializeField]
        CommonButton _closeButton = null;
        [SerializeField]
        CommonButton _optOutButton = null;

        Type IDataContextType.DataContextType => typeof(OptOutDialogModel);

        /// <summary>
        /// ViewModel
        /// </summary>
        public OptOutDialogModel ViewModel => (OptOutDialogModel)DataContext;

        void SetBindingThis(OptOutDialogModel value)
        {
            // The gamepad controller from the data bag serves both bindings below.
            GamePadController controller = this.GetDataBagValue<GamePadController>();

            //下部アクションバー
            controller.ClickButtonDown(GamePadController.ButtonType.A, _optOutButton, DataContextDisposables,
                () =>
                {
                    // The status refresh runs only if the URL step succeeds, and cancelling
                    // NavigationToken stops the chain.
                    OpenDataURLAsync(NavigationToken)
                        .OnSuccessWithTask(() => GetOptOutStatusAsync(NavigationToken))
                        .FireAndForget();
                }, true);

            // Without a policy entry, the Y binding and the button label are skipped.
            if(value.PrivacyPolicy != null)
            {
                _privacyPolicyButton.Label = value.PrivacyPolicy.Title;

                controller.ClickButtonDown(GamePadController.ButtonType.Y, _privacyPolicyButton, DataContextDisposables, () =>
                {
                    Application.OpenURL(value.PrivacyPolicy.Url);
                }, true);
            }
        }

        void OnStart()
        {
            //View Model の更新
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null)
                {
                    return;
                }

                SetBindingThis(ViewModel);
            });

            //View Model の 更新を、Viewに通知する 
            SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case nameof(OptOutDialogModel.PrivacyPolicy):
                        break;

                    default:
                        break;
                }
            });


            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();

            OnStart();

            //効果音：オープン
            this.Play(SoundEffects.SystemOpenDialog);

            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;

            _optOutButton.Label = TermDefinition.OptOutDialog.OptOut;

            // B closes the dialog with no explicit result argument, and the binding uses the
            // page-lifetime Disposables.
            GamePadController controller = this.GetDataBagValue<GamePadController>();

            //下部アクションバー
            controller.ClickButtonDown(GamePadController.ButtonType.B, _closeButton, Disposables, () =>
            {
                Close();
            }, true);
        }

        /// <summary>
        /// The dialog's start work is the first status fetch, which fills the description.
        /// </summary>
        protected override Task StartAsync(CancellationToken ct)
        {
            return GetOptOutStatusAsync(ct);
        }

       /// <summary>
       /// Turns the callback-based URL fetch into a task. Cancellation cancels it, success opens
       /// the URL and completes it, and failure completes it only after the error dialog finishes
       /// successfully.
       /// </summary>
       Task OpenDataURLAsync(CancellationToken ct)
        {
            var tcs = new TaskCompletionSource<Null>();

            ct.Register(() =>
            {
                tcs.TrySetCanceled();
            });

            Action<string> onSuccess = (url) =>
            {
                Application.OpenURL(url);
                tcs.TrySetResult(null);
            };

            Action<string> onFailure = (reason) =>
            {
                this.GetDialogGroup().ShowAsync(string.Empty, string.Format("Failed to get data privacy page URL: {0}", reason), ct)
                    .OnSuccess(() => tcs.TrySetResult(null))
                    .FireAndForget();
            };

            UnityEngine.Analytics.DataPrivacy.FetchPrivacyUrl(onSuccess, onFailure);

            return tcs.Task;
        }

        /// <summary>
        /// Wraps the opt-out status callback: the result is set first, and then the description
        /// text is updated from the same bool.
        /// </summary>
        Task<bool> GetOptOutStatusAsync(CancellationToken ct)
        {
            var tcs = new TaskCompletionSource<bool>();

            ct.Register(() =>
            {
                tcs.TrySetCanceled();
            });

            UnityEngine.Analytics.DataPrivacy.GetOptOutStatus(optOut =>
            {
                tcs.TrySetResult(optOut);
                _descriptionText.text = optOut.Format(TermDefinition.OptOutDialog.DescriptionFormat);
            }
            );

            return tcs.Task;
        }
    }

    /// <summary>
    /// Holds the privacy policy entry given by the caller; the dialog checks it for null before
    /// binding.
    /// </summary>
    public class OptOutDialogModel : GeneratedCommon.Data.BindableBase
    {
        public OptionMenuPrivacyPolicy PrivacyPolicy { get; private set; }

        public OptOutDialogModel(OptionMenuPrivacyPolicy privacyPolicy)
        {
            PrivacyPolicy = privacyPolicy;
        }
    }
}
