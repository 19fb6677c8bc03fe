/*
 * Abstract base for a dungeon character. It holds the turn-logic state (grid location, facing, HP,
 * satiety, power, level, gold, action count and status effects) and forwards every visual change
 * to its SSCharacter view. Level, HP and satiety live in ReactiveProperty values, and each change
 * is published through the Observe properties. In the constructor, the status collection's add and
 * remove events are wired to OnStatusAdded and OnStatusRemoved, which update the view, the
 * animation and ActCount. The Action coroutines start an animation, wait for it, then return the
 * character to a walk or sleep pose. Dispose releases the view and the subscriptions together.
 */
using System;
using System.Collections;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using WelneLio;
using WelneLio.Randoms;
using BrateVo.DotRike;
using BrateVo.DotRike.Game.Children;
using UnityEngine;
using UniRx;

namespace InGame
{
    /// <summary>
    /// Subclasses supply the name, experience, max-HP handling, ability lookups and turn-start
    /// logic. The base keeps the shared state and the view calls.
    /// </summary>
    public abstract class CharacterBase : IDisposable, ILocatable
    {
        /// <summary>
        /// Upper bound for ActCount. GrantActCount and SetActCount clamp to it, FastWalk sets
        /// ActCount straight to it, and OnStatusRemoved compares against it when FastWalk ends.
        /// </summary>
        const int MaxActCount = 2;

        /// <summary>
        /// Last world position assigned through Position; the setter mirrors it to the view.
        /// </summary>
        Vector3 _position;
        /// <summary>
        /// Owns the view and the status subscriptions; disposing it disposes all of them.
        /// </summary>
        CompositeDisposable _disposable = new CompositeDisposable();
        SSCharacter _ssCharacter;
        /// <summary>
        /// Status-effect collection; its add and remove notifications drive OnStatusAdded and
        /// OnStatusRemoved.
        /// </summary>
        Status _status;

        public abstract string Name { get; }

        public abstract int Exp { get; protected set; }

        // 最大HPをinc増やす
        // これによりHPが全回復すると考えて良い
        public abstract void IncreaseMaxHp(int value);

        // HPはそのままにして最大HPのみを入れ替える
        public abstract void SwapHp(int toHp);

        /// <summary>
        /// Returns null when the subclass has no value for the ability.
        /// GetAbilitySumValueOrDefault, DrawGuardProbability and CalcExpMagnification treat null as
        /// having no effect.
        /// </summary>
        public abstract int? GetAbilitySumValue(AbilityType abilityType);
        /// <summary>
        /// selector turns each raw int into a factor, for example v / 100f, so 150 becomes 1.5.
        /// </summary>
        public abstract float? GetAbilityProductValue(AbilityType abilityType, Func<int, float> selector);
        public abstract int[] GetAbilityValues(AbilityType abilityTYpe);
        public abstract void OnTurnStart();

        /// <summary>
        /// Order matters: the view must be stored before UpdateLoc, because the Position setter
        /// forwards to it. The status subscriptions come last, so only statuses applied after
        /// construction reach the hooks.
        /// </summary>
        public CharacterBase(Loc loc, Dir dir, SSCharacter ssCharacter)
        {
            ActCount = 0;
            Loc = loc;

            _ssCharacter = ssCharacter;
            // Registering the view here means Dispose on the character also disposes the view.
            AddDisposable(_ssCharacter);

            // Level starts at 1, satiety at 100/100 and gold at 0. HpData starts with the default
            // HpData until something assigns it.
            Level = new ReactiveProperty<int>(1);
            HpData = new ReactiveProperty<HpData>();
            SatietyData = new ReactiveProperty<SatietyData>(new SatietyData(100, 100));
            Gold = new ReactiveProperty<int>(0);

            Dir = dir;
            // UpdateLoc is virtual, so an override runs here before the subclass constructor body
            // has executed.
            UpdateLoc(loc);

            _status = new Status();
            // Each add or remove event from the status collection calls the matching hook with the
            // status key.
            AddDisposable(_status.ObserveAdd().Subscribe(e => OnStatusAdded(e.Key)));
            AddDisposable(_status.ObserveRemove().Subscribe(e => OnStatusRemoved(e.Key)));
        }

        protected SSCharacter View { get { return _ssCharacter; } }
        public int Row { get { return Loc.Row; } }
        public int Col { get { return Loc.Col; } }
        /// <summary>
        /// Virtual; the base counts a character as useless once HP is zero or below.
        /// </summary>
        public virtual bool IsUseless { get { return Hp <= 0; } }
        public Loc Loc { get; private set; }
        /// <summary>
        /// A quad character covers the cells from Loc.Quad(); any other covers only its own Loc.
        /// </summary>
        public Loc[] Locs { get { return IsQuad ? Loc.Quad() : new Loc[] { Loc }; } }
        public Dir Dir { get; private set; }
        public bool Visible { get { return _ssCharacter.Visible; } set { _ssCharacter.Visible = value; } }

