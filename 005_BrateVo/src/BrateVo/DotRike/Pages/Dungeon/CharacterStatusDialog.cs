/*
 * Builds and runs the dungeon status dialog, which shows the player's portrait, name, level,
 * equipment, stats, turn count and play time. DungeonCharacterStatusDialogModel takes a snapshot
 * of the player in its constructor, so every value except ElapsedTime is fixed from then on. Once
 * the model is first attached, it copies the play timer into ElapsedTime once per second. The
 * dialog fills its labels and creates the portrait in StartInternal, and fills them again whenever
 * the data context changes. After that, only ElapsedTime change notifications update the view,
 * through SetElapsedTime.
 */
using System;
using System.ComponentModel;
using System.Linq;
using GeneratedCommon;
using GeneratedCommon.Data;
using InGame;
using WelneLio;
using WelneLio.Common;
using WelneLio.ComponentModel;
using WelneLio.UI.Controls;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;

namespace BrateVo.DotRike.Pages.Dungeon
{
    /// <summary>
    ///     ダンジョンのメニューから閲覧するプレイヤーの状態を表示するダイアログ
    /// </summary>
    [DataContextType(typeof (DungeonCharacterStatusDialogModel))]
    public class DungeonCharacterStatusDialog : DialogBase, IDataContextType, IAudioConsumer, IComposite
    {
        [SerializeField]
        private Text _titleText;

        [SerializeField]
        private GameObject _dramaActorContainer;

        [SerializeField]
        private Text _nameText;

        [SerializeField]
        private Text _levelText;

        [SerializeField]
        private StatusProperty _weapon;

        [SerializeField]
        private StatusProperty _shield;

        [SerializeField]
        private StatusProperty _accessory;

        [SerializeField]
        private StatusProperty _arrow;

        [SerializeField]
        private StatusProperty _headgear;

        [SerializeField]
        private StatusProperty _power;

        [SerializeField]
        private StatusProperty _offense;

        [SerializeField]
        private StatusProperty _defense;

        [SerializeField]
        private StatusProperty _exp;

        [SerializeField]
        private StatusProperty _nextExp;

        [SerializeField]
        private StatusProperty _turn;

        [SerializeField]
        private StatusProperty _time;

        [SerializeField]
        private StatusProperty _boostAbility;

        [SerializeField]
        private CommonButton _closeButton;

        /// <summary>
        /// The portrait instance currently under _dramaActorContainer. It is kept so the next
        /// rebind can destroy it before creating a new one.
        /// </summary>
        private GameObject _actorObject;

        Type IDataContextType.DataContextType
        {
            get { return typeof (DungeonCharacterStatusDialogModel); }
        }

        public DungeonCharacterStatusDialogModel ViewModel
        {
            get { return (DungeonCharacterStatusDialogModel) DataContext; }
        }

