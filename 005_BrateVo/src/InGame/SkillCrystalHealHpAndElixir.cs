using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Crystal: heals the user Value1 HP, then restores its power and clears its negative
    /// statuses.
    /// </summary>
    public class SkillCrystalHealHpAndElixir : SkillBase
    {
        public SkillCrystalHealHpAndElixir(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            yield return new SkillCure(new Skill(SkillType.CureHp, new[] { Value1 }), Owner).Use(sender, sys);
            yield return Proc.Elixir(sender, sys);
        }
    }
}
