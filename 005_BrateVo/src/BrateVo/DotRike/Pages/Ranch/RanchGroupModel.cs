/*
 * Carries the game model and which monster category the ranch page shows. It picks the starting
 * category from the player's tamed and favorite monsters, builds the page model, and through
 * CreateRanchGroupModel makes copies that switch the category.
 */
using System.Linq;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Pages.Ranch
{
    public class RanchGroupModel
    {
        public GameModel GameModel { get; private set; }

        public RanchEnemyType RanchEnemyType { get; private set; }

        public RanchPageModel GetRanch()
        {
            return new RanchPageModel(this);
        }

        /// <summary>
        /// With no tamed monsters the category is Favorite, and it is also Favorite when favorites
        /// exist; only tamed monsters with no favorites start on Beast.
        /// </summary>
        public RanchGroupModel(GameModel gameModel)
        {
            GameModel = gameModel;

            //捕獲未所持の場合
            if (gameModel.GalleryModel.GetAllTamedEnemies().Count() == 0)
            {
                RanchEnemyType = RanchEnemyType.Favorite;
            }
            //お気に入り未登録の場合
            else if(gameModel.GalleryModel.FavoriteMonsters.Count() == 0)
            {
                RanchEnemyType = RanchEnemyType.Beast;
            }
            else
            {
                RanchEnemyType = RanchEnemyType.Favorite;
            }
        }

        RanchGroupModel(GameModel gameModel, RanchEnemyType type)
        {
            GameModel = gameModel;
            RanchEnemyType = type;
        }

        public RanchGroupModel CreateRanchGroupModel(RanchEnemyType type)
        {
            return new RanchGroupModel(GameModel, type);
        }
    }
}
