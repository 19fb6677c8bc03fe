/*
 * An item-targeting skill that identifies the chosen dungeon item for the player and reports the
 * old name beside the true one.
 */
using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    public class SkillIdentifyItem : SkillBase
    {
        public SkillIdentifyItem(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        { }

        /// <summary>
        /// Marks the skill as needing a picked target, matching the Use overload below that takes a
        /// DungeonItem.
        /// </summary>
        public override SkillExecuteType SkillExecuteType
        {
            get { return SkillExecuteType.TargetSelection; }
        }

        /// <summary>
        /// The picked item is identified and its true name told.
        /// </summary>
        public override IEnumerator Use(CharacterBase sender, DungeonItem targetItem, MainSystem sys)
        {
            // The display name is captured before identification, so the message can pair the name
            // shown beforehand with TrueName.
            var oldName = MessageManager.MessageItemName(targetItem);
            ((Player)sender).IdentifyItemDirectly(targetItem);
            sys.Message(string.Format(TermDefinition.DungeonPage.IdentifyMessageFormat, oldName, targetItem.TrueName));
            yield break;
        }
    }
}
