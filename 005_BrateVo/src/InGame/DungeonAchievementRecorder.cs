using System.Collections.Generic;
using System.Linq;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// What a run adds to the galleries: the enemies defeated and the crystals they dropped, by
    /// enemy master, and the kinds of item picked up.
    /// </summary>
    public class DungeonAchievementRecorder
    {
        private readonly MasterRepository _masters;
        private readonly Dictionary<int, int> _killedCounts = new Dictionary<int, int>();
        private readonly Dictionary<int, int> _crystalDroppedCounts = new Dictionary<int, int>();
        private readonly HashSet<int> _acquiredItemIds = new HashSet<int>();

        public DungeonAchievementRecorder(MasterRepository masters)
        {
            _masters = masters;
        }

        /// <summary>
        /// One record per defeated enemy of an enemy gallery, one per kind of item picked up.
        /// </summary>
        public IEnumerable<GalleryAchievement> Achievements
        {
            get
            {
                var enemies = _masters.Galleries.OfType<GalleryMasterEnemy>()
                    .SelectMany(g => g.EnemyMasterIds.EmptyIfNull().Where(_killedCounts.ContainsKey)
                        .Select(e => (GalleryAchievement)new GalleryAchievementEnemy(g.Id, e, _killedCounts[e], GetCount(_crystalDroppedCounts, e))));
                var items = _acquiredItemIds.Select(e => (GalleryAchievement)new GalleryAchievementItem(0, e));
                return enemies.Concat(items).ToArray();
            }
        }

        public void RecordKilled(int enemyMasterId)
        {
            _killedCounts[enemyMasterId] = GetCount(_killedCounts, enemyMasterId) + 1;
        }

        public void RecordCrystalDropped(int enemyMasterId)
        {
            _crystalDroppedCounts[enemyMasterId] = GetCount(_crystalDroppedCounts, enemyMasterId) + 1;
        }

        public void RecordAcquiredItem(int itemMasterId)
        {
            _acquiredItemIds.Add(itemMasterId);
        }

        private static int GetCount(Dictionary<int, int> counts, int id)
        {
            int count;
            return counts.TryGetValue(id, out count) ? count : 0;
        }
    }
}
