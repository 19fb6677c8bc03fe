using GeneratedCommon.Data;

namespace BrateVo.DotRike.Pages
{
    /// <summary>
    /// One monster cell of the gallery; a monster is unlocked once it has been beaten.
    /// </summary>
    public class EnemyGallerySelectionContentModel : BindableBase
    {
        public EnemyGallerySelectionContentModel(int index, GalleryAchievementEnemy enemyAchievement)
        {
            Index = index;
            EnemyAchievement = enemyAchievement;
        }

        public int Index { get; private set; }

        public GalleryAchievementEnemy EnemyAchievement { get; private set; }

        public bool IsUnlocked => EnemyAchievement.KilledCount > 0;
    }
}
