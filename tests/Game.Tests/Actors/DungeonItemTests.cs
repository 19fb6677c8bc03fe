using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrateVo.DotRike;
using Game.Tests.Masters;
using InGame;
using Xunit;
using Assert = Xunit.Assert;

namespace Game.Tests.Actors
{
    public class DungeonItemTests
    {
        [Fact]
        public async Task AnItemShowsWhatThePlayerKnowsOfIt()
        {
            var masters = await MasterData.LoadAsync(MasterData.ShippedJson);
            var potion = DungeonItemFactory.CreateWithValue(masters.GetItem(13), 0, null, ItemIdentificationType.All & ~ItemIdentificationType.Potion);
            // With no kind known, the wand's name and its value of 5 both start hidden.
            var wand = DungeonItemFactory.CreateWithValue(masters.GetItem(7), 5, null, ItemIdentificationType.None);
            var bread = DungeonItemFactory.CreateWithValue(masters.GetItem(4), 0, null, ItemIdentificationType.Food);

            Assert.True(potion.IsUnidentified);
            Assert.Equal(string.Format(TermDefinition.DungeonPage.AliasOfPotionFormat, TermDefinition.Common.Unidentified), potion.DisplayName);
            Assert.False(bread.IsUnidentified);
            // Indirect identification shows the kind's name without the bracketed value; only
            // direct identification adds [5].
            wand.IdentifyIndirectly();
            Assert.Equal("ワープの杖", wand.DisplayName);
            wand.IdentifyDirectly();
            Assert.Equal("ワープの杖[5]", wand.DisplayName);
            Assert.Equal("ワープの杖[5]", wand.TrueName);
        }

        [Fact]
        public async Task OneComesOffAStackAsANewItem()
        {
            var masters = await MasterData.LoadAsync(MasterData.ShippedJson);
            var arrows = DungeonItemFactory.CreateWithValue(masters.GetItem(3), 10, null, ItemIdentificationType.All);
            // The curse is set before the split so the asserts can check that the new item
            // inherits it.
            arrows.SetCurse();
            var counts = new List<int>();
            // Subscribed after the curse, so only the split's change is recorded: one value, 9.
            arrows.ValueChanged.Subscribe(counts.Add);

            var one = arrows.RemoveOne();

            Assert.Equal((1, 9), (one.Value, arrows.Value));
            Assert.NotEqual(arrows.Id, one.Id);
            Assert.True(one.IsCursed);
            Assert.Equal(new[] { 9 }, counts);
            // ToItem keeps the stack's own id, master 3, the count left and the curse.
            Assert.Equal((arrows.Id, 3, 9, true), (arrows.ToItem().Id, arrows.ToItem().ItemMasterId, arrows.ToItem().Value, arrows.ToItem().IsCursed));
        }

        [Fact]
        public async Task AWeaponsCorrectionStaysWithinItsLimits()
        {
            var masters = await MasterData.LoadAsync(MasterData.ShippedJson);
            // Starting at 97, a raise of 3 ends at the cap, after which no further raise is
            // allowed.
            var sword = DungeonItemFactory.CreateWithValue(masters.GetItem(1), 97, null, ItemIdentificationType.All);

            Assert.True(sword.UpgradeStrength(3));
            Assert.Equal(DungeonItem.MaxStrengthCorrection, sword.Value);
            Assert.False(sword.CanUpgradeStrength());

            sword.DecreaseValue(99);
            // Two downgrades by 2 end at the floor of -3; at the floor a third is refused.
            Assert.True(sword.DowngradeStrength(2, -3));
            Assert.True(sword.DowngradeStrength(2, -3));
            Assert.Equal(-3, sword.Value);
            Assert.False(sword.DowngradeStrength(2, -3));
            // Repair lifts a negative correction back to 0.
            sword.Repair();
            Assert.Equal(0, sword.Value);
        }

        [Fact]
        public async Task MoldyBreadKeepsTheBreadsIdAndAKnownKindNeedsNoIdentification()
        {
            var masters = await MasterData.LoadAsync(MasterData.ShippedJson);
            var item = new Item(500, 4, 0, null, false);

            // The new master replaces the old one but the item keeps id 500.
            var changed = DungeonItemFactory.CreateFromItem(item, masters.GetItem(5), ItemIdentificationType.Food);

            Assert.Equal((500, 5), (changed.Id, changed.MasterId));
            Assert.True(changed.IsUnidentified);
            // A fresh item must get an id above the 500 just taken from an existing item.
            Assert.True(DungeonItemFactory.CreateWithValue(masters.GetItem(4), 0, null, ItemIdentificationType.None).Id > 500);
            // Crystals count as identified even when no kind is known.
            Assert.True(ItemIdentificationType.None.IsIdentified(ItemCategoryType.Crystal));
        }
    }
}
