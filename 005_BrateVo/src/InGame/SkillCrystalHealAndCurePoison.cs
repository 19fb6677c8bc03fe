/*
 * Chains two skills on the user: a CureHp skill built with Value1 as its only value, then a
 * RecoverPersistentPoison skill with no values. Each one runs to its end before the next starts.
 */
using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Crystal: heals the user Value1 HP, then cures its persistent poison.
    /// </summary>
    public class SkillCrystalHealAndCurePoison : SkillBase
    {
        public SkillCrystalHealAndCurePoison(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            yield return new SkillCure(new Skill(SkillType.CureHp, new[] { Value1 }), Owner).Use(sender, sys);
            var cure = new SkillRecoverPersistentPoison(new Skill(SkillType.RecoverPersistentPoison), Owner);
            yield return cure.Use(sender, sys);
        }
    }
}
