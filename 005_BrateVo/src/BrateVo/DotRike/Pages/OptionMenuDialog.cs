/*
 * An options menu dialog that turns the OptionMenu entries supplied by its model into list
 * buttons, each carrying a label, an icon name and an action. Actions run from a list click or
 * from a gamepad scroll selection, and both invoke the entry's SelectedAction with the entry
 * itself. An entry may toggle a setting and relabel itself, open another dialog, or close this
 * dialog with an OptionMenuDialogResult. Client settings are saved on pause or quit and when the
 * dialog closes. The credits entry hides the dialog and home page, swaps the BGM, then restores
 * both.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WelneLio;
using WelneLio.Audio;
using WelneLio.UI.Controls;
using TaskNavigation.Navigatables.Dialogs;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.Pages.Home;
using BrateVo.DotRike.UI;
using UnityEngine;
using UnityEngine.UI;
using GeneratedCommon.Tasks;

namespace BrateVo.DotRike.Pages
{
    [DataContextType(typeof(OptionMenuDialogModel))]
    public class OptionMenuDialog : ResultDialogBase<OptionMenuDialogResult>, IDataContextType, IDialogUser
    {
        #region Components
        [SerializeField]
        private Text _titleText = null;

        [SerializeField]
        private ScrollRect _scrollRect = null;

        [SerializeField]
        private ListView _contentListView = null;

        [SerializeField]
        private CommonButton _closeButton = null;

        [SerializeField]
        private CommonButton _backTitleButton = null;

        /// <summary>
        /// Holds the BGM that was playing when the dialog opened; it is captured in StartInternal
        /// and resumed after the credits end.
        /// </summary>
        private IPlayList _currentBgm;
        #endregion

        Type IDataContextType.DataContextType
        {
            get { return typeof(OptionMenuDialogModel); }
        }

        public OptionMenuDialogModel ViewModel
        {
            get { return (OptionMenuDialogModel)DataContext; }
        }

        private void OnStart()
        {
            DataContextChanged
                .Subscribe(dc =>
                {
                    if (ViewModel == null)
                    {
                        return;
                    }
                    SetBindingThis(ViewModel);
                });

            // These three property names are matched but need no view update, since the entry
            // actions refresh labels themselves.
            SourcePropertyChangedEvent
                .Subscribe(value =>
                {
                    switch (value.EventArgs.PropertyName)
                    {
                        case "IsLiveBroadcasting":
                            break;
                        case "IsSignin":
#pragma warning disable 162, 429
                            break;
#pragma warning restore 162, 429
                        case "UsePushNotifications":
                            break;
                    }
                });

            // 機構が既にViewModel有りで生成している場合
            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
            }

        }

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();

            // DialogBaseTransitionStateMachine内で鳴らされるが、
            // OptionMenuDialogは複数開く事があるので、DialogBaseTransitionStateMachine処理待つ
            // 前に呼んで、SEを重ねて鳴らさないようにした
            this.Play(ResourceModel.SoundEffects.SystemOpenDialog);

            // 開いた時に再生中だったBGMを記憶
            _currentBgm = this.GetCurrentBgm();

            _titleText.text = TermDefinition.OptionMenuDialog.Title;
            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = ResourceModel.SoundEffects.SystemCancel;
            // ゲームパッド操作
            var gamePadController = this.GetDataBagValue<GamePadController>();
            // The B button and the gamepad scroll are added to Disposables, unlike the data-bound
            // subscriptions in SetBindingThis, which go to DataContextDisposables.
            gamePadController.ClickButtonDown(GamePadController.ButtonType.B, _closeButton, Disposables, () =>
            {
                Close();
            }, true);

            Disposables.Add(new GamePadScroll(gamePadController, _scrollRect, index =>
            {
                // The scroll index is used directly on the list's ItemsSource, so it must be in
                // range and every item must be an OptionMenuContentModel. The action receives its
                // own entry so it can relabel it.
                var model = (OptionMenuContentModel)_contentListView.ItemsSource[index];
                model.SelectedAction(model);
                // 各エントリーの決定時の処理
            }));
        }

        private void SetBindingThis(OptionMenuDialogModel value)
        {
            // On a hide-ad-banner change, the whole entry list is rebuilt from the model,
            // replacing every content model with fresh labels and actions.
            DataContextDisposables.Add(value.HideAdBannerChanged
                .Subscribe(_ =>
                {
                    _contentListView.DataContext = CreateContentModels(value).ToArray();
                }));

            _contentListView.DataContext = CreateContentModels(value).ToArray();

            // ボタンえらばれた時の処理
            DataContextDisposables.Add(_contentListView.ItemClicked
                .Subscribe<OptionMenuContentModel>(m => m.SelectedAction(m)));

            var suspend = this.GetDataBagValue<ISuspend>();
            // Settings are saved on pause or quit and again on Closing below, so one session may
            // save more than once.
            DataContextDisposables.Add(suspend.PausedOrQuitted.Subscribe(_ =>
                {
                    value.SaveClientConfig();
                }));

            // Dialog が閉じられるときには？という疑問があったので、加えているが、PausedOrQuittedで取れそう
            DataContextDisposables.Add(Closing
                .Subscribe(_ =>
                {
                    value.SaveClientConfig();
                }));

            // The help request starts without being awaited, and binding finishes whatever its
            // outcome.
            this.GetDataBagValue<HelpManager>()
                .PlayHelpAsync(2006)
                .FireAndForget();
        }

        private IEnumerable<OptionMenuContentModel> CreateContentModels(OptionMenuDialogModel model)
        {
            // Select is lazy, so content models are created when the caller calls ToArray. Entries
            // for which CreateContentModel returns null are dropped.
            return model.GetOptionMenuItems()
                .Select(x => CreateContentModel(model, x))
                .Where(x => x != null);
        }

        /// <summary>
        /// Maps one OptionMenu to a content model by its Discriminator. The title defaults to the
        /// item's Title and the icon to empty; a case may reformat the title from a current flag,
        /// and each case stores the action run on selection. It returns null only for Restore off
        /// iPhone, and unknown types throw.
        /// </summary>
        private OptionMenuContentModel CreateContentModel(OptionMenuDialogModel model, OptionMenu item)
        {
            Action<OptionMenuContentModel> action;
            var title = item.Title;
            var iconName = string.Empty;

            switch (item.Discriminator)
            {
                case OptionMenu.OptionMenuType.Advantage:
                    action = a =>
                    {
                        var dialogModel = this.GetDataBagValue<DialogModelFactory>()
                            .CreatePurchase(
                                model.HideAdBannerProductMaster,
                                TermDefinition.PurchaseDialog.ConfirmPurchaseHideAdBannerFormat,
                                TermDefinition.ConfirmWatchMovieRewardDialog.ResultTextFormat);
                        // Only a confirmed purchase (true) unlocks the hidden ad banner, and the
                        // purchase dialog is shown without awaiting it.
                        this.GetDialogGroup().ShowAsync<bool>(dialogModel).OnSuccess(r =>
                        {
                            if (r)
                            {
                                model.HideAdBanner();
                            }
                        });
                    };
                    break;

                case OptionMenu.OptionMenuType.Sound:
                    action = a =>
                    {
                        var soundSettingModel = this.GetDataBagValue<DialogModelFactory>()
                            .CreateSoundSetting();
                        this.GetDialogGroup().ShowAsync(soundSettingModel).FireAndForget();
                    };
                    break;

                case OptionMenu.OptionMenuType.PushNotification:
                    // The label shows the current flag. On selection the flag is toggled first and
                    // then the same entry's Label is rewritten, so the text follows the new value
                    // without rebuilding the list.
                    title = TermExtensions.Format(model.UsePushNotifications, item.Title);
                    action = m =>
                    {
                        model.ToggleUsePushNotifications();
                        m.Label = TermExtensions.Format(model.UsePushNotifications, item.Title);
                    };
                    break;

                case OptionMenu.OptionMenuType.SignInToSocial:
                    // iPhone uses its own sign-in format. The chosen format is captured so that
                    // later relabels after sign-in or sign-out use the same one.
                    string titleFormat = Application.platform == RuntimePlatform.IPhonePlayer
                        ? TermDefinition.OptionMenuDialog.SignInForIOSFormat
                        : item.Title;
                    title = TermExtensions.Format(model.IsSignin, titleFormat);
                    // OptionMenuContent displays this icon only on Android.
                    iconName = "Controller";
                    action = m =>
                    {
                        OnSocialButtonClick(model, m, titleFormat);
                    };
                    break;

                case OptionMenu.OptionMenuType.Support:
                    action = m =>
                    {
                        var supportMenuModel = this.GetDataBagValue<DialogModelFactory>()
                            .CreateSupportMenu((OptionMenuSupport)item);
                        this.GetDialogGroup().ShowAsync(supportMenuModel).FireAndForget();
                        // The support menu is requested first, then this dialog closes without
                        // awaiting it.
                        Close();
                    };
                    break;

                case OptionMenu.OptionMenuType.Credit:
                    action = m =>
                    {
                        // The credits run as a coroutine started from this action; see
                        // CreditIterator.
                        TaskHelper.StartCoroutine(CreditIterator(), null).FireAndForget();
                    };
                    break;

                case OptionMenu.OptionMenuType.OpeningMovie:
                    action = m =>
                    {
                        // Closes with Opening as the dialog result, and this action does nothing
                        // else.
                        Close(OptionMenuDialogResult.Opening);
                    };
                    break;

                case OptionMenu.OptionMenuType.EndingMovie:
                    action = m =>
                    {
                        Close(OptionMenuDialogResult.Ending);
                    };
                    break;

                case OptionMenu.OptionMenuType.Restore:

                    // Returning null drops this entry in CreateContentModels.
                    if (Application.platform != RuntimePlatform.IPhonePlayer)
                    {
                        // 購入状況復元はAppStoreのみなので、他からは表示しない
                        return null;
                    }
                    action = a =>
                    {
                        // 購入状況復元
                        this.GetDialogGroup()
                            .ShowAsync(TermDefinition.OptionMenuDialog.ConfirmRestore,
                                CommonDialogMode.OkCancel)
                            .OnSuccessWithTask(r =>
                            {
                                if (r)
                                {
                                    this.GetDataBagValue<IAPManager>()
                                        .RestorePurchases();
                                    return this.GetDialogGroup().ShowAsync(TermDefinition.OptionMenuDialog.RestoreExecuted);
                                }
                                else
                                {
                                    return Task.CompletedTask;
                                }
                            });
                    };
                    break;

                case OptionMenu.OptionMenuType.Everyplay:
                    action = a =>
                    {
                        Everyplay.Show();
                    };
                    break;

                case OptionMenu.OptionMenuType.OpeningUrl:
                    action = a =>
                    {
                        // The cast assumes an OpeningUrl entry is an OptionMenuOpenUrl; Support
                        // and HowToPlay rely on the same pattern.
                        var url = ((OptionMenuOpenUrl)item).Url;
                        Application.OpenURL(url);
                    };
                    break;

                case OptionMenu.OptionMenuType.HowToPlay:
                    action = a =>
                    {
                        var howToPlayDialogModel = this.GetDataBagValue<DialogModelFactory>()
                            .CreateHowToPlay(TermDefinition.OptionMenuDialog.HowToPlay, ((OptionMenuHowToPlay)item).Items);
                        this.GetDialogGroup().ShowAsync(howToPlayDialogModel).FireAndForget();
                        Close();
                    };
                    break;

                default:
                    // Any discriminator without a case throws, with the type included in the
                    // message.
                    throw new Exception("想定外のオプションタイプです" + item.Discriminator);
            }

            return new OptionMenuContentModel(title, action, iconName);
        }

        private IEnumerator CreditIterator()
        {
            // クレジット中のBGMは再生位置を取らず、キリの良いところから再生したい
            this.FadeOut(AudioCategories.Bgm, TimeSpan.FromSeconds(0.5))
                .Then(_ =>
                {
                    // After the half-second fade, the BGM is stopped and the title theme starts
                    // from its beginning.
                    this.Stop(AudioCategories.Bgm);
                    this.Play(ResourceModel.Musics.BgmTitle);
                });

            // 背景となっているホーム画面とオプションダイアログを表示しないように
            ShowHomeAndOptionDialog(false);

            var creditTitleDialogModel = this.GetDataBagValue<DialogModelFactory>()
                .CreateCreditTitle(false);

            // The coroutine waits until the credit title dialog's task completes, then shows the
            // home page and this dialog again and fades back to the BGM remembered at open.
            yield return this
                .GetDialogGroup()
                .ShowAsync(creditTitleDialogModel)
                .Then(_ =>
                {
                    ShowHomeAndOptionDialog(true);

                    // クレジット後にゲームに戻るタイミングで再生していたことろから再生したい
                    this.FadeOut(AudioCategories.Bgm)
                        .Then(t =>
                        {
                            this.Stop(AudioCategories.Bgm);
                            this.Play(_currentBgm);
                        });
                });
        }

        /// <summary>
        /// Toggles everything visible behind the credits: the ad banner when an AdManager exists,
        /// this dialog's Animator and foreground alpha, the home page's foreground and background
        /// alpha, and the SpriteStudio camera view. The current page must be a HomePage, because
        /// the as cast otherwise yields null.
        /// </summary>
        private void ShowHomeAndOptionDialog(bool isEnabled)
        {
            var adManager = this.GetDataBagValue<AdManager>();
            if (adManager != null)
            {
                if (isEnabled)
                {
                    adManager.ShowAdBanner();
                }
                else
                {
                    adManager.HideAdBanner();
                }
            }

            Animator.enabled = isEnabled;
            ForegroundCanvasGroup.alpha = isEnabled ? 1 : 0;
            var homePage = MainSceneBase.GroupNavigator.CurrentPage as HomePage;
            homePage.Foreground.alpha = isEnabled ? 1 : 0;
            homePage.Background.alpha = isEnabled ? 1 : 0;

            // クレジットの再生を行うので親のObjectごと消す
            // dialogが中で開くと失敗するので、Dialogの再生が終わってから親ごと切る
            var view = this.GetDataBagValue<Transform>("SpriteStudioCameraView");
            view.gameObject.SetActive(isEnabled);
        }

        private void OnSocialButtonClick(OptionMenuDialogModel dialogModel, OptionMenuContentModel contentModel, string format)
        {

            var controller = this.GetDataBagValue<SocialController>();

            // When signed in, it signs out and then relabels from IsSignin. Otherwise it signs in
            // through OnSignIn, which relabels from the sign-in result.
            if (dialogModel.IsSignin)
            {
                controller.SignOutAsync().OnSuccess(() =>
                {
                    contentModel.Label = TermExtensions.Format(dialogModel.IsSignin, format);
                }).FireAndForget();
            }
            else
            {
                OnSignIn(controller, contentModel, format).FireAndForget();
            }
        }

        private Task OnSignIn(SocialController socialController, OptionMenuContentModel contentModel, string format)
        {
            // The label is formatted from the SignIn task's result rather than by re-reading
            // IsSignin.
            return socialController.SignIn(true)
                .Then(t =>
                {
                    // Unity's overloaded equality treats a destroyed component as null, and this
                    // check relies on that.
                    if (this == null)
                    {
                        // ログイン失敗でこのオブジェクトが居ない場合
                        return;
                    }
                    contentModel.Label = TermExtensions.Format(t.Result, format);
                });
        }
    }
}
