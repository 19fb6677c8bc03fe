using System;
using System.Linq;
using BrateVo.DotRike;
using WelneLio.Randoms;

namespace InGame.FloorBuilder
{
    /// <summary>
    /// How one floor is made, read from its FloorSettingMaster: the counts are drawn between the
    /// master's minimum and maximum, both included.
    /// </summary>
    public class FloorSetting
    {
        readonly FloorSettingMaster _master;

        public FloorSetting(FloorSettingMaster master)
        {
            _master = master;
        }

        public bool IsFixedFloor { get { return _master.IsFixedFloor; } }
        public FixedFloorMaster FixedFloorMaster { get { return _master.FixedFloorMaster; } }
        public bool IsSpotlight { get { return _master.IsSpotlight; } }
        public int MapChipId { get { return _master.MapChipId; } }
        public int FloorColSize { get { return _master.FloorColSize; } }
        public int FloorRowSize { get { return _master.FloorRowSize; } }
        public int DiggingRate { get { return _master.DiggingRate; } }
        public int WaterRate { get { return _master.WaterRate; } }
        public int EnemyHouseProbability { get { return _master.EnemyHouseProbability; } }

        public int RandomFloorRoomCount(Random random) { return random.Next(_master.MinRoomCount, _master.MaxRoomCount + 1); }
        public int RandomEnemyCount(RandomBase random) { return random.Next(_master.MinEnemyCount, _master.MaxEnemyCount + 1); }
        public int RandomItemCount(RandomBase random) { return random.Next(_master.MinItemCount, _master.MaxItemCount + 1); }
        public int RandomTrapCount(RandomBase random) { return random.Next(_master.MinTrapCount, _master.MaxTrapCount + 1); }

        /// <summary>
        /// A monster house holds between half (rounded up) and all of the master's count.
        /// </summary>
        public int RandomEnemyHouseEnemyCount(RandomBase random) { return RandomHalfToAll(_master.EnemyHouseEnemyCount, random); }
        public int RandomEnemyHouseItemCount(RandomBase random) { return RandomHalfToAll(_master.EnemyHouseItemCount, random); }
        public int RandomEnemyHouseTrapCount(RandomBase random) { return RandomHalfToAll(_master.EnemyHouseTrapCount, random); }

        static int RandomHalfToAll(int count, RandomBase random)
        {
            return random.Next((count + 1) / 2, count + 1);
        }

        /// <summary>
        /// The items every such floor gets; with excludeEscapeItems, none that lead out of the
        /// dungeon. Unknown ids are dropped.
        /// </summary>
        public int[] PrearrangedItemMasterIds(bool excludeEscapeItems)
        {
            return _master.PrearrangedItemMasters.Where(e => e != null && !(excludeEscapeItems && e.IsDungeonEscape)).Select(e => e.Id).ToArray();
        }

        /// <summary>
        /// The enemies every such floor gets, in a random order: when the cells run short, chance
        /// decides which are left out.
        /// </summary>
        public int[] DrawPrearrangedEnemyIds(RandomBase random)
        {
            var ids = _master.PrearrangedEnemyIds.EmptyIfNull().ToArray();
            ids.Shuffle(random);
            return ids;
        }
    }
}
