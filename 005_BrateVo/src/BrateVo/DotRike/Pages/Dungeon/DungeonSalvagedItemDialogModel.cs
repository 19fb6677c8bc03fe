using System;
using System.Collections.Generic;
using System.Linq;
using GeneratedCommon.Data;
using BrateVo.DotRike.Pages.Home;

namespace BrateVo.DotRike.Pages.Dungeon
{
    /// <summary>
    /// The items brought home from a run, equipped ones marked; cursed equipment comes home
    /// unequipped, which the description then says.
    /// </summary>
    public class DungeonSalvagedItemDialogModel : BindableBase
    {
        public DungeonSalvagedItemDialogModel(IEnumerable<Item> items, Func<Item, bool> isEquipped, bool isEquippedItemCursed)
        {
            ContentModels = items.Select(x => new HomeItemSelectionContentModel(x, isEquipped(x))).ToArray();
            Description = isEquippedItemCursed
                ? TermDefinition.DungeonPage.SalvagedItems + "\n" + TermDefinition.DungeonPage.RemoveEquipmentStateOfCursedItems
                : TermDefinition.DungeonPage.SalvagedItems;
        }

        public HomeItemSelectionContentModel[] ContentModels { get; private set; }

        public string Description { get; private set; }
    }
}
