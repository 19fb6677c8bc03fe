/*
 * An enemy takes a random stealable item from its target, announces the theft and keeps the item
 * as its stolen item. It then switches to escaping and warps away. IsValidApply only permits this
 * while the player has a stealable item.
 */
#region

using System.Collections;
using BrateVo.DotRike;
using WelneLio.Randoms;

#endregion

namespace InGame
{
    public class SkillStealItem : SkillBase
    {
        public SkillStealItem(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
        {
            var item = target.TakeAwayRandomStealableItem(sys.Random);
            sys.Msg.Steal(target, item);
            sender.SetStolenItem(item);
            sender.ChangeStrategy(StrategyType.Escape);
            yield return sys.Warp(sender);
        }

        public override bool IsValidApply(Player player, Loc playerNextLoc)
        {
            return player.ExistsStealableItem();
        }
    }
}
