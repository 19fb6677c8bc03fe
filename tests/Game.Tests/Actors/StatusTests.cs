using System;
using System.Collections.Generic;
using BrateVo.DotRike;
using InGame;
using Xunit;
using Assert = Xunit.Assert;

namespace Game.Tests.Actors
{
    public class StatusTests
    {
        [Fact]
        public void AStatusLastsItsTurnsAndAPermanentOneStays()
        {
            var status = new Status();
            var removed = new List<StatusType>();
            status.ObserveRemove().Subscribe(e => removed.Add(e.Key));
            status.Apply(StatusType.Confusion, new StatusParams(3));
            // ushort.MaxValue turns makes the status permanent: it outlasts ElapseTurn and only
            // ClearPermanentFlags removes it.
            status.Apply(StatusType.Stealth, new StatusParams(ushort.MaxValue));
            // A zero-turn status is refused.
            Assert.False(status.Apply(StatusType.Seal, new StatusParams(0)));

            status.ElapseTurn();
            status.ElapseTurn();
            // After 2 of 3 turns, 1 remains and 2 have elapsed.
            Assert.Equal(1, status.TryGetStatusRemainingTurns(StatusType.Confusion));
            Assert.Equal(2, status.TryGetStatusElapsedTurns(StatusType.Confusion));
            status.ElapseTurn();

            Assert.False(status.Contains(StatusType.Confusion));
            // Expiry raises the remove event once, and only for the expired status.
            Assert.Equal(new[] { StatusType.Confusion }, removed);
            Assert.True(status.Contains(StatusType.Stealth));
            status.ClearPermanentFlags();
            Assert.False(status.Contains(StatusType.Stealth));
        }

        [Fact]
        public void ValuesOfAStatusGiveItsBonusesAndPoison()
        {
            var status = new Status();
            // With no poison there is no damage value at all.
            Assert.Null(status.CalcPoisonDamage(40));
            status.Apply(StatusType.PersistentPoison, new StatusParams(new[] { 5, 10 }));
            status.Apply(StatusType.ExpBonus, new StatusParams(new[] { 5, 20 }));
            status.Apply(StatusType.DirectAttackReflection, new StatusParams(4));

            // Against 40, poison does 4; against 5 it still does 1, not 0.
            Assert.Equal(4, status.CalcPoisonDamage(40));
            Assert.Equal(1, status.CalcPoisonDamage(5));
            // The bonus is read from the second value.
            Assert.Equal(20, status.ExpBonus);
            Assert.Equal(0, status.ItemDropProbabilityBonus);
            // Reflection given only a turn count reports 100.
            Assert.Equal(100, status.DirectAttackReflectionValue);
        }

        [Fact]
        public void SavedStatusesComeBackWithTheirTurns()
        {
            var status = new Status();
            status.Apply(StatusType.HalfSpeed, new StatusParams(new[] { 6, 7 }));
            status.ElapseTurn();

            var restored = new Status();
            restored.Apply(StatusType.Blindness, new StatusParams(9));
            // Restore replaces the current statuses rather than merging, so Blindness is gone.
            restored.Restore(status.ToInterruptionData());

            Assert.False(restored.Contains(StatusType.Blindness));
            // 6 turns less the one elapsed leaves 5, and the value 7 at index 1 survives the round
            // trip.
            Assert.Equal(5, restored.TryGetStatusRemainingTurns(StatusType.HalfSpeed));
            Assert.Equal(7, restored.TryGetStatusOne(StatusType.HalfSpeed).SafeGetValue(1, 0));
        }
    }
}