        protected ReactiveProperty<int> Level { get; private set; }
        public int LevelValue { get { return Level.Value; } }
        public IObservable<int> ObserveLevelChanged { get { return Level.AsObservable(); } }

        protected ReactiveProperty<HpData> HpData { get; private set; }
        public IObservable<HpData> ObserveHpDataChanged { get { return HpData.AsObservable(); } }
        public int Hp { get { return HpData.Value.Hp; } }
        public int MaxHp { get { return HpData.Value.MaxHp; } }
        /// <summary>
        /// Base has no ceiling; subclasses may override it.
        /// </summary>
        public virtual int MaxHpUpperLimit { get { return int.MaxValue; } }
        public bool IsFullHp { get { return Hp == MaxHp; } }

        public int Satiety { get { return SatietyData.Value.Satiety; } }
        public int MaxSatiety { get { return SatietyData.Value.MaxSatiety; } }

        public int Power { get; protected set; }
        public int MaxPower { get; protected set; }

        public virtual int Offense { get { return 0; } }
        public virtual int Defense { get { return 0; } }
        public virtual bool IsQuad { get { return false; } }
        public virtual bool CanMoveWater { get { return false; } }
        /// <summary>
        /// FastWalk speeds the walk motion to 1.5x. PlayWalkWithSpeed bypasses this value.
        /// </summary>
        public virtual float WalkingMotionSpeed { get { return IsStatus(StatusType.FastWalk) ? 1.5f : 1f; } }

        protected ReactiveProperty<SatietyData> SatietyData { get; private set; }
        public IObservable<SatietyData> ObserveSatietyDataChanged { get { return SatietyData.AsObservable(); } }

        public ReactiveProperty<int> Gold { get; private set; }
        public DungeonItem StolenItem { get; protected set; }

        /// <summary>
        /// The setter skips the view call while _ssCharacter is null.
        /// </summary>
        public Vector3 Position
        {
            get { return _position; }
            set
            {
                _position = value;
                if (_ssCharacter != null)
                {
                    _ssCharacter.UpdatePosition(value);
                }
            }
        }
        /// <summary>
        /// Quad characters pop up at the view's actual position; others use the logical Position.
        /// </summary>
        public Vector3 PopupPosition { get { return IsQuad ? _ssCharacter.Position : Position; } }
        public Vector3 ActualPosition { get { return _ssCharacter.Position; } }
        public float PositionZ { get { return _ssCharacter.PositionZ; } }

        public int ActCount { get; protected set; }
        public bool IsBlindness { get { return IsStatus(StatusType.Blindness); } }

        public int ItemDropProbabilityBonus { get { return _status.ItemDropProbabilityBonus; } }
        public int ExpBonus { get { return _status.ExpBonus; } }
        protected AwakeningStatusBonus AwakeningStatusBonus { get { return _status.AwakeningStatusBonus; } }
        public int? DirectDamageReflectionValue { get { return _status.DirectAttackReflectionValue; } }
        /// <summary>
        /// Null when Adversity is not applied. Otherwise it is the value from SafeGetValue(1, 100)
        /// divided by 100, so 150 gives 1.5 and CalcPoisonDamage scales by it.
        /// </summary>
        public float? AdversityDamageFactor
        {
            get
            {
                var statusOne = TryGetStatusOne(StatusType.Adversity);
                return statusOne != null ? (float?)(statusOne.SafeGetValue(1, 100) / 100f) : null;
            }
        }
        /// <summary>
        /// Same as AdversityDamageFactor but reads SafeGetValue(2, 100); CalcExpMagnification uses
        /// it.
        /// </summary>
        public float? AdversityExpFactor
        {
            get
            {
                var statusOne = TryGetStatusOne(StatusType.Adversity);
                return statusOne != null ? (float?)(statusOne.SafeGetValue(2, 100) / 100f) : null;
            }
        }
        /// <summary>
        /// Multiplies exp by the ability product and the adversity factor, then adds ExpBonus
        /// percent and rounds up. Example: exp 7, ability factor 1.5, no adversity gives 10.5;
        /// ExpBonus 20 adds 2.1 for 12.6, which CeilToInt turns into 13. A bonus of zero or less is
        /// ignored.
        /// </summary>
        public int CalcExpMagnification(int exp)
        {
            float expFactor = 1f;

            var abilityFactor = GetAbilityProductValue(AbilityType.ExpMagnification, v => v / 100f);
            if (abilityFactor != null)
            {
                expFactor *= abilityFactor.Value;
            }

            var adversityExpFactor = AdversityExpFactor;
            if (adversityExpFactor != null)
            {
                expFactor *= adversityExpFactor.Value;
            }

            float grossExp = exp * expFactor;

            var expBonus = ExpBonus;
            if (expBonus > 0)
            {
                grossExp += grossExp * expBonus / 100f;
            }

            return Mathf.CeilToInt(grossExp);
        }

