/*
 * Turns the hit target into an enemy picked from this skill's candidate list. Hit draws one master
 * id from Values with the system random, looks up that enemy master, and passes its Id to
 * Proc.TryTransformEnemySpecifically. If the draw yields null or the id has no master, the
 * coroutine ends with no transformation.
 */
#region

using System.Collections;
using BrateVo.DotRike;
using WelneLio.Randoms;

#endregion

namespace InGame
{
    public class SkillRouletteEnemyTransformation : SkillBase
    {
        public SkillRouletteEnemyTransformation(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            var selectedEnemyMasterId = Utils.ChooseWithCandidates(Values, sys.Random);
            if (selectedEnemyMasterId != null)
            {
                var enemyMaster = sys.MasterGetter.FindEnemyMaster(selectedEnemyMasterId.Value);
                if (enemyMaster != null)
                {
                    // ReSharper disable once RedundantJumpStatement
                    yield return Proc.TryTransformEnemySpecifically(target, enemyMaster.Id, sys);
                }
            }
        }
    }
}
