/*
 * A debug settings dialog that links a fixed set of serialized buttons to actions on a
 * DebugInfoDialogModel. At start it sets all labels and the close handler, then OnStart subscribes
 * to data-context changes and to model property changes. Whenever a model is present,
 * SetBindingThis wires each button click to a model call, and the five toggle buttons are
 * recoloured from the model's flags. A toggle click only flips a model property; the colour is set
 * later, when that property's change name reaches the switch in OnStart. Update rewrites a gamepad
 * status line every frame, and two buttons open more debug dialogs through a factory taken from
 * the data bag.
 */
using GeneratedCommon.Tasks;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.Pages;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using WelneLio;
using WelneLio.UI.Controls;
using TaskNavigation.Navigatables.Dialogs;
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;


namespace BrateVo.DotRike.Development
{
    /// <summary>
    /// Names the same model type that IDataContextType.DataContextType returns below.
    /// </summary>
    [DataContextType(typeof(DebugInfoDialogModel))]
    public class DebugInfoDialog : DialogBase, IDataContextType, IDialogUser, IComposite
    {
        [SerializeField]
        Text _titleText;

        /// <summary>
        /// The order matters: indexes 0 to 4 are read by ToggleDebugButton, FpsButton,
        /// MemoryButton, BuildNumberButton and ShowLogButton, so the list needs at least five
        /// entries in that order.
        /// </summary>
        [SerializeField]
        List<CommonButton> _settingButtons;

        /// <summary>
        /// Needs at least five entries. Indexes 0 to 4 are labelled and wired as -1000, -100, +100,
        /// +1000 and +10000 gold in StartInternal and SetBindingThis.
        /// </summary>
        [SerializeField]
        List<CommonButton> _addGoldButtons;

        /// <summary>
        /// Needs at least two entries: index 0 removes one expedition ticket and index 1 adds one.
        /// </summary>
        [SerializeField]
        List<CommonButton> _addTicketButtons;

        /// <summary>
        /// Uses the same two-entry layout as the ticket buttons, but for medals.
        /// </summary>
        [SerializeField]
        List<CommonButton> _addMedalButtons;

        [SerializeField]
        CommonButton _deleteSavedataButton;

        [SerializeField]
        CommonButton _clearExpeditionLogButton;

        [SerializeField]
        CommonButton _exitButton;

        [SerializeField]
        private CommonButton _resetDramaButton;

        [SerializeField]
        private CommonButton _resetTipsButton;

        [SerializeField]
        private CommonButton _resetOpeningButton;

        [SerializeField]
        private CommonButton _resetEndingButton;

        [SerializeField]
        private CommonButton _resetRankingButton;

        [SerializeField]
        private CommonButton _resetClientConfigButton;

        [SerializeField]
        private CommonButton _resetAllButton;

        [SerializeField]
        CommonButton _dramaTestButton;

        [SerializeField]
        CommonButton _tipsTestButton;

        [SerializeField]
        CommonButton _resetTimeAttackButton;

        [SerializeField]
        CommonButton _unlockAllEnemyAchievementsButton;

        [SerializeField]
        CommonButton _unlockAllEnemyAchievementsButton2;

        [SerializeField]
        CommonButton _lockAllEnemyAchievementsButton;

        [SerializeField]
        CommonButton _unlockCharacter2Button;

        [SerializeField]
        private CommonButton _unlockCharacter3Button;

        [SerializeField]
        private CommonButton _unlockAllDungeonsButton;

        [SerializeField]
        private CommonButton _unopenedAllGiftsButton;

        [SerializeField]
        private CommonButton _unopenedDungeonRewardsButton;

        [SerializeField]
        private CommonButton _hideAdBannerButton;

        [SerializeField]
        private CommonButton _resetTrophyButton;

        [SerializeField]
        private CommonButton _purchasedBoostItemButton;

        [SerializeField]
        private CommonButton _resetWatchedAdButton;

        /// <summary>
        /// Filled from the model's InfoText each time SetBindingThis runs.
        /// </summary>
        [SerializeField]
        private Text _descriptionText;

