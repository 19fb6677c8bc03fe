/*
 * Turns item master ids into field items at given cells, returning null when the id has no master
 * so callers can drop that slot.
 */
using WelneLio.Randoms;

namespace InGame.FloorBuilder
{
    public class FloorItemCreator
    {
        MasterGetter _masterGetter;
        Dungeon _dungeon;

        public FloorItemCreator(MasterGetter masterGetter, Dungeon dungeon)
        {
            _masterGetter = masterGetter;
            _dungeon = dungeon;
        }

        DungeonItem CreateDungeonItemOrNull(int masterId, RandomBase random)
        {
            var itemMaster = _masterGetter.FindItemMaster(masterId);
            // Items come from the dungeon's CreateItem with its identification flags.
            if(itemMaster != null) return _dungeon.CreateItem(itemMaster, random, _dungeon.ItemIdentificationFlags);
            else return null;
        }

        public FieldItemContentModel CreateOrNull(int masterId, Loc loc, RandomBase random)
        {
            var item = CreateDungeonItemOrNull(masterId, random);
            if(item != null) return new FieldItemContentModel(item, loc); ;
            return null;
        }

        /// <summary>
        /// Built like any other item, then tagged with mimicEnemyId through SetMimic before being
        /// wrapped at loc.
        /// </summary>
        public FieldItemContentModel CreateMimicOrNull(int itemMasterId, int mimicEnemyId, Loc loc, RandomBase random)
        {
            var item = CreateDungeonItemOrNull(itemMasterId, random);
            if(item != null)
            {
                item.SetMimic(mimicEnemyId);
                return new FieldItemContentModel(item, loc);
            }
            return null;
        }
    }
}
