/*
 * Makes a character trip and scatter items. Use first rolls the character's not-trip ability, then
 * collects droppable cells spreading forward and sideways from the character. It asks the
 * character to drop as many items as there are cells, pairs items with cells and animates them.
 * Each item is added to the field as soon as its animation is built. All item flights run in
 * parallel with a wait that returns the character to walking once the trip animation ends.
 */
using WelneLio.Audio;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// ドロップ
    /// </summary>
    public class SkillTrip : SkillBase
    {
        public SkillTrip(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        /// <summary>
        /// アイテムを落とせる場所を算出する
        /// 襲われる反対側から開始し、最も近い場所から距離 max までの入り組んだ領域にある座標を算出する
        /// </summary>
        private Loc[] CollectScatterLocs(Loc baseLoc, Dir front, int maxStep, MainSystem sys)
        {
            // Only forward and the two sideways directions are expanded, so cells behind the
            // character are never collected.
            var dirs = new[]
            {
                front,
                front.Anticlockwise(),
                front.Clockwise(),
            };
            var result = new HashSet<Loc>();
            var queue = new Queue<Tuple<int, Loc>>(); // キャラからの距離、探索場所
            // The search starts one step in front, at distance 1. Example: maxStep 1 gives just
            // that cell; maxStep 2 adds the cells forward, left and right of it; maxStep 0 gives
            // none.
            queue.Enqueue(Tuple.Create(1, baseLoc.Forward(front)));
            while (queue.Count > 0)
            {
                var dequeued = queue.Dequeue();
                var tripCount = dequeued.Item1;
                if (tripCount > maxStep)
                {
                    continue;
                }
                var loc = dequeued.Item2;
                // Because the queue is breadth-first, a cell is first added at its smallest
                // distance; later visits are ignored and not expanded again.
                if (!result.Add(loc))
                {
                    continue;
                }
                for (var i = 0; i < dirs.Length; i++)
                {
                    queue.Enqueue(Tuple.Create(tripCount + 1, loc.Forward(dirs[i])));
                }
            }
            // Cells are gathered without checking walls or occupancy; only the final list is
            // filtered by CanPlaceItem, so expansion can pass through cells where items cannot go.
            return result.Where(e => sys.CanPlaceItem(e)).ToArray();
        }

        /// <summary>
        /// 飛ばされた先へ移動する
        /// </summary>
        private IEnumerator Scatter(FieldItemContentModel fieldItem, Vector3 fm, Vector3 to, Dir dir)
        {
            fieldItem.BringToFront();
            // Equal x means the item moves purely vertically on screen, so it eases in a straight
            // line; any horizontal movement uses the curved path.
            if (fm.x == to.x)
            {
                // 前と後ろは直線で飛ばす
                yield return CAction.Ease(
                    EaseType.InSine,
                    0.25f,
                    fm,
                    to,
                    p =>
                    {
                        fieldItem.Position = p;
                    }
                );
            }
            else
            {
                // 横向きの場合は放物線で飛ばす
                yield return Bezier(fieldItem, fm, to, dir);
            }
            fieldItem.ResetZOrder();
        }

        /// <summary>
        /// アイテムを飛ばす内部処理
        /// </summary>
        private IEnumerator[] ScatterItemsInternal(CharacterBase target, Tuple<DungeonItem, Loc>[] items, MainSystem sys)
        {
            var result = new List<IEnumerator>();
            for (var i = 0; i < items.Length; i++)
            {
                var n = i;

                // フィールドに置かれるアイテムを作成します
                var fieldItem = FieldItemFactory.CreateWithDiscovered(items[n].Item1, target.Loc, target.IsBlindness);

                // The item is created at the tripping character's cell, then moved to its drop
                // cell before it is added to the field.
                fieldItem.Loc = items[n].Item2;

                // 座標はフィールド座標に変換してフィールドアイテムリストに入れときます
                sys.AddFieldItem(fieldItem);

                // アイテムが投げだされる座標。
                var srcPos = target.Loc.ToPosition();

                // アイテムをドロップする座標。
                var dstPos = items[n].Item2.ToPosition();

                // ポンって飛び出るアニメーションを実行する
                result.Add(Scatter(fieldItem, srcPos, dstPos, target.Dir));
            }
            // The returned coroutines have not run yet, but the items are already on the field
            // before the caller starts their flights.
            return result.ToArray();
        }

        /// <summary>
        /// 続けるように分離
        /// </summary>
        private IEnumerator WaitTrip(CharacterBase target)
        {
            // 転んでいるアニメがまだ終わっていない場合は待たせる
            while (target.IsAnimationRunning())
            {
                yield return null;
            }

            // 転んでいるアニメを終了させて歩き状態に戻す
            target.PlayWalk();
        }

        /// <summary>
        /// アイテムが飛び散るアニメーションを実行させる
        /// </summary>
        private IEnumerator ScatterItems(CharacterBase target, Tuple<DungeonItem, Loc>[] items, MainSystem sys)
        {
            // 転倒した時の音
            sys.Play(SoundEffects.PlayerTrip);

            // ドロップアイテムがない場合は転倒しただけにしとく
            if (items.Length <= 0)
            {
                yield return target.ActionTrip();
                yield break;
            }

            // まず転ぶアニメに入る
            target.PlayTrip();

            // 一定のフレームで終わるのを待つ
            yield return target.WaitAnimation(11);

            // 複数のアイテムを飛び散らさせるのを並列で実行させる
            // 最後に転倒した状態を歩み状態に戻す作業を入れる
            var fns = ScatterItemsInternal(target, items, sys);
            // Item flights and WaitTrip run together, so this finishes when the last item lands
            // and the trip animation has ended.
            yield return sys.Parallel(
                fns.Concat(new IEnumerator[]
                {
                    WaitTrip(target),
                })
                .ToArray()
            );
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            // こけない確率を持つ場合は判定し、成功したらこける処理をしない
            var abilityValue = sender.GetAbilitySumValue(AbilityType.NotTripProbability);
            // A character with no such ability gets null and always trips.
            if (abilityValue != null)
            {
                if (Utils.IsFire(abilityValue.Value, sys.Random))
                {
                    yield return sys.MessageWithWait(
                        string.Format(TermDefinition.DungeonPage.NotTripFormat, sender.Name) // 「%sはこけなかった」のフォーマット
                    );
                    yield break;
                }
            }

            // アイテムをばらまく
            var range = Value1;
            var locs = CollectScatterLocs(sender.Loc, sender.Dir, range, sys);

            // アイテムを落とす
            var dropItems = sender.Trip(locs.Length, sys.Random);

            // sender.Trip is given the cell count, then each returned item is paired with a cell
            // in order.
            var items = dropItems.ZipEx(locs, (item, l) => Tuple.Create(item, l)).ToArray();

            yield return ScatterItems(sender, items, sys);
        }

        /// <summary>
        /// ベジェ曲線で飛ばす
        /// </summary>
        public static IEnumerator Bezier(FieldItemContentModel fieldItem, Vector3 src, Vector3 dst, Dir dir)
        {
            var src2 = new Vector2(src.x, src.y);
            var dst2 = new Vector2(dst.x, dst.y);
            var mid = CalcBezierMidPoint(src2, dst2, dir);
            var elapsed = 0.0f;
            // Quadratic Bezier over 0.25 seconds. The loop ends once elapsed passes 0.25, and the
            // item is then set exactly on dst to absorb the last frame's overshoot.
            while (elapsed <= 0.25f)
            {
                var t = elapsed / 0.25f;
                var p = Vector2.Lerp(Vector2.Lerp(src2, mid, t), Vector2.Lerp(mid, dst2, t), t);
                fieldItem.Position = new Vector3(p.x, p.y, src.z);
                elapsed += Time.deltaTime;
                yield return null;
            }
            fieldItem.Position = dst;
        }

        /// <summary>
        /// ベジェ曲線の制御点を算出する
        /// </summary>
        public static Vector2 CalcBezierMidPoint(Vector2 src, Vector2 dst, Dir dir)
        {
            var delta = dst - src;
            var third = delta / 3.0f;
            // The control point lies one third along the path, offset sideways by 0.7 of a map
            // chip. Example: src (0,0) and dst (90,0) give angle 90 and normal (0,1), so the
            // control point is (30, 0.7 chip) and the item arcs upward; facing Up flips it
            // downward.
            var angle = src.x < dst.x ? 90.0f : -90.0f;
            if (dir == Dir.Up)
            {
                angle *= -1.0f;
            }
            var normal = Rotate(delta, angle).normalized;
            var height = Config.ActualMapChipSize * 0.7f;
            return new Vector2(src.x, src.y) + third + height * normal;
        }

        /// <summary>
        /// ベクトルを回転させる
        /// </summary>
        public static Vector2 Rotate(Vector2 v, float degree)
        {
            var rad = degree * Mathf.Deg2Rad;
            var sin = Mathf.Sin(rad);
            var cos = Mathf.Cos(rad);
            // Standard 2D rotation, counterclockwise for positive degrees; for example, (1,0)
            // rotated by 90 gives (0,1).
            var x = v.x * cos - v.y * sin;
            var y = v.x * sin + v.y * cos;
            return new Vector2(x, y);
        }
    }
}