        /// <summary>
        /// Rewritten every frame by Update with the pressed state of each gamepad button.
        /// </summary>
        [SerializeField]
        Text _gamePadText;

        /// <summary>
        /// Wired once in StartInternal instead of in SetBindingThis, so it does not depend on a
        /// model being bound.
        /// </summary>
        [SerializeField]
        CommonButton _closeButton;

        Type IDataContextType.DataContextType
        {
            get
            {
                return typeof(DebugInfoDialogModel);
            }
        }

        /// <summary>
        /// Is null when no data context is set. Setting a non-null context of another type makes
        /// this cast throw InvalidCastException.
        /// </summary>
        public DebugInfoDialogModel ViewModel
        {
            get { return (DebugInfoDialogModel)DataContext; }
        }

        /// <summary>
        /// Called from StartInternal after the base start. It does three things in order: react to
        /// later context changes, react to model property changes, then bind a model that is
        /// already present.
        /// </summary>
        void OnStart()
        {
            DataContextChanged
                .Subscribe(dc =>
                {
                    // When the context is cleared, nothing is bound and the toggle buttons keep
                    // their previous colours.
                    if (ViewModel == null)
                        return;

                    SetBindingThis(ViewModel);
                    SetIsDebug(ViewModel == null ? false : ViewModel.IsDebug);
                    SetIsFps(ViewModel == null ? false : ViewModel.IsFps);
                    SetIsMemoryUsage(ViewModel == null ? false : ViewModel.IsMemoryUsage);
                    SetIsBuildNumber(ViewModel == null ? false : ViewModel.IsBuildNumber);
                    SetShowLog(ViewModel == null ? false : ViewModel.ShowLog);
                }
                );
            // The case strings must match the model's property names exactly; any other name is
            // ignored.
            SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case "InfoText":
                        break;
                    case "IsDebug":
                        SetIsDebug(ViewModel == null ? false : ViewModel.IsDebug);
                        break;
                    case "IsFps":
                        SetIsFps(ViewModel == null ? false : ViewModel.IsFps);
                        break;
                    case "IsMemoryUsage":
                        SetIsMemoryUsage(ViewModel == null ? false : ViewModel.IsMemoryUsage);
                        break;
                    case "IsBuildNumber":
                        SetIsBuildNumber(ViewModel == null ? false : ViewModel.IsBuildNumber);
                        break;
                    case "ShowLog":
                        SetShowLog(ViewModel == null ? false : ViewModel.ShowLog);
                        break;
                }
            }
            );
            // Binds a model that was already assigned before OnStart ran.
            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetIsDebug(ViewModel == null ? false : ViewModel.IsDebug);
                SetIsFps(ViewModel == null ? false : ViewModel.IsFps);
                SetIsMemoryUsage(ViewModel == null ? false : ViewModel.IsMemoryUsage);
                SetIsBuildNumber(ViewModel == null ? false : ViewModel.IsBuildNumber);
                SetShowLog(ViewModel == null ? false : ViewModel.ShowLog);
            }
        }
        
        /// <summary>
        /// Fixed position 0 in _settingButtons; the four properties below use positions 1 to 4 in
        /// the same way.
        /// </summary>
        CommonButton ToggleDebugButton
        {
            get
            {
                return _settingButtons[0];
            }
        }

        CommonButton FpsButton
        {
            get
            {
                return _settingButtons[1];
            }
        }

        CommonButton MemoryButton
        {
            get
            {
                return _settingButtons[2];
            }
        }

        CommonButton BuildNumberButton
        {
            get
            {
                return _settingButtons[3];
            }
        }

        CommonButton ShowLogButton
        {
            get
            {
                return _settingButtons[4];
            }
        }

        /// <summary>
        /// The on and off colours share alpha 0.862 and differ only in RGB. Each Set* method
        /// applies one of them to a toggle button's target graphic.
        /// </summary>
        static Color ButtonOnColor = new Color(0.5F, 1F, 0F, 0.862F);
        static Color ButtonOffColor = new Color(0.8F, 0.8F, 0.8F, 0.862F);

        /// <summary>
        /// The labels are set after OnStart, but they are fixed text and do not depend on the
        /// model.
        /// </summary>
        protected override void StartInternal()
        {
            base.StartInternal();

            OnStart();

            _titleText.text = "デバッグ設定";
            ToggleDebugButton.Label = "Debug Button";
            FpsButton.Label = "FPS";
            MemoryButton.Label = "Memory";
            BuildNumberButton.Label = "Build Number";
            ShowLogButton.Label = "Log";
            // The label order here must match the amounts wired in SetBindingThis, or buttons
            // would show the wrong amount.
            _addGoldButtons[0].Label = "-1,000G";
            _addGoldButtons[1].Label = "-100G";
            _addGoldButtons[2].Label = "+100G";
            _addGoldButtons[3].Label = "+1,000G";
            _addGoldButtons[4].Label = "+10,000G";
            _addTicketButtons[0].Label = "Ticket -1";
            _addTicketButtons[1].Label = "Ticket +1";
            _addMedalButtons[0].Label = "Medal -1";
            _addMedalButtons[1].Label = "Medal +1";
            _clearExpeditionLogButton.Label = "遠征即完回数クリア";
            _deleteSavedataButton.Label = "セーブデータ削除";
            _resetDramaButton.Label = "ドラマ既読リセット";
            _resetTipsButton.Label = "Tips既読リセット";
            _resetRankingButton.Label = "ランキングリセット";
            _resetClientConfigButton.Label = "ゲーム設定削除";
            _resetOpeningButton.Label = "オープニング再表示";
            _resetEndingButton.Label = "エンディング未読化";
            _resetAllButton.Label = "※全てのデータを削除し\n初期状態に戻す※";
            _dramaTestButton.Label = "ドラマテスト";
            _tipsTestButton.Label = "Tipsテスト";
            _resetTimeAttackButton.Label = "タイムアタック未達成化";
            _unlockAllEnemyAchievementsButton.Label = "図鑑全解放";
            _unlockAllEnemyAchievementsButton2.Label = "図鑑全解放(クリスタル込)";
            _lockAllEnemyAchievementsButton.Label = "図鑑全閉鎖";
            _unlockCharacter2Button.Label = "キャラ(ユウト)解放";
            _unlockCharacter3Button.Label = "キャラ(アヤメ)解放";
            _unlockAllDungeonsButton.Label = "ダンジョン全開放";
            _unopenedAllGiftsButton.Label = "プレゼント未受取化";
            _unopenedDungeonRewardsButton.Label = "ダンジョン階層ボーナス\n未受取化";
            _hideAdBannerButton.Label = "広告バナー消し";
            _resetTrophyButton.Label = "トロフィー未獲得化";
            _purchasedBoostItemButton.Label = "ブースト未購入化";
            _resetWatchedAdButton.Label = "広告視聴回数クリア";
            // The exit button plays no sound, while the close button below uses the system cancel
            // effect.
            _exitButton.Sound = null;
            _exitButton.Label = "強制終了";
            _closeButton.Label = "閉じる";
            _closeButton.Sound = SoundEffects.SystemCancel;
            // This subscription is not added to DataContextDisposables, so it does not depend on
            // which model is bound.
            _closeButton.Click.Subscribe(_ => Close());
        }

        /// <summary>
        /// Each click subscription is registered in DataContextDisposables. Each lambda captures
        /// value, so it acts on the model passed in here and not on whatever DataContext holds
        /// later. The five toggle handlers invert one boolean on the model and do not touch
        /// colours.
        /// </summary>
        void SetBindingThis(DebugInfoDialogModel value)
        {
            _descriptionText.text = value.InfoText;            
            DataContextDisposables.Add(ToggleDebugButton.Click.Subscribe(() => { value.IsDebug = !value.IsDebug; }));
            DataContextDisposables.Add(FpsButton.Click.Subscribe(() => { value.IsFps = !value.IsFps; }));
            DataContextDisposables.Add(MemoryButton.Click.Subscribe(() => { value.IsMemoryUsage = !value.IsMemoryUsage; }));
            DataContextDisposables.Add(BuildNumberButton.Click.Subscribe(() => { value.IsBuildNumber = !value.IsBuildNumber; }));
            DataContextDisposables.Add(ShowLogButton.Click.Subscribe(() => { value.ShowLog = !value.ShowLog; }));
            // Example: pressing _addGoldButtons[1] calls AddGold(-100), matching its "-100G"
            // label.
            DataContextDisposables.Add(_addGoldButtons[0].Click.Subscribe(() => { value.AddGold(-1000); }));
            DataContextDisposables.Add(_addGoldButtons[1].Click.Subscribe(() => { value.AddGold(-100); }));
            DataContextDisposables.Add(_addGoldButtons[2].Click.Subscribe(() => { value.AddGold(100); }));
            DataContextDisposables.Add(_addGoldButtons[3].Click.Subscribe(() => { value.AddGold(1000); }));
            DataContextDisposables.Add(_addGoldButtons[4].Click.Subscribe(() => { value.AddGold(10000); }));
            DataContextDisposables.Add(_addTicketButtons[0].Click.Subscribe(() => { value.AddExpeditionTicket(-1); }));
            DataContextDisposables.Add(_addTicketButtons[1].Click.Subscribe(() => { value.AddExpeditionTicket(1); }));
            DataContextDisposables.Add(_addMedalButtons[0].Click.Subscribe(() => { value.AddMedal(-1); }));
            DataContextDisposables.Add(_addMedalButtons[1].Click.Subscribe(() => { value.AddMedal(1); }));
            DataContextDisposables.Add(_deleteSavedataButton.Click.Subscribe(() => { value.DeleteSavedata(); }));
            DataContextDisposables.Add(_clearExpeditionLogButton.Click.Subscribe(() => { value.ClearCompleteInstantlyLog(); }));
            DataContextDisposables.Add(_resetDramaButton.Click.Subscribe(() => { value.ResetReadDramas(); }));
            DataContextDisposables.Add(_resetTipsButton.Click.Subscribe(() => { value.ResetReadTips(); }));
            DataContextDisposables.Add(_resetRankingButton.Click.Subscribe(() => { value.ResetRanking(); }));
            DataContextDisposables.Add(_resetClientConfigButton.Click.Subscribe(() => { value.ResetClientConfig(); }));
            DataContextDisposables.Add(_resetOpeningButton.Click.Subscribe(() => { value.ResetOpening(); }));
            DataContextDisposables.Add(_resetEndingButton.Click.Subscribe(() => { value.ResetEndingUnread(); }));
            DataContextDisposables.Add(_resetAllButton.Click.Subscribe(() => { value.ResetAll(); }));
            // ShowDramaTestDialog starts the new dialog with FireAndForget and does not wait for
            // it. Close therefore runs at once, so this dialog closes while the test dialog opens.
            DataContextDisposables.Add(_dramaTestButton.Click.Subscribe(() => { ShowDramaTestDialog(); Close(); }));
            DataContextDisposables.Add(_tipsTestButton.Click.Subscribe(() => { ShowTipsTestDialog(); Close(); }));
            // From here on, most actions also close the dialog. The boost-item and watched-ad
            // resets, like the resets above, leave it open.
            DataContextDisposables.Add(_resetTimeAttackButton.Click.Subscribe(() => { value.ResetTimeAttack(); Close(); }));
            DataContextDisposables.Add(_unlockAllEnemyAchievementsButton.Click.Subscribe(() => { value.UnlockAllEnemyAchievements(false); Close(); }));
            DataContextDisposables.Add(_unlockAllEnemyAchievementsButton2.Click.Subscribe(() => { value.UnlockAllEnemyAchievements(true); Close(); }));
            DataContextDisposables.Add(_lockAllEnemyAchievementsButton.Click.Subscribe(() => { value.LockAllEnemyAchievements(); Close(); }));
            DataContextDisposables.Add(_unlockCharacter2Button.Click.Subscribe(() => { value.UnlockCharacter(2); Close(); }));
            DataContextDisposables.Add(_unlockCharacter3Button.Click.Subscribe(() => { value.UnlockCharacter(3); Close(); }));
            DataContextDisposables.Add(_unlockAllDungeonsButton.Click.Subscribe(() => { value.UnlockAllDungeons(); Close(); }));
            DataContextDisposables.Add(_unopenedAllGiftsButton.Click.Subscribe(() => { value.UnopenedAllGifts(); Close(); }));
            DataContextDisposables.Add(_unopenedDungeonRewardsButton.Click.Subscribe(() => { value.UnopenedDungeonRewards(); Close(); }));
            DataContextDisposables.Add(_hideAdBannerButton.Click.Subscribe(() => { value.HideAdBanner(); Close(); }));
            DataContextDisposables.Add(_resetTrophyButton.Click.Subscribe(() => { value.ResetTrophy(); Close(); }));
            DataContextDisposables.Add(_purchasedBoostItemButton.Click.Subscribe(() => { value.NotPurchasedBoostItem(); }));
            DataContextDisposables.Add(_resetWatchedAdButton.Click.Subscribe(() => { value.ResetWatchedAd(); }));

            // Loads the scene by name directly, without going through the model.
            DataContextDisposables.Add(_exitButton.Click.Subscribe(() => { SceneManager.LoadScene("OnExitScene"); }));
        }

        /// <summary>
        /// Called every frame. It polls button types 0 to 11 by casting the loop index to
        /// ButtonType, so that enum is expected to cover those values.
        /// </summary>
        void Update()
        {
            var text = string.Empty;
            for (int i = 0; i < 12; i++)
            {
                bool pressed = GamePadController.ButtonPressed((GamePadController.ButtonType)i);
                // Example: if button 2 is pressed, this appends "BT2:<color=#FF0000>ON</color> ".
                // A released button appends black "OFF". Each entry ends with a space, and the
                // entries are joined on one line.
                text += string.Format(
                    "BT{0}:" +
                    "<color=#{1}>" +
                    "{2}" +
                    "</color> ",
                    i,
                    pressed? "FF0000" : "000000",
                    pressed ? "ON" : "OFF"
                    );
            }
            _gamePadText.text = text;
        }

        /// <summary>
        /// Requires a DialogModelFactory in the data bag. The dialog is shown with FireAndForget,
        /// so this method returns before the dialog is open.
        /// </summary>
        void ShowDramaTestDialog()
        {
            DebugDramaTestDialogModel debugDramaTestDialogModel
                = this.GetDataBagValue<DialogModelFactory>().CreateDebugDramaTest();
            
            this.GetDialogGroup().ShowAsync(debugDramaTestDialogModel).FireAndForget();
        }

        void ShowTipsTestDialog()
        {
            DebugTipsTestDialogModel tipsTestDialogModel
                = this.GetDataBagValue<DialogModelFactory>().CreateDebugTipsTest();

            this.GetDialogGroup().ShowAsync(tipsTestDialogModel).FireAndForget();
        }

        /// <summary>
        /// This and the four methods below only recolour a toggle button; none of them changes the
        /// model.
        /// </summary>
        void SetIsDebug(bool value)
        {
            ToggleDebugButton.UIButton.targetGraphic.color = value ? ButtonOnColor : ButtonOffColor;
        }

        void SetIsFps(bool value)
        {
            FpsButton.UIButton.targetGraphic.color = value ? ButtonOnColor : ButtonOffColor;
        }

        void SetIsMemoryUsage(bool value)
        {
            MemoryButton.UIButton.targetGraphic.color = value ? ButtonOnColor : ButtonOffColor;
        }

        void SetIsBuildNumber(bool value)
        {
            BuildNumberButton.UIButton.targetGraphic.color = value ? ButtonOnColor : ButtonOffColor;
        }

        void SetShowLog(bool value)
        {
            ShowLogButton.UIButton.targetGraphic.color = value ? ButtonOnColor : ButtonOffColor;
        }
    }
}
