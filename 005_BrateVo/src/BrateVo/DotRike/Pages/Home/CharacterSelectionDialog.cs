/*
 * Lets the player page through selectable characters, compare each one's stats with the character
 * chosen before the dialog opened, and close the dialog with a result that changes character,
 * opens the MedalShop result for the selected character, or just closes. The view model builds one
 * entry per character master, keeping only a dungeon's approved ids when a dungeon is given. It
 * tracks a selected index and publishes a (base, selected) tuple and a render model through
 * property change notifications. The view applies these values when the data context changes, when
 * one of the watched properties changes, and once at start, always through the same setters.
 * Gamepad buttons are bound per data context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.ComponentModel;
using WelneLio.Inventories;
using WelneLio.UI.Controls;
using ObservableExtensions = System.ObservableExtensions;
using CharacterMaster = BrateVo.DotRike.CharacterMaster;
using CharacterModel = BrateVo.DotRike.Game.Children.CharacterModel;
using ItemModel = BrateVo.DotRike.Game.Children.ItemModel;
using DungeonModel = BrateVo.DotRike.Game.Children.DungeonModel;
using CommonButton = BrateVo.DotRike.UI.CommonButton;
using GameSettingMasterDrama = BrateVo.DotRike.GameSettingMasterDrama;
using DotRikeDataModels = BrateVo.DotRike;

namespace BrateVo.DotRike.Pages.Home
{
    using DotRike.Dialog;
    using DotRike.ResourceModel;
    using DotRike.UI;
    using TaskNavigation.Navigatables.Dialogs;

    /// <summary>
    /// C:キャラクター選択ダイアログ
    /// </summary>
    [DataContextTypeAttribute(typeof(CharacterSelectionDialogModel))]
    public class CharacterSelectionDialog : ResultDialogBase<HomeViewBase.CharacterSelectionResult>, IDataContextType, IDialogUser
    {
        [SerializeField]
        Text _titleText;

        [SerializeField]
        GameObject _dramaActorContainer;

        [SerializeField]
        CommonButton _prevButton;

        [SerializeField]
        CommonButton _nextButton;

        [SerializeField]
        Text _descriptionText;

        [SerializeField]
        Text _hpLabelText;

        [SerializeField]
        Text _hpValueText;

        [SerializeField]
        Text _powerLabelText;

        [SerializeField]
        Text _powerValueText;

        [SerializeField]
        Text _itemCountLabelText;

        [SerializeField]
        Text _itemCountValueText;

        [SerializeField]
        Text _crystalCountLabelText;

        [SerializeField]
        Text _crystalCountValueText;

        [SerializeField]
        Text _abilityText;

        [SerializeField]
        CommonButton _backButton;

        [SerializeField]
        CommonButton _changeButton;

        [SerializeField]
        CommonButton _headgearButton;

        [SerializeField]
        CommonButton _unlockButton;

        [SerializeField]
        protected RenderCharacterView _characterRenderView;

        /// <summary>
        /// 背景ドラマ
        /// </summary>
        GameObject _actorObject;

        Type IDataContextType.DataContextType => typeof(CharacterSelectionDialogModel);

        /// <summary>
        /// ViewModel
        /// </summary>
        new public CharacterSelectionDialogModel ViewModel => (CharacterSelectionDialogModel)DataContext;

        /// <summary>
        /// 初期化
        /// </summary>
        void OnStart()
        {
            // Runs when the data context is replaced. A null context returns early, so the last
            // shown character stays on screen. Otherwise it re-binds the buttons and refreshes
            // every displayed value for the new model.
            ObservableExtensions.Subscribe(DataContextChanged, dc =>
            {
                if (ViewModel == null)
                {
                    return;
                }
                
                // The button handlers capture this model instance, so they act on the model that
                // was current when they were bound.
                SetBindingThis(ViewModel);
                // The model's constructor always assigns this tuple, in both branches of
                // OnSelectedCharacterChanged, so it is not null once a model exists.
                SetBaseAndSelectedContent(ViewModel?.BaseAndSelectedContent ?? default);
                // Also rebuilds the drama actor from the selected entry's ActorPath, not only the
                // rendered character.
                SetRenderCharacter(ViewModel?.RenderCharacter);
                SetCanSelectNext(ViewModel?.CanSelectNext ?? false);
                SetCanSelectPrev(ViewModel?.CanSelectPrev ?? false);
            });
            // Only four property names cause a refresh. The other listed names, including the
            // equipment properties, are received and ignored.
            ObservableExtensions.Subscribe(this.SourcePropertyChangedEvent, value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case "ContentModels": break;
                    case "BaseAndSelectedContent":
                        SetBaseAndSelectedContent(ViewModel?.BaseAndSelectedContent ?? default);
                        break;
                    case "RenderCharacter":
                        SetRenderCharacter(ViewModel?.RenderCharacter);
                        break;
                    case "EquipedWeapon": break;
                    case "EquipedShield": break;
                    case "EquipedHeadgear": break;
                    case "CanSelectNext":
                        SetCanSelectNext(ViewModel?.CanSelectNext ?? false);
                        break;
                    case "CanSelectPrev":
                        SetCanSelectPrev(ViewModel?.CanSelectPrev ?? false);
                        break;
                    case "SelectedContentModel": break;
                    default: break;
                }
            });
            // Applies a model that is already present when Start runs, so the view is filled
            // without waiting for a later context change.
            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetBaseAndSelectedContent(ViewModel?.BaseAndSelectedContent ?? default);
                SetRenderCharacter(ViewModel?.RenderCharacter);
                SetCanSelectNext(ViewModel?.CanSelectNext ?? false);
                SetCanSelectPrev(ViewModel?.CanSelectPrev ?? false);
            }
        }

        /// <summary>
        /// The subscriptions in OnStart are set up before the opening sound plays and before the
        /// static labels and button sounds are assigned.
        /// </summary>
        protected override void StartInternal()
        {
            base.StartInternal();
            this.OnStart();

            //-------------
            // SE設定
            //-------------
            this.Play(SoundEffects.SystemOpenDialog);

            // The HP and Power labels reuse the terms of the adventure result detail dialog. The
            // other two labels use this dialog's own terms.
            _hpLabelText.text = TermDefinition.AdventureResultDetailDialog.HP;
            _powerLabelText.text = TermDefinition.AdventureResultDetailDialog.Power;
            _itemCountLabelText.text = TermDefinition.CharacterSelectionDialog.ItemMaxCount;
            _crystalCountLabelText.text = TermDefinition.CharacterSelectionDialog.CrystalMaxCount;
            _headgearButton.Label = TermDefinition.Common.Headgear;
            _backButton.Label = TermDefinition.Common.Back;
            // Only the change and back buttons get explicit sounds here. The other buttons keep
            // whatever sound they already have.
            _changeButton.Sound = SoundEffects.SystemOk;
            _backButton.Sound = SoundEffects.SystemCancel;
        }

        /// <summary>
        /// バインド設定
        /// </summary>
        void SetBindingThis(CharacterSelectionDialogModel value)
        {
            // Each call pairs a gamepad button with an on-screen button and registers into
            // DataContextDisposables, so these bindings belong to the current data context.
            var pad = this.GetDataBagValue<GamePadController>();
            pad.ClickButtonDown(GamePadController.ButtonType.B, _backButton, DataContextDisposables, () =>
            {
                // B closes with the plain Close result, so no character change is reported.
                Close(HomeViewBase.CharacterSelectionResult.Close());
            }, true);
            // Right and Left call the model directly; the model ignores the request when
            // CanSelectNext or CanSelectPrev is false.
            pad.ClickButtonDown(GamePadController.ButtonType.Right, _nextButton, DataContextDisposables, () =>
            {
                value.SelectNextCharacter();
            }, true);
            pad.ClickButtonDown(GamePadController.ButtonType.Left, _prevButton, DataContextDisposables, () =>
            {
                value.SelectPrevCharacter();
            }, true);
            // Y does nothing when there is no selected character. Otherwise it closes with the
            // MedalShop result for the selected master id.
            pad.ClickButtonDown(GamePadController.ButtonType.Y, _headgearButton, DataContextDisposables, () =>
            {
                if (value.BaseAndSelectedContent.Item2 == null)
                {
                    return;
                }
                Close(HomeViewBase.CharacterSelectionResult.MedalShop(value.SelectedContentModel.Master.Id));
            }, true);
            // A is bound to both the unlock and change buttons. SetBaseAndSelectedContent shows
            // the unlock button only for locked characters and the change button only for unlocked
            // ones.
            pad.ClickButtonDown(GamePadController.ButtonType.A, _unlockButton, DataContextDisposables, () =>
            {
                var selectingContent = value.BaseAndSelectedContent.Item2;
                // A paid character opens a purchase dialog for its product master. Any other
                // locked character shows its master's unlock message instead.
                if (selectingContent.Paid != null)
                {
                    var productMaster = selectingContent.Paid.ProductMaster;
                    var purchaseDialogModel = this.GetDataBagValue<DialogModelFactory>()
                        .CreatePurchase(productMaster,
                        TermDefinition.PurchaseDialog.ConfirmPurchaseCharacterMessageFormat,
                        TermDefinition.PurchaseDialog.CompletedPurchaseCharacterMessageFormat);
                    // The dialog is not awaited, so this dialog stays open behind it.
                    this.GetDialogGroup().ShowAsync(purchaseDialogModel).FireAndForget();
                }
                else
                {
                    this.GetDialogGroup().ShowAsync(selectingContent.Master.UnlockMessage).FireAndForget();
                }
            }, true);
            pad.ClickButtonDown(GamePadController.ButtonType.A, _changeButton, DataContextDisposables, () =>
            {
                // Reports the selected character's master id to the caller. For the base character
                // the change button is set non-interactable in SetBaseAndSelectedContent.
                Close(HomeViewBase.CharacterSelectionResult.ChangeCharacter(value.BaseAndSelectedContent.Item2.Master.Id));
            }, true);
        }

        /// <summary>
        /// プロパティから設定する
        /// </summary>
        void SetBaseAndSelectedContent(Tuple<CharacterSelectionContentModel, CharacterSelectionContentModel> value)
        {
            // 選択キャラクターなしならなんか設定しておく
            if (value.Item2 == null)
            {
                // With no selected character, the title and stat texts keep their previous values.
                // Only the description changes, and both action buttons are hidden.
                _descriptionText.text = TermDefinition.CharacterSelectionDialog.ThereAreNoSelectableCharacters;
                _changeButton.gameObject.SetActive(false);
                _unlockButton.gameObject.SetActive(false);
                return;
            }

            var baseContent = value.Item1;
            var selectedContent = value.Item2;
            _titleText.text = selectedContent.CharacterName;
            _descriptionText.text = selectedContent.Description;
            // The change button is visible only for an unlocked character.
            _changeButton.gameObject.SetActive(selectedContent.IsUnLockd);
            if (selectedContent.IsUnLockd)
            {
                // This is a reference comparison. Both tuple items come from the same
                // ContentModels array, so it is false exactly when the selection is the base
                // character; the button is then disabled and labeled as the current choice.
                var isBaseAndSelect = baseContent != selectedContent;
                _changeButton.Interactable = isBaseAndSelect;
                _changeButton.Label = isBaseAndSelect
                    ? TermDefinition.Common.Change
                    : TermDefinition.CharacterSelectionDialog.Choosing;
                
            }
            // The unlock button is shown only for locked characters, so exactly one of the change
            // and unlock buttons is visible.
            _unlockButton.Label = TermDefinition.CharacterSelectionDialog.Unlock;
            _unlockButton.gameObject.SetActive(!selectedContent.IsUnLockd);

            // Each stat shows the selected character's value against the base character's value;
            // see GetCharacterStatusText.
            _hpValueText.text = GetCharacterStatusText(baseContent.Master.InitialHp, selectedContent.Master.InitialHp);
            _powerValueText.text = GetCharacterStatusText(baseContent.Master.Power, selectedContent.Master.Power);
            _itemCountValueText.text = GetCharacterStatusText(baseContent.Master.ItemMaxCount, selectedContent.Master.ItemMaxCount);
            _crystalCountValueText.text = GetCharacterStatusText(baseContent.Master.CrystalMaxCount, selectedContent.Master.CrystalMaxCount);
            // A character without an ability shows the common None term inside the same format.
            var ability = selectedContent.Ability;
            _abilityText.text = string.Format(TermDefinition.CharacterSelectionDialog.AbilityFormat, ability != null ? ability.GetAbilityText(true) : TermDefinition.Common.None);
        }

        /// <summary>
        /// 表示文言を作成する
        /// </summary>
        string GetCharacterStatusText(int srcVale, int distVale)
        {
            // The difference is selected minus base. For example, base 100 and selected 120 gives
            // "120 (+20)" with the sign part in the positive color. Selected 80 gives "80 (-20)"
            // in the negative color. Equal values return just "100".
            var diff = distVale - srcVale;
            if (diff == 0)
            {
                return $"{srcVale}";
            }

            // The third format section is empty, but a zero difference has already returned above,
            // so only the + and - sections are used.
            return $"{distVale} ({(diff.ToString("+#;-#;")).ToRichText((diff > 0) ? ColorConstants.PositiveColor : ColorConstants.NegativeColor)})";
        }

        /// <summary>
        /// レンダリングキャラを設定する
        /// </summary>
        void SetRenderCharacter(RenderCharacterViewModel value)
        {
            // OnSelectedCharacterChanged sets the tuple before RenderCharacter, so the actor
            // rebuilt here already matches the new selection.
            if (ViewModel != null && ViewModel.BaseAndSelectedContent.Item2 != null)
            {
                CreateDramaCharacter(ViewModel);
            }

            // The old character is hidden before the render view receives its new data context.
            _characterRenderView.HideCharacter();
            ((BindingTarget)_characterRenderView).DataContext = value;
        }

        /// <summary>
        /// ドラマのキャラクター生成
        /// </summary>
        void CreateDramaCharacter(CharacterSelectionDialogModel vm)
        {
            // Destroys the previous actor so the container holds one actor per selection.
            if (_actorObject != null)
            {
                Destroy(_actorObject);
            }
            var path = vm.BaseAndSelectedContent.Item2.ActorPath;
            // Instantiates the actor prefab at the selected entry's ActorPath under the container.
            _actorObject = InGame.UnityUtils.CreateUIView(path, _dramaActorContainer);

            // 表情要素を探して、なければ一つ前の要素を取得する
            var images = _actorObject.GetComponentsInChildren<Image>(true);
            // Picks the first image whose name contains "Face", searching inactive children too.
            // If none matches, it uses the last image in hierarchy order.
            var faceImage = images.Where(x => x.name.Contains("Face")).FirstOrDefault();
            if (faceImage == null)
            {
                faceImage = images.LastOrDefault();
            }
            // Offsets the actor by the negative face position so the face lands at the container's
            // origin. For example, a face at (40, 120) moves the actor to (-40, -120).
            _actorObject.transform.localPosition = -faceImage.transform.localPosition;
            _actorObject.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// 次に切り替えられるかを通知する
        /// </summary>
        void SetCanSelectNext(bool value)
        {
            // Disables the next button when the selection is the last entry.
            _nextButton.Interactable = value;
        }

        /// <summary>
        /// 前に切り替えられるかを通知する
        /// </summary>
        void SetCanSelectPrev(bool value)
        {
            _prevButton.Interactable = value;
        }
    }

    /// <summary>
    /// CharacterSelectionDialogのViewModel
    /// </summary>
    public class CharacterSelectionDialogModel : DisposeOnDetachingBindableBase
    {
        /// <summary>
        /// Cached event args for the three stored properties. The computed properties are notified
        /// by name string instead.
        /// </summary>
        static readonly System.ComponentModel.PropertyChangedEventArgs ContentModelsProperty =
            new System.ComponentModel.PropertyChangedEventArgs("ContentModels");

        static readonly System.ComponentModel.PropertyChangedEventArgs BaseAndSelectedContentProperty =
            new System.ComponentModel.PropertyChangedEventArgs("BaseAndSelectedContent");
        
        static readonly System.ComponentModel.PropertyChangedEventArgs RenderCharacterProperty =
            new System.ComponentModel.PropertyChangedEventArgs("RenderCharacter");

        /// <summary>
        /// Propertyの実装を取りつくろうための構造体
        /// </summary>
        private struct NotifyRecord
        {
            /// <summary>
            /// Holds the backing storage for the three notifying properties, which SetProperty
            /// updates by reference.
            /// </summary>
            public CharacterSelectionContentModel[] ContentModels;
            public Tuple<CharacterSelectionContentModel, CharacterSelectionContentModel> BaseAndSelectedContent;
            public RenderCharacterViewModel RenderCharacter;
        }

        /// <summary>
        /// PropertyChanged用バッキングフィールド
        /// </summary>
        NotifyRecord _value;
        
        /// <summary>
        /// Null when no dungeon id is given; ToContentModels then keeps every character.
        /// </summary>
        DungeonMaster _dungeonMaster;

        ItemModel _itemModel;

        /// <summary>
        /// Index into ContentModels. It defaults to 0 when neither the base nor the preselected id
        /// is found.
        /// </summary>
        int _selectedIndex;

        /// <summary>
        /// 選択前キャラクター
        /// </summary>
        CharacterSelectionContentModel _baseCharacter;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        #pragma warning disable 0618
        public CharacterSelectionDialogModel(
            MasterRepository masters,
            CharacterModel characterModel,
            ItemModel itemModel,
            DungeonModel dungeonModel,
            int? dungeonMasterId,
            int baseCharacterMasterId,
            int? selectedCharacterMasterId)
        {
            // This must run before ToContentModels, which reads _dungeonMaster to filter the
            // characters.
            _dungeonMaster = dungeonMasterId.HasValue
                ? masters.GetDungeon(dungeonMasterId)
                : null;

            _itemModel = itemModel;

            // Materialized as an array, so each entry's Index equals its position in
            // ContentModels.
            ContentModels = ToContentModels(masters.Characters, characterModel, masters.DramaSettingMaster).ToArray();
            // If the base id is not in the filtered list, the index stays 0 and the first entry
            // becomes the base.
            var baseCharacter = ContentModels.FirstOrDefault(x => x.Master.Id == baseCharacterMasterId);
            if (baseCharacter != null)
            {
                _selectedIndex = baseCharacter.Index;
            }

            // With an empty list there is no base, and OnSelectedCharacterChanged publishes a
            // tuple of two nulls.
            _baseCharacter = _selectedIndex < ContentModels.Length ? ContentModels[_selectedIndex] : null;
            // A preselected id different from the base moves the selection to that entry. An id
            // that is not found leaves the selection on the base.
            if (selectedCharacterMasterId != null && baseCharacterMasterId != selectedCharacterMasterId.Value)
            {
                var selectCharacter = ContentModels.FirstOrDefault(x => x.Master.Id == selectedCharacterMasterId);
                if (selectCharacter != null)
                {
                    _selectedIndex = selectCharacter.Index;
                }
            }

            // Publishes the initial tuple, the navigation flags and the render model.
            OnSelectedCharacterChanged();

            // Each change to the unlocked ids re-raises BaseAndSelectedContent without building a
            // new tuple, so the view re-reads the entries' unlock state.
            Disposables.Add(characterModel.UnlockedCharacterIds.ItemUpdated().Subscribe(id =>
            {
                OnPropertyChanged("BaseAndSelectedContent");
            }));

            #pragma warning restore 0618
        }

        /// <summary>
        /// コンテンツモデル一覧
        /// </summary>
        public CharacterSelectionContentModel[] ContentModels
        {
            get { return _value.ContentModels; }
            // SetProperty receives the cached args and stores into the record field by reference.
            set { this.SetProperty(ref _value.ContentModels, value, ContentModelsProperty); }
        }

        /// <summary>
        /// 選択前のキャラクターと選択中のキャラクターを返します
        /// </summary>
        public Tuple<CharacterSelectionContentModel, CharacterSelectionContentModel> BaseAndSelectedContent
        {
            get { return _value.BaseAndSelectedContent; }
            set { this.SetProperty(ref _value.BaseAndSelectedContent, value, BaseAndSelectedContentProperty); }
        }

        /// <summary>
        /// レンダリングキャラクター
        /// </summary>
        public RenderCharacterViewModel RenderCharacter
        {
            get { return _value.RenderCharacter; }
            set { this.SetProperty(ref _value.RenderCharacter, value, RenderCharacterProperty); }
        }

        /// <summary>
        /// 装備武器
        /// </summary>
        #pragma warning disable 0618
        public DotRikeDataModels.Item EquipedWeapon => _itemModel.EquippedWeapon;

        /// <summary>
        /// 装備盾
        /// </summary>
        public DotRikeDataModels.Item EquipedShield => _itemModel.EquippedShield;

        /// <summary>
        /// 装備頭防具
        /// </summary>
        public ItemMaster EquipedHeadgear => _itemModel.GetEquippedHeadgear(SelectedContentModel.Master.Id);
        #pragma warning restore 0618
        
        /// <summary>
        /// 次のキャラクターを選択可能か
        /// </summary>
        public bool CanSelectNext => _selectedIndex + 1 < ContentModels.Length;

        /// <summary>
        /// 前のキャラクターを選択可能か
        /// </summary>
        public bool CanSelectPrev => _selectedIndex > 0;

        /// <summary>
        /// マスタデータをContentModelに変換する
        /// </summary>
        IEnumerable<CharacterSelectionContentModel> ToContentModels(
            IEnumerable<CharacterMaster> characterMasters,
            CharacterModel characterModel,
            GameSettingMasterDrama drama)
        {
            IEnumerable<CharacterMaster> filterdCharacterMasters;
            // No filter is applied when there is no dungeon or the dungeon has no approved list.
            if (_dungeonMaster == null || _dungeonMaster.ApprovedCharacterIds == null)
            {
                filterdCharacterMasters = characterMasters;
            }
            else
            {
                // Keeps master order and drops every character whose id is not in the approved
                // list.
                filterdCharacterMasters = characterMasters.Where(x => _dungeonMaster.ApprovedCharacterIds.Any(y => x.Id == y));
            }

            // i counts positions in the filtered sequence, not in all masters. This is why Index
            // matches the array position after ToArray.
            return filterdCharacterMasters.Select((x, i) =>
            {
                return new CharacterSelectionContentModel(i, x, characterModel, drama);
            });
        }

        /// <summary>
        /// 次のキャラクターを選択する
        /// </summary>
        public void SelectNextCharacter()
        {
            // For example, with three entries and index 2, CanSelectNext is false (3 < 3 fails),
            // so nothing changes.
            if (!CanSelectNext)
            {
                return;
            }
            _selectedIndex++;
            OnSelectedCharacterChanged();
        }

        /// <summary>
        /// 前のキャラクターを選択する
        /// </summary>
        public void SelectPrevCharacter()
        {
            if (!CanSelectPrev)
            {
                return;
            }

            _selectedIndex--;
            OnSelectedCharacterChanged();
        }

        /// <summary>
        /// 選択キャラクターが変更されたとき
        /// </summary>
        void OnSelectedCharacterChanged()
        {
            // This case happens only when ContentModels is empty. It returns before reading
            // SelectedContentModel, which would index past the array end.
            if (_selectedIndex >= ContentModels.Length)
            {
                BaseAndSelectedContent = new Tuple<CharacterSelectionContentModel, CharacterSelectionContentModel>(_baseCharacter, null);
                return;
            }
            BaseAndSelectedContent = new Tuple<CharacterSelectionContentModel, CharacterSelectionContentModel>(_baseCharacter, SelectedContentModel);
            // The flags are computed from _selectedIndex, so they have to be raised by hand after
            // each move.
            OnPropertyChanged("CanSelectNext");
            OnPropertyChanged("CanSelectPrev");
            // Runs after the tuple is set; see SetRenderCharacter for why this order matters to
            // the view.
            UpdateRenderCharacter();
        }

        /// <summary>
        /// Builds a new render model for each selection. Weapon and shield come from the equipped
        /// items, and headgear is looked up per selected character id.
        /// </summary>
        void UpdateRenderCharacter()
        {
            var masterWeapon = _itemModel.EquippedWeapon != null
                ? _itemModel.EquippedWeapon.ItemMaster
                : null;
            var masterShield = _itemModel.EquippedShield != null
                ? _itemModel.EquippedShield.ItemMaster
                : null;
            var masterHeadgear = _itemModel.GetEquippedHeadgear(SelectedContentModel.Master.Id);
            RenderCharacter = new RenderCharacterViewModel(
                    SelectedContentModel.Master.ImageId,
                    masterWeapon,
                    masterShield,
                    masterHeadgear,
                    RenderCharacterViewModel.InitialRenderCharacterState.None);
        }

        /// <summary>
        /// 選択中のキャラクター情報
        /// </summary>
        public CharacterSelectionContentModel SelectedContentModel =>
            ContentModels[_selectedIndex];
    }
}
