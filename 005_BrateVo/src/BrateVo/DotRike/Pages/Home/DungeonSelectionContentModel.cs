/*
 * Wraps one dungeon master for a selection-list entry. Name, id, type and the new flag are read
 * live from the master. The achievement dictionary and seal type are filled only when isRanking is
 * false, so a ranking-mode entry has both as null and shows no cleared icons.
 */
using System.Collections.Generic;
using WelneLio.ComponentModel;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Pages.Home
{
    public class DungeonSelectionContentModel : DisposeOnDetachingBindableBase
    {
        private DungeonMaster _master;

        public DungeonSelectionContentModel(DungeonModel dungeonModel, DungeonMaster master, bool isRanking)
        {
            _master = master;
            // Ranking entries skip the achievement and seal lookups entirely.
            if (!isRanking)
            {
                Achievement = _master.Achievement;
                Sealed = dungeonModel.GetSealed(master);
            }
        }

        public DungeonMaster Master
        {
            get { return _master; }
        }

        public int DungeonMasterId
        {
            get { return _master.Id; }
        }

        public string DungeonName
        {
            get { return _master.DungeonName; }
        }

        public Dictionary<DungeonAchievementType, bool> Achievement { get; private set; }

        public bool IsNew
        {
            get { return _master.IsNew; }
        }

        public DungeonType DungeonType
        {
            get { return _master.DungeonType; }
        }

        public SealType? Sealed { get; private set; }
    }
}
