using System.Collections;
using System.Linq;
using BrateVo.DotRike;
using WelneLio.Randoms;

namespace InGame
{
    /// <summary>
    /// Splits the struck enemy: a copy of it appears on a free tile next to it.
    /// </summary>
    public class SkillEnemyDivision : SkillBase
    {
        public SkillEnemyDivision(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            var enemy = target as Enemy;
            // Only an enemy with a free tile beside it can divide.
            var locs = enemy == null
                ? Stubs.Empty<Loc>()
                : enemy.Loc.Neighbors().InplaceShuffle(sys.Random)
                    .Where(e => sys.CanPlaceCharacter(e, true)).ToArray();
            if (locs.Length == 0)
            {
                yield return LogNothingHappened(sys);
                yield break;
            }

            // The copy waits for its own turn instead of acting at once.
            yield return sys.DivideEnemy(enemy, enemy.Id, locs[0], false);
        }
    }
}
