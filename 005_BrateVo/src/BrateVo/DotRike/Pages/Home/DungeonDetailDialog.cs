/*
 * Shows one dungeon's details in a dialog that returns a bool: true when the player confirms,
 * false when they back out. OnStart pushes the model's values into the text, image and toggle
 * fields at three points: when the data context changes, when a single model property is reported
 * changed, and once for a model already present. SetBindingThis ties gamepad buttons A, B and Y,
 * and X for sealed dungeons, to the on-screen buttons. It stores those bindings in
 * DataContextDisposables so they belong to the current model. StartInternal runs OnStart first,
 * then fixes labels and button sounds. The cleared-icon toggles all share one sprite, taken from
 * the two-entry sprite array.
 */
using System;
using System.Linq;
using BrateVo.DotRike.Dialog;
using TaskNavigation.Navigatables.Dialogs;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.UI;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;
using UnityEngine.UI;
using GeneratedCommon.Tasks;

namespace BrateVo.DotRike.Pages.Home
{
    /// <summary>
    /// 迷宮詳細ダイアログ
    /// </summary>
    [DataContextType(typeof(DungeonDetailDialogModel))]
    public class DungeonDetailDialog : ResultDialogBase<bool>, IDataContextType, IDialogUser, IAudioConsumer, IComposite
    {
        [SerializeField]
        private Text _titleText;
        [SerializeField]
        private Image _dungeonTypeImage; // 迷宮種類画像

        /// <summary>
        /// Toggle i reflects the i-th achievement entry in SetClearedIcon, so the array needs at
        /// least as many toggles as the model's achievement dictionary has entries.
        /// </summary>
        [SerializeField]
        private Toggle[] _clearedIconToggles;
        /// <summary>
        /// Index 0 is read as the gold sprite and index 1 as the rainbow sprite, so the array needs
        /// at least two entries.
        /// </summary>
        [SerializeField]
        private Sprite[] _clearTypeSprites;

        [SerializeField]
        private CommonButton _achivementButton;

        [SerializeField]
        private Text _descriptionText; // 迷宮説明文

        [SerializeField]
        private Text _floorCountLabelText; // 階層数ラベル
        [SerializeField]
        private Text _floorCountValueText; // 階層数値

        [SerializeField]
        private Text _bringingItemLabelText; // 持ち込みアイテムラベル
        [SerializeField]
        private Text _bringingItemValueText; // 持ち込みアイテム状況値

        /// <summary>
        /// Parent of the clear-count and total-play-count rows; it is hidden as a whole when
        /// DungeonRecordGroupEnabled is false, which is the case for puzzle dungeons.
        /// </summary>
        [SerializeField]
        private GameObject _recordGroup;
        [SerializeField]
        private Text _clearCountLabelText; // クリア回数ラベル
        [SerializeField]
        private Text _clearCountValueText; // クリア回数値
        [SerializeField]
        private Text _totalPlayCountLabelText; // 総挑戦回数ラベル
        [SerializeField]
        private Text _totalPlayCountValueText; // 総挑戦回数値

        /// <summary>
        /// Visible only when the model has a seal type; SetBindingThis sets its active state.
        /// </summary>
        [SerializeField]
        private CommonButton _sealedDetailButton;
        [SerializeField]
        private CommonButton _backButton;
        [SerializeField]
        private CommonButton _decideButton;

        /// <summary>
        /// Casts the untyped DataContext; a null context yields null, which every refresh path
        /// checks before reading properties.
        /// </summary>
        public DungeonDetailDialogModel ViewModel
        {
            get { return (DungeonDetailDialogModel)DataContext; }
        }

        Type IDataContextType.DataContextType
        {
            get { return typeof(DungeonDetailDialogModel); }
        }