        // actCount を減らす。最小値は0。
        public void ConsumeActCount(int value)
        {
            ActCount = Math.Max(0, ActCount - value);
        }

        // actCount を増やす。上限は 2。
        public void GrantActCount(int value)
        {
            ActCount = Math.Min(MaxActCount, ActCount + value);
        }

        /// <summary>
        /// Clamps into 0..MaxActCount, so -1 becomes 0 and 3 becomes 2.
        /// </summary>
        public void SetActCount(int value)
        {
            ActCount = Utils.Clamp(value, 0, MaxActCount);
        }

        public int AnimationFrameNoNow { get { return _ssCharacter.FrameNoNow; } }

        /// <summary>
        /// Disposes every item registered through AddDisposable, including the view and the status
        /// subscriptions.
        /// </summary>
        public void Dispose()
        {
            _disposable.Dispose();
        }

        /// <summary>
        /// Asserts the container is not yet disposed, so registration must happen before Dispose.
        /// </summary>
        protected void AddDisposable(IDisposable item)
        {
            Assert.IsFalse(_disposable.IsDisposed);
            _disposable.Add(item);
        }

        /// <summary>
        /// Wraps the GameObject so it is destroyed when the character is disposed.
        /// </summary>
        protected void AddDisposable(GameObject gameObject)
        {
            AddDisposable(Disposable.Create(() => UnityEngine.Object.Destroy(gameObject)));
        }

        public void ActivateStatusIcon()
        {
            _ssCharacter.ActivateStatusIcon();
        }

        public void DeactivateStatusIcon()
        {
            _ssCharacter.DeactivateStatusIcon();
        }

        public void SetAlpha(float a)
        {
            _ssCharacter.SetAlpha(a);
        }

        /// <summary>
        /// Base does nothing; overrides handle the experience and level-up values.
        /// </summary>
        public virtual void ObtainExp(int exp, int incLevel, float expGauge, int attackBaseValue, RandomBase random)
        {
        }

        /// <summary>
        /// Cell adjacent to Loc in the current facing direction.
        /// </summary>
        public Loc Front()
        {
            return Loc.Forward(Dir);
        }

        /// <summary>
        /// The result is clamped to 0..MaxHp, so Hp 8, MaxHp 10 and heal 5 gives 10, and a negative
        /// heal can never drop below 0. Assigning a new HpData publishes the change to
        /// ObserveHpDataChanged subscribers.
        /// </summary>
        public void HealHp(int heal)
        {
            int newHp = Utils.Clamp(Hp + heal, 0, MaxHp);
            HpData.Value = new HpData(newHp, MaxHp);
        }

        // 回復した場合は true
        public bool RecoverPower()
        {
            bool ret = Power < MaxPower;
            Power = MaxPower;
            return ret;
        }

        /// <summary>
        /// A negative value counts as 0, and the result never exceeds MaxPower.
        /// </summary>
        public void HealPower(int value)
        {
            Power = Math.Min(Power + Math.Max(0, value), MaxPower);
        }

        /// <summary>
        /// Negative deltas are ignored, and Power itself is left unchanged.
        /// </summary>
        public virtual void IncreaseMaxPower(int delta)
        {
            MaxPower += Math.Max(0, delta);
        }

        /// <summary>
        /// Passes Satiety + value to SatietyData without clamping, unlike DecreaseSatiety.
        /// </summary>
        public void IncreaseSatiety(int value)
        {
            SatietyData.Value = new SatietyData(Satiety + value, MaxSatiety);
        }

        /// <summary>
        /// Zero or negative values are ignored; the result floors at 0.
        /// </summary>
        public void DecreaseSatiety(int value)
        {
            if (value > 0)
            {
                SatietyData.Value = new SatietyData(Math.Max(0, Satiety - value), MaxSatiety);
            }
        }

        /// <summary>
        /// Keeps current Satiety and adds delta to MaxSatiety only.
        /// </summary>
        public void IncreaseMaxSatiety(int delta)
        {
            SatietyData.Value = new SatietyData(Satiety, MaxSatiety + delta);
        }

        /// <summary>
        /// Integer division with a floor of 1: Hp 7 becomes 3 and Hp 1 stays 1, so halving by
        /// itself never kills.
        /// </summary>
        public void HalveHp()
        {
            HpData.Value = new HpData(Math.Max(1, Hp / 2), MaxHp);
        }

        /// <summary>
        /// Floors HP at 0. The base ignores cause and random; overrides receive them.
        /// </summary>
        public virtual void DamageHp(int damage, DamageCause cause, RandomBase random)
        {
            int newHp = Math.Max(0, Hp - damage);
            HpData.Value = new HpData(newHp, MaxHp);
        }

        /// <summary>
        /// Clamps to 1..MaxPower, so Power 3 with 5 damage leaves 1.
        /// </summary>
        public void DamagePower(int value)
        {
            Power = Utils.Clamp(Power - value, 1, MaxPower);
        }

