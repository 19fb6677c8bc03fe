/*
 * Drives the in-dungeon HUD. Init sets the character menu icon and subscribes to player and
 * dungeon observables, writing floor, level, experience, HP, gold, satiety, item, crystal and
 * arrow values into UI elements. Each subscription goes into DataContextDisposables. HP and
 * satiety thresholds from the dungeon settings set alert flags, and Update uses those flags to
 * blink texts between red and white every 1.4 seconds. In tutorial dungeons, item and equipment
 * changes start or stop a keypad navigation hint. Time-attack runs that are not replays show a
 * timer refreshed each second, and CreateSkipButton builds a skip button that cancels a derived
 * token.
 */
using System;
using System.Linq;
using System.Threading;
using GeneratedCommon;
using GeneratedCommon.Data;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.UI;
using WelneLio.UI.Controls;
using BrateVo.DotRike;
using BrateVo.DotRike.Pages;
using BrateVo.DotRike.UI;
using BrateVo.Drama;
using BrateVo.Drama.Views.Unity;
using TaskNavigation;
using UnityEngine;
using UnityEngine.UI;
using Task = System.Threading.Tasks.Task;

namespace InGame
{
    /// <summary>
    /// インゲームUI
    /// </summary>
    public class UIView : CommonView
    {
        [SerializeField] private Text _floorLabelText;
        [SerializeField] private Text _floorValueText;
        [SerializeField] private Image _boostImage;

        [SerializeField] private Text _levelLabelText;
        [SerializeField] private Text _levelValueText;
        [SerializeField] private Slider _expSlider;

        [SerializeField] private Text _hpLabelText;
        [SerializeField] private Text _hpValueText;
        [SerializeField] private Slider _hpSlider;

        [SerializeField] private Text _goldValueText;

        [SerializeField] private Text _satietyValueText;

        [SerializeField] private CanvasGroup _elapsedTimeGroup;
        [SerializeField] private Text _elapsedTimeLabelText;
        [SerializeField] private Text _elapsedTimeValueText;


        [SerializeField] private Text _crystalCountText;
        [SerializeField] private Animator _crystalCountAnimator;

        [SerializeField] private Text _itemCountText;
        [SerializeField] private Animator _itemCountAnimator;

        [SerializeField] private Text _arrowCountText;
        [SerializeField] private Animator _arrowCountAnimator;

        [SerializeField] private Image _menuIconImage;

        /// <summary>
        /// Alert red for the HP and satiety texts; Update compares current colors against it to
        /// pick the next blink color.
        /// </summary>
        private Color _red = new Color32(0xff, 0x65, 0x65, 0xff);
        private bool _isHpAlert;
        private bool _isSatietyAlert;
        /// <summary>
        /// Accumulates frame time while an alert is active; reset to 0 when HP enters alert, so its
        /// first blink comes a full 1.4 s later.
        /// </summary>
        private float _elapsedTime;
        private Dungeon _dungeon;

        protected override void StartInternal()
        {
            base.StartInternal();

            _floorLabelText.text = "FLOOR";
            _levelLabelText.text = "Lv";
            _hpLabelText.text = "HP";
            _elapsedTimeLabelText.text = "TIME";
        }

