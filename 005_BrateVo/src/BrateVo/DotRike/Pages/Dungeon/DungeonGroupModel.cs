/*
 * Holds what a dungeon page needs to start: the shared GameModel, its master data, and an ExecMode
 * set by whichever constructor or factory built the object. It also holds the inputs that mode
 * needs, such as selected ids with floor and level, an expedition result, an adventure result, or
 * replay data parsed from JSON. GetDungeon wraps it in a DungeonPageModel. The pass-through
 * properties read child models from the same GameModel. CreateModel and the ending and tutorial
 * factories build the next group model from that same GameModel.
 */
using GeneratedCommon.Serialization;
using GeneratedCommon.Serialization.Json;
using WelneLio;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.Pages.Home;

namespace BrateVo.DotRike.Pages.Dungeon
{
    public class DungeonGroupModel
    {
        /// <summary>
        /// Shared game model that every pass-through property and factory below reads from.
        /// </summary>
        private GameModel _game;

        public DungeonGroupModel(GameModel gameModel)
        {
            _game = gameModel;
            Mode = ExecMode.Dungeon;
            Masters = gameModel.Masters;
        }

        /// <summary>
        /// With the defaults, a run starts on floor 1 at level 1. CreateModelForEnding uses this
        /// overload with dungeon id 0.
        /// </summary>
        public DungeonGroupModel(GameModel gameModel, int dungeonMasterId, int characterMasterId, int selectedFloorNumber = 1, int playerLevel = 1)
        {
            _game = gameModel;
            Mode = ExecMode.Dungeon;
            Masters = gameModel.Masters;
            SelectedDungeonMasterId = dungeonMasterId;
            SelectedCharacterMasterId = characterMasterId;
            SelectedFloorNumber = selectedFloorNumber;
            PlayerLevel = playerLevel;
        }

        public DungeonGroupModel(GameModel gameModel, ExpeditionResult expeditionResult)
        {
            _game = gameModel;
            Mode = ExecMode.Expedition;
            Masters = gameModel.Masters;
            ExpeditionResult = expeditionResult;
        }

        public DungeonGroupModel(GameModel gameModel, AdventureResult adventureResult)
        {
            _game = gameModel;
            Mode = ExecMode.DungeonReplay;
            Masters = gameModel.Masters;
            AdventureResult = adventureResult;
        }

        public DungeonGroupModel(GameModel gameModel, string json)
        {
            _game = gameModel;
            // The JSON is parsed here in the constructor, before any page model is built from this
            // object.
            Mode = ExecMode.DungeonReplayFromJson;
            Masters = gameModel.Masters;
            var serializer = new JsonSerializerFactory();
            DungeonReplayData = serializer.DeserializeFromString<DungeonReplayData>(json);
        }

        /// <summary>
        /// ダンジョン画面用ページモデル
        /// </summary>
        public DungeonPageModel GetDungeon()
        {
            // Each call builds a new page model over this group model.
            return new DungeonPageModel(this);
        }

        public DungeonModel DungeonModel => _game.DungeonModel;

        public ItemGuideModel ItemGuideModel => _game.ItemGuide;

        public OptionModel OptionModel => _game.OptionModel;

        public ReadDramaModel ReadDramaModel => _game.ReadDramaModel;

        public ReadTipsModel ReadTipsModel => _game.ReadTipsModel;

        public ItemModel ItemModel => _game.ItemModel;

        public GalleryModel GalleryModel => _game.GalleryModel;

        public MasterRepository Masters { get; private set; }

        /// <summary>
        /// A null Item counts as not boosting.
        /// </summary>
        public bool IsBoosting => _game.HomeModel.IsBoosting.Item ?? false;

        /// <summary>選択済みのダンジョン</summary>
        public int SelectedDungeonMasterId { get; private set; }

        /// <summary>選択済みのキャラクター</summary>
        public int SelectedCharacterMasterId { get; private set; }

        /// <summary>選択済みのフロア番号</summary>
        public int SelectedFloorNumber { get; private set; }

        /// <summary>プレイヤーの現在レベル</summary>
        public int PlayerLevel { get; private set; }

        /// <summary>クエスト結果</summary>
        public ExpeditionResult ExpeditionResult { get; private set; }

        /// <summary>リプレイ用データ</summary>
        public AdventureResult AdventureResult { get; private set; }

        /// <summary>実行モード</summary>
        public ExecMode Mode { get; private set; }

        /// <summary>リプレイ用データ</summary>
        public DungeonReplayData DungeonReplayData { get; private set; }

        /// <summary>
        /// Internal, so only this assembly can change the selection after construction.
        /// </summary>
        internal void SetSelectedIds(int dungeonMasterId, int characterMasterId)
        {
            SelectedDungeonMasterId = dungeonMasterId;
            SelectedCharacterMasterId = characterMasterId;
        }

        /// <summary>
        /// Builds the home group model from the same GameModel and hands it the adventure result.
        /// </summary>
        public HomeGroupModel CreateModel(AdventureResult adventureResult)
        {
            return new HomeGroupModel(_game, adventureResult);
        }

        /// <summary>ダンジョン実行モード</summary>
        public enum ExecMode
        {
            Dungeon,
            DungeonReplay,
            Expedition,
            Opening,
            Ending,
            DungeonReplayFromJson,
        }

        public static DungeonGroupModel CreateModelForOpening(GameModel gameModel)
        {
            // The object initializer runs after the constructor, so Mode ends as Opening even
            // though the one-argument constructor sets Dungeon.
            var dungeonGroupModel = new DungeonGroupModel(gameModel) { Mode = ExecMode.Opening };
            return dungeonGroupModel;
        }

        public static DungeonGroupModel CreateModelForEnding(GameModel gameModel, int characterMasterId)
        {
            // Dungeon id 0 and the default floor 1 and level 1 are passed, so the character id is
            // the only caller-supplied value. The initializer then replaces Mode with Ending.
            var dungeonGroupModel = new DungeonGroupModel(gameModel, 0, characterMasterId) { Mode = ExecMode.Ending };
            return dungeonGroupModel;
        }

        public DungeonGroupModel CreateModelForEnding()
        {
            // Takes the character from the current selection for the ending.
            return CreateModelForEnding(_game, SelectedCharacterMasterId);
        }

        public DungeonGroupModel CreateModelForTutorial()
        {
            // Requires a tutorial dungeon id, since .Value on an empty nullable throws
            // InvalidOperationException. The character comes from DungeonSettingMaster, not the
            // player's choice, and Mode stays Dungeon.
            return new DungeonGroupModel(_game, _game.DungeonModel.FindTutorialDungeonMasterId().Value, Masters.DungeonSettingMaster.TutorialCharacterMasterId);
        }
    }
}
