using System;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Makes the items of a dungeon run. New items take instance ids above every id seen so far
    /// (ResetInstanceIds sets where a run starts), so ids stay unique and a replay gives the
    /// same ones.
    /// </summary>
    public static class DungeonItemFactory
    {
        static int _lastInstanceId;

        /// <summary>
        /// The next new item gets lastUsedId + 1.
        /// </summary>
        public static void ResetInstanceIds(int lastUsedId)
        {
            _lastInstanceId = lastUsedId;
        }

        /// <summary>
        /// A new item of the master with Value value, known on sight if the dungeon's flags say
        /// so for its category.
        /// </summary>
        public static DungeonItem CreateWithValue(ItemMaster master, int value, BonusAbility bonusAbility, ItemIdentificationType identificationFlags)
        {
            var item = new Item(++_lastInstanceId, master.Id, value, bonusAbility, false);
            return new DungeonItem(item, master, identificationFlags.IsIdentified(master.Type));
        }

        /// <summary>
        /// The item saved or carried in as item, made of the given master (which may differ
        /// from the item's, as when bread turns moldy); it keeps its id, Value, bonus and curse.
        /// </summary>
        public static DungeonItem CreateFromItem(Item item, ItemMaster master, ItemIdentificationType identificationFlags)
        {
            _lastInstanceId = Math.Max(_lastInstanceId, item.Id);
            var copy = new Item(item.Id, master.Id, item.Value, item.BonusAbility, item.IsCursed);
            return new DungeonItem(copy, master, identificationFlags.IsIdentified(master.Type));
        }
    }
}
