/*
 * Tests skill effects on a live run of the first dungeon. StartDungeon builds a GameModel from the
 * shipped master data, loads the asset bundle and starts the run in a MainSystem placed under a
 * parent that supplies dialog models. Each test then builds a skill through SkillFactory and steps
 * its Use coroutine to the end with Run. Every wait on EngineLoop asserts that it finished and, if
 * it did not, prints EngineLoop.Errors. xUnit runs the Engine collection's classes one at a time,
 * and the shared engine loop and environment variable rely on that.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrateVo.DotRike;
using BrateVo.DotRike.Pages;
using BrateVo.DotRike.Pages.Dungeon;
using Game.Tests.Masters;
using GeneratedCommon.Serialization.Json;
using InGame;
using UnityEngine;
using WelneLio.Storage;
using WelneLio.UI.Controls;
using Xunit;
using Assert = Xunit.Assert;

namespace Game.Tests.Skills
{
    using GameModel = BrateVo.DotRike.Game.GameModel;

    /// <summary>
    /// The skill families' rules, each through SkillFactory as the game calls it, in a run of the
    /// shipped dungeon started as DungeonPage starts it.
    /// </summary>
    [Collection("Engine")]
    public class SkillFamilyTests
    {
        /// <summary>
        /// Stands in for the page above the dungeon: the bag that gives MainSystem its dialog
        /// models.
        /// </summary>
        class DungeonRoot : FrameworkElement
        {
        }

        static MainSystem StartDungeon()
        {
            // Each start points GAME_DATA_DIR at a new folder named with a fresh Guid.
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "skill-tests-" + Guid.NewGuid().ToString("N")));
            EngineLoop.Reset();
            var game = new GameModel(new LocalFolderStorage(Application.persistentDataPath), JsonSerializerFactory.Instance);
            // Off the engine's thread, whose context would wait for the frames this call holds up.
            Task.Run(() => game.LoadMastersAsync(new MasterApi(MasterData.Core(MasterData.ShippedJson)), CancellationToken.None)).Wait();
            // This runs only after the Wait above has finished loading the masters.
            game.LoadSyncResult();
            // The game's asset bundle, as MainScene loads it at the start.
            var bundle = AssetBundleAssetLoader.InitializeAsync("dotrike");
            // RunUntil steps frames until the bundle finishes; a false result fails the test.
            Assert.True(EngineLoop.RunUntil(() => bundle.IsCompleted));

            // The scene's camera, which follows the player.
            new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            var root = new GameObject("DungeonRoot").AddComponent<DungeonRoot>();
            // The dialog model factory goes into the root's data bag before MainSystem is placed
            // under the root.
            root.SetDataBagValue(new DialogModelFactory(game));
            var sys = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("MainSystem")).GetComponent<MainSystem>();
            sys.transform.SetParent(root.transform);

            var model = new DungeonGroupModel(game, 1, 1).GetDungeon();
            sys.StartCoroutine(sys.StartDungeonAsync(model,
                new InterruptionManager(model.DungeonModel.DungeonInterruptionStorage, model.DungeonModel.DungeonReplayInterruptionStorage),
                new ReplayManager(), new DungeonResultManager(model.DungeonModel.DungeonResultStorage, model.Masters), CancellationToken.None));
            // The wait ends once the player and floor exist; on timeout the message lists the
            // engine errors.
            Assert.True(EngineLoop.RunUntil(() => sys.Player != null && sys.Floor != null), string.Join("\n", EngineLoop.Errors));
            // Lets the remaining startup frames run before a test acts.
            EngineLoop.RunUntilIdle();
            return sys;
        }

        static void Run(MainSystem sys, IEnumerator routine)
        {
            var done = false;
            // The flag is set only when the wrapped routine has run to its end.
            sys.StartCoroutine(Then(routine, () => done = true));
            Assert.True(EngineLoop.RunUntil(() => done), string.Join("\n", EngineLoop.Errors));
        }

        static IEnumerator Then(IEnumerator routine, Action finished)
        {
            // Yielding an IEnumerator runs it as a nested coroutine, so finished is called only
            // after all of it.
            yield return routine;
            finished();
        }

        static SkillBase Create(MainSystem sys, int itemMasterId)
        {
            var item = sys.Masters.GetItem(itemMasterId);
            // The skill is owned by the item whose master supplies it.
            return SkillFactory.Create(item.Skill, new SkillOwner(SkillOwnerType.Item, item.SkillId, itemMaster: item));
        }

        [Fact]
        public void HealingRaisesHpUpToTheMaximum()
        {
            var sys = StartDungeon();
            var player = sys.Player;
            // This leaves the player at 1 HP.
            player.DamageHp(player.MaxHp - 1, new DamageCause(CauseType.Trap, "test"), sys.Random);

            // The shipped potion heals 25, more than this character's HP: it stops at the maximum.
            Run(sys, Create(sys, 13).Use(player, sys));

            // 1 + 25 is more than MaxHp, so Hp must equal MaxHp exactly.
            Assert.Equal(player.MaxHp, player.Hp);
        }

        [Fact]
        public void StatusIsSetThenEndsAfterItsTurns()
        {
            var sys = StartDungeon();
            var player = sys.Player;

            // The shipped sleep wand's 5 turns.
            Run(sys, Create(sys, 14).Use(player, sys));
            Assert.True(player.IsStatus(StatusType.DeepSleep));

            // The status must hold before each of the five turn ends and be gone after the fifth.
            for (var turn = 1; turn <= 5; turn++)
            {
                Assert.True(player.IsStatus(StatusType.DeepSleep));
                player.OnTurnEnd(turn, true, sys.Random);
            }
            Assert.False(player.IsStatus(StatusType.DeepSleep));
        }

        [Fact]
        public void DamageLowersTheTargetsHpByTheMastersValue()
        {
            var sys = StartDungeon();
            var room = sys.FindRoom(sys.Player.Loc);
            // The enemy goes on a free cell next to the player in the same room, where the room
            // damage reaches it.
            var loc = sys.Player.Loc.Neighbors().First(e => sys.CanPlaceCharacter(e, true) && sys.FindRoom(e) == room);
            var slime = sys.PlaceEnemy(1, loc, Dir.S);
            var hp = slime.Hp;

            // A room damage of exactly 3 reaches the slime beside the player.
            var skill = SkillFactory.Create(new Skill(SkillType.DamageInRoom, new[] { 3, 3 }), new SkillOwner(SkillOwnerType.Item, SkillType.DamageInRoom, itemMaster: sys.Masters.GetItem(15)));
            Run(sys, skill.Use(sys.Player, sys));

            Assert.Equal(hp - 3, slime.Hp);
        }

        [Fact]
        public void WarpMovesTheOwnerToAFreeFloorCell()
        {
            var sys = StartDungeon();
            var player = sys.Player;
            var from = player.Loc;

            var skill = SkillFactory.Create(new Skill(SkillType.CrystalHealAndWarp, new[] { 1 }), new SkillOwner(SkillOwnerType.Item, SkillType.CrystalHealAndWarp, itemMaster: sys.Masters.GetItem(10)));
            Run(sys, skill.Use(player, sys));

            // The warp must land on a new cell that is not a wall and holds no enemy.
            Assert.NotEqual(from, player.Loc);
            Assert.False(sys.Floor.IsWallCell(player.Loc));
            Assert.Null(sys.FindEnemy(player.Loc));
        }
    }
}
