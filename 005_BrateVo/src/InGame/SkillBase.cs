using System;
using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Skill base class.
    /// </summary>
    public abstract class SkillBase
    {
        Skill _skill;

        protected SkillBase(Skill skill, SkillOwner skillOwner)
        {
            _skill = skill;
            Owner = skillOwner;
        }

        /// <summary>
        /// Clamps the bounds so the range is never negative or inverted: (-5, 3) becomes (0, 3),
        /// and (7, 2) becomes (7, 7).
        /// </summary>
        protected static int RandomRangeDamage(int minDamage, int maxDamage, WelneLio.Randoms.RandomBase random)
        {
            int minValue = Math.Max(0, minDamage);
            int maxValue = Math.Max(minValue, maxDamage);
            return Utils.RandomRange(minValue, maxValue, random);
        }

        public SkillType SkillId
        {
            get { return _skill != null ? _skill.Id : SkillType.None; }
        }

        public SkillOwner Owner { get; private set; }

        public int Value1
        {
            get { return GetValue(0); }
        }

        public int Value2
        {
            get { return GetValue(1); }
        }

        public int Value3
        {
            get { return GetValue(2); }
        }

        public int Value4
        {
            get { return GetValue(3); }
        }

        public int[] Values
        {
            get
            {
                // A missing skill or value array yields an empty array, so GetValue returns its
                // default instead of throwing.
                return _skill != null && _skill.Values != null
                    ? _skill.Values
                    : Stubs.Empty<int>();
            }
        }

        protected virtual SkillDamageAttribute DamageAttributes
        {
            get { return SkillDamageAttribute.None; }
        }

        /// <summary>
        /// Gets a value indicating whether to move next floor.
        /// </summary>
        public virtual bool IsMoveNextFloorRequested
        {
            get { return false; }
        }

        /// <summary>
        /// Gets whether the behavior is escape or not.
        /// </summary>
        public virtual bool IsEscape
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating an instruction of Dungeon system.
        /// </summary>
        public virtual SkillEscapeDungeonType EscapeType
        {
            get { return SkillEscapeDungeonType.KeepFloorAndProgress; }
        }

        /// <summary>
        /// Gets a value indicating whether wand hit effects should be displayed, default value is true.
        /// </summary>
        public virtual bool ShouldDisplayWandHitEffect
        {
            get { return true; }
        }

        int GetValue(int index, int defaultValue = 0)
        {
            int[] values = Values;
            // Indexes past the end of the array give defaultValue, so a skill with two values
            // reads Value3 as 0.
            return index < values.Length ? values[index] : defaultValue;
        }

        /// <summary>
        /// Gets SkillExecuteType.
        /// </summary>
        public virtual SkillExecuteType SkillExecuteType { get { return SkillExecuteType.Normal; } }

        /// <summary>
        /// Gets a value indicating whether this is additional.
        /// </summary>
        public virtual bool IsAdditional { get { return false; } }

        /// <summary>
        /// Process when skill is used.
        /// </summary>
        public virtual IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            yield break;
        }

        /// <summary>
        /// Process when skill is used on target item.
        /// </summary>
        public virtual IEnumerator Use(CharacterBase sender, DungeonItem targetItem, MainSystem sys)
        {
            yield break;
        }

        /// <summary>
        /// Process when skill hit to character.
        /// </summary>
        public virtual IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            yield break;
        }

        /// <summary>
        /// Process when wand blast to a place.
        /// </summary>
        public virtual IEnumerator Hit(CharacterBase sender, Loc target, MainSystem sys)
        {
            yield break;
        }

        /// <summary>
        /// Applies enemy.
        /// </summary>
        public virtual IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
        {
            yield break;
        }

        /// <summary>
        /// Gets a value indicating whether this is a side effect.
        /// </summary>
        public virtual bool IsSideEffect
        {
            get { return false; }
        }

        /// <summary>
        /// Play side effect.
        /// </summary>
        public virtual IEnumerator PlaySideEffect(CharacterBase target, MainSystem sys)
        {
            yield break;
        }

        /// <summary>
        /// Determines whether has been required to apply side effect.
        /// </summary>
        public virtual bool NeedsApplySideEffect(CharacterBase target, WelneLio.Randoms.RandomBase random)
        {
            return false;
        }

        /// <summary>
        /// Applies side effect.
        /// </summary>
        public virtual IEnumerator ApplySideEffect(CharacterBase target, MainSystem sys)
        {
            yield break;
        }

        /// <summary>
        /// Checks whether the behavior is valid in the current situation.
        /// </summary>
        public virtual bool IsValidApply(Player player, Loc playerNextLoc)
        {
            return true;
        }

        /// <summary>
        /// Factors multiply, so a skill with both Fire and Ice takes both reductions: 0.5 and 0.8
        /// give 0.4.
        /// </summary>
        float CalcAbilityReductionFactor(CharacterBase target, SkillDamageAttribute damageAttributes)
        {
            float factor = 1f;
            if (damageAttributes.HasFlag(SkillDamageAttribute.Fire))
            {
                factor *= target.CalcDamageReductionFactorByAbility(AbilityType.DamageReductionFire);
            }
            if (damageAttributes.HasFlag(SkillDamageAttribute.Thunder))
            {
                factor *= target.CalcDamageReductionFactorByAbility(AbilityType.DamageReductionThunder);
            }
            if (damageAttributes.HasFlag(SkillDamageAttribute.Ice))
            {
                factor *= target.CalcDamageReductionFactorByAbility(AbilityType.DamageReductionIce);
            }
            return factor;
        }

        /// <summary>
        /// Damage is adjusted in a fixed order: ability reduction, then the metal body cap, then
        /// the player's adversity factor.
        /// </summary>
        IEnumerator DamageInternal(CharacterBase target, int damage, CharacterBase sender, MainSystem sys,
            bool isShowLogMessage = true)
        {
            // Reduce damage by ability.
            float reductionFactor = CalcAbilityReductionFactor(target, DamageAttributes);
            // Skipped at exactly 1 so unreduced damage is not passed through the float cast.
            if (reductionFactor != 1f)
            {
                // Truncates toward zero and never drops below 0: 7 damage at 0.5 becomes 3.
                damage = Math.Max(0, (int)(damage * reductionFactor));
            }

            // Metal bodies take at most 1 damage, and 0 stays 0, unless the skill breaks metal
            // body defense.
            if (Utils.IsMetalBody(target) && !DamageAttributes.HasFlag(SkillDamageAttribute.MetalBodyDefenseBreak))
            {
                damage = Math.Min(1, damage);
            }

            // The adversity factor applies only to the player and after the metal cap, so it can
            // still scale the capped value.
            if (target is Player)
            {
                var factor = target.AdversityDamageFactor;
                if (factor.HasValue)
                {
                    damage = (int)(damage * factor.Value);
                }
            }

            // The target turns toward the sender before the log and damage are shown.
            Utils.TurnAroundTargetIfNeeded(target, sender, sys);
            if (isShowLogMessage)
            {
                sys.Msg.Damage(target, damage);
            }
            yield return Proc.DamageBySkill(sender, target, damage, Owner, sys);
        }

        /// <summary>
        /// Damages fixed.
        /// </summary>
        protected IEnumerator DamageFixed(CharacterBase target, int damage, CharacterBase sender, MainSystem sys,
            bool isShowLogMessage = true)
        {
            return DamageInternal(target, damage, sender, sys, isShowLogMessage);
        }

        /// <summary>
        /// Shows effect popup against resistance.
        /// </summary>
        protected IEnumerator EffectPopupResist(CharacterBase target, MainSystem sys, bool isShowLogMessage = true)
        {
            return Proc.EffectPopupResist(target, sys, isShowLogMessage);
        }

        /// <summary>
        /// "The item can not be used"
        /// </summary>
        protected IEnumerator LogNotWorking(MainSystem sys)
        {
            return sys.MessageWithWait(TermDefinition.DungeonPage.Skill_NotWorking);
        }

        /// <summary>
        /// "Nothing happened"
        /// </summary>
        protected IEnumerator LogNothingHappened(MainSystem sys)
        {
            return sys.MessageWithWait(TermDefinition.DungeonPage.NothingHappened);
        }

        /// <summary>
        /// Shows "{STATE} is already in effect."
        /// </summary>
        protected IEnumerator LogAlreadyInStatus(StatusType statusType, MainSystem sys)
        {
            return sys.MessageFormatWithWait(TermDefinition.DungeonPage.Skill_AlreadyInStatus, MessageManager.MessageStatus(statusType));
        }

        /// <summary>
        /// Show "{TARGET} is {STATE}"
        /// </summary>
        protected IEnumerator LogApplyStatus(CharacterBase target, StatusType statusType, MainSystem sys)
        {
            return sys.MessageFormatWithWait(TermDefinition.DungeonPage.ApplyStatusFormat, target.Name, MessageManager.MessageStatus(statusType));
        }
    }
}
