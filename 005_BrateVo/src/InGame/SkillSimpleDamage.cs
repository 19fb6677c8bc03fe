/*
 * Self-inflicted damage. Use rolls an amount with RandomRangeDamage(Value1, Value2) and applies it
 * to the user, who is passed to DamageFixed as both target and source.
 */
#region

using System.Collections;
using BrateVo.DotRike;
using WelneLio.Randoms;

#endregion

namespace InGame
{
    public class SkillSimpleDamage : SkillBase
    {
        public SkillSimpleDamage(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            int damage = RandomRangeDamage(Value1, Value2, sys.Random);
            yield return DamageFixed(sender, damage, sender, sys, true);
        }
    }
}