        /// <summary>
        /// Keeps the grid location and the world position in step; the Position setter also moves
        /// the view.
        /// </summary>
        public virtual void UpdateLoc(Loc loc)
        {
            Loc = loc;
            Position = loc.ToPosition();
        }

        /// <summary>
        /// For a quad character, true when loc is any of its cells.
        /// </summary>
        public bool IsOccupy(Loc loc)
        {
            if (IsQuad)
            {
                foreach (var l in Loc.Quad())
                {
                    if (l == loc)
                    {
                        return true;
                    }
                }
                return false;
            }
            return Loc == loc;
        }

        /// <summary>
        /// A quad character counts as a neighbour when any of its cells neighbours loc.
        /// </summary>
        public bool IsNeighbor(Loc loc)
        {
            if (IsQuad)
            {
                foreach (var l in Locs)
                {
                    if (l.IsNeighbor(loc))
                    {
                        return true;
                    }
                }
                return false;
            }
            return Loc.IsNeighbor(loc);
        }

        public virtual void ChangeStrategy(StrategyType strategyType)
        {
        }

        /// <summary>
        /// Faces this character toward the given one, using the Toward rules below.
        /// </summary>
        public void TurnAround(CharacterBase character)
        {
            UpdateDir(Toward(character));
        }

        /// <summary>
        /// Handles four cases. Quad to quad: for each own cell, find the nearest target cell and
        /// keep the pair with the smallest squared distance; ties keep the earlier cell. Quad to
        /// single uses Toward(Loc). Single to single uses Loc.Toward.
        /// </summary>
        public Dir Toward(CharacterBase targetCharacter)
        {
            if (IsQuad)
            {
                if (targetCharacter.IsQuad)
                {
                    Dir ret = Dir.End; // デフォルト値。使われることはないはず
                    int min = int.MaxValue;
                    var locs2 = targetCharacter.Locs;
                    foreach (var l1 in Locs)
                    {
                        var l2 = l1.NearestLoc(locs2);
                        var d = l2.SquareDistance(l1);
                        if (min > d)
                        {
                            min = d;
                            ret = l1.Toward(l2);
                        }
                    }
                    return ret;
                }
                else
                {
                    return Toward(targetCharacter.Loc);
                }
            }
            else
            {
                if (targetCharacter.IsQuad)
                {
                    // Single to quad: asks the quad for its direction to this character and
                    // reverses it, so both sides use the same nearest-cell pair.
                    return targetCharacter.Toward(this).Opposite();
                }
                else
                {
                    return Loc.Toward(targetCharacter.Loc);
                }
            }
        }

        /// <summary>
        /// A quad character measures from its cell nearest to targetLoc.
        /// </summary>
        public Dir Toward(Loc targetLoc)
        {
            if (IsQuad)
            {
                var tmp = targetLoc.NearestLoc(Loc.Quad());
                return tmp.Toward(targetLoc);
            }
            else
            {
                return Loc.Toward(targetLoc);
            }
        }

        /// <summary>
        /// Base characters have no abilities.
        /// </summary>
        public virtual bool HasAbility(AbilityType abilityType) { return false; }

        // nullの場合はdefaultValueを返す。
        public int GetAbilitySumValueOrDefault(AbilityType abilityType, int defaultValue)
        {
            var value = GetAbilitySumValue(abilityType);
            return value.HasValue ? value.Value : defaultValue;
        }

        public virtual bool HasItem(SkillType skillType, bool onlyIdentified)
        {
            return false;
        }

        /// <summary>
        /// Base owns no items, so dungeonItem is null and the result is false.
        /// </summary>
        public virtual bool HasItem(SkillType skillType, bool onlyIdentified, out DungeonItem dungeonItem)
        {
            dungeonItem = null;
            return false;
        }

        // ガード個別処理(状態異常など)
        public bool Guard(AbilityType guardAbility, RandomBase random)
        {
            return DrawGuardProbability(guardAbility, random);
        }

        /// <summary>
        /// No ability value means no guard. Otherwise Utils.IsFire decides using the summed value
        /// and random.
        /// </summary>
        protected bool DrawGuardProbability(AbilityType guardAbility, RandomBase random)
        {
            var ability = GetAbilitySumValue(guardAbility);
            if (ability != null)
            {
                return Utils.IsFire(ability.Value, random);
            }
            return false;
        }

        /// <summary>
        /// Statuses with no guard ability mapping cannot be guarded and return false.
        /// </summary>
        public bool DrawStatusAilmentGuardProbability(StatusType statusType, RandomBase random)
        {
            var abilityType = statusType.ToGuardAbilityType();
            if (abilityType != null)
            {
                return DrawGuardProbability(abilityType.Value, random);
            }

            return false;
        }

