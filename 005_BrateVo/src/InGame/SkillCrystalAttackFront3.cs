using System.Collections;
using System.Linq;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Crystal: direct attacks on the enemies in front and on both front diagonals, or a swing at
    /// the air when none can be reached.
    /// </summary>
    public class SkillCrystalAttackFront3 : SkillBase
    {
        public SkillCrystalAttackFront3(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        /// <summary>
        /// The facing, then the facings 45 degrees to its left and to its right.
        /// </summary>
        public static Dir[] Front3Dirs(Dir dir)
        {
            return new[] { dir, (Dir)(((int)dir + 7) % 8), (Dir)(((int)dir + 1) % 8) };
        }

        /// <summary>
        /// The enemies the player can reach in those three directions, each once (a four-tile
        /// enemy may stand in two of them).
        /// </summary>
        public static Enemy[] FindTargets(Player player, MainSystem sys)
        {
            return Front3Dirs(player.Dir)
                .Where(dir => player.IsReachAttack(dir, sys.Floor))
                .Select(dir => sys.FindEnemy(player.Loc.Forward(dir)))
                .Where(e => e != null)
                .Distinct()
                .ToArray();
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            Assert.IsTrue(sender is Player);
            var player = (Player)sender;

            var targets = FindTargets(player, sys);
            if (targets.Length == 0)
            {
                yield return ProcPlayerSwing.Run(player, sys);
                yield break;
            }

            foreach (var target in targets)
            {
                yield return ProcPlayerDirectAttack.Run(player, target, sys);
            }
        }
    }
}
