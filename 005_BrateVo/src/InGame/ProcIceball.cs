/*
 * Fills in ProcEffectball's overrides for an iceball: the player-magic shot sound, an "iceball"
 * effect object turned to the direction of flight, and the hit, which shows ice on the target,
 * waits on its animation, then runs the caller's damage inside the using block, so the effect is
 * disposed after the damage.
 */
using System;
using System.Collections;
using WelneLio.Audio;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// An iceball from the player: it flies in a line and freezes the first character hit.
    /// </summary>
    public class ProcIceball : ProcEffectball
    {
        protected override IPlayList SeShoot()
        {
            return SoundEffects.PlayerMagic;
        }

        protected override GameObject CreateEffectball(Dir dir)
        {
            var o = SSEffect.GetEffectGameObject("iceball", Vector3.zero);
            o.transform.rotation = Quaternion.Euler(0f, 0f, GetEffectAngle(dir));
            return o;
        }

        public override IEnumerator Hit(Player player, CharacterBase target, Func<CharacterBase, IEnumerator> procDamage, MainSystem sys)
        {
            using (var effect = SSEffect.GetIce(target))
            {
                sys.Play(SoundEffects.EffectIceballHit);
                effect.Play();
                yield return effect.WaitAnimation(30);
                yield return procDamage(target);
            }
        }
    }
}
