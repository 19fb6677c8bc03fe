/*
 * Item-targeting skill that repairs a weapon or shield. SkillExecuteType is TargetSelection, so
 * Use receives the chosen item, which must be a weapon or a shield.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    public class SkillRepairEquipment
        : SkillBase
    {
        public SkillRepairEquipment(BrateVo.DotRike.Skill skill, SkillOwner skillOwner)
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
            Assert.IsTrue(targetItem.IsWeapon || targetItem.IsShield);

            // Only an item with a negative Value is repaired; at 0 or above the coroutine ends
            // with no sound or message.
            if (targetItem.Value >= 0) yield break;

            // The name is captured before Repair, so the message shows the item as it was before
            // the repair.
            var itemName = targetItem.GetDungeonItemName();

            targetItem.Repair();

            sys.Play(BrateVo.DotRike.ResourceModel.SoundEffects.EffectGoodness2);
            sys.Message(string.Format(BrateVo.DotRike.TermDefinition.DungeonPage.SkillRepairEquipmentFormat, itemName));
        }
    }
}
