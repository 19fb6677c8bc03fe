/*
 * Runs as a target-selection skill, so the chosen item arrives through the three-argument Use. It
 * adds Value1 to that item's value, plays a sound and reports the item's name and the added count.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    /// <summary>
    /// Crystal: the wand the user picks gains Value1 uses.
    /// </summary>
    public class SkillCrystalIncreaseUsageCountForWand : SkillBase
    {
        public SkillCrystalIncreaseUsageCountForWand(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override SkillExecuteType SkillExecuteType
        {
            get { return SkillExecuteType.TargetSelection; }
        }

        public override IEnumerator Use(CharacterBase sender, DungeonItem targetItem, MainSystem sys)
        {
            // Asserts the precondition that the picked item is a wand.
            Assert.IsTrue(targetItem.IsWand);
            targetItem.IncreaseValue(Value1);
            sys.Play(SoundEffects.EffectGoodness2);
            yield return sys.MessageFormatWithWait(
                TermDefinition.SkillCrystal.IncreaseUsageCountForWandFormat, targetItem.GetDungeonItemName(), Value1.ToString());
        }
    }
}
