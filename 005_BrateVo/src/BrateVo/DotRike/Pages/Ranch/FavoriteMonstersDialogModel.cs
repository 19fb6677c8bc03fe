/*
 * Edits a working copy of the gallery's favourite ids and writes it back to the gallery only when
 * Save finds a difference. The list shows one entry per distinct GalleryMasterId of the tamed
 * enemies.
 */
using System.Collections.Generic;
using System.Linq;
using GeneratedCommon.Data;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Pages.Ranch
{
    /// <summary>
    /// The tamed monsters, to mark or unmark as favourites; Save keeps the marks.
    /// </summary>
    public class FavoriteMonstersDialogModel : BindableBase
    {
        readonly GalleryModel _galleryModel;
        readonly List<int> _favorites;

        public FavoriteMonstersDialogModel(GalleryModel galleryModel)
        {
            _galleryModel = galleryModel;
            // A copy, so toggles leave the gallery unchanged until Save.
            _favorites = galleryModel.FavoriteMonsters.ToList();
            // Keeps the first tamed enemy of each id and numbers the entries after that: ids 5, 5,
            // 7 give two entries, index 0 for 5 and index 1 for 7.
            ContentModels = galleryModel.GetAllTamedEnemies()
                .GroupBy(x => x.GalleryMasterId).Select(x => x.First())
                .Select((x, index) => new EnemyGallerySelectionContentModel(index, x)).ToArray();
        }

        public EnemyGallerySelectionContentModel[] ContentModels { get; private set; }

        public int FavoriteCount => _favorites.Count;

        public bool IsFavorite(EnemyGallerySelectionContentModel content)
        {
            return _favorites.Contains(content.EnemyAchievement.GalleryMasterId);
        }

        public void ToggleFavorite(EnemyGallerySelectionContentModel content)
        {
            var id = content.EnemyAchievement.GalleryMasterId;
            // Remove returns false when the id is absent, and then it is added: with [3, 8],
            // toggling 8 gives [3] and toggling 2 gives [3, 8, 2].
            if (!_favorites.Remove(id)) _favorites.Add(id);
            OnPropertyChanged(nameof(FavoriteCount));
        }

        /// <summary>
        /// Keeps the favourites; false when they did not change.
        /// </summary>
        public bool Save()
        {
            // Both sides are sorted, so order does not count: [8, 3] against a stored [3, 8]
            // returns false and writes nothing.
            if (_favorites.OrderBy(x => x).SequenceEqual(_galleryModel.FavoriteMonsters.OrderBy(x => x))) return false;
            _galleryModel.UpdateFavoriteMonsters(_favorites);
            return true;
        }
    }
}
