using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Crystal: turns every enemy in the room into the enemy whose master id is Value1.
    /// </summary>
    public class SkillCrystalEnemyTransformationToTargetInRoom : SkillApplyInRoom
    {
        public SkillCrystalEnemyTransformationToTargetInRoom(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        protected override IEnumerator Apply(CharacterBase target, MainSystem sys)
        {
            return Proc.TryTransformEnemySpecifically(target, Value1, sys);
        }
    }
}
