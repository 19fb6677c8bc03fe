/*
 * Skill that cures persistent poison on the user, or on the target for Hit. RemoveStatus reports
 * whether the status was present, and the recovery message is shown only in that case. The
 * coroutine ends without any wait.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    public class SkillRecoverPersistentPoison
        : SkillBase
    {
        public SkillRecoverPersistentPoison(BrateVo.DotRike.Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            var hasStatus = sender.RemoveStatus(StatusType.PersistentPoison);
            if (hasStatus)
            {
                sys.Msg.RecoverStatus(StatusType.PersistentPoison);
            }
            yield break;
        }

        public override IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            return Use(target, sys);
        }
    }
}
