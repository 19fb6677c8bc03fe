using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Crystal: confuses everyone in the room, with this skill's values.
    /// </summary>
    public class SkillCrystalConfusionInRoom : SkillApplyInRoom
    {
        public SkillCrystalConfusionInRoom(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        protected override IEnumerator Apply(CharacterBase target, MainSystem sys)
        {
            return new SkillConfusion(new Skill(SkillType.Confusion, Values), Owner).Use(target, sys);
        }
    }
}
