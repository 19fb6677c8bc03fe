using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    /// <summary>
    /// Crystal: the player steals an item from the enemy in front, then warps away.
    /// </summary>
    public class SkillCrystalStealItemAndWarp : SkillBase
    {
        public SkillCrystalStealItemAndWarp(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            Assert.IsTrue(sender is Player);
            yield return StealItemAndWarp((Player)sender, isMissAttack: false, sys: sys);
        }

        /// <summary>
        /// Takes the item the target carries (one it stole) into the player's bag, which must have
        /// room.
        /// </summary>
        static PlayerStealResult Steal(Player player, Enemy target)
        {
            var item = target.StolenItem;
            if (item == null)
            {
                return new PlayerStealResult(StealResultType.NoItem, null);
            }
            if (player.BaggageIsFull)
            {
                return new PlayerStealResult(StealResultType.BaggageFull, item);
            }
            // An item the bag refuses stays with the target.
            if (!player.AddItem(item))
            {
                return new PlayerStealResult(StealResultType.Failure, item);
            }
            target.SetStolenItem(null);
            return new PlayerStealResult(StealResultType.Success, item);
        }

        /// <summary>
        /// Steals from the enemy in front (a swing at the air when there is none); when the steal
        /// gets nothing and isMissAttack is set, a direct attack on the enemy follows. The player
        /// warps away in every case.
        /// </summary>
        public static IEnumerator StealItemAndWarp(Player player, bool isMissAttack, MainSystem sys)
        {
            var target = sys.FindEnemy(player.Front());
            if (target == null || !player.IsReachAttack(player.Dir, sys.Floor))
            {
                yield return ProcPlayerSwing.Run(player, sys);
                yield return sys.Warp(player);
                yield break;
            }

            sys.Play(SoundEffects.EnemySteal);
            yield return player.ActionAttack(player.Dir, player.Position);
            var result = Steal(player, target);
            switch (result.Type)
            {
                case StealResultType.Success:
                    yield return sys.MessageFormatWithWait(
                        TermDefinition.SkillCrystal.StealItemAndWarp_StoleFormat, target.Name, result.Item.GetDungeonItemName());
                    break;
                case StealResultType.NoItem:
                    yield return sys.MessageFormatWithWait(
                        TermDefinition.SkillCrystal.StealItemAndWarp_NotHaveAnythingFormat, target.Name);
                    break;
                case StealResultType.BaggageFull:
                    yield return sys.MessageWithWait(TermDefinition.SkillCrystal.StealItemAndWarp_ItemsFull);
                    break;
                default:
                    yield return sys.MessageWithWait(TermDefinition.DungeonPage.NothingHappened);
                    break;
            }

            if (result.Type != StealResultType.Success && isMissAttack)
            {
                yield return ProcPlayerDirectAttack.Run(player, target, sys);
            }
            yield return sys.Warp(player);
        }
    }
}
