/*
 * Checks the display texts of items: the comparison of a weapon's attack against the equipped one,
 * and the coloured name of a cursed item.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using BrateVo.DotRike;
using GeneratedCommon.Serialization.Json;
using Game.Tests.Masters;
using WelneLio.Storage;
using Xunit;

namespace Game.Tests.GameModel
{
    using GameModel = BrateVo.DotRike.Game.GameModel;

    public class ItemTextTests
    {
        [Fact]
        public async Task WeaponsCompareWithTheEquippedOneAndNamesTakeTheirColour()
        {
            var game = new GameModel(new LocalFolderStorage(Path.Combine(Path.GetTempPath(), "itemtext-" + Guid.NewGuid().ToString("N"))), JsonSerializerFactory.Instance);
            await game.LoadMastersAsync(new MasterApi(MasterData.Core(MasterData.ShippedJson)), CancellationToken.None);
            game.LoadSyncResult();
            var equipped = game.ItemModel.CreateItem(1);
            game.ItemModel.AddToBaggage(equipped, 1);
            game.ItemModel.Equip(equipped.Id);
            var better = game.ItemModel.CreateItem(1, 2);

            // The equipped plain master 1 has attack 4 and the created one has 6. The text puts
            // the equipped value first and wraps the new value in a colour tag.
            Assert.Equal("攻撃力 4 → <color=#00E6FF>6</color>", better.GetComparisonText(game.ItemModel));
            // An item that is not a weapon gives an empty comparison.
            Assert.Equal("", game.ItemModel.CreateItem(4).GetComparisonText(game.ItemModel));
            var cursed = game.ItemModel.CreateItem(1);
            cursed.IsCursed = true;
            // A cursed item's display name is wrapped in a colour tag.
            Assert.Equal("<color=#BB55FF>" + cursed.GetDisplayName() + "</color>", cursed.GetDisplayNameWithColor());
        }
    }
}
