using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Heals Value1 HP and, for a player, fills Value2 satiety.
    /// </summary>
    public class SkillCureHpAndHunger : SkillBase
    {
        public SkillCureHpAndHunger(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            return Run(sender, sys);
        }

        public override IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            return Run(target, sys);
        }

        IEnumerator Run(CharacterBase target, MainSystem sys)
        {
            yield return new SkillCure(new Skill(SkillType.CureHp, new[] { Value1 }), Owner).Use(target, sys);
            // Only a player has a satiety that counts, so an enemy is only healed.
            if (target is Player)
            {
                SkillBread.RecoverySatiety(target, sys, Value2);
            }
        }
    }
}