        public void Init(Dungeon dungeon, Player player, bool isReplaying, MainSystem sys)
        {
            _dungeon = dungeon;
            _menuIconImage.SetSprite(AssetBundleAssetLoader.Load<Sprite>(
                BundlePath.GetMenuIconCharacterImagePath(dungeon.CharacterMaster.ImageId)));

            // Captured by the satiety handler to detect decreases; starting at 0 means the first
            // notification never shows a hunger message.
            var prevSatiety = 0;
            DataContextDisposables.Add(player.ObserveSatietyDataChanged.Subscribe(
                (satietyData) =>
                {
                    var s = satietyData.Satiety;
                    var max = satietyData.MaxSatiety;
                    _satietyValueText.text = s + "%";
                    // 段階的に下がった時だけ表示する
                    if (prevSatiety > s)
                    {
                        // Messages fire only when satiety drops onto exactly 20 or 0. A drop from
                        // 21 to 20 shows the notice and sound, while a jump from 25 to 15 shows
                        // nothing.
                        switch (s)
                        {
                            case 20:
                                sys.Message(TermDefinition.DungeonPage.NoticeHungry);
                                sys.Play(BrateVo.DotRike.ResourceModel.SoundEffects.PlayerHungry);
                                break;
                            case 0:
                                sys.Message(TermDefinition.DungeonPage.WarningHungry);
                                break;
                        }
                    }
                    prevSatiety = s;

                    // Threshold is a percentage: s = 30 and max = 200 give 15, which is an alert
                    // if the threshold is 15 or more. Entering alert does not recolor here;
                    // Update's blinking does that.
                    var isAlert = (100f * s / max) <= sys.DungeonSettingMaster.PlayerSatietyAlertThreshold;
                    // Leaving alert restores white, because Update may have left the text red.
                    if (_isSatietyAlert && !isAlert)
                    {
                        _satietyValueText.color = Color.white;
                    }
                    _isSatietyAlert = isAlert;
                }));
            DataContextDisposables.Add(player.ObserveLevelChanged.Subscribe(
                (level) =>
                {
                    _levelValueText.text = level.ToString();
                }));
            DataContextDisposables.Add(player.ObserveExpGaugeChanged.Subscribe(
                (expFillAmount) =>
                {
                    _expSlider.value = expFillAmount;
                }));
            DataContextDisposables.Add(player.ObserveHpDataChanged.Subscribe(
                (hpData) =>
                {
                    // Slider shows the HP ratio, for example 30/120 = 0.25.
                    _hpSlider.value = 1f * hpData.Hp / hpData.MaxHp;
                    _hpValueText.text = string.Format("{0}/{1}", hpData.Hp.ToSeparateString(), hpData.MaxHp.ToSeparateString());
                    // Threshold is divided by 100 to match the 0–1 ratio, so a threshold of 25
                    // makes 30/120 = 0.25 an alert.
                    var isAlert = (1f * hpData.Hp / hpData.MaxHp) <= sys.DungeonSettingMaster.PlayerHpAlertThreshold / 100f;
                    var image = _hpSlider.fillRect.GetComponent<Image>();
                    if (isAlert)
                    {
                        // Colors turn red only on the transition into alert; while the alert
                        // lasts, Update drives the colors.
                        if (!_isHpAlert)
                        {
                            image.color = Color.red;
                            _hpLabelText.color = _red;
                            _hpValueText.color = _red;
                            _elapsedTime = 0;
                        }
                    }
                    else if (_isHpAlert)
                    {
                        image.color = Color.white;
                        _hpLabelText.color = Color.white;
                        _hpValueText.color = Color.white;
                    }
                    // At 0 HP the texts are forced red, and Update stops blinking HP because it
                    // checks _hpSlider.value > 0.
                    if (hpData.Hp == 0)
                    {
                        _hpLabelText.color = _hpValueText.color = _red;
                    }

                    _isHpAlert = isAlert;
                }));
            DataContextDisposables.Add(player.ObserveItemCountChanged.Subscribe(
                (itemCount) =>
                {
                    _itemCountText.text = string.Format("{0}/{1}", itemCount, player.ItemMaxCount);
                    _itemCountAnimator.SetTrigger("Active");
                    // In tutorial dungeons the hint starts when a weapon, shield or arrow is
                    // carried while its slot is empty, and stops otherwise.
                    if (sys.IsTutorialDungeon)
                    {
                        var canEquipped = CanEquipped(player);
                        if (canEquipped)
                        {
                            sys.KeyPad.StartNavigationItemButton(sys.OptionModel.IsLeftHanded);
                        }
                        else
                        {
                            sys.KeyPad.CancelNavigationItemButton();
                        }
                    }
                }));
            if (sys.IsTutorialDungeon)
            {
                DataContextDisposables.Add(player.ObserveEquipmentChanged.Subscribe(
                    (_) =>
                    {
                        // Equipment changes can only stop the hint; only item-count changes start
                        // it.
                        var canEquipped = CanEquipped(player);
                        if (canEquipped)
                        {
                            return;
                        }
                        sys.KeyPad.CancelNavigationItemButton();
                    }));
            }
            DataContextDisposables.Add(player.ObserveCrystalsCountChanged.Subscribe(
                (count) =>
                {
                    _crystalCountText.text = string.Format("{0}/{1}", count, player.CrystalMaxCount);
                    _crystalCountAnimator.SetTrigger("Active");
                }));
            // Arrow count is drawn once before subscribing, using the equipped arrow's Value, or 0
            // when none is equipped.
            UpdateArrowCount(player.EquippedArrow != null ? player.EquippedArrow.Value : 0);
            DataContextDisposables.Add(player.ObserveArrowCountChanged.Subscribe(
                (count) =>
                {
                    UpdateArrowCount(count);
                    _arrowCountAnimator.SetTrigger("Active");
                }));
            DataContextDisposables.Add(player.Gold.Subscribe(
                (gold) =>
                {
                    _goldValueText.text = gold.ToSeparateString();
                }));
            DataContextDisposables.Add(dungeon.ObserveFloorNumberChanged.Subscribe(
                (floorNumber) =>
                {
                    _floorValueText.text = floorNumber.ToString();
                }));

            if (player.IsBoosting)
            {
                _boostImage.gameObject.SetActive(true);
            }

            // Timer shows only in time-attack runs that are not replays, refreshed every second
            // from sys.ElapsedTime.
            if (dungeon.IsTimeAttack && !isReplaying)
            {
                _elapsedTimeGroup.gameObject.SetActive(true);

                AddIntervalUpdateForDataContext(() =>
                {
                    _elapsedTimeValueText.text = sys.ElapsedTime.Value.FormatDigital();
                }, TimeSpan.FromSeconds(1), true);
            }
        }

