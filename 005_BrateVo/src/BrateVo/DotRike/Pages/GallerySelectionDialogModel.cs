using System.Collections.Generic;
using System.Linq;
using GeneratedCommon.Dependency;
using WelneLio.Common;
using WelneLio.ComponentModel;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Pages
{
    /// <summary>
    /// One gallery: monsters, items or equipment. A run's recorder, when given, adds what was
    /// beaten and found in the run that is not saved yet.
    /// </summary>
    public class GallerySelectionDialogModel : DisposeOnDetachingBindableBase
    {
        public GallerySelectionDialogModel(GalleryMasterType type, InGame.DungeonAchievementRecorder dungeonAchievementRecorder, GalleryModel galleryModel, MasterRepository masters)
        {
            Type = type;
            if (type == GalleryMasterType.EnemyCharacter)
            {
                EnemyContentModels = CreateEnemyContentModels(masters, galleryModel, dungeonAchievementRecorder).ToArray();
                Progress = new Fraction<int>(EnemyContentModels.Count(x => x.IsUnlocked), EnemyContentModels.Length);
            }
            else
            {
                ItemContentModels = CreateItemContentModels(masters, galleryModel, dungeonAchievementRecorder, type).ToArray();
                Progress = new Fraction<int>(ItemContentModels.Count(x => x.IsUnlocked), ItemContentModels.Length);
            }
        }

        public GalleryMasterType Type { get; private set; }

        /// <summary>
        /// Set for the monster gallery only; ItemContentModels for the two others.
        /// </summary>
        public EnemyGallerySelectionContentModel[] EnemyContentModels { get; private set; }

        public ItemGallerySelectionContentModel[] ItemContentModels { get; private set; }

        /// <summary>
        /// Unlocked entries over all entries.
        /// </summary>
        public Fraction<int> Progress { get; private set; }

        public string Title
        {
            get
            {
                switch (Type)
                {
                    case GalleryMasterType.EnemyCharacter: return TermDefinition.GallerySelectionDialog.EnemyGallery;
                    case GalleryMasterType.Item: return TermDefinition.GallerySelectionDialog.ItemGallery;
                    default: return TermDefinition.GallerySelectionDialog.EquipmentGallery;
                }
            }
        }

        public static Fraction<int> GetGalleryProgress(MasterRepository masters, GalleryModel galleryModel, InGame.DungeonAchievementRecorder dungeonAchievementRecorder, GalleryMasterType type)
        {
            if (type == GalleryMasterType.EnemyCharacter)
            {
                var enemies = CreateEnemyContentModels(masters, galleryModel, dungeonAchievementRecorder).ToArray();
                return new Fraction<int>(enemies.Count(x => x.IsUnlocked), enemies.Length);
            }

            var items = CreateItemContentModels(masters, galleryModel, dungeonAchievementRecorder, type).ToArray();
            return new Fraction<int>(items.Count(x => x.IsUnlocked), items.Length);
        }

        /// <summary>
        /// The saved counts of the entry, plus the run's counts when a recorder is given. Example:
        /// 3 saved kills and 2 in the run give 5.
        /// </summary>
        public static GalleryAchievementEnemy GetTotalEnemyAchievement(GalleryModel galleryModel, InGame.DungeonAchievementRecorder dungeonAchievementRecorder, GalleryMasterEnemy master)
        {
            return GetTotalEnemyAchievement(galleryModel, dungeonAchievementRecorder, master, null);
        }

        /// <summary>
        /// A new record, so the saved one keeps its counts; it is tied to the masters when given,
        /// else it takes the saved record itself when there is no run to add.
        /// </summary>
        static GalleryAchievementEnemy GetTotalEnemyAchievement(GalleryModel galleryModel, InGame.DungeonAchievementRecorder recorder, GalleryMasterEnemy master, MasterRepository masters)
        {
            var saved = galleryModel.Achievements.OfType<GalleryAchievementEnemy>().FirstOrDefault(x => x.GalleryMasterId == master.Id);
            if (recorder == null && masters == null && saved != null) return saved;

            var records = GetAchievements(galleryModel, recorder).OfType<GalleryAchievementEnemy>().Where(x => x.GalleryMasterId == master.Id).ToArray();
            var total = new GalleryAchievementEnemy(master.Id, records.Select(x => x.EnemyMasterId).DefaultIfEmpty(master.EnemyMasterIds.First()).First(),
                records.Sum(x => x.KilledCount), records.Sum(x => x.CrystalDroppedCount));
            if (masters != null) total.SetRepository(masters);
            return total;
        }

        /// <summary>
        /// The saved achievements followed by those of the run.
        /// </summary>
        static IEnumerable<GalleryAchievement> GetAchievements(GalleryModel galleryModel, InGame.DungeonAchievementRecorder recorder)
        {
            return recorder == null ? galleryModel.Achievements : galleryModel.Achievements.Concat(recorder.Achievements);
        }

        static IEnumerable<EnemyGallerySelectionContentModel> CreateEnemyContentModels(MasterRepository masters, GalleryModel galleryModel, InGame.DungeonAchievementRecorder recorder)
        {
            return masters.Galleries.OfType<GalleryMasterEnemy>()
                .OrderBy(x => x.Order)
                .Select((x, index) => new EnemyGallerySelectionContentModel(index, GetTotalEnemyAchievement(galleryModel, recorder, x, masters)));
        }

        /// <summary>
        /// The equipment gallery holds what can be equipped (weapons, shields, arrows, rings); the
        /// item gallery food, potions, scrolls and wands.
        /// </summary>
        static IEnumerable<ItemGallerySelectionContentModel> CreateItemContentModels(MasterRepository masters, GalleryModel galleryModel, InGame.DungeonAchievementRecorder recorder, GalleryMasterType type)
        {
            var found = GetAchievements(galleryModel, recorder).OfType<GalleryAchievementItem>().Select(x => x.ItemMasterId).ToArray();
            return masters.Items
                .Where(x => type == GalleryMasterType.Equipment ? x.Type.CanEquip() : IsGalleryItem(x.Type))
                .OrderBy(x => x.Order)
                .Select((x, index) =>
                {
                    GalleryAchievementItem achievement = null;
                    if (found.Contains(x.Id))
                    {
                        achievement = new GalleryAchievementItem(0, x.Id);
                        achievement.SetRepository(masters);
                    }
                    return new ItemGallerySelectionContentModel(index, x, achievement);
                });
        }

        static bool IsGalleryItem(ItemCategoryType type)
        {
            return type == ItemCategoryType.Food || type == ItemCategoryType.Potion || type == ItemCategoryType.Magic || type == ItemCategoryType.Wand;
        }
    }
}
