/*
 * Gives the player's equipped shield a MissDownShield bonus ability at strength Value1, replacing
 * any other bonus it had. Two cases stop early with a message: no shield equipped, or that ability
 * already attached. The new bonus keeps the old bonus's corrected rank, or takes the shield's
 * master rank when there was none.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    /// <summary>
    /// Crystal: the equipped shield gets, as its bonus ability, the guard against rust at Value1
    /// percent.
    /// </summary>
    public class SkillCrystalNoEffectDowngradeEquippedShield : SkillBase
    {
        public SkillCrystalNoEffectDowngradeEquippedShield(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            var shield = ((Player)sender).EquippedShield;
            if (shield == null)
            {
                yield return sys.MessageWithWait(TermDefinition.SkillCrystal.NoEffectDowngradeEquippedShield_NotEquipped);
                yield break;
            }
            var old = shield.BonusAbility;
            // Only the ability id is compared, so the same ability at a different strength also
            // counts as already attached.
            if (old != null && old.Ability.Id == AbilityType.Property_MissDownShield)
            {
                yield return sys.MessageWithWait(TermDefinition.SkillCrystal.NoEffectDowngradeEquippedShield_AlreadyAttached);
                yield break;
            }

            var ability = new Ability(AbilityType.Property_MissDownShield, Value1);
            shield.SetBonusAbility(new BonusAbility(old != null ? old.CorrectedRank : shield.Master.Rank, ability));
            sys.Play(SoundEffects.EffectGoodness2);
            yield return sys.MessageFormatWithWait(TermDefinition.SkillCrystal.NoEffectDowngradeEquippedShieldFormat,
                shield.GetDungeonItemName(), AbilityTextFormatter.Format(ability, false));
        }
    }
}
