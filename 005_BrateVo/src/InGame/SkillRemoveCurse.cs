/*
 * Item-targeting skill that lifts the curse from a chosen item. SkillExecuteType is
 * TargetSelection, so Use receives that item, which must already be cursed.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    public class SkillRemoveCurse
        : SkillBase
    {
        public SkillRemoveCurse(BrateVo.DotRike.Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        public override SkillExecuteType SkillExecuteType
        {
            get
            {
                return SkillExecuteType.TargetSelection;
            }
        }

        public override IEnumerator Use(CharacterBase sender, DungeonItem targetItem, MainSystem sys)
        {
            Assert.IsTrue(targetItem.IsCursed);

            // The name is read before RemoveCurse, so the message uses the item's name as it was
            // shown while cursed.
            var itemName = MessageManager.MessageItemName(targetItem);
            targetItem.RemoveCurse();

            sys.Msg.RemoveCurse(itemName);
            sys.Play(BrateVo.DotRike.ResourceModel.SoundEffects.EffectRemoveCurse);
            yield break;
        }
    }
}
