using System;
using System.Collections;
using System.Linq;
using WelneLio.Randoms;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    /// <summary>
    /// A monster on the floor: its EnemyMaster and what changes while it lives (HP, statuses,
    /// strategy, offense correction, experience bonus, the cell it heads for, the act it owes
    /// after being hit).
    /// </summary>
    public class Enemy : CharacterBase
    {
        /// <summary> The percent chance of a direct attack hitting, before the target's evasion. </summary>
        const int DirectAttackHitProbability = 90;

        readonly string _name;
        readonly int _imageId;
        int _exp;
        int _expBonus;
        int _offenseCorrection;
        StrategyType _strategyType;
        SkillBase _skill;

        public Enemy(EnemyMaster master, string name, int imageId, Loc loc, Dir dir, SSCharacter ssCharacter)
            : base(loc, dir, ssCharacter)
        {
            Master = master;
            _name = name;
            _imageId = imageId;
            _exp = master.Exp;
            _strategyType = master.StrategyId;
            HpData.Value = new HpData(master.Hp, master.Hp);
            NextLoc = loc;
            PlayWalk(dir);
        }

        public EnemyMaster Master { get; private set; }
        public int Id { get { return Master.Id; } }
        public override string Name { get { return _name; } }
        public int ImageId { get { return _imageId; } }
        public int Atk { get { return Master.Atk; } }
        public bool IsBoss { get { return Master.IsBoss; } }

        /// <summary> A boss that no longer counts as one (it was beaten, or is not the last). </summary>
        public bool IsPseudoBoss { get; set; }

        public override int Exp { get { return _exp + _expBonus; } protected set { _exp = value - _expBonus; } }
        public override bool IsQuad { get { return Master.IsQuad; } }
        public override bool CanMoveWater { get { return Master.CanMoveWater; } }

        public override int Offense { get { return AwakeningStatusBonus.ApplyToOffense(Atk + _offenseCorrection); } }
        public override int Defense { get { return AwakeningStatusBonus.ApplyToDefense(Master.Def); } }

        public StrategyType StrategyType { get { return _strategyType; } }
        public int StrategyValue1 { get { return Master.StrategyValue1; } }
        public int StrategyValue2 { get { return Master.StrategyValue2; } }
        public int[] StrategyRestValues { get { return Master.StrategyRestValues ?? new int[0]; } }

        public SkillType SkillId { get { return Master.SkillId; } }
        public SkillConditionType SkillConditionType { get { return Master.SkillConditionType; } }
        public int SkillConditionValue { get { return Master.SkillConditionValue; } }
        public int SkillInvokeProbability { get { return Master.SkillInvokeProbability; } }
        public string SkillInvokeMessage { get { return Master.SkillInvokeMessage; } }
        public SkillMotionType SkillMotionType { get { return Master.SkillMotionId; } }
        public EnemyAttackMotionType AttackMotionType { get { return Master.AttackMotionId; } }
        public int? BossEncounterDramaId { get { return Master.BossEncounterDramaId; } }
        public EnemyAnimParams AnimParams { get { return EnemyAnimParams.Default; } }

        public SkillBase Skill
        {
            get { return _skill ?? (_skill = SkillFactory.Create(Master.Skill, new SkillOwner(SkillOwnerType.Enemy, SkillId, Master))); }
        }

        public bool IsGhostFamily { get { return ImageId == EnemyImageId.Ghost || ImageId == EnemyImageId.Ghost2; } }
        public bool IsKingSlime { get { return ImageId == EnemyImageId.KingSlime; } }
        public bool IsMetalKingSlime { get { return ImageId == EnemyImageId.MetalKingSlime; } }
        public bool IsGeneralKnight { get { return ImageId == EnemyImageId.GeneralKnight; } }

        /// <summary> Enemies that never strike directly (they only use their skill). </summary>
        public bool DirectAttackEnabled { get { return StrategyType != StrategyType.NormalButCannotDirectAttack; } }

        /// <summary>
        /// The cell the enemy ends this turn's decided move on; its own cell until a move is
        /// decided.
        /// </summary>
        public Loc NextLoc { get; set; }

        public bool IsFollow { get; private set; }
        public Loc FollowLoc { get; private set; }

        /// <summary>
        /// The act the enemy owes after being hit (a blast once ReadyBlast), taken by
        /// TakePassiveAct.
        /// </summary>
        public EnemyPassiveAct PassiveAct { get; private set; }

        public void Follow(Loc loc)
        {
            IsFollow = true;
            FollowLoc = loc;
        }

        public void CancelFollow()
        {
            IsFollow = false;
        }

        public EnemyPassiveAct TakePassiveAct()
        {
            var act = PassiveAct;
            PassiveAct = EnemyPassiveAct.None;
            return act;
        }

        public void ReadyBlast()
        {
            PassiveAct = EnemyPassiveAct.Blast;
        }

        public override void UpdateLoc(Loc loc)
        {
            base.UpdateLoc(loc);
            NextLoc = loc;
            if (IsFollow && IsOccupy(FollowLoc))
            {
                CancelFollow();
            }
        }

        public override void ChangeStrategy(StrategyType strategyType)
        {
            _strategyType = strategyType;
        }

        public void IncreaseExpBonus(int value)
        {
            _expBonus += value;
        }

        public void IncreaseOffenseCorrection(int value)
        {
            _offenseCorrection += value;
        }

        /// <summary> Asleep, paralysed or bound, the enemy passes its turn. </summary>
        public bool CannotAct()
        {
            return IsStatusAny(StatusType.DeepSleep, StatusType.LightSleep, StatusType.Paralysis) || IsStatus(StatusType.Shadowbind);
        }

        /// <summary> A sealed enemy cannot use its skill. </summary>
        public bool CanInvokeSkill()
        {
            return SkillId != SkillType.None && !IsStatus(StatusType.Seal);
        }

        /// <summary>
        /// The enemy sees a cell next to it, or in its room (entrances included); a blind enemy
        /// sees nothing.
        /// </summary>
        public bool InSight(Loc loc, Floor floor)
        {
            if (IsBlindness)
            {
                return false;
            }
            return Locs.Any(e => e.IsNeighbor(loc) || floor.IsSameRoomIncludeingOuterEntrance(e, loc));
        }

        /// <summary> The distance from the nearest of the enemy's cells. </summary>
        public int ChebyshevDistance(Loc loc)
        {
            return Locs.Min(e => e.ChebyshevDistance(loc));
        }

        /// <summary>
        /// The one or two actions of a turn: two while fast (status or ability), none on every
        /// other turn while slow, one when both.
        /// </summary>
        public override void OnTurnStart()
        {
            NextLoc = Loc;
            var isFast = IsStatus(StatusType.DoubleSpeed) || HasAbility(AbilityType.SpeedUp);
            var slowTurns = TryGetStatusElapsedTurns(StatusType.HalfSpeed);
            if (isFast && slowTurns == null)
            {
                ActCount = 2;
            }
            else if (!isFast && slowTurns != null && slowTurns.Value % 2 == 0)
            {
                ActCount = 0;
            }
            else
            {
                ActCount = 1;
            }
        }

        /// <summary>
        /// A bomb that survives damage gets ready to blast, unless the damage is a blast itself
        /// or the bomb is sealed.
        /// </summary>
        public override void DamageHp(int damage, DamageCause cause, RandomBase random)
        {
            base.DamageHp(damage, cause, random);
            if (Hp > 0 && damage > 0 && StrategyType == StrategyType.Blast
                && cause.Attribute != CauseAttribute.DisallowEnemyBlast && !IsStatus(StatusType.Seal))
            {
                ReadyBlast();
            }
        }

        /// <summary>
        /// Gains MaxHp and as much HP.
        /// </summary>
        public override void IncreaseMaxHp(int value)
        {
            HpData.Value = new HpData(Hp + value, MaxHp + value);
        }

        /// <summary>
        /// Takes toHp as its HP (at least 1), raising MaxHp to it if need be.
        /// </summary>
        public override void SwapHp(int toHp)
        {
            var hp = Math.Max(1, toHp);
            HpData.Value = new HpData(hp, Math.Max(MaxHp, hp));
        }

        /// <summary> The master's abilities; a sealed enemy has none. </summary>
        Ability[] Abilities
        {
            get { return IsStatus(StatusType.Seal) || Master.Abilities == null ? new Ability[0] : Master.Abilities; }
        }

        public override bool HasAbility(AbilityType abilityType)
        {
            return Abilities.Any(e => e.Id == abilityType);
        }

        public override int[] GetAbilityValues(AbilityType abilityType)
        {
            return Abilities.Where(e => e.Id == abilityType).Select(e => e.Value).ToArray();
        }

        public override int? GetAbilitySumValue(AbilityType abilityType)
        {
            var values = GetAbilityValues(abilityType);
            return values.Length > 0 ? (int?)values.Sum() : null;
        }

        public override float? GetAbilityProductValue(AbilityType abilityType, Func<int, float> selector)
        {
            var values = GetAbilityValues(abilityType);
            return values.Length > 0 ? (float?)values.Aggregate(1f, (p, v) => p * selector(v)) : null;
        }

        /// <summary>
        /// Rolls one direct attack on target: it hits with DirectAttackHitProbability percent
        /// less the target's evasion, for CalcDirectDamage.
        /// </summary>
        public DirectDamageResult RollDirectDamage(CharacterBase target, RandomBase random)
        {
            var hitProbability = DirectAttackHitProbability - target.GetAbilitySumValueOrDefault(AbilityType.EvasionUp, 0);
            return Utils.IsFire(hitProbability, random) ? new DirectDamageResult(CalcDirectDamage(target, random)) : new DirectDamageResult();
        }

        /// <summary>
        /// The damage of a blow on target: Offense spread by ±1/8, less the target's defence, cut
        /// by the target's protection against this kind of enemy; at least 1. Example: Offense 8
        /// on defence 3 gives 5 on an average roll.
        /// </summary>
        public int CalcDirectDamage(CharacterBase target, RandomBase random)
        {
            var damage = Math.Round(Offense * (0.875 + random.NextDouble() / 4)) - target.Defense;
            var protector = Ability.GetEnemyProtectorAbilityType(Master.Type);
            if (protector != null)
            {
                damage *= target.CalcDamageReductionFactorByAbility(protector.Value);
            }
            return Math.Max(1, (int)damage);
        }

        /// <summary>
        /// The direct attack of the enemy's motion on target standing at targetLoc.
        /// </summary>
        public Act CreateActAttack(CharacterBase target, Loc targetLoc, RandomBase random)
        {
            var damage = RollDirectDamage(target, random);
            if (IsBoss && IsQuad)
            {
                return new ActEnemyBossAttack(this, target, targetLoc, damage);
            }
            switch (AttackMotionType)
            {
                case EnemyAttackMotionType.Double:
                    return new ActEnemyDoubleAttack(this, target, targetLoc, damage, RollDirectDamage(target, random));
                case EnemyAttackMotionType.BodyAttack:
                    return new ActEnemyBodyAttack(this, target, targetLoc, damage);
                case EnemyAttackMotionType.ShootArrow:
                    return new ActEnemyShootArrowAttack(this, target, targetLoc, damage);
                case EnemyAttackMotionType.SlashOrThrust:
                case EnemyAttackMotionType.Thrust:
                    return new ActEnemySlashAttack(this, target, targetLoc, damage);
                default:
                    return new ActEnemyAttack(this, target, targetLoc, damage);
            }
        }

        public Act CreateActSkillAttack(CharacterBase target, Loc? targetLoc)
        {
            return new ActEnemySkillAttack(this, target, targetLoc);
        }

        /// <summary>
        /// A bread pursuer eats the bread it reached: it wakes and is awakened for good, its
        /// offense and defense raised by StrategyValue1 and StrategyValue2 percent.
        /// </summary>
        public IEnumerator AwakeByEatingBread(DungeonItem bread, MainSystem sys)
        {
            RemoveStatusSleepFamily();
            sys.Play(SoundEffects.PlayerEating);
            yield return ActionEat(Dir);
            sys.Message(string.Format(TermDefinition.DungeonPage.EatBreadFormat, Name));
            ApplyStatus(StatusType.Awakening, new StatusParams(new[] { (int)ushort.MaxValue, StrategyValue1, StrategyValue2 }));
        }

        /// <summary>
        /// Besides the base work, a killed enemy leaves what it stole, then one of: its crystal
        /// (when it can be captured and the crystal's chance or a promise comes up), an item of
        /// the dungeon's drop table (by its chance plus the player's bonus, or when promised),
        /// gold (by its chance, more on deeper floors). A removed enemy (System) leaves nothing.
        /// </summary>
        public override void OnDied(DeathCauseType deathCauseType, bool isItemDropPromised, MainSystem sys)
        {
            base.OnDied(deathCauseType, isItemDropPromised, sys);
            if (deathCauseType == DeathCauseType.System)
            {
                return;
            }
            if (StolenItem != null)
            {
                sys.DropItemToFloor(Loc, FieldItemFactory.CreateWithDiscovered(StolenItem, Loc, sys.Player.IsBlindness));
                SetStolenItem(null);
            }
            if (deathCauseType.IsCapturable(this) && Master.IsDropCrystal
                && (IsStatus(StatusType.PromiseCrystalDrop) || sys.IsFire(Master.DropCrystal.Probability)))
            {
                sys.DropItemToFloor(Master.DropCrystal.ItemMasterId, ImageId, Loc);
                return;
            }
            if (isItemDropPromised || sys.IsFire(Master.ItemDropProbability + sys.Player.ItemDropProbabilityBonus))
            {
                var itemMaster = sys.MasterGetter.RandomChooseEnemyDropItemMasterOrNull(Master, sys.Random);
                if (itemMaster != null)
                {
                    sys.DropItemToFloor(itemMaster.Id, itemMaster.Type == ItemCategoryType.Arrow ? 1 : 0, Loc);
                    return;
                }
            }
            var goldMaster = sys.Masters.Items.FirstOrDefault(e => e.Type == ItemCategoryType.Gold);
            if (goldMaster != null && sys.IsFire(Master.GoldDropProbability))
            {
                var gold = Master.GoldBaseValue * (100 + Master.GoldCorrectionRate * Math.Max(0, sys.FloorNumber - 1)) / 100;
                sys.DropItemToFloor(goldMaster.Id, Math.Max(1, gold), Loc);
            }
        }

        public EnemyInterruptionData ToInterruptionData()
        {
            return new EnemyInterruptionData(Loc.ToInterruptionData(), Dir, Hp, MaxHp, ToStatusInterruptionData(),
                Master.Id, _exp, _offenseCorrection, StrategyType, Name, IsPseudoBoss, _expBonus);
        }

        /// <summary>
        /// Takes back the state saved by ToInterruptionData (the cell and facing are the
        /// factory's).
        /// </summary>
        public void Restore(EnemyInterruptionData data)
        {
            HpData.Value = new HpData(data.Hp, data.MaxHp);
            RestoreStatus(data.StatusData, null);
            _exp = data.Exp;
            _expBonus = data.ExpBonus;
            _offenseCorrection = data.OffenseCorrection;
            _strategyType = data.StrategyType;
            IsPseudoBoss = data.IsPseudoBoss;
        }
    }
}
