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
    /// These tests share the static engine loop and the scene, so the collection keeps them from
    /// running in parallel.
    /// </summary>
    [Collection("Engine")]
    public class PlayerTests
    {
        static async Task<(Player, MasterRepository)> CreateAsync(int hp, int satiety)
        {
            var masters = await MasterData.LoadAsync(MasterData.ShippedJson);
            // The loop is reset first so that errors or objects left by an earlier test don't
            // carry over.
            EngineLoop.Reset();
            // Camera.main looks up a camera by the MainCamera tag.
            var camera = new GameObject("Main Camera") { tag = "MainCamera" };
            camera.AddComponent<Camera>();
            var player = new Player("P", new HpData(hp, 20), new SatietyData(satiety, 100), new SatietyUpdater(0), 8, 8, 20, 5,
                new Ability[0], 0, 0, new Loc(5, 5), Dir.S, false, new int[0], 0, SSCharacter.Create(CharacterType.Player, 1, null),
                masters.DungeonSettingMaster, new PlayerExpTable(masters.PlayerExps), null, SealType.All);
            return (player, masters);
        }

        [Fact]
        public async Task ACursedWeaponStaysOnUntilTheCurseIsLifted()
        {
            var (player, masters) = await CreateAsync(20, 100);
            var sword = DungeonItemFactory.CreateWithValue(masters.GetItem(1), 2, null, ItemIdentificationType.All);
            sword.SetCurse();
            player.AddItem(sword);

            // Equipping a cursed weapon still puts it on, and its value of 2 brings offense to 6.
            // The result reports that it can't be taken off.
            Assert.Equal(EquipResult.CursedNotRemovable, player.EquipWeapon(sword));
            Assert.Equal(6, player.Offense);
            // A second call tries to remove it and is refused while the curse holds.
            Assert.Equal(EquipResult.CannotRemoveForCursed, player.EquipWeapon(sword));
            Assert.Same(sword, player.EquippedWeapon);
            sword.RemoveCurse();
            Assert.Equal(EquipResult.Removed, player.EquipWeapon(sword));
        }

        [Fact]
        public async Task TurnsHealByTheSettingAndHungerHurtsOnceSatietyIsGone()
        {
            var (player, _) = await CreateAsync(10, 1);
            var random = new XorshiftRandom(1);
            for (var turn = 1; turn <= 10; turn++)
            {
                player.OnTurnEnd(turn, true, random);
            }
            // Over ten turns HP rises from 10 to 12 and satiety drops from 1 to 0.
            Assert.Equal((12, 0), (player.Hp, player.Satiety));

            player.OnTurnEnd(11, true, random);
            // With satiety at 0, each turn now costs 1 HP instead of healing.
            Assert.Equal(11, player.Hp);
        }
    }
}
