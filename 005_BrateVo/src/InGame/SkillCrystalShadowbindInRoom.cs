using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Crystal: binds the shadow of everyone in the room, with this skill's values.
    /// </summary>
    public class SkillCrystalShadowbindInRoom : SkillApplyInRoom
    {
        public SkillCrystalShadowbindInRoom(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        protected override IEnumerator Apply(CharacterBase target, MainSystem sys)
        {
            return new SkillShadowbind(new Skill(SkillType.Shadowbind, Values), Owner).Use(target, sys);
        }
    }
}
