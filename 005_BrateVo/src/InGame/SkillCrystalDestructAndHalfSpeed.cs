using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Crystal: the user blows itself up as SkillSelfDestruction does (Value1 is its blast damage
    /// type), then, if it lives, is slowed to half speed for Value2 turns.
    /// </summary>
    public class SkillCrystalDestructAndHalfSpeed : SkillBase
    {
        public SkillCrystalDestructAndHalfSpeed(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            var destruction = new SkillSelfDestruction(new Skill(SkillType.SelfDestruction, new[] { Value1 }), Owner);
            yield return destruction.Use(sender, sys);
            if (sender.Hp > 0)
            {
                yield return new SkillHalfSpeed(new Skill(SkillType.HalfSpeed, new[] { Value2 }), Owner).Use(sender, sys);
            }
        }
    }
}
