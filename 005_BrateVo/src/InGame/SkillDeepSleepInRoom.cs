using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Puts everyone in the room into deep sleep, with this skill's values.
    /// </summary>
    public class SkillDeepSleepInRoom : SkillApplyInRoom
    {
        public SkillDeepSleepInRoom(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        protected override IEnumerator Apply(CharacterBase target, MainSystem sys)
        {
            return new SkillDeepSleep(new Skill(SkillType.DeepSleep, Values), Owner).Use(target, sys);
        }
    }
}
