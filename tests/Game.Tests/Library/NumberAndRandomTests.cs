/*
 * Tests the ratio types Percentage, Permyriad, Ratio and PerMillion, the Number conversions,
 * display formatting, and XorshiftRandom's sequence, range and Hit rules. FixedRandom returns one
 * set value every time, so Hit's cut-off can be checked exactly.
 */
using System;
using System.Linq;
using GeneratedCommon.CommonTypes;
using GeneratedCommon.Serialization;
using WelneLio;
using WelneLio.Common;
using WelneLio.Randoms;
using Xunit;

namespace Game.Tests.Library
{
    public class NumberAndRandomTests
    {
        [Fact]
        public void RatioTypesScaleByTheirDenominators()
        {
            // Worked numbers: 200 × 25% = 50.0, Quotient of 25% is 0.25, and 50% × 50% = 25%.
            Assert.Equal((50.0, 0.25, new Percentage(25)), (200 * new Percentage(25), new Percentage(25).Quotient, new Percentage(50) * new Percentage(50)));
            Assert.Equal((new Permyriad(3333), 0.0, (double)int.MaxValue), (Permyriad.Division(1, 3), 3 * new Permyriad(3333), int.MaxValue * Permyriad.Unit));
            Assert.Equal((1.5, new Ratio(0.25)), (3.0 * new Ratio(0.5), new Ratio(0.5) * new Ratio(0.5)));
            // Multipliers around the whole add up: +10% and +20% make +30%.
            Assert.Equal(new PerMillion(1300000), PerMillion.AddRatio(new PerMillion(1100000), new PerMillion(1200000)));
            // Each PerMillion is a multiplier around 1000000, so 1.1, 0.9 and 1.5 add +10%, −10%
            // and +50% for a total of 1.5. An empty list sums to Unit.
            Assert.Equal(new PerMillion(1500000), PerMillion.SumRatio(new[] { new PerMillion(1100000), new PerMillion(900000), new PerMillion(1500000) }));
            Assert.Equal(PerMillion.Unit, PerMillion.SumRatio(new PerMillion[0]));
            Assert.Equal(new Id<Sample>(6), (Id<Sample>)5 + 1);
        }

        [Fact]
        public void NumberConvertsBetweenIntegerKindsButKeepsNullBoolAndFloatApart()
        {
            Number minusOne = -1L;
            // A Number holding a long converts to other integer kinds, nullable ones included.
            Assert.Equal((-1, (short)-1, (long?)-1), ((int)minusOne, (short)minusOne, (long?)minusOne));

            Number none = (int?)null;
            // A null Number reports IsNull, casts to a null int?, and TryGet returns false.
            Assert.Equal((true, null, false), (none.IsNull, (int?)none, none.TryGet(out int _)));
            // Casting an integer Number to bool or double throws InvalidCastException, so integers
            // do not turn into other kinds.
            Assert.Throws<InvalidCastException>(() => (bool)(Number)1);
            Assert.Throws<InvalidCastException>(() => (double)(Number)1);

            var time = new DateTimeOffset(2020, 1, 2, 3, 4, 5, TimeSpan.FromHours(-5));
            // A DateTimeOffset round-trips through Number and keeps its −5 hour offset.
            Assert.Equal((time, time.Offset), ((DateTimeOffset)(Number)time, ((DateTimeOffset)(Number)time).Offset));
        }

        [Fact]
        public void NumbersForDisplayGetSeparatorsPaddingPercentagesAndProgress()
        {
            Assert.Equal(("1,234,567", "-1,000", "007", "2.5%", "100%"),
                (1234567L.ToSeparateString(), (-1000).ToSeparateString(), 7.ToZeroPadding(3), 0.025.ToPercentage(1), 1.0.ToPercentage(0)));
            // An empty total shows no progress.
            Assert.Equal((0.25, 0.0), (new Fraction<int>(1, 4).ToProgress(), new Fraction<int>(0, 0).ToProgress()));
        }

        [Fact]
        public void XorshiftRepeatsItsSequenceForOneSeed()
        {
            // Each call starts a new generator from the seed and takes its first 100 values.
            uint[] Draw(uint seed)
            {
                var random = new XorshiftRandom(seed);
                return Enumerable.Range(0, 100).Select(_ => random.NextUInt()).ToArray();
            }

            // Marsaglia's xorshift128 starting words give 3701687786 first.
            Assert.Equal(3701687786u, Draw(0)[0]);
            Assert.Equal(Draw(42), Draw(42));
            Assert.NotEqual(Draw(42), Draw(43));
        }

        /// <summary>
        /// The cases cover a range around zero, a width-one range, an empty range (5,5), a reversed
        /// range (5,2), and the widest int range.
        /// </summary>
        [Theory]
        [InlineData(-3, 4)]
        [InlineData(10, 11)]
        [InlineData(5, 5)]
        [InlineData(5, 2)]
        [InlineData(int.MinValue, int.MaxValue)]
        public void NextStaysInRangeAndReachesBothEnds(int min, int max)
        {
            var random = new XorshiftRandom(7);
            var draws = Enumerable.Range(0, 5000).Select(_ => random.Next(min, max)).ToArray();
            // An empty range gives its minimum.
            var last = Math.Max(min, max - 1);

            Assert.All(draws, x => Assert.InRange(x, min, last));
            // The long cast keeps last − min from overflowing int in the MinValue..MaxValue case.
            // Only narrow ranges check that every value appears: for (−3, 4), all of −3..3 must
            // show up in 5000 draws.
            if ((long)last - min < 100) Assert.Equal(Enumerable.Range(min, last - min + 1), draws.Distinct().OrderBy(x => x));
        }

        class FixedRandom : RandomBase
        {
            public uint Value;
            public override uint NextUInt() => Value;
        }

        [Fact]
        public void HitHoldsToItsBoundsAndProbability()
        {
            var random = new XorshiftRandom(11);
            int Hits(Func<bool> hit) => Enumerable.Range(0, 20000).Count(_ => hit());

            // A zero chance never hits and Unit always hits in 20000 tries, for Percentage,
            // Permyriad and PerMillion alike.
            Assert.Equal((0, 20000), (Hits(() => random.Hit(new Percentage(0))), Hits(() => random.Hit(Percentage.Unit))));
            Assert.Equal((0, 20000), (Hits(() => random.Hit(new Permyriad(0))), Hits(() => random.Hit(PerMillion.Unit))));
            // A 25% chance should hit about 5000 of 20000 times; 4700 to 5300 is the accepted
            // window.
            Assert.InRange(Hits(() => random.Hit(new Percentage(25))), 4700, 5300);
            Assert.InRange(Hits(() => random.Hit(new PerMillion(250000))), 4700, 5300);
            // The draw runs from 1 to the denominator, so 2500 of 10000 draws hit.
            Assert.Equal((true, false), (new FixedRandom { Value = 2499 }.Hit(new Permyriad(2500)), new FixedRandom { Value = 2500 }.Hit(new Permyriad(2500))));
        }
    }
}
