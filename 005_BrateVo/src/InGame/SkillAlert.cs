/*
 * Plays the bad-news sound, removes the sleep-family status from each enemy the filter finds, then
 * waits half a second before the coroutine ends. When no enemy is asleep, the sound and the wait
 * still happen.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// Alarm: wakes every sleeping enemy on the floor.
    /// </summary>
    public class SkillAlert : SkillBase
    {
        public SkillAlert(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            sys.Play(SoundEffects.EffectBadness);
            foreach (var enemy in sys.ChooseEnemies(e => e.IsStatusSleepFamily()))
            {
                enemy.RemoveStatusSleepFamily();
            }
            yield return new WaitForSeconds(0.5f);
        }
    }
}
