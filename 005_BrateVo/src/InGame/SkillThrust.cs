/*
 * Implements an enemy charge that knocks the player backward. Apply turns the enemy toward the
 * player and plays the attack motion, then runs StartThrust, which slides the player away from the
 * enemy up to ThrustRange cells. After the slide, the player's location, spotlight, enemy
 * visibility and room events are updated. Collision damage is then dealt to the player and to any
 * character struck, and the player may trip and scatter items. Finally, a trap at the landing cell
 * is queued as its own action and the passive enemy turn is checked.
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
    /// 突進
    /// </summary>
    public class SkillThrust : SkillBase
    {
        public SkillThrust(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        /// <summary>
        /// Slide speed in screen units per second: duration is distance divided by this, so a
        /// 2400-unit slide lasts 2 seconds.
        /// </summary>
        public const int ThrustSpeed = 1200;

        /// <summary>
        /// 突進する距離
        /// </summary>
        private int ThrustRange
        {
            get
            {
                return Value1;
            }
        }

        /// <summary>
        /// 突進に巻き込むダメージ (デフォルト値)
        /// </summary>
        private int InvolvedDamageDefault
        {
            get
            {
                return Value2;
            }
        }

        /// <summary>
        /// 突進したかどうか
        /// </summary>
        private bool IsTrip
        {
            get
            {
                // Value3 equal to 1 turns on the trip that follows the charge; any other value
                // skips it.
                return Value3 == 1;
            }
        }

        /// <summary>
        /// ドロップできる距離
        /// </summary>
        private int ItemDropRange
        {
            get
            {
                // 0 の入力された場合は 1 とする
                //   (0 は「ドロップを行わない」というデータにも使用できる可能性があるため)
                return Math.Max(1, Value4);
            }
        }

        /// <summary>
        /// 突進に巻き込まれたダメージを計算します
        /// </summary>
        private int CalcInvolvedDamage(CharacterBase target)
        {
            // Metal-bodied characters take exactly 1 from being knocked into; everyone else takes
            // Value2.
            if (Utils.IsMetalBody(target))
            {
                return 1;
            }
            return InvolvedDamageDefault;
        }

        /// <summary>
        /// 衝突したダメージ
        /// </summary>
        private IEnumerator Damage(Enemy senderEnemy, Player targetPlayer, FindFrontResult findResult, int damageToPlayer, MainSystem sys)
        {
            sys.Play(SoundEffects.PlayerDamage);

            if (findResult.Target != null)
            {
                var involvedDamage = CalcInvolvedDamage(findResult.Target);

                // プレイヤーと突進対象とのダメージはしっかりメッセージを表示
                sys.Msg.Damage(targetPlayer, damageToPlayer);
                sys.Msg.Damage(findResult.Target, involvedDamage);
                var cause = new DamageCause(CauseType.Enemy, senderEnemy.Name); // 原因はこいつ自身
                // Both damage coroutines run in parallel so the player and the struck character
                // react together, after both messages have been queued.
                yield return sys.Parallel(
                    Proc.DamageSpecial(targetPlayer, damageToPlayer, cause, sys),
                    Proc.DamageSpecial(findResult.Target, involvedDamage, cause, sys)
                );
            }
            else
            {
                sys.Msg.Damage(targetPlayer, damageToPlayer);
                yield return Proc.DamageSpecial(targetPlayer, damageToPlayer, new DamageCause(CauseType.Enemy, senderEnemy.Name), sys);
            }
        }

        /// <summary>
        /// 突進
        /// </summary>
        public override IEnumerator Apply(Enemy senderEnemy, CharacterBase target, MainSystem sys)
        {
            var targetPlayer = target as Player;
            if (targetPlayer == null)
            {
                // Only a player can be charged; any other target ends the skill with no effect.
                yield break;
            }

            senderEnemy.TurnAround(targetPlayer);

            // King slimes use the body-attack routine with the charge passed in to run inside it.
            // Other enemies play the swing sound and a skill or direct attack motion, then charge
            // while returning to walking.
            if (senderEnemy.IsKingSlime)
            {
                yield return ProcEnemyBodyAttack.Run(
                    senderEnemy,
                    target,
                    StartThrust(senderEnemy, targetPlayer, sys),
                    sys
                );
            }
            else
            {
                // SE
                sys.Play(SoundEffects.EnemyAttackSwing);

                // 攻撃モーションを行う
                if (senderEnemy.IsGeneralKnight)
                {
                    yield return CharacterUtils.SkillAttackAnimation(senderEnemy, targetPlayer, sys);
                }
                else
                {
                    yield return CharacterUtils.DirectAttackAnimation(senderEnemy, targetPlayer, sys);
                }

                // 突進を行う
                // 歩き状態にする
                yield return sys.Parallel(
                    StartThrust(senderEnemy, targetPlayer, sys),
                    CharacterUtils.RestoreWalk(senderEnemy)
                );
            }
        }

        /// <summary>
        /// 突進の実態
        /// </summary>
        private IEnumerator StartThrust(Enemy senderEnemy, Player targetPlayer, MainSystem sys)
        {
            // 攻撃対象をダメージアクションにする
            var prevRoom = sys.FindRoom(targetPlayer.Loc);
            // Keeps the player's starting z so the interpolated positions stay on the same depth
            // layer.
            var targetPlayerPositionZ = targetPlayer.PositionZ;
            targetPlayer.TurnAround(senderEnemy);
            targetPlayer.PlayDamage(targetPlayer.Dir);

            // 突進する対象を検索
            // 飛ばされる方向は攻撃対象から見た反対方向
            var findResult = sys.FindFrontCharacter(targetPlayer.Loc, targetPlayer.Dir.Opposite(), ThrustRange);

            var srcLoc = targetPlayer.Loc;
            // With nothing in the way, the player lands on the search's end cell; when the search
            // finds something, PrevDestinationLoc is used instead.
            var dstLoc = findResult.Type == FindFrontResultType.Nothing ? findResult.DestinationLoc : findResult.PrevDestinationLoc;

            var srcPos = srcLoc.ToPosition();
            var dstPos = dstLoc.ToPosition();

            if (findResult.Type != FindFrontResultType.Nothing)
            {
                // プレイヤーが Enemy と接触する場合は、移動先位置を少し逆方向にオフセットさせて接触させる

                var toLoc = senderEnemy.Toward(targetPlayer).Delta();
                // ちょっと補正入れて少しだけ Player を食い込ませて表示する
                var overrap = Config.ActualMapChipSize * 0.55f;
                // Shifts only the drawn end point, not dstLoc, by 0.55 of a map chip along the
                // enemy-to-player direction; the row term is negated because rows and screen y run
                // in opposite directions.
                dstPos += new Vector3(toLoc.Col * overrap, -toLoc.Row * overrap);
            }

            // Sampled before the move, so the passage spotlight follows the player for the whole
            // slide when the charge starts in a passage cell.
            var isInitialPassage = sys.IsPassageCell(targetPlayer.Loc);

            // 移動
            var distance = Vector2.Distance(new Vector2(srcPos.x, srcPos.y), new Vector2(dstPos.x, dstPos.y));
            var duration = distance / ThrustSpeed;
            var elapsed = 0.0f;
            // If the distance is zero, duration is zero and the loop is skipped; otherwise the
            // last frame's t can exceed 1 because elapsed overshoots duration.
            while (elapsed < duration)
            {
                elapsed += Time.deltaTime;
                var t = elapsed / duration;
                var pos = Utils.Lerp(srcPos, dstPos, t, targetPlayerPositionZ);
                targetPlayer.Position = pos;
                targetPlayer.SyncCameraPosition();
                if (isInitialPassage)
                {
                    sys.UpdatePassageSpotlightPosition(targetPlayer.Position);
                }
                yield return null;
            }

            // 少し待ちを入れて、次のダメージが開始しないようにしている
            // 突進中のキャラが見切れる問題の対応のため、位置更新は待ち入れた後に実行する
            yield return new WaitForSeconds(0.06f);

            // A player in the Deadly status is set to the sleep pose instead of walking.
            if (targetPlayer.IsStatus(StatusType.Deadly))
            {
                targetPlayer.PlaySleep();
            }
            else
            {
                // 歩けにする
                targetPlayer.PlayWalk();
            }

            // 移動先へ更新する
            targetPlayer.UpdateLoc(dstLoc);
            if (isInitialPassage)
            {
                sys.UpdatePassageSpotlightPosition(targetPlayer.Position);
            }
            sys.UpdateSpotlight(dstLoc);
            sys.UpdateEnemyVisible();

            var room = sys.FindRoom(dstLoc);
            // Room enter events fire only when the landing cell is inside a room different from
            // the starting one.
            if (room != null && prevRoom != room)
            {
                sys.OnRoomEntering(room, dstLoc, false);
                sys.OnRoomEntered(room, dstLoc, false);
            }

            // 衝突によるダメージ
            var damageToPlayer = DamageCalculator.CalcPlayerDamage(senderEnemy, targetPlayer, sys.Random);
            yield return Damage(senderEnemy, targetPlayer, findResult, damageToPlayer, sys);

            // If the collision killed the player, tripping, damage reflection and trap firing are
            // all skipped.
            if (targetPlayer.Hp <= 0)
            {
                // 死んだ
                yield break;
            }

            if (IsTrip)
            {
                // サビマンジュウskill=300045番の特殊効果「したたかにころぶ」を使用する。
                // 40001	したたかにころぶ	アイテムをばらまく	v1:ばらまく範囲（最大）
                var skillTrip = SkillFactory.Create(
                    new Skill(SkillType.Trip, new[] { ItemDropRange }),
                    Owner
                );
                // Unless the slide ended against a wall, the player is turned to face the push
                // direction before tripping, so scatter cells are collected that way; afterwards
                // the player faces the enemy again.
                if (!findResult.IsWallCollided)
                {
                    targetPlayer.UpdateDir(targetPlayer.Dir.Opposite());
                }
                yield return skillTrip.Use(targetPlayer, sys);
                targetPlayer.TurnAround(senderEnemy);
                targetPlayer.PlayWalk();
            }

            yield return Proc.ReflectDirectDamageIf(senderEnemy, targetPlayer, new[]{ damageToPlayer }, sys);

            // プレイヤーの移動先にあるトラップを発動させます
            var fieldTrap = sys.FindFieldTrap(dstLoc);
            if (fieldTrap != null)
            {
                // 直接行動に追加すると順番が逆になるので、優先でトラップを発動するアクションを作成して実行させます
                var act = new ActPlayerFireTrap(targetPlayer, fieldTrap);
                // Queued as a separate action rather than run here, so the trap fires after this
                // skill's own steps.
                sys.AddAct(act);
            }

            // 受動ターンをチェック
            sys.PassiveEnemyActionIf();
        }
    }
}
