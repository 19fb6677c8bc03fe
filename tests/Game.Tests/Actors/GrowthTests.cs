using System.Linq;
using System.Threading.Tasks;
using Game.Tests.Masters;
using InGame;
using Xunit;
using Assert = Xunit.Assert;

namespace Game.Tests.Actors
{
    public class GrowthTests
    {
        [Fact]
        public async Task TheLevelComesFromThePlayerExpMasters()
        {
            var masters = await MasterData.LoadAsync(MasterData.ShippedJson);
            var table = new PlayerExpTable(masters.PlayerExps);

            // The shipped table stops at level 4.
            Assert.Equal(4, table.PlayerMaxLevel);
            Assert.Equal(30, table.GetExpRequipedToLevel(3));
            // A level past the maximum asks for int.MaxValue, so it can never be reached.
            Assert.Equal(int.MaxValue, table.GetExpRequipedToLevel(5));
            // 5 exp is halfway through level 1. 30 lands exactly on level 3 with an empty bar, and
            // 500 stops at the top level with a full bar.
            Assert.Equal(System.Tuple.Create(1, 0.5f, 3), table.CalcExpInfo(5));
            Assert.Equal(System.Tuple.Create(3, 0f, 5), table.CalcExpInfo(30));
            Assert.Equal(System.Tuple.Create(4, 1f, 6), table.CalcExpInfo(500));
        }

        [Fact]
        public void HpComesBackByTheRateWithTheFractionCarried()
        {
            var updater = new HpNaturalHealingUpdater(30, 100, 90);
            // The remainder carries between turns: starting from 90, four turns give 1, 0, 0, 1
            // and leave 10 behind.
            var gains = Enumerable.Range(0, 4).Select(_ => updater.NextTurn()).ToArray();

            Assert.Equal(new[] { 1, 0, 0, 1 }, gains);
            Assert.Equal(10, updater.HpFraction);
            updater.UpdateMaxHp(250);
            // A larger maximum heals more per turn, and a zero maximum heals nothing.
            Assert.Equal(2, updater.NextTurn());
            Assert.Equal(0, new HpNaturalHealingUpdater(30, 0, 0).NextTurn());
        }

        [Fact]
        public void HungerFallsAPointEveryTenTurnsByTheRatio()
        {
            var updater = new SatietyUpdater(0);
            // At ratio 1 a point goes every 10 turns; at 0.5 it takes 20.
            Assert.Equal(1, Enumerable.Range(0, 10).Sum(_ => updater.Update(1f)));
            Assert.Equal(1, Enumerable.Range(0, 20).Sum(_ => updater.Update(0.5f)));

            var saved = new SatietyUpdater(0);
            saved.Update(1f);
            // The saved data keeps the turn already counted, so only nine more turns are needed.
            var resumed = new SatietyUpdater(saved.ToInterruptionData());
            Assert.Equal(1, Enumerable.Range(0, 9).Sum(_ => resumed.Update(1f)));
        }

        [Fact]
        public void AnAlertStartsAtThePercentOfTheMaximum()
        {
            // 25 percent of 40 is 10, so 10 counts as low and 11 does not.
            var checker = new ThresholdChecker(25);
            Assert.True(checker.EqualOrLessThan(10, 40));
            Assert.False(checker.EqualOrLessThan(11, 40));
        }
    }
}
