using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Crystal: turns every enemy in the room into another kind; Value1 is the EnemyTransformationType.
    /// </summary>
    public class SkillCrystalEnemyTransformationInRoom : SkillApplyInRoom
    {
        public SkillCrystalEnemyTransformationInRoom(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        protected override IEnumerator Apply(CharacterBase target, MainSystem sys)
        {
            return Proc.TryTransformEnemy(target, (EnemyTransformationType)Value1, sys);
        }
    }
}