        /// <summary>
        /// Uses ushort.MaxValue (65535) as the turn count.
        /// </summary>
        public bool ApplyStatus(StatusType statusType)
        {
            return ApplyStatus(statusType, new StatusParams(ushort.MaxValue));
        }

        /// <summary>
        /// Virtual so subclasses can veto or adjust. ForceApplyStatus calls _status directly and
        /// skips any override.
        /// </summary>
        public virtual bool ApplyStatus(StatusType statusType, StatusParams statusParams)
        {
            return _status.Apply(statusType, statusParams);
        }

        public bool ForceApplyStatus(StatusType statusType, int turns = ushort.MaxValue)
        {
            return _status.Apply(statusType, new StatusParams(turns));
        }

        /// <summary>
        /// The base restores statuses only and ignores doubleSpeedStep.
        /// </summary>
        public virtual void RestoreStatus(int[] interruptionData, int? doubleSpeedStep)
        {
            _status.Restore(interruptionData);
        }

        public bool RemoveStatus(StatusType statusType)
        {
            return _status.Remove(statusType);
        }

        public void RemoveStatusAll()
        {
            _status.RemoveAll();
        }

        public void RemoveStatusAll(StatusType[] exclusions)
        {
            _status.RemoveAll(exclusions);
        }

        public void ClearStatus()
        {
            _status.Clear();
        }

        public void ClearPermanentStatusFlags()
        {
            _status.ClearPermanentFlags();
        }

        /// <summary>
        /// Produces the array that RestoreStatus later takes back.
        /// </summary>
        protected int[] ToStatusInterruptionData()
        {
            return _status.ToInterruptionData();
        }

        /// <summary>
        /// Null when the status reports no poison damage. Otherwise the damage is scaled by
        /// AdversityDamageFactor and truncated, so 7 at factor 1.5 gives 10.
        /// </summary>
        public int? CalcPoisonDamage()
        {
            var damage = _status.CalcPoisonDamage(MaxHp);
            if (damage != null)
            {
                var factor = AdversityDamageFactor;
                return factor != null ? (int)(damage.Value * factor.Value) : damage;
            }

            return null;
        }

        public void UpdateDir(Dir dir)
        {
            Dir = dir;
        }

        /// <summary>
        /// True when any of the three sleep statuses is applied.
        /// </summary>
        public bool IsStatusSleepFamily()
        {
            return IsStatusAny(StatusType.Sleep, StatusType.DeepSleep, StatusType.ForcedSleep);
        }

        /// <summary>
        /// Each removal can fire OnStatusRemoved, which switches back to the walk animation.
        /// </summary>
        public void RemoveStatusSleepFamily()
        {
            RemoveStatus(StatusType.Sleep);
            RemoveStatus(StatusType.DeepSleep);
            RemoveStatus(StatusType.ForcedSleep);
        }

        // 引数で指定した状態異常付加されているか？
        // 性能が気になる用途では非推奨
        public bool IsStatus(StatusType st)
        {
            return _status.Contains(st);
        }

        /// <summary>
        /// Each check calls IsStatus separately.
        /// </summary>
        public bool IsStatusAny(StatusType st1, StatusType st2)
        {
            return IsStatus(st1) || IsStatus(st2);
        }

        public bool IsStatusAny(StatusType st1, StatusType st2, StatusType st3)
        {
            return IsStatus(st1) || IsStatus(st2) || IsStatus(st3);
        }

        /// <summary>
        /// Records the item this character has taken; it is read back through StolenItem.
        /// </summary>
        public void SetStolenItem(DungeonItem stolenItem)
        {
            this.StolenItem = stolenItem;
        }

        /// <summary>
        /// Gives 1 when the ability is absent; otherwise the product of value / 100 factors, so a
        /// single 80 gives 0.8.
        /// </summary>
        public float CalcDamageReductionFactorByAbility(AbilityType abilityType)
        {
            var factor = GetAbilityProductValue(abilityType, v => v / 100f);
            return factor != null ? factor.Value : 1f;
        }

        /// <summary>
        /// Base characters hold nothing to steal.
        /// </summary>
        public virtual bool ExistsStealableItem()
        {
            return false;
        }

        /// <summary>
        /// Precondition: ExistsStealableItem() must be true. The base returns null.
        /// </summary>
        public virtual DungeonItem TakeAwayRandomStealableItem(RandomBase random)
        {
            Assert.IsTrue(ExistsStealableItem());
            return null;
        }

        /// <summary>
        /// Base drops nothing and returns an empty array.
        /// </summary>
        public virtual DungeonItem[] Trip(int n, RandomBase random)
        {
            return Stubs.Empty<DungeonItem>();
        }

