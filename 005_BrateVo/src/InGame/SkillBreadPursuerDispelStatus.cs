/*
 * Lets an enemy remove one status, fixed at construction, from the player. IsValidApply allows the
 * skill only while the player has that status. Apply plays the skill toward the target and runs
 * the lowering effect while the enemy returns to walking after one second. The status is removed
 * only after both finish.
 */
using System.Collections;
using BrateVo.DotRike;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// パン追跡者の状態異常解除スキル
    /// </summary>
    public class SkillBreadPursuerDispelStatus : SkillBase
    {
        private StatusType _dispelStatusType;

        public override bool IsValidApply(Player player, Loc playerNextLoc)
        {
            if (!player.IsStatus(_dispelStatusType)) return false;
            return true;
        }

        public override IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
        {
            sender.PlaySkill(sender.Toward(target));
            yield return sys.Parallel(
                Utils.DelayThen(1.0f, () => sender.PlayWalk(sender.Dir, false)),
                SSEffect.Lower(target));

            target.RemoveStatus(_dispelStatusType);
        }

        public SkillBreadPursuerDispelStatus(Skill skill, SkillOwner skillOwner, StatusType dispelStatusType)
            :base(skill, skillOwner)
        {
            this._dispelStatusType = dispelStatusType;
        }
    }
}
