using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Crystal: heals the user Value1 HP, then warps it.
    /// </summary>
    public class SkillCrystalHealAndWarp : SkillBase
    {
        public SkillCrystalHealAndWarp(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            yield return new SkillCure(new Skill(SkillType.CureHp, new[] { Value1 }), Owner).Use(sender, sys);
            yield return sys.Warp(sender);
        }
    }
}
