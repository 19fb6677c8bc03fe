/*
 * Runs an enemy fire-breath attack: a breath sound and attack animation play, then a fireball
 * sprite flies from the caster toward whatever sys.FindFrontCharacter reports in front of it. If
 * that flight ends on a character, a fire hit effect plays and random fire-typed damage is
 * applied. Apply only delegates to FireBreath, which chains Spit, the fireball flight and Run.
 * RestoreWalk runs alongside in a CoroutineWrapper so the caster can walk again once its attack
 * animation ends. FireBreath waits for that wrapper before it finishes.
 */
using System;
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// BabyDragon "Fire Breath" skill.
    /// </summary>
    public class SkillBabyDragonFireBreath : SkillBase
    {
        public SkillBabyDragonFireBreath(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        /// <summary>
        /// The Fire flag makes SkillBase.DamageInternal scale the damage by the target's
        /// DamageReductionFire factor.
        /// </summary>
        protected override SkillDamageAttribute DamageAttributes
        {
            get { return SkillDamageAttribute.Fire; }
        }

        /// <summary>
        /// Spit.
        /// </summary>
        protected IEnumerator Spit(CharacterBase enemy)
        {
            enemy.PlayAttack();
            yield return enemy.WaitAnimation(6);
        }

        /// <summary>
        /// Restore walk.
        /// </summary>
        /// <returns></returns>
        protected IEnumerator RestoreWalk(CharacterBase enemy)
        {
            // Polls once per frame until the attack animation started by Spit stops, then switches
            // the caster back to its walk animation.
            while (enemy.IsAnimationRunning())
            {
                yield return null;
            }
            enemy.PlayWalk();
        }

        /// <summary>
        /// Calculate fireball angle.
        /// </summary>
        float CalcFireballAngle(Dir dir)
        {
            // The angle rises by 45 degrees per compass step counterclockwise from S at 0. SE has
            // no case and falls through to 45, which fits that sequence, as does any other value.
            switch (dir)
            {
                case Dir.E: return 90f;
                case Dir.NE: return 135f;
                case Dir.N: return 180f;
                case Dir.NW: return 225f;
                case Dir.W: return 270f;
                case Dir.SW: return 315f;
                case Dir.S: return 0f;
            }
            return 45f;
        }

        /// <summary>
        /// Create fireball.
        /// </summary>
        GameObject CreateFireball(Dir dir)
        {
            // The fireball is created at the origin; the Lerp in FireBreath sets its position
            // every frame afterwards.
            GameObject o = SSEffect.GetFireGameObject(Vector3.zero);
            o.transform.rotation = Quaternion.Euler(0f, 0f, CalcFireballAngle(dir));

            Script_SpriteStudio_Root ssFire = Library_SpriteStudio.Utility.Parts.RootGetChild(o);
            ssFire.AnimationPlay(ssFire.IndexGetAnimation("fireball"));
            return o;
        }

        /// <summary>
        /// Adjust orbitals.
        /// </summary>
        /// <returns>adjusted a source position and a destination position.</returns>
        Tuple<Vector3, Vector3> AdjustOrbital(Vector3 src, Vector3 dst, Dir dir)
        {
            // The offsets are fractions of a map chip. They move the start toward the caster's
            // mouth and lift the end point. With ActualMapChipSize 64 and Dir.E, src moves by
            // (44.8, 12.8) and dst by (0, 12.8). N and S shift only the source, and an unlisted
            // Dir leaves both points unchanged.
            var srcDelta = Vector3.zero;
            var dstDelta = Vector3.zero;
            float actualSize = Config.ActualMapChipSize;

            switch (dir)
            {
                case Dir.N:
                    srcDelta = new Vector3(0f, actualSize * 0.8f);
                    break;
                case Dir.NE:
                    srcDelta = new Vector3(actualSize * 0.3f, actualSize * 0.3f);
                    dstDelta = new Vector3(0f, actualSize * 0.3f);
                    break;
                case Dir.E:
                    srcDelta = new Vector3(actualSize * 0.7f, actualSize * 0.2f);
                    dstDelta = new Vector3(0f, actualSize * 0.2f);
                    break;
                case Dir.SE:
                    srcDelta = new Vector3(actualSize * 0.4f, -actualSize * 0.1f);
                    dstDelta = new Vector3(0f, actualSize * 0.1f);
                    break;
                case Dir.S:
                    srcDelta = new Vector3(0f, -actualSize * 0.2f);
                    break;
                case Dir.SW:
                    srcDelta = new Vector3(-actualSize * 0.4f, -actualSize * 0.1f);
                    dstDelta = new Vector3(0f, actualSize * 0.1f);
                    break;
                case Dir.W:
                    srcDelta = new Vector3(-actualSize * 0.7f, actualSize * 0.2f);
                    dstDelta = new Vector3(0f, actualSize * 0.2f);
                    break;
                case Dir.NW:
                    srcDelta = new Vector3(-actualSize * 0.3f, actualSize * 0.3f);
                    dstDelta = new Vector3(0f, actualSize * 0.3f);
                    break;
            }

            return Tuple.Create(src + srcDelta, dst + dstDelta);
        }

        /// <summary>
        /// Breaths fire.
        /// </summary>
        IEnumerator FireBreath(CharacterBase enemy, CharacterBase target, MainSystem sys)
        {
            sys.Play(SoundEffects.EnemyBabyDragonFireBreath);
            yield return Spit(enemy);
            // Starting RestoreWalk right after Spit lets the caster return to walking while the
            // fireball is still flying; the loop at the end waits for it.
            var restoreWalk = new CoroutineWrapper(RestoreWalk(enemy), sys);

            // Aims at the tile position when no character was found or the found character IsQuad;
            // otherwise it aims at the character's current Position.
            Func<Loc, CharacterBase, Vector3> calcTargetPosition = (targetLoc, hitTarget) =>
            {
                if (hitTarget == null)
                {
                    return targetLoc.ToPosition();
                }
                if (hitTarget.IsQuad)
                {
                    return targetLoc.ToPosition();
                }
                return hitTarget.Position;
            };
            var findResult = sys.FindFrontCharacter(enemy.Loc, enemy.Dir);
            var targetPosition = calcTargetPosition(findResult.DestinationLoc, findResult.Target);

            GameObject fireball = CreateFireball(enemy.Dir);
            var orbital = AdjustOrbital(enemy.Position, targetPosition, enemy.Dir);
            // The start point passes through Utils.ClampInScreen together with the destination,
            // while the destination itself is used unchanged.
            Vector3 src = Utils.ClampInScreen(orbital.Item2, orbital.Item1);
            Vector3 dst = orbital.Item2;
            // Dividing by 800 keeps the flight speed constant: a distance of 400 gives a duration
            // of 0.5.
            float duration = Utils.Distance2D(src, dst) / 800f;

            yield return CAction.Lerp(duration, src, dst, pos =>
            {
                fireball.transform.position = pos;
            });

            // The sprite is removed before any damage. When no character was found, the breath
            // ends here with no damage.
            UnityEngine.Object.Destroy(fireball);
            if (findResult.Target != null)
            {
                yield return Run(enemy, findResult.Target, sys);
            }

            // The breath does not finish until the caster has resumed walking.
            while (!restoreWalk.IsFinished)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Run.
        /// </summary>
        IEnumerator Run(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            // The using block disposes the fire effect once the damage coroutine has run.
            using (SSEffectObject effect = SSEffect.GetFire(target))
            {
                effect.Play();

                sys.Play(SoundEffects.EnemyBabyDragonFireHit);
                yield return effect.WaitAnimation(20);

                // RandomRangeDamage clamps the minimum to at least 0 and the maximum to at least
                // the minimum. With Value1 5 and Value2 3 the range becomes 5 to 5. DamageFixed
                // then applies the fire reduction.
                int damage = RandomRangeDamage(Value1, Value2, sys.Random);
                yield return DamageFixed(target, damage, sender, sys);
            }
        }

        public override IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
        {
            yield return FireBreath(sender, target, sys);
        }
    }
}
