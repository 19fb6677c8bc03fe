/*
 * Keeps the game model, main system and dungeon for a debug dungeon dialog. It can turn the main
 * system's current interruption data, together with app, build, device and master-version details,
 * into one JSON string.
 */
using GeneratedCommon.Serialization.Json;
using BrateVo.DotRike.Game;

namespace BrateVo.DotRike.Development
{
    public class DebugDungeonDialogModel : GeneratedCommon.Data.BindableBase
    {
        GameModel _game;

        public DebugDungeonDialogModel(GameModel game, InGame.MainSystem sys, InGame.Dungeon dungeon)
        {
            _game = game;
            MainSystem = sys;
            Dungeon = dungeon;
        }

        public InGame.MainSystem MainSystem { get; private set; }
        public InGame.Dungeon Dungeon { get; private set; }

        /// <summary>
        /// These values are read each time this is called. MasterVersion comes from the game model
        /// given to the constructor.
        /// </summary>
        DebugInfo CreateDebugInfo()
        {
            return new DebugInfo(
                UnityEngine.Application.version,
                BuildNumber.GetBuildNumber(),
                UnityEngine.SystemInfo.deviceModel,
                UnityEngine.SystemInfo.operatingSystem,
                _game.MasterVersion);
        }

        public string CreateDebugDungeonInterruptionDataJson()
        {
            // Interruption data is taken from MainSystem on every call, so the JSON shows the
            // state at the moment of the request.
            var interruptionData = MainSystem.ToInterruptionData();
            var debugDungeonInterruptionData = new DebugDungeonInterruptionData(CreateDebugInfo(), interruptionData);
            return debugDungeonInterruptionData.ToJson();
        }

    }
}
