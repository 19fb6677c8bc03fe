using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    /// <summary>
    /// Crystal: the item the user picks gets a newly drawn bonus ability, a different one or a
    /// stronger same one.
    /// </summary>
    public class SkillCrystalRedrawBonusAbility : SkillBase
    {
        public SkillCrystalRedrawBonusAbility(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override SkillExecuteType SkillExecuteType
        {
            get { return SkillExecuteType.TargetSelection; }
        }

        public override IEnumerator Use(CharacterBase sender, DungeonItem targetItem, MainSystem sys)
        {
            var old = targetItem.BonusAbility;
            // An item with no bonus yet draws at its own rank.
            var rank = old != null ? old.CorrectedRank : targetItem.Master.Rank;
            var oldAbility = old != null ? old.Ability : new Ability();
            var bonusAbility = sys.Masters.RedrawAbility(rank, oldAbility, targetItem.Master, sys.Random);
            if (bonusAbility == null)
            {
                yield return LogNothingHappened(sys);
                yield break;
            }

            targetItem.SetBonusAbility(bonusAbility);
            sys.Play(SoundEffects.EffectGoodness2);
            yield return sys.MessageWithWait(string.Format(TermDefinition.SkillCrystal.RedrawBonusAbilityFormat,
                string.Empty, targetItem.GetDungeonItemName(), AbilityTextFormatter.Format(bonusAbility.Ability, true)));
        }
    }
}
