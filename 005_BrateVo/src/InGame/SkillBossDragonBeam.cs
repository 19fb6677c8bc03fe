/*
 * Runs a quad-sized boss's straight beam attack. Apply starts the skill animation and marches the
 * front cells from Utils.CalcFrontQuad until one is a wall, which gives the beam length and the
 * characters in its path. It then runs the charge effect, the beam visuals and the damage in
 * parallel. Beam picks a per-direction builder that places and rotates three SpriteStudio effects
 * (ball, bar, hit) and stretches the bar to the length. BeamInternal then scales them against the
 * sender's animation frame and destroys them. The beam and damage routines time themselves on the
 * skill animation started in Apply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WelneLio.Audio;
using WelneLio.Randoms;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;
using Object = UnityEngine.Object;

namespace InGame
{
    /// <summary>
    /// ボスのドラゴンビーム攻撃
    /// </summary>
    public class SkillBossDragonBeam : SkillBase
    {
        /// <summary>
        /// Spawns one beam part, starts the named animation on its root and moves it to the given x
        /// and y. The z of the argument is dropped in favour of EffectPositionZ, so every part
        /// shares one depth.
        /// </summary>
        private Script_SpriteStudio_Root GetBeamEffect(string animationName, Vector3 position)
        {
            var beam = SSEffect.GetEffectGameObject("maoubeam_beam", Vector3.zero);
            var root = Library_SpriteStudio.Utility.Parts.RootGetChild(beam);
            var animNo = root.IndexGetAnimation(animationName);
            root.AnimationPlay(animNo);

            root.transform.position = new Vector3(position.x, position.y, EffectPositionZ);
            return root;
        }
        
        /// <summary>
        /// Shared depth for the beam parts, also passed to SSEffect.MaoubeamCharge in Apply so the
        /// charge effect sits on the same layer.
        /// </summary>
        private const float EffectPositionZ = 0.000001f;

        /// <summary>
        /// Component-wise multiply: (2, 3, 1) scaled by (1, 2.4, 1) gives (2, 7.2, 1).
        /// </summary>
        private Vector3 ScaleBy(Vector3 scale, float scaleX, float scaleY, float scaleZ)
        {
            return new Vector3(scale.x * scaleX, scale.y * scaleY, scale.z * scaleZ);
        }

        /// <summary>
        /// Waits until the sender's animation reaches frame 70, then hits every collected target at
        /// once. Damage is rolled separately per target from the Value1..Value2 range and then
        /// passed through DarknessReduction, so targets normally take different amounts.
        /// </summary>
        private IEnumerator DamageTargets(CharacterBase sender, CharacterBase[] targets, RandomBase random,
            MainSystem sys)
        {
            yield return sender.WaitAnimation(70);

            Func<CharacterBase, int> calcDamage =
                target => SkillBossSkillAttack.DarknessReduction(target, RandomRangeDamage(this.Value1, this.Value2, random));
            var procs = targets.Select(e =>
                this.DamageFixed(e, calcDamage(e), sender, sys));
            // Select is lazy; ToArray forces the damage rolls here, in target order, before
            // Parallel runs the damage routines together.
            yield return sys.Parallel(procs.ToArray());
        }

        /// <summary>
        /// Routes on the sender's facing: E and W share the horizontal builder, SE/SW and NE/NW the
        /// two diagonal builders, and any value not listed falls back to north. Only the horizontal
        /// and diagonal builders use chargePosition; N and S rebuild the ball position from
        /// ActualPosition.
        /// </summary>
        private IEnumerator Beam(CharacterBase sender, CharacterBase target, int beamLength, Vector3 chargePosition, Dir dir, MainSystem sys)
        {
            switch (dir)
            {
                case Dir.N:
                default:
                    yield return BeamNorth(sender, target, beamLength, sys);
                    break;
                case Dir.S:
                    yield return BeamSouth(sender, target, beamLength, sys);
                    break;
                case Dir.E:
                    yield return BeamHorizontal(sender, target, beamLength, chargePosition, dir, sys);
                    break;
                case Dir.NE:
                    yield return BeamNorthDiagonal(sender, target, beamLength, chargePosition, dir, sys);
                    break;
                case Dir.SE:
                    yield return BeamSouthDiagonal(sender, target, beamLength, chargePosition, dir, sys);
                    break;
                case Dir.W:
                    yield return BeamHorizontal(sender, target, beamLength, chargePosition, dir, sys);
                    break;
                case Dir.SW:
                    yield return BeamSouthDiagonal(sender, target, beamLength, chargePosition, dir, sys);
                    break;
                case Dir.NW:
                    yield return BeamNorthDiagonal(sender, target, beamLength, chargePosition, dir, sys);
                    break;
            }

            // Runs after every direction's beam, including the north-facing ones where Apply
            // pulled the sender forward with BringToFront.
            sender.UpdateLoc(sender.Loc);
        }

        /// <summary>
        /// 南方向へのビーム
        /// </summary>
        private IEnumerator BeamSouth(CharacterBase sender, CharacterBase target, int beamLength, MainSystem sys)
        {
            yield return sender.WaitAnimation(50);

            // The ball sits 27 dots below the sender, the bar starts 14 dots past the ball, and
            // the hit lands beamLength map cells down, pulled back 13 dots. The effects stay
            // unrotated here, so their default orientation points downward.
            var ballPos = sender.ActualPosition + new Vector3(0, -Utils.Dot2Size(27));
            var barPos = ballPos + new Vector3(0, -Utils.Dot2Size(14));
            var hitPos = ballPos;
            hitPos.y -= Config.ActualMapChipSize * beamLength - Utils.Dot2Size(13);

            const float adjustPower = 0.4f;
            var ball = GetBeamEffect("ball", ballPos);
            var bar = GetBeamEffect("bar", barPos);
            var hit = GetBeamEffect("hit", hitPos);

            // Only the bar's length is stretched, by beamLength - 1 plus this direction's
            // correction: beamLength 3 gives 2 + 0.4 = 2.4.
            var scaleY = (beamLength - 1) + adjustPower;
            bar.transform.localScale = ScaleBy(bar.transform.localScale, 1, scaleY, 1);
            yield return BeamInternal(sender, ball, bar, hit, sys);
        }

        /// <summary>
        /// 北方向へのビーム
        /// </summary>
        private IEnumerator BeamNorth(CharacterBase sender, CharacterBase target, int beamLength, MainSystem sys)
        {
            yield return sender.WaitAnimation(50);

            // Mirror of BeamSouth upward, with the hit pulled back 18 dots instead of 13 and a 0.3
            // correction, so beamLength 3 gives scaleY 2.3.
            var ballPos = sender.ActualPosition + new Vector3(0, Utils.Dot2Size(27));
            var barPos = ballPos + new Vector3(0, Utils.Dot2Size(14));
            var hitPos = ballPos;
            hitPos.y += Config.ActualMapChipSize * beamLength - Utils.Dot2Size(18);

            const float adjustPower = 0.3f;
            var ball = GetBeamEffect("ball", ballPos);
            var bar = GetBeamEffect("bar", barPos);
            var hit = GetBeamEffect("hit", hitPos);

            var scaleY = (beamLength - 1) + adjustPower;
            bar.transform.localScale = ScaleBy(bar.transform.localScale, 1, scaleY, 1);

            // BeamSouth uses the art unrotated, so a 180 degree turn about z flips all three parts
            // to point up.
            ball.transform.rotation = Quaternion.Euler(0, 0, 180);
            bar.transform.rotation = Quaternion.Euler(0, 0, 180);
            hit.transform.rotation = Quaternion.Euler(0, 0, 180);
            yield return BeamInternal(sender, ball, bar, hit, sys);
        }

        /// <summary>
        /// 東西方向へのビーム
        /// </summary>
        private IEnumerator BeamHorizontal(CharacterBase sender, CharacterBase target, int beamLength, Vector3 basePosition, Dir dir, MainSystem sys)
        {
            Assert.IsTrue(dir == Dir.E || dir == Dir.W);

            yield return sender.WaitAnimation(50);

            // sign mirrors every x offset and the rotation: +1 for east, -1 for west. The ball
            // starts at the charge position rather than at a fixed offset from the sender.
            var sign = (dir == Dir.E) ? 1 : -1;
            var ballPos = basePosition;
            var barPos = ballPos + new Vector3(sign * Utils.Dot2Size(14), 0);
            var hitPos = ballPos;
            // With beamLength 4, the hit lands 4 cells out minus 28 dots, on the side given by
            // sign.
            hitPos.x += (sign * Config.ActualMapChipSize) * beamLength - (sign * Utils.Dot2Size(28));

            // A negative correction, so beamLength 4 gives scaleY 3 - 0.1 = 2.9.
            const float adjustPower = -0.1f;
            var ball = GetBeamEffect("ball", ballPos);
            var bar = GetBeamEffect("bar", barPos);
            var hit = GetBeamEffect("hit", hitPos);

            var scaleY = (beamLength - 1) + adjustPower;
            bar.transform.localScale = ScaleBy(bar.transform.localScale, 1, scaleY, 1);

            // Turning the downward-pointing art +90 degrees (counter-clockwise in Unity) points it
            // east; -90 points it west.
            var angle = sign * 90;
            ball.transform.rotation = Quaternion.Euler(0, 0, angle);
            bar.transform.rotation = Quaternion.Euler(0, 0, angle);
            hit.transform.rotation = Quaternion.Euler(0, 0, angle);
            yield return BeamInternal(sender, ball, bar, hit, sys);
        }

        /// <summary>
        /// 南西・南東方向へのビーム
        /// </summary>
        private IEnumerator BeamSouthDiagonal(CharacterBase sender, CharacterBase target, int beamLength, Vector3 basePosition, Dir dir, MainSystem sys)
        {
            Assert.IsTrue(dir == Dir.SE || dir == Dir.SW);

            yield return sender.WaitAnimation(50);

            // sign is +1 for SE and -1 for SW. The bar starts 14 dots along both axes, and the hit
            // lands beamLength cells away diagonally, pulled back 2 dots on each axis.
            var sign = (dir == Dir.SE) ? 1 : -1;
            var ballPos = basePosition;
            var barPos = ballPos + new Vector3(sign * Utils.Dot2Size(14), -Utils.Dot2Size(14));
            var hitPos = ballPos;
            hitPos.x += sign * Config.ActualMapChipSize * beamLength - sign * Utils.Dot2Size(2);
            hitPos.y -= Config.ActualMapChipSize * beamLength - Utils.Dot2Size(2);

            const float adjustPower = 0.8f;
            var ball = GetBeamEffect("ball", ballPos);
            var bar = GetBeamEffect("bar", barPos);
            var hit = GetBeamEffect("hit", hitPos);

            // A diagonal step is √2 times a straight one, so beamLength 3 gives 2 × 1.414 + 0.8 ≈
            // 3.63.
            var scaleY = ((beamLength - 1) * Mathf.Sqrt(2)) + adjustPower;
            bar.transform.localScale = ScaleBy(bar.transform.localScale, 1, scaleY, 1);

            // ±45 degrees turns the downward art toward SE or SW.
            var angle = sign * 45;
            ball.transform.rotation = Quaternion.Euler(0, 0, angle);
            bar.transform.rotation = Quaternion.Euler(0, 0, angle);
            hit.transform.rotation = Quaternion.Euler(0, 0, angle);
            yield return BeamInternal(sender, ball, bar, hit, sys);
        }

        /// <summary>
        /// 北西・北東方向へのビーム
        /// </summary>
        private IEnumerator BeamNorthDiagonal(CharacterBase sender, CharacterBase target, int beamLength, Vector3 basePosition, Dir dir, MainSystem sys)
        {
            Assert.IsTrue(dir == Dir.NE || dir == Dir.NW);

            yield return sender.WaitAnimation(50);

            // Same layout as BeamSouthDiagonal with the y offsets flipped upward; sign is +1 for
            // NE and -1 for NW.
            var sign = (dir == Dir.NE) ? 1 : -1;
            var ballPos = basePosition;
            var barPos = ballPos + new Vector3(sign * Utils.Dot2Size(14), Utils.Dot2Size(14));
            var hitPos = ballPos;
            hitPos.x += sign * Config.ActualMapChipSize * beamLength - sign * Utils.Dot2Size(2);
            hitPos.y += Config.ActualMapChipSize * beamLength - Utils.Dot2Size(2);

            const float adjustPower = 0.8f;
            var ball = GetBeamEffect("ball", ballPos);
            var bar = GetBeamEffect("bar", barPos);
            var hit = GetBeamEffect("hit", hitPos);

            var scaleY = ((beamLength - 1) * Mathf.Sqrt(2)) + adjustPower;
            bar.transform.localScale = ScaleBy(bar.transform.localScale, 1, scaleY, 1);

            // ±135 degrees turns the downward art toward NE or NW. The bar uses the same √2 length
            // rule as the south diagonals.
            var angle = sign * 135;
            ball.transform.rotation = Quaternion.Euler(0, 0, angle);
            bar.transform.rotation = Quaternion.Euler(0, 0, angle);
            hit.transform.rotation = Quaternion.Euler(0, 0, angle);
            yield return BeamInternal(sender, ball, bar, hit, sys);
        }

        /// <summary>
        /// Stops every running sound effect before the beam sound, then drives the three parts by
        /// the sender's current animation frame rather than by time. Each phase loop also ends as
        /// soon as the sender's animation stops, so a short animation skips straight to hiding and
        /// destroying the parts.
        /// </summary>
        private IEnumerator BeamInternal(CharacterBase sender, Script_SpriteStudio_Root ball, Script_SpriteStudio_Root bar, Script_SpriteStudio_Root hit, MainSystem sys)
        {
            // ビーム発射
            sys.Stop(AudioCategories.SoundEffect);
            sys.Play(SoundEffects.EnemyBeamAttack2);

            // Base scales are captured once, with the bar already stretched by the builder. Each
            // frame then multiplies these originals, so scaling never compounds.
            var ballScale = ball.transform.localScale;
            var barScale = bar.transform.localScale;
            var hitScale = hit.transform.localScale;
            // Swell phase up to frame 52: frame 50 gives 1.0, 51 gives 1.1 and 52 gives 1.2. The
            // ball grows in both axes; the bar grows only in width, so its length stays.
            while (sender.IsAnimationRunning() && sender.AnimationFrameNoNow <= 52)
            {
                var frame = sender.AnimationFrameNoNow;
                var scale = ((frame - 50) * 0.1f) + 1;
                ball.transform.localScale = new Vector3(scale * ballScale.x, scale * ballScale.y, ballScale.z);
                bar.transform.localScale = new Vector3(scale * barScale.x, barScale.y, barScale.z);
                yield return null;
            }

            // Settle phase for frames 53-56: Lerp from 1.2 back to 1 with t = (frame - 52) / 4, so
            // frame 54 gives 1.1 and frame 56 gives 1.0.
            while (sender.IsAnimationRunning() && sender.AnimationFrameNoNow <= 56)
            {
                var frame = sender.AnimationFrameNoNow;
                var scale = Mathf.Lerp(1.2f, 1, (frame - 52) / 4f);
                ball.transform.localScale = new Vector3(scale * ballScale.x, scale * ballScale.y, ballScale.z);
                bar.transform.localScale = new Vector3(scale * barScale.x, barScale.y, barScale.z);
                yield return null;
            }

            // Holds the full beam until frame 80; DamageTargets strikes at frame 70, inside this
            // hold.
            while (sender.IsAnimationRunning() && sender.AnimationFrameNoNow <= 80)
            {
                yield return null;
            }

            // Fade phase for frames 81-90: t = (frame - 80) / 11, so frame 90 gives t ≈ 0.91 and
            // scale ≈ 0.18, never quite reaching 0.1. Ball and bar narrow in x only; the hit
            // shrinks in both axes.
            while (sender.IsAnimationRunning() && sender.AnimationFrameNoNow <= 90)
            {
                var frame = sender.AnimationFrameNoNow;
                var scale = Mathf.Lerp(1, 0.1f, (frame - 80) / 11f);
                ball.transform.localScale = new Vector3(scale * ballScale.x, ballScale.y, ballScale.z);
                bar.transform.localScale = new Vector3(scale * barScale.x, barScale.y, barScale.z);
                hit.transform.localScale = new Vector3(scale * hitScale.x, scale * hitScale.y, hitScale.z);
                yield return null;
            }

            // After frame 93 the parts are hidden, but they are destroyed only after frame 99,
            // once the sender is back to walking.
            while (sender.IsAnimationRunning() && sender.AnimationFrameNoNow <= 93)
            {
                yield return null;
            }

            ball.gameObject.SetActive(false);
            bar.gameObject.SetActive(false);
            hit.gameObject.SetActive(false);

            while (sender.IsAnimationRunning() && sender.AnimationFrameNoNow <= 99)
            {
                yield return null;
            }

            sender.PlayWalk();

            Object.Destroy(ball.gameObject);
            Object.Destroy(bar.gameObject);
            Object.Destroy(hit.gameObject);
        }


        /// <summary>
        /// Dot offsets from the sender's ActualPosition to where the charge effect and the
        /// horizontal and diagonal beams start. West entries mirror east ones in x, and unlisted
        /// directions fall back to north. The N and S values match the 27-dot ball offset used by
        /// BeamNorth and BeamSouth.
        /// </summary>
        private Vector3 GetChargePositionOffset(Dir dir)
        {
            switch (dir)
            {
                case Dir.N:
                default:
                    return new Vector3(Utils.Dot2Size(0), Utils.Dot2Size(27));
                case Dir.S:
                    return new Vector3(Utils.Dot2Size(0), Utils.Dot2Size(-27));
                case Dir.E:
                    return new Vector3(Utils.Dot2Size(45), Utils.Dot2Size(-6));
                case Dir.W:
                    return new Vector3(Utils.Dot2Size(-45), Utils.Dot2Size(-6));
                case Dir.SE:
                    return new Vector3(Utils.Dot2Size(30), Utils.Dot2Size(-23));
                case Dir.SW:
                    return new Vector3(Utils.Dot2Size(-30), Utils.Dot2Size(-23));
                case Dir.NE:
                    return new Vector3(Utils.Dot2Size(30), Utils.Dot2Size(23));
                case Dir.NW:
                    return new Vector3(Utils.Dot2Size(-30), Utils.Dot2Size(23));
            }
        }

        public SkillBossDragonBeam(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
        {
            // Only quad-size senders are allowed, since the beam path comes from
            // Utils.CalcFrontQuad.
            Assert.IsTrue(sender.IsQuad);

            sender.PlaySkill(sender.Dir);
            yield return sender.WaitAnimation(10);

            // The chosen target is always hit, even if the march below would not reach it. Later
            // finds are added once each.
            var targets = new List<CharacterBase> {target};
            var enemyFinder = sys.CreateEnemyFinder();
            // Item1 holds the front cells to march and Item2 the step direction.
            var t = Utils.CalcFrontQuad(sender.Loc, target.Loc);
            var front = t.Item2;
            var locs = t.Item1;
            
            int beamLength = 0;
            // Each pass moves every front cell one step, collects any character the finder reports
            // there, then counts the step. The loop ends once any cell is a wall, and the step
            // that reaches the wall is still counted and searched. With a wall three steps ahead,
            // beamLength ends at 3; if a starting cell is already a wall, it stays 0.
            while (locs.All(e => !sys.IsWallCell(e)))
            {
                for (int i = 0; i < locs.Length; i++)
                {
                    locs[i] = locs[i].Forward(front);
                    var e = enemyFinder.Find(locs[i]);
                    if (e != null && !targets.Contains(e))
                        targets.Add(e);
                }
                beamLength++;
            }

            // The charge position follows the sender's facing, the same value Beam branches on.
            var chargePos = sender.ActualPosition + this.GetChargePositionOffset(sender.Dir);

            // ボスを前に引っ張り出す
            if (sender.Dir == Dir.NW || sender.Dir == Dir.N || sender.Dir == Dir.NE)
            {
                sender.BringToFront();
            }

            // ビーム発射
            sys.Play(SoundEffects.EnemyBeamAttack1);
            // Charge effect, beam visuals and damage run together; the beam and the damage both
            // time themselves on the skill animation started above.
            yield return sys.Parallel(
                SSEffect.MaoubeamCharge(chargePos, EffectPositionZ),
                Beam(sender, target, beamLength, chargePos, sender.Dir, sys),
                DamageTargets(sender, targets.ToArray(), sys.Random, sys));
        }

        /// <summary>
        /// Eases the camera's x and y to pos over the given time with an OutQuad curve, keeping the
        /// camera's own z.
        /// </summary>
        private IEnumerator CameraMove(Camera camera, float time, Vector3 pos)
        {
            var fm = camera.transform.position;
            var to = new Vector3(pos.x, pos.y, fm.z);
            var easeType = EaseType.OutQuad;
            yield return CAction.Ease(easeType, time, fm, to, p => camera.transform.position = p);
        }
    }
}
