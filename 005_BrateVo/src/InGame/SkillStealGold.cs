/*
 * An enemy steals up to 300 gold from its target, carries it as a gold item, switches to escaping
 * and warps away. IsValidApply allows the skill only while the player has gold.
 */
#region

using System;
using System.Collections;
using System.Linq;
using BrateVo.DotRike;
using WelneLio.Randoms;

#endregion

namespace InGame
{
    public class SkillStealGold : SkillBase
    {
        public SkillStealGold(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
        {
            // With 120 gold, all 120 is taken. With 500 gold, 300 is taken and 200 remains.
            var gold = Math.Min(300, target.Gold.Value);
            target.Gold.Value -= gold;

            var itemMaster = sys.Masters.Items.FirstOrDefault(x => x.Type == ItemCategoryType.Gold);
            if (itemMaster != null)
            {
                var item = DungeonItemFactory.CreateWithValue(itemMaster, gold, null,
                    sys.DungeonItemIdentificationFlags);
                sender.SetStolenItem(item);
            }

            sys.Message(TermDefinition.DungeonPage.SkillStealGold);
            sender.ChangeStrategy(StrategyType.Escape);
            yield return sys.Warp(sender);
        }

        public override bool IsValidApply(Player player, Loc playerNextLoc)
        {
            return player.Gold.Value > 0;
        }
    }
}
