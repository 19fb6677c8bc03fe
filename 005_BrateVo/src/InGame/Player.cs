/*
 * Holds the player character's own state for a dungeon run: HP, satiety and power limits,
 * experience and level, gold, carried items and crystals, equipment slots, headgear and category
 * seals. Ability values are summed or multiplied on demand from talents, every carried item, every
 * crystal and the boost ability, and the attack, defense, healing, hunger and resist rules all
 * read them that way. Equipment changes go through EquipInternal, which updates the slot, clears
 * the matching seal and notifies the view and subscribers. Turn hooks run natural healing and
 * hunger, and ToInterruptionData with InitItems saves and restores the run. Other code observes
 * changes through the exposed reactive streams.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Collections;
using System.Collections.Generic;
using System.Reactive.Disposables;
using UniRx;
using UnityEngine;
using WelneLio;
using WelneLio.Collections;
using WelneLio.Randoms;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>プレイヤー情報。</summary>
    public class Player : CharacterBase
    {
        #region メンバ変数

        /// <summary>
        /// Player name fixed at construction; returned by Name.
        /// </summary>
        string _name;
        /// <summary>
        /// Progress toward the next level, pushed to subscribers of ObserveExpGaugeChanged whenever
        /// it is reassigned.
        /// </summary>
        ReactiveProperty<float> _expGauge = new ReactiveProperty<float>(0);
        int _exp;

        /// <summary>
        /// Ordinary carried items, in display order; SortItems and DecayBread rewrite entries in
        /// place.
        /// </summary>
        ReactiveCollection<DungeonItem> _items = new ReactiveCollection<DungeonItem>();
        /// <summary>
        /// Crystals are kept apart from other items and have their own CrystalMaxCount limit.
        /// </summary>
        ReactiveCollection<DungeonItem> _crystals = new ReactiveCollection<DungeonItem>();

        /// <summary>
        /// Optional callbacks set through SetCallback and invoked after the base status hooks;
        /// either may stay null.
        /// </summary>
        Action<StatusType> _onStatusAdded;
        Action<StatusType> _onStatusRemoved;

        /// <summary>
        /// Backing field for EquippedArrow, whose setter also drives the arrow count stream.
        /// </summary>
        DungeonItem _equippedArrow;
        /// <summary>
        /// Emits the equipped arrow stack's count, or 0 when no arrow is equipped.
        /// </summary>
        Subject<int> _arrowCountChanged = new Subject<int>();
        Subject<ItemMaster> _equipmentChanged = new Subject<ItemMaster>();
        Subject<Unit> _itemSorted = new Subject<Unit>();
        /// <summary>
        /// Holds the subscription to the equipped arrow's ValueChanged; assigning a new Disposable
        /// disposes the previous one, so only the current stack is watched.
        /// </summary>
        SerialDisposable _equippedDisposable = new SerialDisposable();


        /// <summary>
        /// Ground arrows around the player, used by ShowDirection and HideDirection.
        /// </summary>
        DirectionGuideView _directionGuideView;
        /// <summary>
        /// Produces per-turn HP regeneration; must be told about every MaxHp change so its rate
        /// stays in step.
        /// </summary>
        HpNaturalHealingUpdater _hpNaturalHealingUpdater;
        /// <summary>
        /// Abilities the player always has, scanned first by FilterAbilityValues.
        /// </summary>
        Ability[] _talentAbilities;
        /// <summary>
        /// Both checkers compare a current value against its maximum using a threshold from the
        /// settings master.
        /// </summary>
        ThresholdChecker _hpAlertChecker;
        ThresholdChecker _satietyAlertChecker;
        /// <summary>
        /// Computes how much satiety drops each elapsed turn, given a ratio.
        /// </summary>
        SatietyUpdater _satietyUpdater;

        int _maxHpUpperLimit;    // 一度設定されたら以後変化しないMaxHp上限値
        int _maxPowerUpperLimit; // 一度設定されたら以後変化しないMaxPower上限値
        /// <summary>
        /// Bit flags for sealed item categories; starts with every category sealed and flags are
        /// cleared one at a time by ClearSealing.
        /// </summary>
        SealType _sealing = SealType.All;
        #endregion

        #region コンストラクタ
        /// <summary>プレイヤー情報コンストラクタ。</summary>
        public Player(
            string name,
            HpData hp,
            SatietyData satiety,
            SatietyUpdater satietyUpdater,
            int power,
            int maxPower,
            int itemMaxCount,
            int crystalMaxCount,
            Ability[] talentAbilities,
            int exp,
            int gold,
            Loc loc,
            Dir dir,
            bool isSkinDiving,
            IEnumerable<int> identifiedItemMasterIds,
            int initialHpNaturalHealingFraction,
            SSCharacter ssCharacter,
            GameSettingMasterDungeon settingMaster,
            PlayerExpTable expTable,
            Ability boostAbility,
            SealType sealing
            ) : base(loc, dir, ssCharacter)
        {
            // Base state is copied in first, because the derived values below (upper limits,
            // healing, level) read these properties.
            _name = name;

            HpData.Value = hp;
            SatietyData.Value = satiety;
            _satietyUpdater = satietyUpdater;
            Power = power;
            MaxPower = maxPower;

            ItemMaxCount = itemMaxCount;
            CrystalMaxCount = crystalMaxCount;
            _talentAbilities = talentAbilities;
            BoostAbility = boostAbility;
            Exp = exp;
            Gold.Value = gold;
            IsSkinDiving = isSkinDiving;
            // The upper limits are fixed here and never change afterwards; taking the max with the
            // master values means a saved MaxHp or MaxPower above the setting is not clipped back
            // down.
            _maxHpUpperLimit = Math.Max(hp.MaxHp, settingMaster.PlayerMaxHp);
            // Example: saved MaxPower 20 with a master limit of 15 gives a limit of 20, so
            // IncreaseMaxPower never lowers it.
            _maxPowerUpperLimit = Math.Max(maxPower, settingMaster.PlayerMaxPower);
            _sealing = sealing;

            // The saved fraction lets regeneration resume mid-accumulation after an interruption
            // instead of starting from zero.
            _hpNaturalHealingUpdater = new HpNaturalHealingUpdater(hp.MaxHp, settingMaster.PlayerHpNaturalHealing, initialHpNaturalHealingFraction);
            ItemIdentificationManager = new ItemIdentificationManager(identifiedItemMasterIds);
            _directionGuideView = new DirectionGuideView();

            // 経験値テーブルからいろいろ算出
            if (Exp == 0)
            {
                // With no experience the level keeps its default and the gauge stays 0; only the
                // attack base value is read, for level 1.
                AttackBaseValue = expTable.GetAttackBaseValue(1);
            }
            else
            {
                // CalcExpInfo returns level, gauge and attack base value as one tuple, so all
                // three stay consistent with the stored experience.
                var expInfo = expTable.CalcExpInfo(Exp);
                Level.Value = expInfo.Item1;
                _expGauge.Value = expInfo.Item2;
                AttackBaseValue = expInfo.Item3;
            }

            _hpAlertChecker = new ThresholdChecker(settingMaster.PlayerHpAlertThreshold);
            _satietyAlertChecker = new ThresholdChecker(settingMaster.PlayerSatietyAlertThreshold);

            // Registered with the base so the arrow subscription is released when the player is
            // disposed.
            AddDisposable(_equippedDisposable);

            // Starts the walk animation facing the restored direction.
            PlayWalk(Dir, false);
        }
        #endregion

        #region プロパティ

        /// <summary>
        /// Exposed only as a sequence so callers cannot add or remove items without going through
        /// AddItem and RemoveItem.
        /// </summary>
        public IEnumerable<DungeonItem> Items
        {
            get { return _items; }
        }

        public IEnumerable<DungeonItem> Crystals
        {
            get { return _crystals; }
        }

        /// <summary>プレイヤー名。</summary>
        public override string Name
        {
            get { return _name; }
        }

        /// <summary>経験値ゲージが変化したタイミングで発火するObservable。</summary>
        public IObservable<float> ObserveExpGaugeChanged
        {
            get { return _expGauge.AsObservable(); }
        }

        /// <summary>アイテムの総数が変化したタイミングで発火するObservable。</summary>
        public IObservable<int> ObserveItemCountChanged
        {
            // Passing true makes the stream start with the current count, so a new subscriber sees
            // the count without waiting for a change.
            get { return _items.ObserveCountChanged(true); }
        }

        /// <summary>アイテムが1個追加されたタイミングで発火するObservable。</summary>
        public IObservable<CollectionAddEvent<DungeonItem>> ObserveItemAdd
        {
            get { return _items.ObserveAdd(); }
        }

        /// <summary>クリスタルの総数が変化したタイミングで発火するObservable。</summary>
        public IObservable<int> ObserveCrystalsCountChanged
        {
            // Same as the item stream: the current crystal count is emitted on subscription.
            get { return _crystals.ObserveCountChanged(true); }
        }

        /// <summary>クリスタルが1個追加されたタイミングで発火するObservable。</summary>
        public IObservable<CollectionAddEvent<DungeonItem>> ObserveCrystalsAdd
        {
            get { return _crystals.ObserveAdd(); }
        }

        /// <summary>装備している矢の数が変化したタイミングで発火するObservable。</summary>
        public IObservable<int> ObserveArrowCountChanged
        {
            // Count values come from the EquippedArrow setter and from the subscribed stack's
            // ValueChanged.
            get { return _arrowCountChanged; }
        }

        /// <summary>装備が変化したタイミングで発火するObservable。</summary>
        public IObservable<ItemMaster> ObserveEquipmentChanged
        {
            // Fires on every equip, including headgear, with the master of the equipped item;
            // removals do not fire it.
            get { return _equipmentChanged; }
        }

        /// <summary>アイテムを整理したタイミングで発火するObservable。</summary>
        public IObservable<Unit> ObserveItemSorted
        {
            // Fires once at the end of SortItems, after all entries have been rewritten.
            get { return _itemSorted; }
        }

        /// <summary>装備中の武器。</summary>
        public DungeonItem EquippedWeapon { get; private set; }

        /// <summary>装備中の盾。</summary>
        public DungeonItem EquippedShield { get; private set; }

        /// <summary>装備中のアクセサリ。</summary>
        public DungeonItem EquippedAccessory { get; private set; }

        /// <summary>装備中の矢。</summary>
        public DungeonItem EquippedArrow {
            get { return _equippedArrow; }
            private set
            {
                // The field is set before emitting, so a subscriber that reads EquippedArrow
                // during the event sees the new stack.
                _equippedArrow = value;
                if (value != null)
                {
                    // The current count is emitted immediately because subscribing to ValueChanged
                    // alone would not report it until it changes.
                    _arrowCountChanged.OnNext(value.Value);
                    _equippedDisposable.Disposable = value.ValueChanged.Subscribe(count => _arrowCountChanged.OnNext(count));
                }
                else
                {
                    // Unequipping reports 0 and drops the old subscription so later changes to
                    // that stack no longer reach the stream.
                    _arrowCountChanged.OnNext(0);
                    _equippedDisposable.Disposable = null;
                }
            }
        }

        /// <summary>装備中の頭上装備。</summary>
        public ItemMaster Headgear { get; private set; }

        /// <summary>死因。死亡していない場合は null。</summary>
        public DamageCause DeathReason { get; private set; }

        /// <summary>経験値。</summary>
        public override int Exp { get { return _exp; } protected set { _exp = value; } }

        /// <summary>攻撃力。</summary>
        public override int Offense
        {
            get
            {
                // Strength and Value are added and clamped at 0; for example strength 5 with value
                // -7 contributes 0, not -2.
                var weaponPower = EquippedWeapon == null ? 0 : Math.Max(0, EquippedWeapon.Strength + EquippedWeapon.Value);
                // A null sum (no source has the ability) counts as 0, and a negative total is
                // clamped to 0.
                var talentValue = Math.Max(0, GetAbilitySumValue(AbilityType.Property_InOffenseValue) ?? 0);
                return weaponPower + talentValue;
            }
        }

        /// <summary>防御力。</summary>
        public override int Defense
        {
            get
            {
                // Same rule as Offense: shield Strength plus Value, floored at 0, plus the
                // non-negative talent total.
                var shieldPower = EquippedShield == null ? 0 : Math.Max(0, EquippedShield.Strength + EquippedShield.Value);
                var talentValue = Math.Max(0, GetAbilitySumValue(AbilityType.Property_InDefenseValue) ?? 0);
                return shieldPower + talentValue;
            }
        }

        /// <summary>
        /// Tracks which item masters are identified; seeded from the saved id list in the
        /// constructor.
        /// </summary>
        public ItemIdentificationManager ItemIdentificationManager { get; private set; }

        /// <summary>持ち物の上限。</summary>
        public int ItemMaxCount { get; private set; }

        /// <summary>クリスタルの上限。</summary>
        public int CrystalMaxCount { get; private set; }

        /// <summary>持ち物がいっぱいかどうか。</summary>
        public bool BaggageIsFull { get { return Items.Count() >= ItemMaxCount; } }

        /// <summary>ブーストの特性。ブーストスキル使用前であればnullが返る。</summary>
        public Ability BoostAbility { get; private set; }

        /// <summary>最大HP上限値。</summary>
        public override int MaxHpUpperLimit { get { return _maxHpUpperLimit; } }

        /// <summary>攻撃の基礎値。</summary>
        public int AttackBaseValue { get; private set; }

        /// <summary>
        /// 2倍速状態ならnot null。<br />
        /// この値が存在する場合、速度は2倍になる。<br />
        /// 速度を決定するのは(2倍速状態である＆アニメーション中ではない)ではない。<br />
        /// この値が存在することのみに依って決定する。<br />
        /// </summary>
        /// <remarks>
        /// int値の数え方は、こうです。<br />
        /// 通常時：null <br />
        /// 0 ターン目：新しいフォロワーが出現した瞬間のターン。 <br />
        /// 1 ターン目：出現フォロワー以外が等速に戻るターン。 <br />
        /// 2 ターン目：フォロワーが等速に戻るターン。<br />
        /// 3 ターン目から等速状態に戻ります。
        /// </remarks>
        public int? DoubleSpeedStep { get; set; }

        /// <summary>「残り僅か」モードならtrue。</summary>
        public bool IsAlertHp { get { return _hpAlertChecker.EqualOrLessThan(Hp, MaxHp); } }

        /// <summary>満腹度が低いならtrue。</summary>
        public bool IsAlertSatiety { get { return _satietyAlertChecker.EqualOrLessThan(Satiety, MaxSatiety); } }

        /// <summary>スキンダイビング状態ならtrue。</summary>
        public bool IsSkinDiving { get; private set; }

        /// <summary>ブースト後ならtrue。</summary>
        public bool IsBoosting { get { return BoostAbility != null; } }

        /// <summary>透視状態ならtrue。</summary>
        public bool IsVisibleGhost { get { return IsStatus(StatusType.Ghost); } }

        /// <summary>現在封印されたアイテム カテゴリタイプを表す値。</summary>
        public SealType Sealing { get { return _sealing; } }
        #endregion

        #region パブリック メソッド
        /// <summary>
        /// Clears only the bits in type; for example clearing Weapon from All leaves every other
        /// category sealed.
        /// </summary>
        public void ClearSealing(SealType type)
        {
            // Bitwise AND with the complement, so clearing a flag that is already clear changes
            // nothing.
            _sealing = _sealing & ~type;
        }

        /// <summary>中断処理で使うデータ情報作成。</summary>
        public PlayerInterruptionData ToInterruptionData(ReplayManager replayManager)
        {
            // Snapshot of everything needed to resume the run; the constructor and InitItems
            // rebuild from these fields.
            return new PlayerInterruptionData
            {
                Loc = Loc.ToInterruptionData(),
                Dir = Dir,
                Hp = Hp,
                MaxHp = MaxHp,
                StatusData = ToStatusInterruptionData(),
                Satiety = Satiety,
                MaxSatiety = MaxSatiety,
                SatietyInternal = _satietyUpdater.ToInterruptionData(),
                Power = Power,
                MaxPower = MaxPower,
                Exp = Exp,
                Gold = Gold.Value,
                Items = GetAllItemInterruptionData().ToArray(), // itemの順番はUIの表示順と同じ
                IsSkinDiving = IsSkinDiving,
                EquipmentItemIds = GetEquipmentItemIds(),
                IdentifiedItemMasterIds = ItemIdentificationManager.GetIdentifiedMasterIds(),
                HpNaturalHealingFraction = _hpNaturalHealingUpdater.HpFraction,
                DoubleSpeedStep = DoubleSpeedStep,
                ItemSortedOnTurn = replayManager.ItemSorted,
                IsBoosting = IsBoosting,
                EquippedHeadgearMasterId = Headgear != null ? (int?)Headgear.Id : null,
                Sealing = Sealing
            };
        }

        /// <summary>中断から復帰して現在保持しているアイテムの状態を復元</summary>
        public void InitItems(DungeonItem[] dungeonItems)
        {
            // Restoring is only valid on an empty inventory; calling it twice would duplicate
            // items.
            Assert.IsTrue(_items.Count == 0);
            // Item1 holds the crystals and Item2 the rest, because the saved list mixes both
            // kinds.
            var crystalsAndItems = dungeonItems.Partition(e => e.Type == ItemCategoryType.Crystal);
            _crystals.AddRange(crystalsAndItems.Item1);
            _items.AddRange(crystalsAndItems.Item2);
        }

        /// <summary>天賦の特性を反映させる(敵を倒したとき)。</summary>
        public void SetupReinforcementByAbility()
        {
            // Sums every UpMaxHp value from talents, items, crystals and boost; zero or a negative
            // total does nothing.
            var talentAbility = FilterAbilityValues(AbilityType.Property_UpMaxHp).Sum();
            if (talentAbility <= 0)
                return;

            // IncreaseMaxHp clamps the increase to the fixed upper limit.
            IncreaseMaxHp(talentAbility);
        }

        public override void RestoreStatus(int[] interruptionData, int? doubleSpeedStep)
        {
            // The base restore receives null for the double speed step; the player sets its own
            // value right after.
            base.RestoreStatus(interruptionData, null);
            DoubleSpeedStep = doubleSpeedStep;
        }

        /// <summary>
        /// Yields items first and then crystals, matching the order InitItems expects to split back
        /// apart.
        /// </summary>
        IEnumerable<ItemInterruptionData> GetAllItemInterruptionData()
        {
            foreach (var item in _items)
            {
                yield return item.ToInterruptionData();
            }

            foreach (var item in _crystals)
            {
                yield return item.ToInterruptionData();
            }
        }

        /// <summary>最大HPを値分増加。</summary>
        public override void IncreaseMaxHp(int value)
        {
            // Clamps the gain to the room left under the upper limit; for example limit 255, MaxHp
            // 250, value 10 gives 5, and a negative value gives 0.
            value = Math.Max(0, Math.Min(value, MaxHpUpperLimit - MaxHp));
            if (value > 0)
            {
                // Current HP rises by the same amount as MaxHp, so the player keeps the same
                // missing HP.
                HpData.Value = new HpData(HpData.Value.Hp + value, HpData.Value.MaxHp + value);
                // The healing updater is kept in step with the new maximum.
                _hpNaturalHealingUpdater.UpdateMaxHp(MaxHp);
            }
        }

        /// <summary>最大HPを値減少。</summary>
        public void DecreaseMaxHp(int value)
        {
            // MaxHp never drops below 1; for example MaxHp 5 minus 9 gives 1.
            var maxHp = Math.Max(1, MaxHp - value);
            // Current HP is clipped to the new maximum but is not otherwise reduced.
            HpData.Value = new HpData(Math.Min(Hp, maxHp), maxHp);
            _hpNaturalHealingUpdater.UpdateMaxHp(maxHp);
        }

        /// <summary>Power値の最大値を更新。</summary>
        public override void IncreaseMaxPower(int delta)
        {
            // Negative deltas are ignored, and the result is capped by the limit fixed at
            // construction.
            var value = Math.Max(0, delta);
            MaxPower = Math.Min(MaxPower + value, _maxPowerUpperLimit);
        }

        /// <summary>装備中のすべてのアイテムIDを取得する。</summary>
        int[] GetEquipmentItemIds()
        {
            // Order follows EquippedItems: weapon, shield, arrow, accessory.
            return EquippedItems().Select(e => e.Id).ToArray();
        }

        /// <summary>着けたもののうち、外せるものをすべて外す。</summary>
        public void ResetEquipment()
        {
            // Each removal also updates the view where that slot has a view counterpart.
            RemoveEquipWeapon();
            RemoveEquipShield();
            RemoveEquipAccessory();
            RemoveEquipArrow();
            // Headgear is cleared here as well, unlike RemoveEquipmentForce, which leaves it on.
            Headgear = null;
            View.RemoveHeadgear();
        }

        /// <summary>
        /// デバッグ用のデータ初期化メソッド。<br />
        /// HP、Powerをデバッグ用の値に。<br />
        /// </summary>
        public void Debug_Init()
        {
            // Fixed test values for HP and power; the healing updater is rebuilt with a fixed rate
            // and no carried fraction.
            HpData.Value = new HpData(500, 500);
            Power = MaxPower = 10;
            _hpNaturalHealingUpdater = new HpNaturalHealingUpdater(MaxHp, 150, 0);
        }

        /// <summary>HP・満腹度・Powerを全回復する。</summary>
        public void Revive()
        {
            // Fills HP, satiety and power to their current maximums without changing any maximum.
            HpData.Value = new HpData(MaxHp, MaxHp);
            SatietyData.Value = new SatietyData(MaxSatiety, MaxSatiety);
            Power = MaxPower;
        }

        /// <summary>Player状態初期化</summary>
        public void Reset(CharacterMaster characterMaster, MasterGetter masterGetter)
        {
            // Returns the player to a fresh state: HP from the character master, level 1, no
            // experience or gold, no equipment and empty inventories.
            var settingMaster = masterGetter.DungeonSettingMaster;
            var expTable = masterGetter.PlayerExpTable;
            var maxHp = characterMaster.InitialHp;

            HpData.Value = new HpData(maxHp, maxHp);
            // Satiety is filled to the current maximum; the maximum itself is kept.
            SatietyData.Value = new SatietyData(MaxSatiety, MaxSatiety);
            Power = MaxPower = characterMaster.Power;
            // The healing updater is rebuilt for the new MaxHp with no carried fraction.
            _hpNaturalHealingUpdater = new HpNaturalHealingUpdater(maxHp, settingMaster.PlayerHpNaturalHealing, 0);
            Level.Value = 1;
            Exp = 0;
            _expGauge.Value = 0;
            Gold.Value = 0;
            // Attack base value is read for level 1, matching the level set above.
            AttackBaseValue = expTable.GetAttackBaseValue(Level.Value);

            // Equipment is cleared before the lists so no slot still refers to a removed item.
            ResetEquipment();
            _items.Clear();
            _crystals.Clear();
        }

        /// <summary>指定したアイテムを所持しているならtrue。</summary>
        public bool IsOwnItem(DungeonItem item)
        {
            // Checks ordinary items and then crystals; either match counts as owned.
            for (var i = 0; i < _items.Count; i++)
            {
                if (item == _items[i])
                    return true;
            }
            for (var i = 0; i < _crystals.Count; i++)
            {
                if (item == _crystals[i])
                    return true;
            }
            return false;
        }

        /// <summary>ステータスを着脱したときに呼ばれるコールバックを設定する。</summary>
        public void SetCallback(Action<StatusType> onStatusAdded, Action<StatusType> onStatusRemoved)
        {
            // Replaces any earlier pair; passing null disables that callback.
            _onStatusAdded = onStatusAdded;
            _onStatusRemoved = onStatusRemoved;
        }

        /// <summary>HPを指定値に置き換える。1以上最大HP以下に収める。</summary>
        public override void SwapHp(int toHp)
        {
            // Clamped to at least 1, so swapping can never kill the player; for example toHp 0
            // gives 1 and 999 gives MaxHp.
            var newHp = Math.Max(1, Math.Min(toHp, MaxHp));
            HpData.Value = new HpData(newHp, MaxHp);
        }

        /// <summary>罠などでHPを減らす</summary>
        public override void DamageHp(int damage, DamageCause cause, RandomBase random)
        {
            // 無敵状態だったら飢餓以外のダメージを無効化
            if (IsStatus(StatusType.Invincible) && cause.Type != CauseType.Hunger)
            {
                // Invincibility zeroes the damage but still calls the base, so hunger damage is
                // the only kind that gets through.
                damage = 0;
            }
            base.DamageHp(damage, cause, random);

            // The cause is recorded only when this hit leaves HP at 0 or below.
            if (Hp <= 0)
            {
                DeathReason = cause;
            }
        }

        /// <summary>位置を更新し、カメラ位置を合わせます</summary>
        /// <param name="loc">座標</param>
        public override void UpdateLoc(Loc loc)
        {
            base.UpdateLoc(loc);
            // The camera follows every position update.
            SyncCameraPosition();
        }

        /// <summary>場所を移動したらカメラ位置をプレイヤーの位置に合わせます。</summary>
        public void SyncCameraPosition()
        {
            // The camera is placed at the player's position plus a vertical offset from Utils.
            var x = Position.x;
            var y = Position.y;
            var offset = Utils.GetCameraOffsetY();
            Camera.main.transform.position = new Vector3(x, y + offset, 0);
        }

        /// <summary>方向案内を非表示にする。</summary>
        public void HideDirection()
        {
            _directionGuideView.Hide();
        }

        /// <summary>方向案内を表示する。</summary>
        public void ShowDirection(Dir dir, Floor floor)
        {
            // The guide is drawn from the view's position in the given direction, using the tile
            // position and floor.
            _directionGuideView.Show(View.Position, dir, Loc, floor);
        }

        public void UpdateHp(int hp)
        {
            // Clamped to the range 0 to MaxHp, so unlike SwapHp this can set HP to 0.
            HpData.Value = new HpData(Utils.Clamp(hp, 0, MaxHp), MaxHp);
        }

        public override string ToString()
        {
            return string.Format("P: Loc:{0}", Loc);
        }

        /// <summary>
        /// Lazy sequence of non-null slots in a fixed order; headgear is not included because it is
        /// not a DungeonItem.
        /// </summary>
        public IEnumerable<DungeonItem> EquippedItems()
        {
            if (EquippedWeapon != null)
                yield return EquippedWeapon;
            if (EquippedShield != null)
                yield return EquippedShield;
            if (EquippedArrow != null)
                yield return EquippedArrow;
            if (EquippedAccessory != null)
                yield return EquippedAccessory;
        }

        /// <summary>
        /// Sources are scanned in order: talents, every carried item (equipped or not), every
        /// crystal, then the boost ability if one is set.
        /// </summary>
        IEnumerable<int> FilterAbilityValues(AbilityType abilityType)
        {
            foreach (var ability in _talentAbilities)
            {
                if (ability.AbilityType != abilityType)
                    continue;
                yield return ability.Value;
            }
            foreach (var item in _items)
            {
                foreach (var ability in item.Abilities)
                {
                    if (ability.AbilityType != abilityType)
                        continue;
                    yield return ability.Value;
                }
            }
            foreach (var crystal in _crystals)
            {
                foreach (var ability in crystal.Abilities)
                {
                    if (ability.AbilityType != abilityType)
                        continue;
                    yield return ability.Value;
                }
            }
            // The boost ability counts only after a boost, when BoostAbility is not null.
            if (IsBoosting && BoostAbility.AbilityType == abilityType)
            {
                yield return BoostAbility.Value;
            }
        }
        
        /// <summary>指定された特性を足し合わせる。</summary>
        public override int? GetAbilitySumValue(AbilityType abilityType)
        {
            // The sequence is lazy, so Any and Sum each scan all sources again.
            var values = FilterAbilityValues(abilityType);
            if (values.Any())
            {
                // A null result means no source has the ability, which callers can tell apart from
                // a sum of 0.
                return values.Sum();
            }

            return null;
        }

        public override float? GetAbilityProductValue(AbilityType abilityType, Func<int, float> selector)
        {
            var hasValue = false;
            // Starts at 1 and multiplies the selector result for each value; for example values 50
            // and 200 with v/100 give 0.5 × 2 = 1.0.
            var result = 1f;
            foreach (var val in FilterAbilityValues(abilityType))
            {
                result *= selector(val);
                hasValue = true;
            }

            // Null means no source had the ability, so callers can fall back to their own default.
            return hasValue ? (float?)result : null;
        }

        /// <summary>指定された特性を持っているものの値リストを返す。</summary>
        public override int[] GetAbilityValues(AbilityType abilityType)
        {
            return FilterAbilityValues(abilityType).ToArray();
        }

        /// <summary>指定された特性を持っているものの値リストを複数で返す。</summary>
        public int[] GetAbilityValues(params AbilityType[] abilityTypes)
        {
            // Values for each type are concatenated in the order the types are given; one source
            // can add a value once per listed type.
            return abilityTypes
                .SelectMany(e => FilterAbilityValues(e))
                .ToArray();
        }

        /// <summary>特性を持っているならtrue。</summary>
        public override bool HasAbility(AbilityType abilityType)
        {
            // True as soon as any source yields the type, even if its value is 0.
            return FilterAbilityValues(abilityType).Any();
        }

        /// <summary>指定のスキルを持っているならtrue。</summary>
        public override bool HasItem(SkillType skillType, bool onlyIdentified)
        {
            // The found item is discarded; only the flag matters here.
            DungeonItem _;
            return HasItem(skillType, onlyIdentified, out _);
        }

        /// <summary>指定のスキルを持っているならtrueを返し、そのアイテムもitemに格納。</summary>
        public override bool HasItem(SkillType skillType, bool onlyIdentified, out DungeonItem dungeonItem)
        {
            // Only ordinary items are searched, not crystals, and the first match in list order
            // wins.
            dungeonItem = null;
            for (var i = 0; i < _items.Count; i++)
            {
                if (_items[i].SkillId == skillType)
                {
                    // With onlyIdentified set, unidentified matches are skipped and the search
                    // continues with later items.
                    if (onlyIdentified && _items[i].IsUnidentified)
                        continue;
                    dungeonItem = _items[i];
                    return true;
                }
            }
            return false;
        }

        /// <summary>カテゴリタイプと一致するものがあればtrue。</summary>
        public bool HasItem(ItemCategoryType categoryType)
        {
            // Only ordinary items are checked; crystals are not included.
            for (var i = 0; i < _items.Count; i++)
            {
                if (_items[i].Type == categoryType)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>指定されたスキルのアイテムを探す。最初に見つけたものを返す。ない場合はnullを返す。</summary>
        public DungeonItem FindItem(SkillType skillType)
        {
            DungeonItem item;
            // Searches regardless of identification state.
            if (HasItem(skillType, false, out item))
            {
                return item;
            }
            else
            {
                return null;
            }
        }

        /// <summary>指定されたスキルのアイテムの数を返す</summary>
        public int CountItem(SkillType skillType)
        {
            // Counts entries, not stack sizes, and looks only at ordinary items.
            return _items.Count(e => e.SkillId == skillType);
        }

        /// <summary>攻撃対象となる場所が、攻撃可能な場所ならtrue</summary>
        public bool IsReachAttack(Dir dir, Floor floor)
        {
            // The true flag is passed through to the floor check for attack reach.
            return floor.CanAdvance(Loc, dir, true);
        }

        /// <summary>盗めるアイテムが存在するならtrue</summary>
        public override bool ExistsStealableItem()
        {
            // Any ordinary item that is not in an equipment slot can be stolen; crystals never
            // are.
            return _items.Any(e => !IsEquipItem(e));
        }

        /// <summary>注意：ExistsStealableItem()の後に使う前提</summary>
        public override DungeonItem TakeAwayRandomStealableItem(RandomBase random)
        {
            // Callers must check ExistsStealableItem first, because choosing from an empty array
            // has no valid result.
            Assert.IsTrue(ExistsStealableItem());
            // Idの昇順でソート
            var sortedItems = _items.Where(e => !IsEquipItem(e)).ToArray();
            // Sorting by Id makes the random pick independent of inventory order, so the same
            // random sequence always takes the same item.
            Array.Sort(sortedItems, (a, b) => a.Id.CompareTo(b.Id));

            var item = sortedItems.Choose(random);
            // RemoveItem also unequips the item if needed, although equipped items are excluded
            // here.
            return RemoveItem(item);
        }

        /// <summary>
        /// 装備していないアイテムからランダムにn個を取り除いて返す。<br />
        /// </summary>
        public override DungeonItem[] Trip(int n, RandomBase random)
        {
            // Idの昇順でソート
            var sortedItems = _items.Where(e => !IsEquipItem(e)).ToArray();
            // Sorted by Id before shuffling so the result depends only on the random sequence, not
            // on display order.
            Array.Sort(sortedItems, (a, b) => a.Id.CompareTo(b.Id));

            // If n exceeds the number of candidates, all candidates are taken and the array is
            // shorter than n.
            var items = sortedItems.InplaceShuffle(random).Take(n).ToArray();
            for (var i = 0; i < items.Length; i++)
            {
                RemoveItem(items[i]);
            }

            return items;
        }

        /// <summary>武器の弱体化 抵抗を含めて、弱体化結果の種類を返す。</summary>
        /// <remarks>指定値以上には下げない</remarks>
        /// <param name="delta">下げる値</param>
        public DowngradingEquipmentResultType DowngradeEquippedWeapon(int delta, int equipmentCorrectionValueLowerLimit, RandomBase random)
        {
            // None means there was no weapon to downgrade.
            if (EquippedWeapon == null)
                return DowngradingEquipmentResultType.None;

            // Both ability types add to one resist value that Utils.IsFire turns into a chance of
            // blocking.
            var resistedValue = GetAbilityValues(
                AbilityType.Property_MissDownWeapon, AbilityType.Property_DownStrength
                ).Sum();
            if (resistedValue > 0 && Utils.IsFire(resistedValue, random))
                return DowngradingEquipmentResultType.Guarded; // 防止に成功したフラグを返す

            // DowngradeStrength is given the lower limit; a false result is reported as Cancel.
            var isDowngraded = EquippedWeapon.DowngradeStrength(delta, equipmentCorrectionValueLowerLimit);
            return isDowngraded ? DowngradingEquipmentResultType.DownStrength : DowngradingEquipmentResultType.Cancel;
        }

        /// <summary>盾の弱体化 抵抗を含めて、弱体化結果の種類を返す。</summary>
        /// <remarks>指定値以上には下げない</remarks>
        /// <param name="delta">下げる値</param>
        public DowngradingEquipmentResultType DowngradeEquippedShield(int delta, int equipmentCorrectionValueLowerLimit, RandomBase random)
        {
            // Same flow as the weapon version but with the shield-specific resist ability.
            if (EquippedShield == null)
                return DowngradingEquipmentResultType.None;

            var resistedValue = GetAbilityValues(
                AbilityType.Property_MissDownShield, AbilityType.Property_DownStrength
                ).Sum();
            if (resistedValue > 0 && Utils.IsFire(resistedValue, random))
                return DowngradingEquipmentResultType.Guarded; // 防止に成功したフラグを返す

            var isDowngraded = EquippedShield.DowngradeStrength(delta, equipmentCorrectionValueLowerLimit);
            return isDowngraded ? DowngradingEquipmentResultType.DownStrength : DowngradingEquipmentResultType.Cancel;
        }

        /// <summary>ターン開始時に行われる処理</summary>
        public override void OnTurnStart()
        {
            // One action per turn by default.
            ActCount = 1;
            if (IsStatus(StatusType.Hyperactive))
            {
                // Hyperactive gives two actions and takes precedence over WaitTurn.
                ActCount = 2;
            }
            else
            {
                // With WaitTurn, turns whose elapsed count is even (including 0) get no action, so
                // the player acts every other turn.
                var elapsedTurns = TryGetStatusElapsedTurns(StatusType.WaitTurn);
                if (elapsedTurns.HasValue && elapsedTurns.Value % 2 == 0)
                    ActCount = 0;
            }
        }

        /// <summary>ターン終了時に行われる処理</summary>
        public override void OnTurnEnd(int turnCount, bool isElapseTurn, RandomBase random)
        {
            // Base handling runs first; the player-specific upkeep below applies only on turns
            // that actually elapse.
            base.OnTurnEnd(turnCount, isElapseTurn, random);

            if (isElapseTurn)
            {
                // Satiety is read before it is reduced, so healing and hunger damage depend on the
                // state at the start of upkeep.
                var satietyBeforeUpdate = Satiety;

                // HPの自然回復
                if (satietyBeforeUpdate > 0 && Hp > 0)
                {
                    // Regeneration happens only while the player was not starving and is still
                    // alive.
                    var increaseValue = _hpNaturalHealingUpdater.NextTurn();
                    if (increaseValue > 0)
                        UpdateHp(Hp + increaseValue);
                }

                // 満腹度の自然減少
                if (!HasAbility(AbilityType.Property_NoSatiety))
                {
                    // Growth ratios are multiplied together; with none the ratio defaults to 1.
                    var ratio = GetAbilityProductValue(AbilityType.Property_GrowUpSatietyRatio, v => v / 100f);
                    var increaseValue = _satietyUpdater.Update(ratio ?? 1);
                    DecreaseSatiety(increaseValue);

                    // 満腹度が0の状態でターンを終えたならダメージ
                    if (satietyBeforeUpdate == 0 && Satiety == 0)
                        DamageHp(1, new DamageCause(CauseType.Hunger, string.Empty), random);
                }
            }
        }

        /// <summary>フロアを移動したら呼び出す</summary>
        public void OnFloorMoving()
        {
            // Moving floors removes every status and makes the player visible again.
            ClearStatus();
            Visible = true;
        }

        /// <summary>矢を持ち物の既存の矢にまとめる。まとめられたらtrue</summary>
        bool AddArrow(DungeonItem arrowItem)
        {
            // Merges into the first carried item that accepts this arrow, adding the whole count;
            // the arrow passed in is not added to the list.
            Assert.IsTrue(arrowItem.IsArrow);
            for (var i = 0; i < _items.Count; i++)
            {
                if (_items[i].CanAddArrow(arrowItem))
                {
                    _items[i].IncreaseValue(arrowItem.Value);
                    return true;
                }
            }
            return false;
        }

        /// <summary>プレイヤーがアイテムを持つことができるならtrue</summary>
        public bool CanAddItem(DungeonItem item)
        {
            // Gold is always accepted because it goes to the gold total, not into the item list.
            if (item.IsGold)
                return true;
            if (item.IsCrystal)
                return _crystals.Count < CrystalMaxCount;
            if (_items.Count < ItemMaxCount)
                return true;
            // When the bag is full, an arrow can still be taken if it merges into an existing
            // stack.
            if (item.IsArrow)
            {
                for (var i = 0; i < _items.Count; i++)
                {
                    if (_items[i].CanAddArrow(item))
                        return true;
                }
            }
            return false;
        }

        /// <summary>プレイヤーにアイテムを持たせる</summary>
        public bool AddItem(DungeonItem item)
        {
            var result = false;
            // Gold is added to the total and the item itself is not stored.
            if (item.IsGold)
            {
                Gold.Value += item.Value;
                result = true;
            }
            else if (item.IsCrystal)
            {
                // A crystal is refused when the crystal list is full; it never uses the ordinary
                // item limit.
                if (_crystals.Count < CrystalMaxCount)
                {
                    _crystals.Add(item);
                    result = true;
                }
            }
            else
            {
                if (item.IsArrow)
                {
                    // Arrows try to merge first; if none accepts them they fall through to a new
                    // slot when one is free.
                    result = AddArrow(item);
                }
                if (!result && _items.Count < ItemMaxCount)
                {
                    _items.Add(item);
                    result = true;
                }
            }
            return result;
        }

        /// <summary>指定IDのアイテムを持ち物から取得する</summary>
        public DungeonItem GetItem(int itemId)
        {
            var index = 0;
            // Ordinary items are searched before crystals.
            if (TryGetItemIndex(itemId, out index))
                return _items[index];
            else if (TryGetCrystalIndex(itemId, out index))
                return _crystals[index];
            // A missing id fails the assertion, and null is returned.
            Assert.Fail("itemId が見つかりません: itemId: {0}", itemId);
            return null;
        }

        /// <summary>itemIdがItemsに含まれているときのインデックスを探す</summary>
        bool TryGetItemIndex(int itemId, out int index)
        {
            // index is 0 when nothing is found, so callers must check the return value.
            index = 0;
            for (var i = 0; i < _items.Count; i++)
            {
                if (_items[i].Id == itemId)
                {
                    index = i;
                    return true;
                }
            }
            return false;
        }

        /// <summary>itemIdがCrystalsに含まれているときのインデックスを探す</summary>
        bool TryGetCrystalIndex(int itemId, out int index)
        {
            index = 0;
            for (var i = 0; i < _crystals.Count; i++)
            {
                if (_crystals[i].Id == itemId)
                {
                    index = i;
                    return true;
                }
            }
            return false;
        }

        /// <summary>指定したアイテムを「鑑定済み」にして名前を公開</summary>
        public void IdentifyItemDirectly(DungeonItem item)
        {
            // Already identified items are left as they are.
            if (!item.IsUnidentified)
                return;
            item.IdentifyDirectly();

            // Weapons and shields are identified one by one; other kinds also register their
            // master id so every item of that kind becomes known.
            if (item.IsWeapon || item.IsShield)
                return;
            ItemIdentificationManager.Identify(item.MasterId);
        }
        
        /// <summary>指定のアイテムと同じ名前のアイテムを鑑定済みにする</summary>
        public void IdentifyItemIndirectly(DungeonItem item)
        {
            item.IdentifyIndirectly();
        }

        public void IdentifyItemIndirectlyByMasterId(int itemMasterId)
        {
            // Only ordinary items with the given master id are updated; crystals are not searched.
            for (var i = 0; i < _items.Count; i++)
            {
                if (_items[i].MasterId == itemMasterId)
                {
                    IdentifyItemIndirectly(_items[i]);
                }
            }
        }

        /// <summary>持ち物から削除。ない場合は例外がスローされる。</summary>
        /// <returns>削除されたアイテム（使わない場合もある）</returns>
        public DungeonItem RemoveItem(DungeonItem item)
        {
            for (var i = 0; i < _items.Count; i++)
            {
                // Matches by reference, so a different object with the same Id is not removed.
                if (object.ReferenceEquals(_items[i], item))
                {
                    // The item is taken out of any equipment slot before it leaves the list.
                    RemoveEquipmentIf(item);
                    _items.RemoveAt(i);
                    return item;
                }
            }

            for (var i = 0; i < _crystals.Count; i++)
            {
                if (object.ReferenceEquals(_crystals[i], item))
                {
                    // Crystals are removed without an equipment check.
                    _crystals.RemoveAt(i);
                    return item;
                }
            }

            // An item the player does not hold fails the assertion.
            Assert.Fail("プレイヤーが所持しているアイテムではありません: item:{0}", item.DisplayName);
            return null;
        }

        /// <summary>レベルアップ時に上がる最大HPをランダムで選ぶ</summary>
        int RandomChooseMaxHpIncreaseValueOnLevelChanged(RandomBase random)
        {
            var probabilities = new[] { 10, 22, 35, 22, 10, 1 };
            // The six weights are passed to ChooseWithProbability, and 2 is added to its result.
            var result = GameUtils.ChooseWithProbability(probabilities, random);
            return result + 2; // +2はレベルアップ基礎値
        }
        
        /// <summary>プレイヤーのレベルが1上がるように経験値を調整する</summary>
        public void ForceLevelUp(PlayerExpTable expTable, RandomBase random)
        {
            // The experience to add is the gap between the next level's requirement and the
            // current experience.
            var expToNextLv = expTable.GetExpRequipedToLevel(LevelValue + 1);
            var addExp = expToNextLv - Exp;
            var baseOffenseValue = expTable.GetAttackBaseValue(LevelValue + 1);
            // Exactly one level is gained, the gauge is set to 0 and the next level's attack base
            // value is applied.
            ObtainExp(addExp, 1, 0, baseOffenseValue, random);
        }

        /// <summary>プレイヤーのレベルが1下がるように経験値を調整する</summary>
        /// <returns>減少した経験値を返す</returns>
        public int ForceLevelDown(PlayerExpTable expTable, RandomBase random)
        {
            // レベル1の場合は減らさない
            if (LevelValue == 1)
                return 0;
            // Returns how much experience was removed; level 1 returns 0 and changes nothing.
            var beforeExp = Exp;
            var expToCurrentLv = expTable.GetExpRequipedToLevel(LevelValue);
            // Experience is set one below what the current level requires; for example current
            // level needing 100 with 130 experience gives 99, and 31 is returned.
            Exp = expToCurrentLv - 1;
            var decExp = beforeExp - Exp;
            var expInfo = expTable.CalcExpInfo(Exp);
            // レベルダウン時の処理
            DecreaseMaxHp(RandomChooseMaxHpIncreaseValueOnLevelChanged(random));
            _expGauge.Value = expInfo.Item2;
            AttackBaseValue = expInfo.Item3;
            // The level is decremented after the gauge and attack base value are taken from the
            // new experience.
            Level.Value--;
            return decExp;
        }

        /// <summary>レベルアップ</summary>
        void LevelUp(RandomBase random)
        {
            // Each level gained adds a separate random MaxHp roll, still capped by the upper
            // limit.
            Level.Value++;
            var addValue = RandomChooseMaxHpIncreaseValueOnLevelChanged(random);
            IncreaseMaxHp(addValue);
        }

        /// <summary>経験値取得</summary>
        public override void ObtainExp(int exp, int incLevel, float expGauge, int attackBaseValue, RandomBase random)
        {
            // The caller supplies how many levels this gain crosses, along with the new gauge and
            // attack base value.
            Exp += exp;
            for (var i = 0; i < incLevel; i++)
            {
                LevelUp(random);
            }
            // The gauge is always replaced, but the attack base value only changes when at least
            // one level was gained.
            _expGauge.Value = expGauge;
            if (incLevel > 0)
                AttackBaseValue = attackBaseValue;
        }

        /// <summary>ステータス付与</summary>
        public override void OnStatusAdded(StatusType statusType)
        {
            base.OnStatusAdded(statusType);
            // The base hook runs before the external callback.
            if (_onStatusAdded != null)
                _onStatusAdded(statusType);
        }

        /// <summary>ステータス削除が行われた後に呼び出される</summary>
        public override void OnStatusRemoved(StatusType statusType)
        {
            base.OnStatusRemoved(statusType);
            if (_onStatusRemoved != null)
                _onStatusRemoved(statusType);
        }

        /// <summary>
        /// 装備が追加されたときに呼び出す<br />
        /// </summary>
        void OnEquipmentAdded(ItemMaster itemMaster)
        {
            // Pushes the new item's master to equipment change subscribers.
            _equipmentChanged.OnNext(itemMaster);
        }

        void OnEquipmentRemoved(ItemMaster itemMaster)
        {
        }
        #endregion

        #region 装備メソッド
        /// <summary>装備呪いの対象候補</summary>
        IEnumerable<DungeonItem> CurseEquipmentCandidates
        {
            get
            {
                // Arrows are never candidates, and items that are already cursed are skipped.
                return new[] { EquippedWeapon, EquippedShield, EquippedAccessory }
                    .Where(e => e != null && !e.IsCursed);
            }
        }

        /// <summary>装備呪いの対象アイテムがあるならtrue</summary>
        public bool CanCurseEquipment()
        {
            return CurseEquipmentCandidates.Any();
        }

        /// <summary>装備呪いの対象としてランダムで選ばれたアイテムを返す。一つもなければnull</summary>
        public DungeonItem ChooseCurseTargetEquipmentOrNull(RandomBase random)
        {
            // Returns null rather than calling Choose on an empty array.
            var candidates = CurseEquipmentCandidates.ToArray();
            if (candidates.Length == 0)
            {
                return null;
            }
            return candidates.Choose(random);
        }

        /// <summary>指定のアイテムを現在装備しているならtrue</summary>
        public bool IsEquipItem(DungeonItem item)
        {
            // Compares against each slot, so a non-null item held in any slot counts as equipped.
            return EquippedWeapon == item || EquippedShield == item
                || EquippedArrow == item || EquippedAccessory == item;
        }

        /// <summary>何か矢を装備している状態か</summary>
        public bool IsEquipArrow()
        {
            return EquippedArrow != null;
        }

        /// <summary>装備を外す。現在外せない状態だった場合は CannotRemoveForCursed を返す。</summary>
        EquipResult TryRemoveEquipInternal(DungeonItem equipmentItem)
        {
            Assert.IsTrue(IsEquipItem(equipmentItem));
            // A cursed item stays equipped and its slot is left untouched.
            if (equipmentItem.IsCursed)
                return EquipResult.CannotRemoveForCursed;
            // Categories outside these four change no slot, but are still reported as Removed.
            switch (equipmentItem.Type)
            {
                case ItemCategoryType.Weapon: RemoveEquipWeapon(); break;
                case ItemCategoryType.Shield: RemoveEquipShield(); break;
                case ItemCategoryType.Accessory: RemoveEquipAccessory(); break;
                case ItemCategoryType.Arrow: RemoveEquipArrow(); break;
            }
            OnEquipmentRemoved(equipmentItem.Master);
            return EquipResult.Removed;
        }

        /// <summary>指定のカテゴリを現在どの武具も装備していなければ null を返す</summary>
        DungeonItem GetEquipment(ItemCategoryType category)
        {
            switch (category)
            {
                case ItemCategoryType.Weapon: return EquippedWeapon;
                case ItemCategoryType.Shield: return EquippedShield;
                case ItemCategoryType.Accessory: return EquippedAccessory;
                case ItemCategoryType.Arrow: return EquippedArrow;
                default: return null;
            }
        }

        /// <summary>
        /// 指定のアイテムを装備する。<br />
        /// 既に装備しているアイテムなら外す。<br />
        /// </summary>
        EquipResult EquipInternal(DungeonItem targetItem)
        {
            // 1 外すべきかどうか確認
            if (IsEquipItem(targetItem))
            {
                // 既に装備しているアイテムを選択した場合は外して終了
                return TryRemoveEquipInternal(targetItem);
            }
            // 2 カテゴリが一致するアイテムを外す
            var equipment = GetEquipment(targetItem.Type);
            // The current item in the same slot must come off first; a cursed one stops the whole
            // equip and its result is passed back.
            if (equipment != null)
            {
                var result = TryRemoveEquipInternal(equipment);
                if (result != EquipResult.Removed)
                {
                    return result;
                }
            }
            // 装備する
            switch (targetItem.Type)
            {
                case ItemCategoryType.Weapon: EquippedWeapon = targetItem; break;
                case ItemCategoryType.Shield: EquippedShield = targetItem; break;
                case ItemCategoryType.Accessory: EquippedAccessory = targetItem; break;
                case ItemCategoryType.Arrow:
                    EquippedArrow = targetItem;
                    break;
            }
            // Equipping any item of a category removes that category's seal.
            ClearSealing(targetItem.Type.ToSealType());
            View.Equip(targetItem.Master);
            OnEquipmentAdded(targetItem.Master);

            // A cursed item is still equipped, but the result tells the caller it cannot be
            // removed now.
            return targetItem.IsCursed ? EquipResult.CursedNotRemovable : EquipResult.Equiped;
        }

        public EquipResult EquipWeapon(DungeonItem targetItem)
        {
            // Each public equip method asserts the category and ownership, then shares
            // EquipInternal.
            Assert.IsTrue(targetItem.IsWeapon);
            Assert.IsTrue(IsOwnItem(targetItem));
            return EquipInternal(targetItem);
        }

        public EquipResult EquipShield(DungeonItem targetItem)
        {
            Assert.IsTrue(targetItem.IsShield);
            Assert.IsTrue(IsOwnItem(targetItem));
            return EquipInternal(targetItem);
        }

        public EquipResult EquipAccessory(DungeonItem targetItem)
        {
            Assert.IsTrue(targetItem.IsAccessory);
            Assert.IsTrue(IsOwnItem(targetItem));
            return EquipInternal(targetItem);
        }

        public EquipResult EquipArrow(DungeonItem targetItem)
        {
            Assert.IsTrue(targetItem.IsArrow);
            Assert.IsTrue(IsOwnItem(targetItem));
            return EquipInternal(targetItem);
        }

        /// <summary>頭上装備を装備する</summary>
        public void EquipHeadgear(ItemMaster targetItem)
        {
            Assert.IsTrue(targetItem.Type == ItemCategoryType.Headgear);
            // Headgear is a master, not a carried item, so it has no curse check and is only
            // replaced or cleared by ResetEquipment.
            Headgear = targetItem;
            View.EquipHeadgear(targetItem.ImageId);
            OnEquipmentAdded(targetItem);
        }

        /// <summary>武器を脱ぐ</summary>
        void RemoveEquipWeapon()
        {
            // Assigning the slot before updating the view keeps the view in step with the state.
            if (EquippedWeapon != null)
                EquippedWeapon = null;
            View.RemoveWeapon();
        }

        /// <summary>盾を脱ぐ</summary>
        void RemoveEquipShield()
        {
            if (EquippedShield != null)
                EquippedShield = null;
            View.RemoveShield();
        }

        /// <summary>アクセサリを脱ぐ</summary>
        void RemoveEquipAccessory()
        {
            if (EquippedAccessory != null)
                EquippedAccessory = null;
        }

        /// <summary>矢を脱ぐ</summary>
        void RemoveEquipArrow()
        {
            // Going through the EquippedArrow setter emits 0 and drops the arrow count
            // subscription.
            if (EquippedArrow != null)
                EquippedArrow = null;
        }

        public void RemoveEquipmentIf(DungeonItem item)
        {
            // Each slot is checked separately, so a null item clears any empty slot too (with no
            // effect).
            if (EquippedWeapon == item) RemoveEquipWeapon();
            if (EquippedShield == item) RemoveEquipShield();
            if (EquippedAccessory == item) RemoveEquipAccessory();
            if (EquippedArrow == item) RemoveEquipArrow();
        }

        /// <summary>装備を強制的に外す</summary>
        /// <returns>何か外したなら true</returns>
        public bool RemoveEquipmentForce()
        {
            // The flag is taken before removal, since afterwards every slot is empty.
            var result = EquippedWeapon != null || EquippedShield != null || EquippedAccessory != null || EquippedArrow != null;
            RemoveEquipWeapon();
            RemoveEquipShield();
            RemoveEquipArrow();
            RemoveEquipAccessory();
            return result;
        }

        /// <summary>装備している矢のItemIdを取得</summary>
        public int GetEquipArrowItemId()
        {
            Assert.IsTrue(IsEquipArrow());
            return EquippedArrow.Id;
        }

        /// <summary>装備してる矢1本を取る</summary>
        public DungeonItem TakeEquipArrowOne()
        {
            // The equipped stack must exist and hold at least one arrow.
            Assert.IsTrue(IsEquipArrow());
            Assert.IsTrue(EquippedArrow.Value > 0);
            // The last arrow removes the whole stack, which also unequips it; otherwise RemoveOne
            // splits off one arrow and the stack stays equipped.
            var targetArrow = EquippedArrow.Value == 1 ? RemoveItem(EquippedArrow) : EquippedArrow.RemoveOne();
            return targetArrow;
        }

        /// <summary>
        /// 矢を整頓。同一のIDの矢を1つに纏める。纏める時は装備している方を優先して残す。
        /// </summary>
        void CompactArrows()
        {
            // Each distinct arrow master id is handled on its own.
            var arrowIds = _items
                .Where(e => e.IsArrow)
                .Select(e => e.MasterId)
                .Distinct().ToArray();
            foreach (var arrowId in arrowIds)
            {
                // The equipped stack is ordered first so it is the one kept and refilled.
                var targetItems = _items
                    .Where(e => e.MasterId == arrowId)
                    .OrderBy(e => IsEquipItem(e) ? 0 : 1)
                    .ToArray();
                // A single stack of a kind needs no merging.
                if (targetItems.Length <= 1)
                    continue;
                var rest = targetItems.Sum(e => e.Value);
                // Stacks hold at most 99; for example 150 arrows need 1 + 1 = 2 stacks, the first
                // set to 99 and the second to 51.
                var itemCount = (rest / 99) + (rest % 99 > 0 ? 1 : 0);
                for (var i = 0; i < itemCount; i++)
                {
                    var value = Math.Min(99, rest);
                    // Each kept stack is moved up or down to its target count by the difference
                    // from its current value.
                    var delta = value - targetItems[i].Value;
                    if (delta != 0)
                    {
                        if (delta > 0)
                        {
                            targetItems[i].IncreaseValue(delta);
                        }
                        else
                        {
                            targetItems[i].DecreaseValue(Math.Abs(delta));
                        }
                    }
                    rest -= value;
                }
                // Stacks beyond the needed count are removed; they are never the equipped one
                // because it sorts first.
                for (var i = itemCount; i < targetItems.Length; i++)
                {
                    RemoveItem(targetItems[i]);
                }
            }
        }

        /// <summary>持ち物を並びかえる</summary>
        public void SortItems()
        {
            // Arrows are compacted first so removed stacks are not part of the sort.
            CompactArrows();
            // The equipped ids are taken now so equipped items sort by their equipment order.
            var sortedItems = _items.OrderBy(e => e, new DungeonItemComparer(GetEquipmentItemIds())).ToArray();
            for (var i = 0; i < sortedItems.Length; i++)
            {
                // The count is unchanged by sorting, so every index is rewritten in place.
                _items[i] = sortedItems[i];
            }
            _itemSorted.OnNext(Unit.Default);
        }
        #endregion
        #region 並び替え・パン変換
        /// <summary>
        /// Orders items by sorting group, then identified before unidentified, then Order, then
        /// arrows by descending count, then display name.
        /// </summary>
        class DungeonItemComparer : ItemComparerBase, IComparer<DungeonItem>
        {
            int[] _equippedItemIds;

            public DungeonItemComparer(int[] equippedItemIds)
            {
                _equippedItemIds = equippedItemIds;
            }

            int GetIdentificationPriority(DungeonItem item)
            {
                return item.IsUnidentified ? 1 : 0;
            }

            ItemSortingOrder GetSortingOrder(DungeonItem dungeonItem)
            {
                // Equipped items use the equipment sorting order, so they group apart from
                // unequipped items of the same category.
                if (_equippedItemIds.EmptyIfNull().Contains(dungeonItem.Id))
                {
                    return ConvertEquipmentSortingOrder(dungeonItem.Master.Type);
                }

                return ConvertItemCategorySortingOrder(dungeonItem.Master.Type);
            }

            public int Compare(DungeonItem a, DungeonItem b)
            {
                var aSortingOrder = GetSortingOrder(a);
                var bSortingOrder = GetSortingOrder(b);
                if (aSortingOrder != bSortingOrder)
                    return aSortingOrder.CompareTo(bSortingOrder);

                var idp1 = GetIdentificationPriority(a);
                var idp2 = GetIdentificationPriority(b);
                if (idp1 != idp2)
                    return idp1.CompareTo(idp2);

                // Order and arrow count are compared only when both items are identified;
                // unidentified items go straight to display name.
                if (idp1 == 0)
                {
                    // 鑑定済みならorder値でソート
                    if (a.Order != b.Order)
                        return a.Order.CompareTo(b.Order);
                    // 矢ならvalue値でソート
                    if (a.IsArrow)
                        return -a.Value.CompareTo(b.Value);
                }
                // order値がいっしょ or 鑑定できていないなら表示名でソート
                return a.DisplayName.CompareTo(b.DisplayName);
            }
        }

        /// <summary>持ち物の食料を腐った食料に変換するメソッド。</summary>
        /// <param name="rottenFoodItemMaster">腐ったパン</param>
        /// <param name="dungeonItemIdentificationFlags">鑑定状態</param>
        /// <returns>変換された場合はtrue</returns>
        public bool DecayBread(ItemMaster rottenFoodItemMaster, ItemIdentificationType dungeonItemIdentificationFlags)
        {
            // Food that already has the rotten master is skipped, so running this twice converts
            // nothing the second time.
            var breads = _items.Where(x => x.IsFood && x.MasterId != rottenFoodItemMaster.Id).ToArray();
            // 変換対象パンが見つからなかったら何もしない
            if (!breads.Any())
                return false;
            foreach (var bread in breads)
            {
                // Each food item is rebuilt as the rotten master and put back at the same index,
                // so its position in the bag is kept.
                var newItem = DungeonItemFactory.CreateFromItem(bread.ToItem(), rottenFoodItemMaster, dungeonItemIdentificationFlags);
                var index = _items.IndexOf(bread);
                _items[index] = newItem;
            }
            return true;
        }
        #endregion

        #region 敵クリスタル
        /// <summary>敵クリスタルの演出</summary>
        public IEnumerator EnemyCrystal(int enemyImageId, Dir playerDir, Vector3 enemyCrystalPosition, bool isHideWeaponTrail)
        {
            // Returns the view's coroutine so the caller can drive the effect.
            return View.EnemyCrystal(enemyImageId, playerDir, enemyCrystalPosition, isHideWeaponTrail);
        }
        #endregion
    }
}
