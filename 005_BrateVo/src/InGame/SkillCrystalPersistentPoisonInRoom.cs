using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Crystal: gives everyone in the room a persistent poison, with this skill's values.
    /// </summary>
    public class SkillCrystalPersistentPoisonInRoom : SkillApplyInRoom
    {
        public SkillCrystalPersistentPoisonInRoom(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        protected override IEnumerator Apply(CharacterBase target, MainSystem sys)
        {
            return new SkillPersistentPoison(new Skill(SkillType.PersistentPoison, Values), Owner).Use(target, sys);
        }
    }
}
