/*
 * Skills that strengthen the player's equipped shield or weapon. Both subclasses pass the relevant
 * equipped item to the shared UpgradeInternal. It picks a normal or bonus amount, upgrades the
 * item, announces the old and new names, and lifts any curse after a success. Any case that does
 * not end in a successful upgrade shows the nothing-happened message instead.
 */
using InGame.FloorBuilder;
using WelneLio.Audio;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace InGame
{
    public abstract class SkillUpgradeEquippedItemBase : SkillBase
    {
        protected SkillUpgradeEquippedItemBase(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        protected IEnumerator UpgradeInternal(DungeonItem equipmentItem , MainSystem sys)
        {
            // Stays false for a missing item, an item that cannot be upgraded, or a rejected
            // upgrade; all of these lead to the nothing-happened message.
            bool upgraded = false;

            // 装備品がnull以外 = 装備品があるはずの場合で、
            //かつplayerから渡された装備品がnullでない
            if (equipmentItem != null)
            {
                // 名称を記憶しておく
                var oldEquipmentName = equipmentItem.MessageItemName();

                // 強化（のろいを解除する処理を追加）
                // 強化できるか？
                if (equipmentItem.CanUpgradeStrength())
                {    // Yes
                     // 強化値の計算
                    int deltaDefault = Value1;
                    // Example: with Value1 set to 1 and Value3 set to 3, a roll on Value2 that
                    // fires upgrades by 3, and a failed roll upgrades by 1.
                    int bonusProbability = Value2;
                    int deltaBonus = Value3;

                    // 強化値修正
                    int delta = sys.IsFire(bonusProbability) ? deltaBonus : deltaDefault;

                    // 強化の実行
                    // OKなら
                    upgraded = equipmentItem.UpgradeStrength(delta);
                    if (upgraded)
                    {
                        // SE（良い効果の音）を再生
                        sys.Play(SoundEffects.EffectGoodness2);

                        // メッセージの表示
                        // ○○を強化した！
                        // 「%1を%2に強化した」のフォーマット
                        sys.Message(string.Format(
                            TermDefinition.DungeonPage.SkillUpgradeEquippedItemBaseFormat,
                            oldEquipmentName,
                            equipmentItem.MessageItemName()
                        ));

                        // The curse is lifted only after a successful upgrade, and its message
                        // uses the already upgraded name.
                        if (equipmentItem.IsCursed)
                        {
                            // 解呪
                            equipmentItem.RemoveCurse();
                            sys.Msg.RemoveCurse(equipmentItem.MessageItemName());
                        }
                        // Pauses only on success; the failure path shows its message without
                        // waiting.
                        yield return new WaitForSeconds(0.7f);
                    }
                }
            }
            if (!upgraded)
            {
                sys.Message(TermDefinition.DungeonPage.NothingHappened);
            }
        }
    }

    public class SkillUpgradeEquippedShield : SkillUpgradeEquippedItemBase
    {
        public SkillUpgradeEquippedShield(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            // Player以外はこのスキルを使用できないので、データ異常
            var player = sender as Player;

            if (player == null)
            {
                // A non-player sender ends the skill with no message.
                yield break;
            }

            // Passes the equipped shield, which may be null when nothing is equipped;
            // UpgradeInternal handles null.
            yield return UpgradeInternal(player.EquippedShield, sys);
        }
    }

    public class SkillUpgradeEquippedWeapon : SkillUpgradeEquippedItemBase
    {
        public SkillUpgradeEquippedWeapon(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            // Player以外はこのスキルを使用できないので、データ異常
            var player = sender as Player;

            if (player == null)
            {
                yield break;
            }

            // Same flow as the shield skill, using the equipped weapon.
            yield return UpgradeInternal(player.EquippedWeapon, sys);
        }
    }
}
