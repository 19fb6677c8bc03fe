/*
 * Fills in ProcEffectball's overrides for a fireball: the player-magic shot sound, a fire object
 * turned to the direction of flight, and the hit. The hit shows flames on the target and runs the
 * caller's damage only after their animation wait, inside the using block, so the flames are
 * disposed once the damage has run.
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
    /// A fireball from the player: it flies in a line and bursts into flame on the first
    /// character hit.
    /// </summary>
    public class ProcFireball : ProcEffectball
    {
        protected override IPlayList SeShoot()
        {
            return SoundEffects.PlayerMagic;
        }

        protected override GameObject CreateEffectball(Dir dir)
        {
            var o = SSEffect.GetFireGameObject(Vector3.zero);
            o.transform.rotation = Quaternion.Euler(0f, 0f, GetEffectAngle(dir));
            var ssFire = Library_SpriteStudio.Utility.Parts.RootGetChild(o);
            // Starts the root part's "fireball" animation, looked up by name, before the object is
            // handed back.
            ssFire.AnimationPlay(ssFire.IndexGetAnimation("fireball"));
            return o;
        }

        public override IEnumerator Hit(Player player, CharacterBase target, Func<CharacterBase, IEnumerator> procDamage, MainSystem sys)
        {
            using (var effect = SSEffect.GetFire(target))
            {
                sys.Play(SoundEffects.EnemyBabyDragonFireHit);
                effect.Play();
                yield return effect.WaitAnimation(20);
                yield return procDamage(target);
            }
        }
    }
}
