using System.Linq;
using BrateVo.DotRike;
using WelneLio.Randoms;

namespace InGame
{
    /// <summary>
    /// The masters the dungeon reads. A look-up of an unknown id gives null, never an exception.
    /// </summary>
    public class MasterGetter
    {
        readonly MasterRepository _masters;
        PlayerExpTable _playerExpTable;

        public MasterGetter(MasterRepository masters)
        {
            _masters = masters;
        }

        public GameSettingMasterDungeon DungeonSettingMaster { get { return _masters.DungeonSettingMaster; } }

        public PlayerExpTable PlayerExpTable
        {
            get { return _playerExpTable ?? (_playerExpTable = new PlayerExpTable(_masters.PlayerExps)); }
        }

        public ItemMaster FindItemMaster(int id) { return _masters.GetItem(id); }
        public EnemyMaster FindEnemyMaster(int id) { return _masters.GetEnemy(id); }
        public TipsMaster FindTipsMaster(int id) { return _masters.GetTips(id); }
        public TrapMaster FindTrapMaster(int id) { return _masters.GetTrap(id); }

        /// <summary>
        /// A floor with no setting of its own is a plain random floor of the shipped first
        /// floor's size and counts.
        /// </summary>
        public FloorSettingMaster GetFloorSettingMasterOrDefault(int floorId)
        {
            return _masters.GetFloorSetting(floorId) ?? new FloorSettingMaster(floorId, floorColSize: 40, floorRowSize: 24,
                minRoomCount: 3, maxRoomCount: 5, minEnemyCount: 2, maxEnemyCount: 3, minItemCount: 3, maxItemCount: 5, minTrapCount: 1, maxTrapCount: 2);
        }

        /// <summary>
        /// The items that can lie on the floor, with their weights; unknown items are left out,
        /// and with excludeEscapeItems also those that lead out of the dungeon.
        /// </summary>
        public FloorItemMaster[] CollectFloorItemMasters(int floorId, bool excludeEscapeItems)
        {
            return _masters.FloorItems
                .Where(e => e.FloorId == floorId && e.ItemMaster != null && !(excludeEscapeItems && e.ItemMaster.IsDungeonEscape))
                .OrderBy(e => e.Id).ToArray();
        }

        public FloorEnemyMaster[] CollectFloorEnemyMasters(int floorId)
        {
            return _masters.FloorEnemies.Where(e => e.FloorId == floorId).OrderBy(e => e.Id).ToArray();
        }

        public FloorTrapMaster[] CollectFloorTrapMasters(int floorId)
        {
            return _masters.FloorTraps.Where(e => e.FloorId == floorId).OrderBy(e => e.Id).ToArray();
        }

        /// <summary>
        /// What an enemy leaves behind: an item of the drop table of the enemy's dungeon
        /// (EnemyMaster.DropItemTableDungeonMasterId), drawn by the table's weights; null when the
        /// table holds no known item.
        /// </summary>
        public ItemMaster RandomChooseEnemyDropItemMasterOrNull(EnemyMaster enemyMaster, RandomBase random)
        {
            var drops = _masters.EnemyDropItems
                .Where(e => e.DungeonId == enemyMaster.DropItemTableDungeonMasterId && e.Probability > 0 && _masters.GetItem(e.ItemId) != null)
                .OrderBy(e => e.Id).ToArray();
            if (drops.Length == 0) return null;
            return _masters.GetItem(drops[GameUtils.ChooseWithProbability(drops.Select(e => e.Probability).ToArray(), random)].ItemId);
        }

        /// <summary>
        /// What a mimic looks like: one of the items that lie on some floor, each equally likely.
        /// </summary>
        public ItemMaster RandomChooseItemMasterForMimic(RandomBase random)
        {
            var masters = _masters.FloorItems.Select(e => e.ItemMaster).Where(e => e != null).Distinct().OrderBy(e => e.Id).ToArray();
            return masters[random.Next(masters.Length)];
        }
    }
}