        /// <summary>
        /// The DataContextChanged handler rebinds buttons and refreshes every field when a new
        /// model arrives, returning early on a null context so the previous display stays. The
        /// property-change handler refreshes only the field named in the event. The final block
        /// lets a model assigned before these subscriptions still reach the view.
        /// </summary>
        private void OnStart()
        {
            DataContextChanged.Subscribe(
                dc =>
                {
                    if (ViewModel == null) return;

                    SetBindingThis(ViewModel);
                    SetDungeonName(ViewModel == null ? default(string) : ViewModel.DungeonName);
                    SetDungeonType(ViewModel == null ? default(DungeonType) : ViewModel.DungeonType);
                    SetDungeonDescription(ViewModel == null ? default(string) : ViewModel.DungeonDescription);
                    SetDungeonFloorCount(ViewModel == null ? default(int) : ViewModel.DungeonFloorCount);
                    SetDungeonClearCount(ViewModel == null ? default(int) : ViewModel.DungeonClearCount);
                    SetDungeonTotalPlayCount(ViewModel == null ? default(int) : ViewModel.DungeonTotalPlayCount);
                    SetDungeonRecordGroupEnabled(ViewModel == null ? default(bool) : ViewModel.DungeonRecordGroupEnabled);
                    SetCanBringItem(ViewModel == null ? default(bool) : ViewModel.CanBringItem);
                });

            SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case "DungeonName":
                        SetDungeonName(ViewModel == null ? default(string) : ViewModel.DungeonName);
                        break;
                    case "DungeonType":
                        SetDungeonType(ViewModel == null ? default(DungeonType) : ViewModel.DungeonType);
                        break;
                    case "DungeonDescription":
                        SetDungeonDescription(ViewModel == null ? default(string) : ViewModel.DungeonDescription);
                        break;
                    case "DungeonFloorCount":
                        SetDungeonFloorCount(ViewModel == null ? default(int) : ViewModel.DungeonFloorCount);
                        break;
                    case "DungeonClearCount":
                        SetDungeonClearCount(ViewModel == null ? default(int) : ViewModel.DungeonClearCount);
                        break;
                    // Achievement changes are ignored here; cleared icons are only set through
                    // SetBindingThis, that is, when a data context is applied.
                    case "DungeonAchievement":
                        break;
                    case "DungeonTotalPlayCount":
                        SetDungeonTotalPlayCount(ViewModel == null ? default(int) : ViewModel.DungeonTotalPlayCount);
                        break;
                    case "DungeonRecordGroupEnabled":
                        SetDungeonRecordGroupEnabled(ViewModel == null ? default(bool) : ViewModel.DungeonRecordGroupEnabled);
                        break;
                    case "CanBringItem":
                        SetCanBringItem(ViewModel == null ? default(bool) : ViewModel.CanBringItem);
                        break;
                }
            });

            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetDungeonName(ViewModel == null ? default(string) : ViewModel.DungeonName);
                SetDungeonType(ViewModel == null ? default(DungeonType) : ViewModel.DungeonType);
                SetDungeonDescription(ViewModel == null ? default(string) : ViewModel.DungeonDescription);
                SetDungeonFloorCount(ViewModel == null ? default(int) : ViewModel.DungeonFloorCount);
                SetDungeonClearCount(ViewModel == null ? default(int) : ViewModel.DungeonClearCount);
                SetDungeonTotalPlayCount(ViewModel == null ? default(int) : ViewModel.DungeonTotalPlayCount);
                SetDungeonRecordGroupEnabled(ViewModel == null ? default(bool) : ViewModel.DungeonRecordGroupEnabled);
                SetCanBringItem(ViewModel == null ? default(bool) : ViewModel.CanBringItem);
            }
        }

        /// <summary>
        /// Default cleared-icon sprite, used whenever SetClearedIcon's rainbow condition does not
        /// hold.
        /// </summary>
        private Sprite GoldIconSprite
        {
            get { return _clearTypeSprites[0]; }
        }

        /// <summary>
        /// Used only when every achievement value is true and the seal type is Full.
        /// </summary>
        private Sprite RainbowIconSprite
        {
            get { return _clearTypeSprites[1]; }
        }

        /// <summary>
        /// Runs the base start first, then OnStart so the model is displayed, then plays the open
        /// sound and fills the fixed labels and button sounds from TermDefinition and SoundEffects.
        /// </summary>
        protected override void StartInternal()
        {
            base.StartInternal();

            OnStart();
            this.Play(SoundEffects.SystemOpenDialog);

            _floorCountLabelText.text = TermDefinition.DungeonDetailDialog.FloorCountLabel;
            _bringingItemLabelText.text = TermDefinition.DungeonDetailDialog.BringingItemLabel;
            _clearCountLabelText.text = TermDefinition.DungeonDetailDialog.ClearCountLabel;
            _totalPlayCountLabelText.text = TermDefinition.DungeonDetailDialog.TotalPlayCountLabel;
            _achivementButton.Label = TermDefinition.DungeonDetailDialog.AcquisitionCondition;
            _decideButton.Label = TermDefinition.Common.Confirmation;
            _backButton.Label = TermDefinition.Common.Back;

            _decideButton.Sound = SoundEffects.SystemOk;
            _backButton.Sound = SoundEffects.SystemCancel;
        }


        // ViewModelのプロパティをBindingTargtに割り当て
        private void SetBindingThis(DungeonDetailDialogModel value)
        {
            // Every binding goes into DataContextDisposables, tying its lifetime to the current
            // model. A confirms with Close(true) and B backs out with Close(false).
            var gamePadController = this.GetDataBagValue<GamePadController>();
            gamePadController.ClickButtonDown(GamePadController.ButtonType.A, _decideButton, DataContextDisposables, () => Close(true));
            gamePadController.ClickButtonDown(GamePadController.ButtonType.B, _backButton, DataContextDisposables, () => Close(false));
            // Y opens the acquisition-condition dialog for this dungeon's achievement dictionary
            // and does not wait for its result.
            gamePadController.ClickButtonDown(GamePadController.ButtonType.Y, _achivementButton, DataContextDisposables, () =>
             {
                 var model = this.GetDataBagValue<DialogModelFactory>().CreateAchievementDetail(value.DungeonAchievement);
                 this.GetDialogGroup().ShowAsync<AchievementDetailDialogModel>(model).FireAndForget();
             });
            // The X binding is registered only inside the following check, so value.Sealed.Value
            // is read only when a seal type is present.
            _sealedDetailButton.gameObject.SetActive(value.Sealed != null);
            if (value.Sealed != null)
            {
                gamePadController.ClickButtonDown(GamePadController.ButtonType.X, _sealedDetailButton, DataContextDisposables, () =>
                {
                    var model = this.GetDataBagValue<DialogModelFactory>().CreateSealedDetail(value.Sealed.Value);
                    this.GetDialogGroup().ShowAsync(model).FireAndForget();
                });
            }
            // Cleared icons are set here, using the achievement dictionary and seal type the model
            // captured in its constructor.
            SetClearedIcon(value.DungeonAchievement, value.Sealed);
        }

        private void SetDungeonName(string value)
        {
            _titleText.text = value;
        }

        private void SetDungeonType(DungeonType value)
        {
            _dungeonTypeImage.SetDungeonTypeImage(value);
        }

        private void SetDungeonFloorCount(int value)
        {
            // Inserts the floor count into the format string defined under the
            // CharacterSelectionDialog terms; for example, 30 is placed at that format's
            // placeholder.
            _floorCountValueText.text = string.Format(TermDefinition.CharacterSelectionDialog.DungeonFloorCountFormat, value);
        }

        private void SetDungeonDescription(string value)
        {
            _descriptionText.text = value;
        }

        /// <summary>
        /// Picks one sprite for all toggles: rainbow when every dictionary value is true and
        /// sealType equals SealType.Full, otherwise gold. A null sealType never equals Full, so
        /// {A:true, B:true} with no seal gives gold, while the same entries with Full give rainbow.
        /// An empty dictionary counts as all true.
        /// </summary>
        private void SetClearedIcon(System.Collections.Generic.Dictionary<DungeonAchievementType, bool> value, SealType? sealType)
        {
            var sprite = value.All(x => x.Value) && sealType == SealType.Full ? RainbowIconSprite : GoldIconSprite;
            foreach (var toggle in _clearedIconToggles)
            {
                toggle.graphic.GetComponent<Image>().sprite = sprite;
            }
            // Toggle i takes the i-th entry in the dictionary's enumeration order: it is switched
            // on when that achievement is true and is activated either way. Toggles past
            // value.Count keep their earlier active state.
            for (var i = 0; i < value.Count; i++)
            {
                _clearedIconToggles[i].isOn = value.ElementAt(i).Value;
                _clearedIconToggles[i].gameObject.SetActive(true);
            }
        }

        private void SetDungeonClearCount(int value)
        {
            // The count goes through ToSeparateString before being inserted into CountFormat;
            // SetDungeonTotalPlayCount formats its value the same way.
            _clearCountValueText.text = string.Format(TermDefinition.Common.CountFormat, value.ToSeparateString());
        }

        private void SetDungeonTotalPlayCount(int value)
        {
            _totalPlayCountValueText.text = string.Format(TermDefinition.Common.CountFormat, value.ToSeparateString());
        }

        private void SetCanBringItem(bool value)
        {
            // True shows the CanBringItem term and false shows the CanNotBringItem term.
            _bringingItemValueText.text = value ? TermDefinition.DungeonDetailDialog.CanBringItem : TermDefinition.DungeonDetailDialog.CanNotBringItem;
        }

        private void SetDungeonRecordGroupEnabled(bool value)
        {
            // False for puzzle dungeons, because the model derives this flag as !IsPuzzle.
            _recordGroup.SetActive(value);
        }
    }
}
