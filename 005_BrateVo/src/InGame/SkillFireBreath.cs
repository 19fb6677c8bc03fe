/*
 * Animates an enemy's fire breath toward the first character in its facing direction, then deals
 * fire damage. Apply finds the victim and starts Anim_FireBreath, which plays the attack animation
 * and then spawns flames from CreateFire step by step, each larger and farther apart, until the
 * trail passes the target. Damage and Anim_GoOutFire then run in parallel, so the flames go out
 * while the hit resolves, and the enemy finally returns to its walk animation.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;
using WelneLio.Audio;

namespace InGame
{
    public class SkillFireBreath : SkillBase
    {
        public SkillFireBreath(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        { }

        protected override SkillDamageAttribute DamageAttributes { get { return SkillDamageAttribute.Fire; } }

        /// <summary>
        /// Scales the flame uniformly in x and y by Config.SpriteStudioScale times scaleFactor, so
        /// a factor of 0.5 gives half the base sprite size.
        /// </summary>
        GameObject CreateFire(GameObject prefab, float scaleFactor)
        {
            var o = (GameObject)UnityEngine.Object.Instantiate(prefab);
            o.transform.SetParent(Global.SpriteStudioView);
            var scale = Config.SpriteStudioScale * scaleFactor;
            o.transform.localScale = new Vector3(scale, scale, 1);
            return o;
        }

        /// <summary>
        /// Waits 0.3 s, then destroys the flames in creation order, nearest the enemy first, 0.004
        /// s apart.
        /// </summary>
        IEnumerator Anim_GoOutFire(List<GameObject> fires)
        {
            yield return new WaitForSeconds(0.3f);
            for (int i = 0; i < fires.Count; i++)
            {
                UnityEngine.Object.Destroy(fires[i]);
                yield return new WaitForSeconds(0.004f);
            }
        }

        IEnumerator Anim_FireBreath(CharacterBase enemy, CharacterBase target, MainSystem sys)
        {
            enemy.PlayAttack();
            yield return enemy.WaitAnimation(6);
            var prefab = AssetBundleAssetLoader.Load<GameObject>("SpriteStudio/effect_specials/effect_firebreath_Control");

            var src = enemy.Loc;
            var dst = target.Loc;
            var srcPos = src.ToPosition();
            var dstPos = dst.ToPosition();
            // The trail advances by d per step, starting at a fifth of a map chip and growing by
            // 2.0 on straight lines or 0.7 on diagonals, up to a third of a chip; with a 60-unit
            // chip, a straight line steps 12, 14, 16, 18, 20, 20.
            var d = Config.ActualMapChipSize / 5.0f;
            var maxD = Config.ActualMapChipSize / 3.0f;
            var sx = Math.Sign(target.Loc.Col - enemy.Loc.Col);
            var sy = -Math.Sign(target.Loc.Row - enemy.Loc.Row); // row上方向が-
            var dx = sx * d;
            var dy = sy * d;
            // dz shifts each later flame's depth by 0.001 per step in the direction of sy, so
            // overlapping flame sprites stack in a steady order.
            var dz = sy * 0.001f;
            var scaleFactor = 0.5f;
            const float scaleStep = 0.2f;
            var pos = enemy.Position;
            if (src.Row == dst.Row) pos.z = 1.0f;
            if (sx != 0) pos.x += sx * Config.ActualMapChipSize / 2.0f;
            if (sy != 0) pos.y += sy * Config.ActualMapChipSize / 3.0f;
            var isDiagonalSouth = src.Row < dst.Row && src.Col != dst.Col;
            var isDiagonal = src.Row != dst.Row && src.Col != dst.Col;
            if (src.Row == dst.Row)
            {
                pos.x += sx * Config.ActualMapChipSize / 4.0f;
                pos.y += Config.ActualMapChipSize / 5.0f;
            }
            else if (isDiagonalSouth)
            {
                pos.y += Config.ActualMapChipSize / 5.0f;
                dx *= 0.8f;
                dy *= 0.8f;
            }
            if (target.Loc.Row < enemy.Loc.Row) pos.z += 0.001f;
            sys.Play(SoundEffects.EnemyFireBreath);

            int step = 0;
            var fires = new List<GameObject>();
            bool stop = false;
            var distanceThreshold = Utils.GameScreenRadius();
            while (true)
            {
                // A flame is only created while the trail head lies within Utils.GameScreenRadius
                // of the target position; farther positions still advance the trail but draw
                // nothing and do not wait.
                if (Vector2.Distance(pos, dstPos) <= distanceThreshold)
                {
                    var o = CreateFire(prefab, scaleFactor);
                    fires.Add(o);
                    o.transform.position = pos;
                    yield return new WaitForSeconds(0.02f);
                }
                pos.x += dx;
                pos.y += dy;
                pos.z += dz;
                if (src.Row == dst.Row && pos.y > srcPos.y) pos.y -= Config.ActualMapChipSize / 7.0f;
                else if (src.Row < dst.Row && step < 3) pos.y -= Config.ActualMapChipSize / 7.0f;
                // The break is checked before stop is set, so once the head crosses the target on
                // a moving axis, the loop runs one more round and places one flame beyond it.
                if (stop) break;
                if (src.Row != dst.Row && (dstPos.y - srcPos.y) * (dstPos.y - pos.y) < 0) stop = true;
                if (src.Col != dst.Col && (dstPos.x - srcPos.x) * (dstPos.x - pos.x) < 0) stop = true;
                // Flame scale grows 0.5, 0.7, 0.9, then stays at 1.0 for every later flame.
                scaleFactor = Math.Min(1.0f, scaleFactor + scaleStep);
                var interval = isDiagonal ? 0.7f : 2.0f;
                d = Math.Min(maxD, d + interval);
                dx = sx * d;
                dy = sy * d;
                step++;
            }
            int damage = RandomRangeDamage(Value1, Value2, sys.Random);

            yield return sys.Parallel(
                DamageFixed(target, damage, enemy, sys),
                Anim_GoOutFire(fires)
            );

            enemy.PlayWalk();
        }

        /// <summary>
        /// The victim is the first character ahead of sender along sender.Dir, with no range limit,
        /// and the assertion requires one to exist; the passed target is ignored.
        /// </summary>
        public override System.Collections.IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
        {
            var r = sys.FindFrontCharacter(sender.Loc, sender.Dir, int.MaxValue);
            Assert.IsNotNull(r.Target);
            return Anim_FireBreath(sender, r.Target, sys);
        }
    }
}
