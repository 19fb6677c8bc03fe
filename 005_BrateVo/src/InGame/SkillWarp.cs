/*
 * Warp skill, used on oneself or on a hit target. It rolls the target's warp-resist ability and
 * either shows a resist popup or warps the target through the main system.
 */
using InGame.FloorBuilder;
using BrateVo.DotRike;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// ワープ
    /// </summary>
    public class SkillWarp : SkillBase
    {
        public SkillWarp(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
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

        private IEnumerator Run(CharacterBase target, MainSystem sys)
        {
            // Guard rolls RemoveWarpProbability; when it succeeds, the warp is skipped entirely.
            if (target.Guard(AbilityType.RemoveWarpProbability, sys.Random))
            {
                // レジストした。
                yield return EffectPopupResist(target, sys);
                yield break;
            }

            yield return sys.Warp(target);
        }
    }
}