        /// <summary>
        /// Called from StartInternal. It subscribes first and then binds once, so a view model that
        /// is already set before start is still displayed.
        /// </summary>
        private void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null) return;
                SetBindingThis(ViewModel);
                SetElapsedTime(ViewModel == null ? default(TimeSpan) : ViewModel.ElapsedTime);
            });

            // Only an ElapsedTime change redraws anything here. The other model properties have
            // private setters that are assigned only in the constructor, and SetBindingThis shows
            // them.
            SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case "ElapsedTime":
                        SetElapsedTime(ViewModel == null ? default(TimeSpan) : ViewModel.ElapsedTime);
                        break;

                    case "Weapon":
                        break;
                    case "Shield":
                        break;
                    case "Accessory":
                        break;
                    case "Arrow":
                        break;
                    case "Power":
                        break;
                    case "Offense":
                        break;
                    case "Defense":
                        break;
                    case "Exp":
                        break;
                    case "NextExp":
                        break;
                    case "ElapsedTurns":
                        break;
                }
            });

            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetElapsedTime(ViewModel == null ? default(TimeSpan) : ViewModel.ElapsedTime);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();

            // The labels are set once at start from TermDefinition. SetBindingThis writes only the
            // Value texts, so the labels survive rebinding.
            this.Play(SoundEffects.SystemOpenDialog);

            _titleText.text = TermDefinition.DungeonCharacterStatusDialog.Title;
            _weapon.Label.text = TermDefinition.DungeonCharacterStatusDialog.Weapon;
            _shield.Label.text = TermDefinition.DungeonCharacterStatusDialog.Shield;
            _accessory.Label.text = TermDefinition.DungeonCharacterStatusDialog.Accessory;
            _arrow.Label.text = TermDefinition.DungeonCharacterStatusDialog.Arrow;
            _headgear.Label.text = TermDefinition.Common.Headgear;
            _power.Label.text = TermDefinition.DungeonCharacterStatusDialog.Power;
            _offense.Label.text = TermDefinition.DungeonCharacterStatusDialog.Attack;
            _defense.Label.text = TermDefinition.DungeonCharacterStatusDialog.Defense;
            _exp.Label.text = TermDefinition.DungeonCharacterStatusDialog.ExperiencePoint;
            _nextExp.Label.text = TermDefinition.DungeonCharacterStatusDialog.TillNextLevelExperience;
            _turn.Label.text = TermDefinition.Common.NumberOfTurns;
            _time.Label.text = TermDefinition.Common.ElapsedTime;
            _boostAbility.Label.text = TermDefinition.Common.Boost;

            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;

            var gamePad = this.GetDataBagValue<GamePadController>();
            // Pressing the gamepad B button acts like the close button. The registration goes into
            // Disposables, so it is released with the dialog.
            gamePad.ClickButtonDown(GamePadController.ButtonType.B, _closeButton, Disposables, () => Close(), true);
        }

        /// <summary>
        /// Creates the portrait again and writes every value text from the model. It is run on
        /// start and on each data context change.
        /// </summary>
        private void SetBindingThis(DungeonCharacterStatusDialogModel value)
        {
            // アクター生成
            CreateDramaCharacter(value);

            _nameText.text = value.Player.Name;
            _levelText.text = string.Format("Lv {0}", value.Player.LevelValue);
            _weapon.Value.text = value.Weapon;
            _shield.Value.text = value.Shield;
            _accessory.Value.text = value.Accessory;
            _arrow.Value.text = value.Arrow;
            _headgear.Value.text = value.Headgear;
            _power.Value.text = value.Power.Format();

            // Power is white when Top equals Bottom and orange otherwise. For example, 8/8 is
            // white and 6/8 is orange.
            _power.Value.color = value.Power.Top == value.Power.Bottom ? Color.white : new Color(1f, 0.5f, 0f);

            _offense.Value.text = value.Offense.ToSeparateString();
            _defense.Value.text = value.Defense.ToSeparateString();
            _exp.Value.text = value.Exp.ToSeparateString();
            _nextExp.Value.text = value.NextExp.ToSeparateString();
            _turn.Value.text = value.ElapsedTurns.ToSeparateString();
            // A null BoostAbility is shown as the common None term instead of being formatted.
            _boostAbility.Value.text = value.BoostAbility == null ? TermDefinition.Common.None : AbilityTextFormatter.Format(value.BoostAbility, true);
        }

        /// <summary>
        /// Loads the prefab at "Drama/" plus ActorPath into the container, centres it on its face
        /// image and fires one animator trigger chosen from the player's HP and satiety.
        /// </summary>
        private void CreateDramaCharacter(DungeonCharacterStatusDialogModel value)
        {
            // Without this step, each rebind would add another portrait to the container.
            if (_actorObject != null)
                AsyncFrameworkElement.Destroy(_actorObject);

            var path = "Drama/" + value.ActorPath;
            _actorObject = global::InGame.UnityUtils.CreateUIView(path, _dramaActorContainer);

            // Inactive children are included (true), so the face lookup also finds images that are
            // hidden.
            var images = _actorObject.GetComponentsInChildren<Image>(true);

            // 顔画像を取得
            var faceImage = images.Where(x => x.name.Contains("Face")).FirstOrDefault();
            // The prefab must contain at least one Image, or faceImage stays null and the next
            // positioning step throws.
            if (faceImage == null)
            {
                // 顔画像が無い場合は最後のイメージ
                faceImage = images.LastOrDefault();
            }

            // Moving the actor by the negated face offset puts the face at the container origin.
            // For example, a face at (0, 120) moves the actor to (0, -120).
            _actorObject.transform.localPosition = -faceImage.transform.localPosition;
            _actorObject.transform.localScale = Vector3.one;

            var animator = _actorObject.GetComponent<Animator>();
            if (animator != null)
            {
                // Triggers are chosen by their position in the controller's parameter list, not by
                // name. The controller therefore needs at least ten parameters in a fixed order.
                var parameters = animator.parameters.Select(x => x.name).ToArray();

                var player = value.Player;

                // The checks run in order and the first match wins. Full HP with full satiety
                // comes first, then both alerts together, then each alert alone, and anything else
                // falls to the last branch.
                if (player.IsFullHp && player.Satiety == player.MaxSatiety)
                    animator.SetTrigger(parameters[9]);
                else if (player.IsAlertHp && player.IsAlertSatiety)
                    animator.SetTrigger(parameters[5]);
                else if (player.IsAlertHp)
                    animator.SetTrigger(parameters[7]);
                else if (player.IsAlertSatiety)
                    animator.SetTrigger(parameters[8]);
                else
                    animator.SetTrigger(parameters[1]);
            }
        }

        /// <summary>
        /// Only the time row is updated here. It is called on bind and on each ElapsedTime
        /// notification.
        /// </summary>
        private void SetElapsedTime(TimeSpan value)
        {
            _time.Value.text = value.FormatDigital();
        }

        /// <summary>
        /// A label and value Text pair serialized as one inspector entry. Callers only read the
        /// Text references and change their text, so the struct copies are harmless.
        /// </summary>
        [Serializable]
        private struct StatusProperty
        {
            [SerializeField]
            private Text _label;

            [SerializeField]
            private Text _value;

            public Text Label
            {
                get { return _label; }
                set { _label = value; }
            }

            public Text Value
            {
                get { return _value; }
                set { _value = value; }
            }
        }
    }


    /// <summary>
    /// Snapshot of the player for the status dialog. Only ElapsedTime changes after construction.
    /// </summary>
    public class DungeonCharacterStatusDialogModel : DisposeOnDetachingBindableBase
    {
        private static readonly PropertyChangedEventArgs ElapsedTimeProperty =
            new PropertyChangedEventArgs("ElapsedTime");

        /// <summary>
        /// Holds the backing field for the change-notified property, so SetProperty can update it
        /// by ref.
        /// </summary>
        private NotifyRecord _value;
        private PlayTimer _playTimer;

        /// <summary>
        /// Turn count and next-level experience come from the caller rather than from Player. Every
        /// displayed string is computed here once.
        /// </summary>
        public DungeonCharacterStatusDialogModel(Player player, int dungeonTurnCount, int nextExp, PlayTimer playTimer, string actorPath)
        {
            _playTimer = playTimer;
            Player = player;
            ActorPath = actorPath;
            Weapon = GetEquippedItemText(player.EquippedWeapon);
            Shield = GetEquippedItemText(player.EquippedShield);
            Accessory = GetEquippedItemText(player.EquippedAccessory);
            Arrow = GetEquippedItemText(player.EquippedArrow);
            // Headgear is shown by name only, with no correction value, and is None when not
            // equipped.
            Headgear = player.Headgear != null ? player.Headgear.GetDisplayName(0) : TermDefinition.Common.None;
            Power = new Fraction<int>(player.Power, player.MaxPower);
            Offense = player.Offense;
            Defense = player.Defense;
            Exp = player.Exp;
            NextExp = nextExp;
            ElapsedTurns = dungeonTurnCount;
            BoostAbility = player.BoostAbility;
        }


        private struct NotifyRecord
        {
            public TimeSpan ElapsedTime;
        }

        public TimeSpan ElapsedTime
        {
            get { return _value.ElapsedTime; }
            // SetProperty raises the ElapsedTime notification that the dialog's
            // SourcePropertyChangedEvent handler turns into SetElapsedTime.
            set { SetProperty(ref _value.ElapsedTime, value, ElapsedTimeProperty); }
        }

        protected override void OnFirstAttaching()
        {
            base.OnFirstAttaching();
            // Polling starts on the first attach rather than in the constructor, and runs every
            // second from then on.
            AddIntervalUpdate(Update, TimeSpan.FromSeconds(1));
        }

        private void Update()
        {
            // Copies the timer's running value. Setting it raises a change notification, which
            // updates the dialog's time row.
            ElapsedTime = _playTimer.ElapsedTime;
        }

        /// <summary>
        /// Null gives None. An accessory gives its name only. An arrow shows its Strength, and any
        /// other item shows Strength plus Value, clamped at zero. For example, Strength 5 and Value
        /// -8 gives -3, which is shown as 0.
        /// </summary>
        private string GetEquippedItemText(DungeonItem item)
        {
            if (item == null)
                return TermDefinition.Common.None;

            if (item.IsAccessory)
            {
                return item.DisplayName;
            }

            var value = item.IsArrow ? item.Strength : item.Strength + item.Value;
            return string.Format(TermDefinition.Common.EquipmentCorrectionValueFormat, item.DisplayName, Math.Max(0, value));
        }

        public string ActorPath { get; private set; }

        public Player Player { get; private set; }

        public string Weapon { get; private set; }

        public string Shield { get; private set; }

        public string Accessory { get; private set; }

        public string Arrow { get; private set; }

        public string Headgear { get; private set; }

        public Fraction<int> Power { get; private set; }

        public int Offense { get; private set; }

        public int Defense { get; private set; }

        public int Exp { get; private set; }

        public int NextExp { get; private set; }

        public int ElapsedTurns { get; private set; }

        public Ability BoostAbility { get; private set; }
    }
}
