/*
 * Tests turn-time behaviour driven by a frame-stepped engine loop: an enemy act that runs as a
 * coroutine across frames and spends its acts, termination and invalid acts, parallel coroutines,
 * a coroutine wrapper that absorbs failures, eased values and the play timer. Each test resets the
 * shared EngineLoop and then advances it by whole frames, so timings are written as frame counts.
 * The assertions hold only if each frame advances game time by 1/30 s; for example, 60 frames add
 * 2 seconds to the play timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrateVo.DotRike;
using InGame;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

namespace Game.Tests.Turn
{
    /// <summary>
    /// These classes all drive static EngineLoop state, so they share one xUnit collection, which
    /// keeps xUnit from running them at the same time.
    /// </summary>
    [Collection("Engine")]
    public class ActTests
    {
        /// <summary>
        /// An act that records each stage it reaches in Steps, so a test can see how far UpdateAct
        /// has taken it. Run waits on both game time and an outside task, which lets the test hold
        /// the act in the middle of its run.
        /// </summary>
        class StepAct : ActEnemyBase
        {
            readonly Task _task;
            public readonly List<string> Steps = new List<string>();

            public StepAct(Enemy enemy, Task task) : base(enemy)
            {
                _task = task;
            }

            /// <summary>
            /// Two acts are spent when the act finishes; the first test starts the enemy at 2 and
            /// expects 0 afterwards.
            /// </summary>
            public override int ConsumptionActCount { get { return 2; } }

            protected override IEnumerator Run(MainSystem sys)
            {
                Steps.Add("run");
                // At 1/30 s a frame this is 15 frames, so the 30 frames that the first test runs
                // get past it.
                yield return new WaitForSeconds(0.5f);
                // Stays pending until the test sets the source's result, so the act keeps running
                // however many frames pass.
                yield return _task;
                Steps.Add("ran");
            }

            protected override IEnumerator RunAdditional(MainSystem sys)
            {
                Steps.Add("additional");
                yield break;
            }

            public override void OnFinished(MainSystem sys)
            {
                Steps.Add("finished");
            }
        }

        /// <summary>
        /// Builds a lone enemy at (3, 3) facing south; hp is how much damage it takes to fall.
        /// </summary>
        static Enemy CreateEnemy(int hp = 10)
        {
            var master = new EnemyMaster(90, "slime", hp: hp);
            return new Enemy(master, master.Name, 1, new Loc(3, 3), Dir.S, SSCharacter.Create(CharacterType.Enemy, 1, null));
        }

        static MainSystem CreateSystem()
        {
            EngineLoop.Reset();
            return new GameObject("MainSystem").AddComponent<MainSystem>();
        }

        [Fact]
        public void AnActRunsAcrossFramesThenFinishesAndUsesItsActs()
        {
            var sys = CreateSystem();
            var enemy = CreateEnemy();
            enemy.SetActCount(2);
            var source = new TaskCompletionSource<bool>();
            var act = new StepAct(enemy, source.Task);

            // The first update starts Run, which records "run" before it reaches its first wait.
            act.UpdateAct(sys);
            Assert.True(act.IsRunning);
            Assert.Equal(new[] { "run" }, act.Steps);
            EngineLoop.RunFrames(30);
            // After 30 frames the wait is over but the task is still pending, so the act must
            // still be running.
            act.UpdateAct(sys);
            Assert.True(act.IsRunning);
            source.SetResult(true);
            EngineLoop.RunFrames(2);
            // With the task done, two frames let Run finish; at this update ran, additional and
            // finished have all been recorded in that order, and both acts are spent.
            act.UpdateAct(sys);

            Assert.True(act.IsFinished);
            Assert.Equal(new[] { "run", "ran", "additional", "finished" }, act.Steps);
            Assert.Equal(0, enemy.ActCount);
        }

        [Fact]
        public void ATerminatedActNeverRunsAndAFallenActorsActIsInvalid()
        {
            var sys = CreateSystem();
            var enemy = CreateEnemy();
            enemy.SetActCount(1);
            var act = new StepAct(enemy, Task.CompletedTask);

            Assert.False(act.IsInvalid());
            // Terminated before its first update, the act finishes without running any stage and
            // leaves the act count at 1.
            act.Terminate();
            act.UpdateAct(sys);
            Assert.True(act.IsFinished);
            Assert.Empty(act.Steps);
            Assert.Equal(1, enemy.ActCount);

            // Damage of 10 equals the enemy's 10 hp, so it falls, and any act built for it
            // afterwards is invalid.
            enemy.DamageHp(10, new DamageCause(CauseType.ItemWeapon, "x"), new WelneLio.Randoms.XorshiftRandom(1));
            Assert.True(new StepAct(enemy, Task.CompletedTask).IsInvalid());
        }

        [Fact]
        public void ParallelEndsWithTheLongestRoutine()
        {
            var sys = CreateSystem();
            var ended = new List<int>();
            // Yields one frame per count and then records its count, so the order in ended is the
            // order in which the routines finished.
            IEnumerator Wait(int frames)
            {
                for (var i = 0; i < frames; i++) yield return null;
                ended.Add(frames);
            }
            var done = false;
            IEnumerator Run()
            {
                yield return sys.Parallel(Wait(5), Wait(2), Wait(8));
                done = true;
            }
            sys.StartCoroutine(Run());

            // After 6 frames the 8-frame routine is still going, so the Parallel wait has not
            // ended; 4 more frames (10 in all) take it past 8.
            EngineLoop.RunFrames(6);
            Assert.False(done);
            EngineLoop.RunFrames(4);
            Assert.True(done);
            Assert.Equal(new[] { 2, 5, 8 }, ended);
        }

        [Fact]
        public void AWrappedCoroutineEndsEvenWhenItFails()
        {
            var sys = CreateSystem();
            IEnumerator Fail()
            {
                yield return null;
                throw new InvalidOperationException("x");
            }
            // Fail yields once and throws on its second step, which two frames reach.
            var wrapper = new CoroutineWrapper(Fail(), sys);

            EngineLoop.RunFrames(2);
            Assert.True(wrapper.IsFinished);
            // The exception counts as one engine error instead of leaving the wrapper unfinished;
            // clearing it keeps it out of later checks of Errors.
            Assert.Single(EngineLoop.Errors);
            EngineLoop.ClearErrors();
        }

        [Fact]
        public void AnEaseFollowsItsCurveAndEndsOnTheTarget()
        {
            var sys = CreateSystem();
            var values = new List<float>();
            // Eases x from 0 to 10 over 1 s and records each frame's value.
            sys.StartCoroutine(CAction.Ease(EaseType.InOutQuad, 1f, Vector3.zero, new Vector3(10f, 0f, 0f), p => values.Add(p.x)));

            EngineLoop.RunFrames(40);
            Assert.Equal(0f, values.First());
            // Frame 15 is 0.5 s, the middle of a symmetric in-out curve, so x is 5.
            Assert.Equal(5f, values[15], 3);
            // At 0.1 s InOutQuad is 2 × 0.1² = 0.02 of the way, giving x = 0.2; a linear ease
            // would already be at 1.
            Assert.True(values[3] < 0.3f);
            // The 40 frames run past the 30 that the ease takes, so the last value must land
            // exactly on 10.
            Assert.Equal(10f, values.Last());
        }

        [Fact]
        public void ThePlayTimeCountsOnlyWhileRunningFromWhereItWasSaved()
        {
            EngineLoop.Reset();
            // The timer starts from the saved 10 s and counts nothing until Start is called.
            var timer = new PlayTimer(TimeSpan.FromSeconds(10));
            EngineLoop.RunFrames(30);
            Assert.Equal(10, (int)timer.ElapsedTime.TotalSeconds);

            timer.Start();
            EngineLoop.RunFrames(60);
            timer.Stop();
            EngineLoop.RunFrames(60);
            // Only the 60 frames between Start and Stop count, so the total is 10 + 2 = 12 s.
            Assert.Equal(12, (int)Math.Round(timer.ElapsedTime.TotalSeconds));
        }
    }
}
