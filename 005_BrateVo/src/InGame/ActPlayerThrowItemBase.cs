/*
 * Shared throwing logic for player throw acts: subclasses supply the item and a front search
 * result at construction and call ThrowItemInternal from Run. It plays the throw sound and
 * message, unequips the item if needed, and plays the throw motion. It then creates a field item
 * and moves it from just in front of the player toward the landing point while the walk motion is
 * restored in parallel. Finally it resolves the landing: no target places the item at FallLoc, a
 * PlayerItemHitProbability hit removes it and applies an effect chosen by item category, and a
 * miss drops it at FallLoc with a miss popup.
 */
using System;
using System.Linq;
using System.Collections;
using GeneratedCommon;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// プレイヤーの投げアイテムアクションの基底。
    /// </summary>
    public abstract class ActPlayerThrowItemBase : ActPlayerBase
    {
        /// <summary>
        /// 初期化する。
        /// </summary>
        /// <param name="player">対象プレイヤー。</param>
        public ActPlayerThrowItemBase(Player player, DungeonItem item, FindFrontResult findResult)
            : base(player)
        {
            // Firestone items are rejected at construction, so none of the category branches below
            // handle them.
            Assert.IsTrue(!(item.Type == ItemCategoryType.Firestone));
            Item = item;
            FindFrontResult = findResult;
        }

        /// <summary>
        /// 投げるアイテム。
        /// </summary>
        protected DungeonItem Item { get; private set; }

        /// <summary>
        /// 正面探索結果。
        /// </summary>
        protected FindFrontResult FindFrontResult { get; private set; }

        /// <summary>
        /// アイテムを投げるアニメーション。
        /// </summary>
        protected IEnumerator Anim_Throw()
        {
            Player.PlayThrow(Player.Dir);

            // The throw pose is held for WaitAnimation(7) before ThrowItemInternal goes on to
            // create the flying item.
            yield return Player.WaitAnimation(7);
        }

        /// <summary>
        /// プレイヤーの歩きモーションを戻すアニメーション。
        /// </summary>
        protected IEnumerator Anim_RestorWalk()
        {
            // Run alongside the flight, so the walk motion may return before or after the item
            // lands, depending on the flight time.
            yield return Player.WaitAnimation(16);
            Player.PlayWalk();
        }


        /// <summary>
        /// 投げアイテムのアクション開始時の座標を算出します。
        /// </summary>
        /// <param name="origin">投げ手座標。</param>
        /// <param name="dir">投げモーションの向き。</param>
        /// <returns>アクション開始時の座標。</returns>
        private Vector3 CalcThrowItemInitialPosition(Vector3 origin, Dir dir)
        {
            var delta = dir.Delta();
            // The offset is a third of a map cell along the facing direction. With
            // ActualMapChipSize 48 the margin is 16: delta Col 1, Row 0 gives +16 on x, and Row 1
            // gives -16 on y, since the row delta is negated for y.
            var margin = Config.ActualMapChipSize / 3f;

            // 1) 向きに応じて開始座標を調整して
            var src = origin + new Vector3(delta.Col * margin, -delta.Row * margin, 0);
            return src;
        }

        /// <summary>
        /// 投げアイテムのアクションアニメーション。
        /// </summary>
        private IEnumerator Anim_ThrowItem(FieldItemContentModel fieldItem, Vector3 src, Vector3 dst, float duration)
        {
            // 3) src から dst に向かって動かす
            float elapsed = 0f;
            Vector3 pos = src;
            // Position is updated once per frame from elapsed / duration; t can pass 1 on the last
            // frame, and a duration of zero or less skips the loop, so Position is not set here.
            while (elapsed < duration)
            {
                elapsed += Time.deltaTime;
                var t = elapsed / duration;
                pos = Utils.Lerp(src, dst, t, pos.z);
                fieldItem.Position = pos;
                yield return null;
            }
        }

        /// <summary>
        /// アイテムを投げるアクションのメイン処理。
        /// </summary>
        protected IEnumerator ThrowItemInternal(MainSystem sys)
        {
            var targetLoc = FindFrontResult.FallLoc;

            sys.Play(SoundEffects.PlayerThrow);

            // Done before the flight, so the item is no longer equipped while it travels.
            Player.RemoveEquipmentIf(Item);

            sys.Msg.ThrowItem(Item);

            // 0) 投げモーションを再生して
            yield return Anim_Throw();

            // 2) 上記の座標にアイテムを新規作成する（FieldItem化する）
            var fitem = FieldItemFactory.CreateWithDiscovered(Item, Loc.Zero, Player.IsBlindness, false);
            // Created at Loc.Zero because its visible position is set frame by frame by
            // Anim_ThrowItem; it is drawn in front during the flight, and ResetZOrder restores its
            // order afterwards.
            fitem.BringToFront();
            sys.AddFieldItem(fitem);

            //　投げるアイテムを手に持っているような演出…
            var src = CalcThrowItemInitialPosition(Player.ActualPosition, Player.Dir);
            // アイテムの移動先
            var diff = Player.ActualPosition - Player.Loc.ToPosition();
            // diff is the player's current visual offset from its grid cell, added to the landing
            // cell so the item lands with the same offset; the end point is then clamped to the
            // screen.
            var dst = Utils.ClampInScreen(src, targetLoc.ToPosition() + diff);

            // Flight time is distance over speed, with a separate speed for diagonal throws: a 240
            // unit flight at 960 per second lasts 0.25 seconds.
            float itemThrowDuration = (dst - src).magnitude / Config.GetItemThrowSpeed(Player.Dir.IsDiagonal());

            // アイテムの移動と並行して、プレイヤーの歩きモーションを戻す
            yield return sys.Parallel(new IEnumerator[] { Anim_ThrowItem(fitem, src, dst, itemThrowDuration), Anim_RestorWalk() });

            // Reached only after both the flight and the walk restore have finished.
            fitem.ResetZOrder();

            // ===============================
            // 投げたアイテムの着弾座標と、着弾後のアイテム処理を決めます
            // ===============================

            // 正面探索の結果
            var target = FindFrontResult.Target;
            if (target == null)
            {
                // ターゲットがいない場合は置きます
                fitem.IsChecked = true;
                sys.DropItemToFloor(targetLoc, fitem);
            }
            else if (sys.IsFire(sys.DungeonSettingMaster.PlayerItemHitProbability))
            {
                // アイテムをひっこめて
                sys.RemoveFieldItem(fitem);

                // 所持アイテムにより処理分岐
                switch (Item.Type)
                {
                    // On a hit the flying item has already been removed from the field, so no
                    // category below leaves it on the floor; weapons with skills use their own
                    // Hit, and plain weapons take calculated damage.
                    case ItemCategoryType.Sword:
                    case ItemCategoryType.WeaponOne:

                        // 能力をつけた時と、それ以外のDamage表現を変更する。
                        if (Item.HasAnySkill)
                        {
                            yield return fitem.Item.Hit(Player, target, sys);
                        }
                        else
                        {
                            // 通常Dmg表現
                            sys.PlaySeDamage(target);
                            var damage = DamageCalculator.CalcEnemyEquipItemHitDamage(Player, Item, target, sys.Random);
                            // 金属体はダメージを1に固定する
                            if (target.IsMetalBody())
                            {
                                // Caps the damage at most 1: 6 becomes 1, and 0 stays 0.
                                damage = Math.Min(1, damage);
                            }

                            sys.Msg.Damage(target, damage);
                            yield return Proc.DamageByItemThrowing(Player, target, damage, Item.DisplayName, sys);
                        }
                        break;
                    // These categories always deal a fixed 1 damage, whatever the item.
                    case ItemCategoryType.EnemyDamageUpItem:
                    case ItemCategoryType.PersonaEffectItem:
                    case ItemCategoryType.ThrowingItem:
                        sys.PlaySeDamage(target);
                        sys.Msg.Damage(target, 1);
                        yield return Proc.DamageByItemThrowing(Player, target, 1, Item.DisplayName, sys);
                        break;
                    default:
                        // Every other category clears the seal matching the item's type, is
                        // identified if unidentified, and then applies its Hit; potions and
                        // scrolls also get their own sound and effect first.
                        if (Item.Type == ItemCategoryType.Potion)
                        {
                            sys.Play(SoundEffects.EffectHitPotion);
                            yield return SSEffect.HitPotion(target.ActualPosition);
                        }
                        else if (Item.Type == ItemCategoryType.Scroll)
                        {
                            sys.Play(SoundEffects.EnemyStatusSkillAttackHit);
                            yield return SSEffect.HitMagic(target.ActualPosition);
                        }

                        // 投擲アイテム命中時の封印解除
                        Player.ClearSealing(Item.Type.ToSealType());

                        if (fitem.Item.IsUnidentified)
                        {
                            RevealUnidentifiedItem(fitem.Item, ItemIdentificationState.Identified, null, sys);
                        }
                        yield return fitem.Item.Hit(Player, target, sys);
                        break;
                }
            }
            else
            {
                // 着弾座標に回避らしく配置します
                sys.DropItemToFloor(targetLoc, fitem);
                // A miss lands at FallLoc, the same spot as a throw with no target.
                sys.Play(SoundEffects.PlayerThrowItemMiss);
                yield return EffectAnim.PopupMiss(target);
            }
        }
    }
}
