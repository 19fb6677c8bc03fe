/*
 * Holds what the dungeon detail dialog displays for one dungeon master. Name, type, description,
 * floor count and the record-group flag are read from the master on every get. Clear count,
 * achievement dictionary, total play count, item rule and seal type are taken once in the
 * constructor, so the counts and seal state show the player's dungeon model as it was at
 * construction.
 */
using System.Collections.Generic;
using WelneLio.ComponentModel;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Pages.Home
{
    public class DungeonDetailDialogModel : DisposeOnDetachingBindableBase
    {
        private DungeonMaster _dungeonMaster;

        public DungeonDetailDialogModel(DungeonModel dungeonModel, DungeonMaster dungeonMaster)
        {
            _dungeonMaster = dungeonMaster;
            // Counts are looked up by the master's Id, while GetSealed receives the whole master.
            DungeonClearCount = dungeonModel.GetAchievedCount(dungeonMaster.Id);
            DungeonAchievement = dungeonMaster.Achievement;
            DungeonTotalPlayCount = dungeonModel.GetTotalPlayCount(dungeonMaster.Id);
            CanBringItem = dungeonMaster.CanBringItem;
            Sealed = dungeonModel.GetSealed(dungeonMaster);
        }

        public string DungeonName
        {
            get { return _dungeonMaster.DungeonName; }
        }

        public DungeonType DungeonType
        {
            get { return _dungeonMaster.DungeonType; }
        }

        public string DungeonDescription
        {
            get { return _dungeonMaster.Description; }
        }

        public int DungeonFloorCount
        {
            get { return _dungeonMaster.FloorCount; }
        }

        public int DungeonClearCount { get; private set; }

        public Dictionary<DungeonAchievementType, bool> DungeonAchievement { get; private set; }

        public int DungeonTotalPlayCount { get; private set; }

        public bool DungeonRecordGroupEnabled
        {
            // Puzzle dungeons hide the clear and play record rows.
            get { return !_dungeonMaster.IsPuzzle; }
        }

        public bool CanBringItem { get; }

        public SealType? Sealed { get; private set; }
    }
}