        /// <summary>
        /// Status turn counters advance only when isElapseTurn is true.
        /// </summary>
        public virtual void OnTurnEnd(int turnCount, bool isElapseTurn, RandomBase random)
        {
            if (isElapseTurn)
            {
                _status.ElapseTurn();
            }
        }
        /// <summary>
        /// The view is told first, then the state is adjusted. Sleep clears facing for non-players.
        /// FastWalk fills ActCount and plays the faster walk unless the character is asleep, so the
        /// sleep pose is kept. Paralysis zeroes ActCount.
        /// </summary>
        public virtual void OnStatusAdded(StatusType statusType)
        {
            _ssCharacter.OnStatusAdded(statusType);

            switch (statusType)
            {
                case StatusType.Sleep:
                case StatusType.DeepSleep:
                case StatusType.ForcedSleep:
                    if (!(this is Player))
                    {
                        UpdateDir(Dir.None);
                    }
                    PlaySleep();
                    break;
                case StatusType.FastWalk:
                    ActCount = MaxActCount;
                    if (!IsStatusSleepFamily())
                    {
                        PlayWalk();
                    }
                    break;
                case StatusType.Paralysis:
                    ActCount = 0;
                    break;
            }
        }

        /// <summary>
        /// Waking returns to the walk animation. Ending FastWalk drops a full ActCount of 2 to 1
        /// and leaves 0 or 1 unchanged. The walk restarts at normal speed unless a sleep status
        /// remains.
        /// </summary>
        public virtual void OnStatusRemoved(StatusType statusType)
        {
            _ssCharacter.OnStatusRemoved(statusType);

            switch (statusType)
            {
                case StatusType.Sleep:
                case StatusType.DeepSleep:
                case StatusType.ForcedSleep:
                    PlayWalk();
                    break;
                case StatusType.FastWalk:
                    if (ActCount == MaxActCount)
                    {
                        ActCount = 1;
                    }
                    if (!IsStatusSleepFamily())
                    {
                        PlayWalk();
                    }
                    break;
            }
        }

        /// <summary>
        /// Base sets HP to 0 and hides the view; overrides can handle drops and death handling.
        /// </summary>
        public virtual void OnDied(DeathCauseType deathCauseType, bool isItemDropPromised, MainSystem sys)
        {
            HpData.Value = new HpData(0, MaxHp);
            Visible = false;
        }

        public Transform GetBody()
        {
            return _ssCharacter.GetBody();
        }

        public void SyncShadowPosition(Vector3 position)
        {
            _ssCharacter.SyncShadowPosition(position);
        }

        public void StopAnimation()
        {
            _ssCharacter.StopAnimation();
        }

        /// <summary>
        /// Uses the current Dir and WalkingMotionSpeed.
        /// </summary>
        public void PlayWalk()
        {
            _ssCharacter.PlayWalk(Dir, WalkingMotionSpeed, false);
        }

        /// <summary>
        /// dontRestoreEquipment is passed to the view unchanged.
        /// </summary>
        public void PlayWalk(Dir dir, bool dontRestoreEquipment = false)
        {
            UpdateDir(dir);
            _ssCharacter.PlayWalk(dir, WalkingMotionSpeed, dontRestoreEquipment);
        }

        /// <summary>
        /// The explicit speed replaces WalkingMotionSpeed, so FastWalk has no effect here.
        /// </summary>
        public void PlayWalkWithSpeed(Dir dir, float speed)
        {
            UpdateDir(dir);
            _ssCharacter.PlayWalk(dir, speed, false);
        }

        public void PlayStepping(Dir dir)
        {
            UpdateDir(dir);
            _ssCharacter.PlayStepping(dir);
        }

        public void PlayAttack()
        {
            _ssCharacter.PlayAttack(Dir);
        }

        public void PlaySlashAttack()
        {
            _ssCharacter.PlaySlashAttack(Dir);
        }

        public void PlayAttack(Dir dir)
        {
            UpdateDir(dir);
            _ssCharacter.PlayAttack(dir);
        }

        public void PlaySkill(Dir dir)
        {
            UpdateDir(dir);
            _ssCharacter.PlaySkill(dir);
        }

        // 方向を継続、下降で受けたときは上向いてダメージ受ける感じで。
        // 状態異常で寝ていたり動きが止まっていれば、上向きダメージを受ける感じで。
        public void PlayDamage(Dir dir)
        {
            // UpdateDir runs first, so the facing is kept even when a sleeping character is shown
            // with Dir.None.
            UpdateDir(dir);
            var isQuakeDown = IsStatusAny(StatusType.ForcedSleep, StatusType.Sleep, StatusType.DeepSleep);
            _ssCharacter.PlayDamage(isQuakeDown ? Dir.None : dir);
        }

        public void PlayEat()
        {
            _ssCharacter.PlayEat();
        }

        public void PlayDrink()
        {
            _ssCharacter.PlayDrink();
        }

        public void HideWeapon()
        {
            _ssCharacter.HideWeapon();
        }

        public void PlayRead()
        {
            _ssCharacter.PlayRead();
        }

        public void PlayWand(Dir dir)
        {
            UpdateDir(dir);
            _ssCharacter.PlayWand(dir);
        }

