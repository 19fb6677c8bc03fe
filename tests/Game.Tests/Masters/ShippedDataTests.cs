/*
 * Loads the data that ships with the game and checks it in two ways: through the MasterData
 * repository and its look-ups, and through the startup and master APIs built on MasterData.Core
 * over the same JSON. The look-up test relies on the repository linking masters to each other, so
 * it compares instances with Assert.Same. The coherence test gathers each table through the API
 * and checks that each id a master names exists in the table it points to. It also checks that
 * skill and ability ids are defined in their enums.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BrateVo.DotRike;
using WelneLio.Inventories;
using Xunit;

namespace Game.Tests.Masters
{
    public class ShippedDataTests
    {
        [Fact]
        public async Task ShippedDataLoadsThroughTheApiAndAnswersLookUps()
        {
            var masters = await MasterData.LoadAsync(MasterData.ShippedJson);

            var bread = masters.GetItem(4);
            Assert.Equal(ItemCategoryType.Food, bread.Type);
            Assert.Equal(SkillType.Bread, bread.SkillId);
            // An unknown id and a null id both answer null rather than throwing.
            Assert.Null(masters.GetItem(999));
            Assert.Null(masters.GetItem(null));

            // The repository is handed to every master, so their own look-ups answer.
            var dungeon = masters.GetDungeon(1);
            // The helper and the table's GetItem with an Identity give the very same instance.
            Assert.Same(dungeon, masters.Dungeon.GetItem(1.ToIdentity()));
            Assert.Equal(new[] { 101, 102, 103 }, dungeon.FloorMaster.FloorIds);
            Assert.Equal(2, dungeon.DungeonRewards.Single().GiftMaster.Id);
            Assert.Equal(new[] { masters.GetCharacter(1), masters.GetCharacter(2) }, dungeon.CharacterMaster);

            // Setting masters, and products linked to what buying them gives.
            Assert.Same(masters.DungeonSettingMaster, masters.DungeonSettingMaster.BoostProductMaster.GameSettingMasterDungeon);
            Assert.Same(masters.HomeSettingMaster, masters.GetProduct(4).GameSettingMasterHome);
            Assert.Same(masters.GetShop(3), masters.GetProduct(2).ShopMaster);
            Assert.Same(masters.GetCharacter(2), masters.GetProduct(7).CharacterMaster);
            Assert.Same(masters.ExpeditionSettingMaster.ExpeditionTicketMasters.Single(), masters.GetProduct(3).ExpeditionTicketMaster);
            // The privacy policy menu item, picked by its discriminator, comes back as the
            // OptionMenuPrivacyPolicy subtype.
            Assert.IsType<OptionMenuPrivacyPolicy>(masters.OptionMenuSettingMaster.Items.Single(x => x.Discriminator == OptionMenuType.PrivacyPolicy));

            Assert.NotNull(masters.GetBonusAbilityLottery(ItemCategoryType.Weapon));
            // Weapons have a bonus ability lottery; food has none and answers null.
            Assert.Null(masters.GetBonusAbilityLottery(ItemCategoryType.Food));
            Assert.Equal("閉じる", masters.GetTermDefinition(new Identity("Common.Close")).DisplayTerm);
            // Levels are sorted before the compare, so the stored order doesn't matter, only that
            // levels 1 to 5 each appear exactly once.
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, masters.PlayerExps.Select(x => x.Level).OrderBy(x => x));
        }

        [Fact]
        public async Task StartUpAnswersComeFromTheShippedData()
        {
            var api = new StartupApi(MasterData.Core(MasterData.ShippedJson));

            Assert.Equal("1", (await api.GetMasterVersionAsync()).MasterVersion.Version);
            Assert.Equal("1", (await api.GetResourceSettingAsync(new GetResourceSettingRequest())).ResourceInfo.Version);
            // The shipped data sets no server URL, so the base URL is null; the clock's answer
            // only has to be set.
            Assert.Null((await api.GetServerUrlAsync(new GetServerUrlRequest())).BaseUrl);
            Assert.NotEqual(default(DateTimeOffset), (await api.GetDateTimeNowAsync()).Now);
        }

        /// <summary>
        /// The dungeon can be played through: every id a master names exists, and every skill and
        /// ability is one the enums know.
        /// </summary>
        [Fact]
        public async Task ShippedDataIsCoherent()
        {
            var api = new MasterApi(MasterData.Core(MasterData.ShippedJson));
            // Item ids are gathered once into an array, since several checks below look items up
            // in it.
            var items = (await api.GetItemMastersAsync()).Masters.Select(x => x.Id).ToArray();
            var enemies = (await api.GetEnemyMastersAsync()).Masters;
            var traps = (await api.GetTrapMastersAsync()).Masters;
            var settings = (await api.GetFloorSettingMastersAsync()).Masters;
            var fixedFloors = (await api.GetFixedFloorMastersAsync()).Masters.Select(x => x.Id).ToArray();
            var gifts = (await api.GetGiftMastersAsync()).Masters;

            foreach (var floor in (await api.GetFloorMastersAsync()).Masters)
                Assert.All(floor.FloorIds, id => Assert.Contains(id, settings.Select(x => x.Id)));
            // Only fixed-floor settings are checked, and for them FixedFloorMasterId must have a
            // value, or Value throws.
            Assert.All(settings.Where(x => x.IsFixedFloor), x => Assert.Contains(x.FixedFloorMasterId.Value, fixedFloors));
            Assert.All((await api.GetFloorItemMastersAsync()).Masters, x => Assert.Contains(x.ItemId, items));
            Assert.All((await api.GetFloorEnemyMastersAsync()).Masters, x => Assert.Contains(x.EnemyId, enemies.Select(e => e.Id)));
            Assert.All((await api.GetFloorTrapMastersAsync()).Masters, x => Assert.Contains(x.TrapId, traps.Select(t => t.Id)));
            Assert.All((await api.GetEnemyDropItemMastersAsync()).Masters, x => Assert.Contains(x.ItemId, items));
            Assert.All(gifts.SelectMany(x => x.Items), x => Assert.Contains(x.ItemMasterId, items));
            Assert.All((await api.GetShopMastersAsync()).Masters, x => Assert.Contains(x.Item.ItemMasterId, items));
            Assert.All((await api.GetExpeditionMastersAsync()).Masters.SelectMany(x => x.Rewards), x => Assert.Contains(x.ItemMasterId, items));
            // Enemies without a drop crystal are skipped.
            Assert.All(enemies.Where(x => x.DropCrystal != null), x => Assert.Contains(x.DropCrystal.ItemMasterId, items));

            // Skills come from items, enemies and traps; a null skill means none and is dropped
            // before the check.
            var skills = (await api.GetItemMastersAsync()).Masters.Select(x => x.Skill)
                .Concat(enemies.Select(x => x.Skill)).Concat(traps.Select(x => x.Skill)).Where(x => x != null);
            // The id is passed as the failure message, so a failed check names the undefined id.
            Assert.All(skills, x => Assert.True(Enum.IsDefined(typeof(SkillType), x.Id), x.Id.ToString()));
            // EmptyIfNull lets an item without abilities add nothing instead of failing.
            var abilities = (await api.GetItemMastersAsync()).Masters.SelectMany(x => x.Abilities.EmptyIfNull());
            Assert.All(abilities, x => Assert.True(Enum.IsDefined(typeof(AbilityType), x.Id), x.Id.ToString()));
        }
    }
}
