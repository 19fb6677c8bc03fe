/*
 * Checks small rules of the master types and game helpers, each with inputs built inside the test,
 * so a failure points at one rule. Most cases call a method or extension on a single value and
 * compare the answer. The weighted choice gets a SequenceRandom so its draw is fixed. The
 * expedition case needs an order: the masters are loaded first and handed to the expedition with
 * SetRepository before its remaining time is read.
 */
using System;
using System.Threading.Tasks;
using BrateVo.DotRike;
using GeneratedCommon.Dependency;
using Xunit;

namespace Game.Tests.Masters
{
    public class MasterRulesTests
    {
        [Fact]
        public void OnlyAPaidConditionIsReturnedAsPaid()
        {
            var paid = new UnlockConditionPaid(3);

            Assert.Same(paid, paid.GetUnlockConditionPaid());
            Assert.Null(new UnlockConditionDungeon(1, 2).GetUnlockConditionPaid());
            // GetUnlockConditionPaid is called on a null reference without throwing, so it is an
            // extension method that answers null for null as well as for any condition that isn't
            // paid.
            Assert.Null(((UnlockCondition)null).GetUnlockConditionPaid());
        }

        /// <summary>
        /// End hours are excluded, so 12 to 13 holds only 12; when start is above end, as with 22
        /// to 2, the range wraps past midnight and holds 23 and 1 but not 2.
        /// </summary>
        [Theory]
        [InlineData(12, 13, 12, true)]
        [InlineData(12, 13, 13, false)]
        [InlineData(12, 13, 11, false)]
        [InlineData(22, 2, 23, true)]
        [InlineData(22, 2, 1, true)]
        [InlineData(22, 2, 2, false)]
        public void CampaignTimeZoneMayRunPastMidnight(int start, int end, int hour, bool expected)
        {
            Assert.Equal(expected, new CampaignTimeZone(start, end).WithinRange(hour));
        }

        /// <summary>
        /// With weights 1 and 3, the draw 0 picks index 0 and the draw 3 picks index 1, so each
        /// index covers as many draw values as its weight; a zero weight is never picked, and
        /// weights that are all zero give index 0.
        /// </summary>
        [Theory]
        [InlineData(new[] { 1, 3 }, 0u, 0)]
        [InlineData(new[] { 1, 3 }, 3u, 1)]
        [InlineData(new[] { 0, 2 }, 0u, 1)]
        [InlineData(new[] { 0, 0 }, 0u, 0)]
        public void ChooseWithProbabilityFollowsTheWeights(int[] weights, uint draw, int expected)
        {
            Assert.Equal(expected, GameUtils.ChooseWithProbability(weights, new SequenceRandom(draw)));
        }

        [Theory]
        [InlineData(2, 10)]
        [InlineData(3, int.MaxValue)]
        [InlineData(0, int.MaxValue)]
        [InlineData(7, int.MaxValue)]
        public void RequiredExpIsUnreachableAtTheTopLevelAndOutsideTheTable(int level, int expected)
        {
            // Levels 1 to 3 need 0, 10 and 30, and level 2 answers its own 10; the top level and
            // levels missing from the table answer int.MaxValue, so they can't be reached.
            var table = new[] { new PlayerExpMaster(1, 0), new PlayerExpMaster(2, 10), new PlayerExpMaster(3, 30) };

            Assert.Equal(expected, table.GetRequiredExp(level));
        }

        [Theory]
        [InlineData(StatusType.Blindness, AbilityType.NoEffectStatusBlindness)]
        [InlineData(StatusType.PersistentPoison, AbilityType.NoEffectPoison)]
        [InlineData(StatusType.Sleep, null)]
        public void StatusIsGuardedByItsAbility(StatusType status, AbilityType? expected)
        {
            Assert.Equal(expected, status.ToGuardAbilityType());
        }

        [Theory]
        [InlineData(ItemCategoryType.Weapon, true, SealType.Weapon)]
        [InlineData(ItemCategoryType.Arrow, true, SealType.None)]
        [InlineData(ItemCategoryType.Food, false, SealType.Food)]
        [InlineData(ItemCategoryType.Gold, false, SealType.None)]
        public void ItemCategoryTellsEquipmentAndSeal(ItemCategoryType type, bool canEquip, SealType seal)
        {
            Assert.Equal(canEquip, type.CanEquip());
            Assert.Equal(seal, type.ToSealType());
        }

        [Fact]
        public async Task RemainingTimeCountsDownFromTheExpeditionsLength()
        {
            // An expedition of 30 minutes started 10 minutes ago leaves 20 minutes; the range
            // allows 5 seconds for the time that passes between building the start and reading
            // RemainingTime.
            const int startedMinutesAgo = 10, expectedMinutes = 20;
            var masters = await MasterData.LoadAsync(new GetExpeditionMastersResponse(new[] { new ExpeditionMaster(1, minutes: 30) }));
            var expedition = new CurrentExpedition(expeditionMasterId: 1, startDateTime: DateTimeOffset.Now.AddMinutes(-startedMinutesAgo));
            expedition.SetRepository(masters);

            var remaining = expedition.RemainingTime;

            Assert.InRange(remaining, TimeSpan.FromMinutes(expectedMinutes) - TimeSpan.FromSeconds(5), TimeSpan.FromMinutes(expectedMinutes));
        }

        /// <summary>
        /// A remaining time of a day and a half shows its whole days, then the hours left over.
        /// </summary>
        [Fact]
        public void ATimeOverADayShowsItsWholeDaysAndTheRest()
        {
            Assert.Equal("1日12:00:00", TimeSpan.FromHours(36).Format());
        }
    }
}