        public void PlayThrow(Dir dir)
        {
            UpdateDir(dir);
            _ssCharacter.PlayThrow(dir);
        }

        public void PlaySleep()
        {
            _ssCharacter.PlaySleep();
        }

        public void PlayJoy0()
        {
            _ssCharacter.PlayJoy0();
        }

        public void PlayJoy1()
        {
            _ssCharacter.PlayJoy1();
        }

        public void PlayExit()
        {
            _ssCharacter.PlayExit(true); // 直待機を継続する
        }

        public void PlayShoot(Dir dir, int arrowImageId)
        {
            UpdateDir(dir);
            _ssCharacter.PlayShoot(dir, arrowImageId);
        }

        public void PlayTrip()
        {
            _ssCharacter.PlayTrip();
        }

        public void FreezeFalldownLast()
        {
            _ssCharacter.FreezeFalldownLast();
        }

        public bool IsAnimationRunning()
        {
            // Returns the view's running flag.
            return _ssCharacter.IsAnimarionRunning;
        }

        /// <summary>
        /// Returns the view's coroutine for the caller to run.
        /// </summary>
        public IEnumerator WaitAttackAnimation()
        {
            return View.WaitAttackAnimation();
        }

        public IEnumerator WaitAnimation(int frameCount = -1)
        {
            return View.WaitAnimation(frameCount);
        }

        /// <summary>
        /// Waits up to toWaitFrameNo (default -1 is passed through) and then plays walk.
        /// </summary>
        public IEnumerator RestoreWalkAnimation(int toWaitFrameNo = -1)
        {
            yield return WaitAnimation(toWaitFrameNo);
            PlayWalk();
        }

        // 歩きアニメーションに戻す
        public IEnumerator PlaybackWalkIfNot()
        {
            if (View.IsWalking)
            {
                yield break;
            }
            else
            {
                yield return WaitAnimation();
                PlayWalk();
            }
        }

        /// <summary>
        /// pos is applied only after the attack animation has finished, then the walk resumes
        /// facing dir.
        /// </summary>
        public IEnumerator ActionAttack(Dir dir, Vector3 pos)
        {
            PlayAttack(dir);
            yield return WaitAnimation();
            Position = pos;
            PlayWalk(dir);
        }

        public IEnumerator ActionSkill(Dir dir)
        {
            PlaySkill(dir);
            yield return WaitAnimation();
            PlayWalk(dir);
        }

        /// <summary>
        /// Uses dir for both the damage pose and the follow-up walk.
        /// </summary>
        public IEnumerator ActionDamage(Dir dir, bool isWakeUpDeepSleep = false)
        {
            return ActionDamage(dir, dir, isWakeUpDeepSleep);
        }

        /// <summary>
        /// Light sleep is removed before PlayDamage, so the hit is shown facing damageDir, while
        /// remaining DeepSleep makes PlayDamage use Dir.None. After the animation, a player or a
        /// living character goes back to sleep or walks. A non-player at 0 HP keeps the damage
        /// pose.
        /// </summary>
        public IEnumerator ActionDamage(Dir damageDir, Dir walkDir, bool isWakeUpDeepSleep)
        {
            RemoveStatus(StatusType.Sleep);
            RemoveStatus(StatusType.ForcedSleep);

            if (isWakeUpDeepSleep)
            {
                RemoveStatus(StatusType.DeepSleep);
            }
            PlayDamage(damageDir);
            yield return WaitAnimation();
            if (this is Player || Hp > 0)
            {
                if (IsStatus(StatusType.DeepSleep))
                {
                    PlaySleep();
                }
                else
                {
                    PlayWalk(walkDir);
                }
            }
        }

        public IEnumerator ActionDamageWithPopup(int damage, bool isCritical, bool isWakeUpDeepSleep, MainSystem sys)
        {
            return ActionDamageWithPopup(damage, isCritical, isWakeUpDeepSleep, Dir, Dir, sys);
        }

        /// <summary>
        /// The popup runs as a separate coroutine on sys, so it plays at the same time as the
        /// damage animation.
        /// </summary>
        public IEnumerator ActionDamageWithPopup(int damage, bool isCritical, bool isWakeUpDeepSleep, Dir damageDir, Dir walkDir, MainSystem sys)
        {
            sys.StartCoroutine(EffectAnim.PopupDamageValue(this, damage, isCritical, sys));

			yield return ActionDamage(damageDir, walkDir, isWakeUpDeepSleep);
        }

        /// <summary>
        /// Adds a 0.3 second pause after returning to walk.
        /// </summary>
        public IEnumerator ActionEat(Dir dir)
        {
            PlayEat();
            yield return WaitAnimation();
            PlayWalk(dir);
            yield return new WaitForSeconds(0.3f);
        }

