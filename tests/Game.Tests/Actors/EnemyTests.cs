using System.Threading.Tasks;
using BrateVo.DotRike;
using Game.Tests.Masters;
using InGame;
using UnityEngine;
using WelneLio.Randoms;
using Xunit;
using Assert = Xunit.Assert;

namespace Game.Tests.Actors
{
    /// <summary>
    /// Tests in one xUnit collection run one at a time, so EngineLoop.Reset in one test cannot
    /// clear state another test is using.
    /// </summary>
    [Collection("Engine")]
    public class EnemyTests
    {
        /// <summary>
        /// Column 5 facing south; rows 5 and 6 put the two enemies in neighbouring cells of one
        /// column.
        /// </summary>
        static Enemy Place(EnemyMaster master, int row = 5)
        {
            return new Enemy(master, master.Name, master.ImageId, new Loc(row, 5), Dir.S, SSCharacter.Create(CharacterType.Enemy, master.ImageId, null));
        }

        [Fact]
        public async Task ABlowDealsAttackLessDefenceCutByProtection()
        {
            var masters = await MasterData.LoadAsync(MasterData.ShippedJson);
            EngineLoop.Reset();
            var goblin = Place(masters.GetEnemy(2));
            var slime = Place(masters.GetEnemy(1), 6);
            var bat = Place(masters.GetEnemy(3));
            var guarded = Place(new EnemyMaster(90, "guarded", hp: 20, abilities: new[] { new Ability(AbilityType.BeastProtector, 50) }), 6);
            var evasive = Place(new EnemyMaster(91, "evasive", hp: 20, abilities: new[] { new Ability(AbilityType.EvasionUp, 100) }), 6);

            // A fixed sequence random keeps the damage roll the same on every run.
            Assert.Equal(3, goblin.CalcDirectDamage(slime, new SequenceRandom(1u << 31)));
            // BeastProtector 50 cuts the bat's blow down to 1.
            Assert.Equal(1, bat.CalcDirectDamage(guarded, new SequenceRandom(1u << 31)));
            // EvasionUp 100 makes every blow miss.
            Assert.True(goblin.RollDirectDamage(evasive, new XorshiftRandom(7)).IsMiss);
            Assert.IsType<ActEnemyAttack>(goblin.CreateActAttack(slime, slime.Loc, new XorshiftRandom(7)));
            // The slime gets a body attack where the goblin gets a plain attack.
            Assert.IsType<ActEnemyBodyAttack>(slime.CreateActAttack(goblin, goblin.Loc, new XorshiftRandom(7)));
        }

        [Fact]
        public async Task SpeedStatusesSetTheActionsOfATurn()
        {
            var masters = await MasterData.LoadAsync(MasterData.ShippedJson);
            EngineLoop.Reset();
            var goblin = Place(masters.GetEnemy(2));

            goblin.OnTurnStart();
            Assert.Equal(1, goblin.ActCount);
            goblin.ApplyStatus(StatusType.DoubleSpeed, new StatusParams(3));
            goblin.OnTurnStart();
            Assert.Equal(2, goblin.ActCount);
            // DoubleSpeed is removed first so the two speed statuses are never held together.
            goblin.RemoveStatus(StatusType.DoubleSpeed);
            goblin.ApplyStatus(StatusType.HalfSpeed, new StatusParams(3));
            goblin.OnTurnStart();
            // Half speed gives no action this turn; after the turn ends, the next turn gives one
            // again.
            Assert.Equal(0, goblin.ActCount);
            goblin.OnTurnEnd(1, true, new XorshiftRandom(1));
            goblin.OnTurnStart();
            Assert.Equal(1, goblin.ActCount);
        }

        [Fact]
        public void ABombReadiesItsBlastWhenHitButNotByABlast()
        {
            EngineLoop.Reset();
            var bomb = Place(new EnemyMaster(92, "bomb", hp: 10, strategyId: StrategyType.Blast));

            // A hit flagged DisallowEnemyBlast must not ready the blast.
            bomb.DamageHp(3, new DamageCause(CauseType.Enemy, "x", CauseAttribute.DisallowEnemyBlast), new XorshiftRandom(1));
            Assert.Equal(EnemyPassiveAct.None, bomb.PassiveAct);
            bomb.DamageHp(3, new DamageCause(CauseType.ItemWeapon, "x"), new XorshiftRandom(1));
            // TakePassiveAct returns the readied act and clears it.
            Assert.Equal(EnemyPassiveAct.Blast, bomb.TakePassiveAct());
            Assert.Equal(EnemyPassiveAct.None, bomb.PassiveAct);
            // Both hits count: 10 - 3 - 3 = 4.
            Assert.Equal(4, bomb.Hp);
        }

        [Fact]
        public async Task ASavedEnemyComesBackWithItsGains()
        {
            var masters = await MasterData.LoadAsync(MasterData.ShippedJson);
            EngineLoop.Reset();
            var goblin = Place(masters.GetEnemy(2));
            goblin.IncreaseExpBonus(6);
            goblin.IncreaseOffenseCorrection(2);
            goblin.DamageHp(4, new DamageCause(CauseType.ItemWeapon, "x"), new XorshiftRandom(1));
            goblin.ChangeStrategy(StrategyType.Escape);

            var restored = Place(masters.GetEnemy(2));
            restored.Restore(goblin.ToInterruptionData());

            // The restored enemy keeps the damage taken (Hp 6) and the extra experience.
            Assert.Equal((10, 6, 10), (goblin.Exp, restored.Hp, restored.Exp));
            // Offense includes the +2 correction; Escape comes back as Runaway.
            Assert.Equal((6, StrategyType.Runaway), (restored.Offense, restored.StrategyType));
        }
    }
}
