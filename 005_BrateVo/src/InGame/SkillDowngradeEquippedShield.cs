/*
 * Finds the target's equipped shield, lowers it through the player's DowngradeEquippedShield and
 * reports the outcome with SkillDowngradeEquippedWeapon.ShowResult, so shield and weapon share one
 * set of messages; Use, Hit and Apply differ only in the character handed to Run.
 */
using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Rusts the player's equipped shield by Value1, never below the lower limit Value2; guard
    /// abilities may stop it.
    /// </summary>
    public class SkillDowngradeEquippedShield : SkillBase
    {
        public SkillDowngradeEquippedShield(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            return Run(sender, sys);
        }

        public override IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            return Run(target, sys);
        }

        public override IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
        {
            return Run(target, sys);
        }

        /// <summary>
        /// Run is not an iterator, so the checks and the downgrade happen when it is called; only
        /// the message waits until the returned coroutine is run.
        /// </summary>
        IEnumerator Run(CharacterBase target, MainSystem sys)
        {
            var player = target as Player;
            if (player == null || player.EquippedShield == null)
            {
                return LogNothingHappened(sys);
            }
            var itemName = player.EquippedShield.GetDungeonItemName();
            return SkillDowngradeEquippedWeapon.ShowResult(
                player.DowngradeEquippedShield(Value1, Value2, sys.Random), itemName, sys);
        }
    }
}
