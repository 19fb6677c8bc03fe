using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Turns the struck enemy into another kind; Value1 is the EnemyTransformationType that picks
    /// the candidates.
    /// </summary>
    public class SkillEnemyTransformation : SkillBase
    {
        public SkillEnemyTransformation(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            return Proc.TryTransformEnemy(target, (EnemyTransformationType)Value1, sys);
        }
    }
}
