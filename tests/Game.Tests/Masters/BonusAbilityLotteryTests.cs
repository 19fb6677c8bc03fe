using System.Threading.Tasks;
using BrateVo.DotRike;
using Xunit;

namespace Game.Tests.Masters
{
    public class BonusAbilityLotteryTests
    {
        /// <summary>
        /// Weapons draw from rank 1 (OffenseUp 1 below 3000 of 10000, SlimeKiller 20 below 5000)
        /// and rank 2 (OffenseUp 2 below 5000); food has no table.
        /// </summary>
        static Task<MasterRepository> LoadAsync() => MasterData.LoadAsync(new GetBonusAbilityLotteryMastersResponse(new[]
        {
            new BonusAbilityLotteryMaster(ItemCategoryType.Weapon, new[]
            {
                new BonusAbilityLotteryTable(1, new[]
                {
                    new BonusAbilityLotteryItem(new Ability(AbilityType.OffenseUp, 1), 3000),
                    new BonusAbilityLotteryItem(new Ability(AbilityType.SlimeKiller, 20), 2000),
                }),
                new BonusAbilityLotteryTable(2, new[] { new BonusAbilityLotteryItem(new Ability(AbilityType.OffenseUp, 2), 5000) }),
            }),
        }));

        static readonly BonusAbilityRankLotteryItem[] PlusOneInTen = { new BonusAbilityRankLotteryItem(1, 10) };

        /// <summary>
        /// The first draw (of 100) picks the rank offset, the second (of 10000) the ability.
        /// </summary>
        [Theory]
        [InlineData(1, 50u, 3500u, AbilityType.SlimeKiller, 1)]
        [InlineData(1, 5u, 0u, AbilityType.OffenseUp, 2)]
        [InlineData(4, 5u, 0u, AbilityType.OffenseUp, 2)]
        [InlineData(1, 50u, 9000u, null, 0)]
        [InlineData(0, 50u, 0u, null, 0)]
        public async Task BonusAbilityIsDrawnFromTheTableOfTheShiftedRank(int itemRank, uint rankDraw, uint abilityDraw, AbilityType? expected, int expectedRank)
        {
            var masters = await LoadAsync();
            var weapon = new ItemMaster(1, ItemCategoryType.Weapon, rank: itemRank);

            var bonus = masters.LotteryAbility(PlusOneInTen, weapon, new SequenceRandom(rankDraw, abilityDraw));

            Assert.Equal(expected, bonus?.Ability.Id);
            if (bonus != null) Assert.Equal(expectedRank, bonus.CorrectedRank);
        }

        [Fact]
        public async Task ItemsWithoutATableGetNoBonus()
        {
            var masters = await LoadAsync();
            var bread = new ItemMaster(2, ItemCategoryType.Food, rank: 1);

            Assert.Null(masters.LotteryAbility(PlusOneInTen, bread, new SequenceRandom()));
            Assert.Null(masters.RedrawAbility(1, new Ability(AbilityType.OffenseUp, 1), bread, new SequenceRandom()));
        }

        /// <summary>
        /// A redraw skips empty draws and the old ability at the same or a lower value.
        /// </summary>
        [Theory]
        [InlineData(1, new uint[] { 9000, 0, 3500 }, AbilityType.SlimeKiller)]
        [InlineData(0, new uint[] { 0 }, AbilityType.OffenseUp)]
        public async Task RedrawGivesAnotherOrAStrongerAbility(int oldValue, uint[] draws, AbilityType expected)
        {
            var masters = await LoadAsync();
            var weapon = new ItemMaster(1, ItemCategoryType.Weapon, rank: 1);

            var bonus = masters.RedrawAbility(1, new Ability(AbilityType.OffenseUp, oldValue), weapon, new SequenceRandom(draws));

            Assert.Equal(expected, bonus.Ability.Id);
        }

        /// <summary>
        /// Where the rank's table holds nothing other than the old ability at its value, or the
        /// rank has no table, the redraw gives nothing rather than drawing on.
        /// </summary>
        [Fact]
        public async Task ARedrawThatCannotBeatTheOldAbilityGivesNothing()
        {
            var masters = await LoadAsync();
            var weapon = new ItemMaster(1, ItemCategoryType.Weapon, rank: 1);

            Assert.Null(masters.RedrawAbility(2, new Ability(AbilityType.OffenseUp, 2), weapon, new SequenceRandom(0, 0)));
            Assert.Null(masters.RedrawAbility(0, new Ability(AbilityType.OffenseUp, 1), weapon, new SequenceRandom(0, 0)));
        }
    }
}