        /// <summary>
        /// True when any of weapon, shield or arrow is carried while that equipment slot is empty.
        /// </summary>
        private bool CanEquipped(Player player)
        {
            var existWeapon = player.Items.Any(x => x.Type == ItemCategoryType.Weapon);
            var existShield = player.Items.Any(x => x.Type == ItemCategoryType.Shield);
            var existArrow = player.Items.Any(x => x.Type == ItemCategoryType.Arrow);

            var canEquippedWeapon = existWeapon && player.EquippedWeapon == null;
            var canEquippedShield = existShield && player.EquippedShield == null;
            var canEquippedArrow = existArrow && player.EquippedArrow == null;
            return canEquippedWeapon || canEquippedShield || canEquippedArrow;
        }

        /// <summary>
        /// Has no effect outside time attack, and needs Init to have set _dungeon first.
        /// </summary>
        public void ShowElapsedTime(bool enabled)
        {
            if (_dungeon.IsTimeAttack)
            {
                _elapsedTimeGroup.gameObject.SetActive(enabled);
            }
        }

        private void UpdateArrowCount(int count)
        {
            // The arrow counter's parent is hidden at 0 arrows.
            _arrowCountText.transform.parent.gameObject.SetActive(count > 0);
            _arrowCountText.text = string.Format(TermDefinition.DungeonPage.RemainderArrowFormat, count);
        }

        /// <summary>
        /// dstCt comes from a source built from srcCt; a click on the debug button or the gamepad
        /// Start binding cancels it.
        /// </summary>
        public CommonButton CreateSkipButton(bool isDebug, CancellationToken srcCt, out CancellationToken dstCt)
        {
            var cts = srcCt.ToCancellationTokenSourceOneWay();

            CommonButton button = null;
            if (isDebug)
            {
                button = UnityUtils.CreateButton(MainScene.Current.UpperPanel.gameObject,
                    "スキップ(debug)",
                    UnityUtils.DevelopmentButtonType.Small,
                    0,
                    0,
                    UnityUtils.RectAnchor.TopLeft);
                DataContextDisposables.Add(
                    button.Click.Subscribe(() => cts.Cancel()));
            }
            else
            {
                button = CreateSkipButton();
                // The gamepad Start binding is registered one frame later, with Start routed to
                // the new button.
                TaskHelper.DelayFrame(1).OnSuccess(() =>
                {
                    this.GetDataBagValue<GamePadController>().ClickButtonDown(
                        GamePadController.ButtonType.Start,
                        button,
                        DataContextDisposables,
                        () => cts.Cancel());
                }).FireAndForget();
            }
            dstCt = cts.Token;
            return button;
        }

        private CommonButton CreateSkipButton()
        {
            var button = DramaView.CreateSkipButton(MainScene.Current.UpperPanel.gameObject);
            var cg = button.GetComponent<ImageGroup>();
            // Makes the button fade in: the first call with duration 0 drops alpha to 0, and the
            // second raises it to 1 over one second.
            cg.CrossFadeAlpha(0, 0, true);
            cg.CrossFadeAlpha(1, 1, false);
            return button;
        }

        public void Update()
        {
            if (_isHpAlert || _isSatietyAlert)
            {
                _elapsedTime += Time.deltaTime;
                // Every 1.4 s each alerting text flips between red and white; subtracting 1.4
                // instead of zeroing keeps the period steady.
                if (_elapsedTime >= 1.4f)
                {
                    // HP blinks only while the slider is above 0, so a dead player's red texts
                    // stay red.
                    var isHpAlert = _isHpAlert && _hpSlider.value > 0;
                    if (isHpAlert)
                    {
                        var color = _hpValueText.color;
                        _hpLabelText.color = color == _red ? Color.white : _red;
                        _hpValueText.color = color == _red ? Color.white : _red;
                    }
                    if (_isSatietyAlert)
                    {
                        // When both alerts blink, satiety copies the HP label color so both flash
                        // in step.
                        if (isHpAlert)
                        {
                            // HPの点滅表示の色にあわせる
                            _satietyValueText.color = _hpLabelText.color;
                        }
                        else
                        {
                            var color = _satietyValueText.color;
                            _satietyValueText.color = color == _red ? Color.white : _red;
                        }
                    }
                    _elapsedTime -= 1.4f;
                }
            }
        }
    }
}