        /// <summary>
        /// The weapon is hidden before walking; dontRestoreEquipment decides whether the view
        /// brings it back.
        /// </summary>
        public IEnumerator ActionDrink(Dir dir, bool dontRestoreEquipment)
        {
            PlayDrink();
            yield return WaitAnimation(); // うーん、食べる飲む読む系の最後で、直立待機で終了させる、
            HideWeapon();
            PlayWalk(dir, dontRestoreEquipment);
        }

        public IEnumerator ActionRead(Dir dir)
        {
            PlayRead();
            yield return WaitAnimation();
            PlayWalk(dir);
        }

        /// <summary>
        /// Plays both death stages, holds for 2 seconds, then calls finishedCallback, which must
        /// not be null.
        /// </summary>
        public IEnumerator ActionDie(Action finishedCallback)
        {
            _ssCharacter.PlayDie0();
            yield return WaitAnimation();
            _ssCharacter.PlayDie1();
            yield return new WaitForSeconds(2f);
            finishedCallback();
        }

        /// <summary>
        /// Plays the first summon stage to completion, then starts the second without waiting.
        /// </summary>
        public IEnumerator ActionSummon()
        {
            _ssCharacter.PlaySummon0();
            yield return WaitAnimation();
            _ssCharacter.PlaySummon1();
        }

        /// <summary>
        /// Waits for the joy animation plus 0.5 seconds before walking again.
        /// </summary>
        public IEnumerator ActionLevelUp()
        {
            PlayJoy1();
            yield return WaitAnimation();
            yield return new WaitForSeconds(0.5f);
            PlayWalk(Dir);
        }

        public IEnumerator ActionTrip()
        {
            PlayTrip();
            yield return WaitAnimation();
            PlayWalk(Dir);
        }

        /// <summary>
        /// Wakes light sleep like ActionDamage but does not restore walk afterwards, so the caller
        /// decides the next pose.
        /// </summary>
        public IEnumerator PlayOneShotDamage(Dir dir)
        {
            RemoveStatus(StatusType.Sleep);
            RemoveStatus(StatusType.ForcedSleep);
            PlayDamage(dir);
            yield return WaitAnimation();
        }

        public IEnumerator PlayOneShotAttack()
        {
            PlayAttack();
            yield return WaitAnimation();
        }

        public IEnumerator PlayOneShotSkill(Dir dir)
        {
            PlaySkill(dir);
            yield return WaitAnimation();
        }

        public IEnumerator PlayOneShotJoy0()
        {
            PlayJoy0();
            yield return WaitAnimation();
        }

        public IEnumerator PlayOneShotExit()
        {
            PlayExit();
            yield return WaitAnimation();
        }

        /// <summary>
        /// Plays the kamae animation facing the current Dir and waits for it.
        /// </summary>
        public IEnumerator PlayOneShotKamae()
        {
            _ssCharacter.PlayKamae(Dir);
            yield return WaitAnimation();
        }

        /// <summary>
        /// Passes the lookup through to the status collection.
        /// </summary>
        public StatusOne TryGetStatusOne(StatusType statusType)
        {
            return _status.TryGetStatusOne(statusType);
        }

        public int? TryGetStatusElapsedTurns(StatusType statusType)
        {
            return _status.TryGetStatusElapsedTurns(statusType);
        }

        public int? TryGetStatusRemainingTurns(StatusType statusType)
        {
            return _status.TryGetStatusRemainingTurns(statusType);
        }

        public void BringToFront()
        {
            View.BringToFront();
        }

        public void SetPositionZ(float z)
        {
            View.SetPositionZ(z);
        }

        /// <summary>
        /// Returns the view's IEnumerator; the caller has to run it.
        /// </summary>
        public IEnumerator Morph()
        {
            return View.Morph();
        }

        /// <summary>
        /// Fade defaults go from alpha 0 to 1.
        /// </summary>
        public IEnumerator Fade(float duration, Color color, float fromAlpha = 0f, float toAlpha = 1f)
        {
            return View.Fade(duration, color, fromAlpha, toAlpha);
        }

        public IEnumerator FadeEase(EaseType easeType, float duration, Color color, float fromAlpha = 0f, float toAlpha = 1f)
        {
            return View.FadeEase(easeType, duration, color, fromAlpha, toAlpha);
        }

        public void SetMorphSleed(float speed)
        {
            View.SetMorphSpeed(speed);
        }

        // White は半透明状態でも真っ白

        public IEnumerator FadeWhite(float duration)
        {
             // Fades from alpha 0 to 1 only.
             return View.FadeWhite(duration, fromAlpha: 0f, toAlpha: 1f);
        }

        public void ReleaseColorBlendOverwrite()
        {
            View.ReleaseColorBlendOverwrite();
        }

        /// <summary>
        /// Returns the view's effect coroutine, run with sys.
        /// </summary>
        public IEnumerator EffectExit(MainSystem sys)
        {
            return View.EffectExit(sys);
        }

        public IEnumerator EffectRevive(MainSystem sys)
        {
            return View.EffectRevive(sys);
        }
    }
}
