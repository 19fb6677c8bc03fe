/*
 * Page model for the ranch. It reads masters, gallery and home data through the group model, and
 * turns the current category into the list of tamed monsters to show. It also builds the content
 * models for the gallery detail dialog. Favorite reads and updates and the rancher talk id are
 * passed straight through to the gallery and home models.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.ResourceModel;

namespace BrateVo.DotRike.Pages.Ranch
{
    public class RanchPageModel
    {
        RanchGroupModel GroupModel { get; set; }

        MasterRepository Masters => GroupModel.GameModel.Masters;

        GalleryModel GalleryModel => GroupModel.GameModel.GalleryModel;

        HomeModel HomeModel => GroupModel.GameModel.HomeModel;

        /// <summary>
        /// Read through from the group model, which keeps it fixed for the life of this page model.
        /// </summary>
        public RanchEnemyType RanchEnemyType => GroupModel.RanchEnemyType;

        public RanchPageModel(RanchGroupModel groupModel)
        {
            GroupModel = groupModel;
        }

        public IEnumerable<GalleryMasterEnemy> GetTameEnemies()
        {
            switch (RanchEnemyType)
            {
                case RanchEnemyType.Beast:
                    return GalleryModel.GetTameEnemies(EnemyType.Beast);

                case RanchEnemyType.Inorganic:
                    return GalleryModel.GetTameEnemies(EnemyType.Inorganic);

                case RanchEnemyType.DemiHuman:
                    return GalleryModel.GetTameEnemies(EnemyType.DemiHuman);

                case RanchEnemyType.Slime:
                    return GalleryModel.GetTameEnemies(EnemyType.Slime);

                case RanchEnemyType.Other:
                    // Other merges three enemy types in this order: NonAttribute, then Plant, then
                    // Try.
                    return GalleryModel.GetTameEnemies(EnemyType.NonAttribute)
                        .Concat(GalleryModel.GetTameEnemies(EnemyType.Plant))
                        .Concat(GalleryModel.GetTameEnemies(EnemyType.Try));

                // Favorite, and any value not listed above, filters all tamed monsters by the
                // favorite id list, which is copied once before the filter runs.
                case RanchEnemyType.Favorite:
                default:
                    var favorites = GetFavorites();
                    return GalleryModel.GetAllTamedEnemies()
                        .Where(x => favorites.Contains(x.GalleryMasterId))
                        .Select(x => (GalleryMasterEnemy)x.GalleryMaster);
            }
        }

        public IEnumerable<EnemyGallerySelectionContentModel> CreateContentModels(IEnumerable<GalleryMasterEnemy> enemies)
        {
            // Each content gets its position after sorting by Order, starting at 0. The query is
            // lazy, so it runs again on every enumeration.
            return enemies.OrderBy(x => x.Order).Select((x, index) =>
            {
                var achievement = GallerySelectionDialogModel.GetTotalEnemyAchievement(GalleryModel, null, x);
                return new EnemyGallerySelectionContentModel(index, achievement);
            });
        }

        public List<int> GetFavorites()
        {
            return GalleryModel.FavoriteMonsters.ToList();
        }

        public void SetFavorites(IEnumerable<int> favorites)
        {
            GalleryModel.UpdateFavoriteMonsters(favorites);
        }

        public int? NextRancherDramaId()
        {
            return HomeModel.NextRancherDramaId();
        }
    }
}
