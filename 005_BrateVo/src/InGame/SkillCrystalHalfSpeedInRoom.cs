using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Crystal: slows everyone in the room to half speed, with this skill's values.
    /// </summary>
    public class SkillCrystalHalfSpeedInRoom : SkillApplyInRoom
    {
        public SkillCrystalHalfSpeedInRoom(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        protected override IEnumerator Apply(CharacterBase target, MainSystem sys)
        {
            return new SkillHalfSpeed(new Skill(SkillType.HalfSpeed, Values), Owner).Use(target, sys);
        }
    }
}
