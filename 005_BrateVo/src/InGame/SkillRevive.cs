/*
 * A skill that has no effect of its own. Use and Hit both only yield the base class's
 * LogNotWorking coroutine, so however the skill is triggered, that log step is its only output.
 */
#region

using System.Collections;
using BrateVo.DotRike;
using WelneLio.Randoms;

#endregion

namespace InGame
{
    public class SkillRevive : SkillBase
    {
        public SkillRevive(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            yield return LogNotWorking(sys);
        }

        public override IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            yield return LogNotWorking(sys);
        }
    }
}
