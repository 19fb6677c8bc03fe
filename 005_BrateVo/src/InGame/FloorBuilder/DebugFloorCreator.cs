using System.Collections.Generic;
using WelneLio.Randoms;

namespace InGame.FloorBuilder
{
    /// <summary>
    /// Floors for trying things out (floor number 0 or below): one open room with the stairs in
    /// its far corner. On floor -n the enemy of master id n waits two cells right of the player.
    /// </summary>
    public static class DebugFloorCreator
    {
        const int Rows = 14;
        const int Cols = 20;

        public static FloorBuildResult CreateFloor(int floorNumber, Player player, int[] minimapInterruptionData, MainSystem sys)
        {
            var map = new char[Rows, Cols];
            for (var row = 0; row < Rows; row++)
                for (var col = 0; col < Cols; col++)
                    map[row, col] = row == 0 || col == 0 || row == Rows - 1 || col == Cols - 1 ? MapChar.Wall : MapChar.Room;

            var mapData = MapBuilder.Build(map, new Loc(Rows - 2, Cols - 2), 0, new XorshiftRandom((uint)-floorNumber));
            var floor = new Floor(new MapModel(mapData, false, 0, false, minimapInterruptionData));
            // The player keeps its cell when it stands inside the room, as when moving between
            // debug floors.
            var playerLoc = floor.IsRoomCell(player.Loc) && player.Loc != floor.StairsLoc ? player.Loc : new Loc(Rows / 2, Cols / 4);

            var enemies = new List<Enemy>();
            var enemyMaster = floorNumber < 0 ? sys.MasterGetter.FindEnemyMaster(-floorNumber) : null;
            if (enemyMaster != null)
            {
                var enemyLoc = playerLoc + new Loc(0, 2);
                if (floor.IsRoomCell(enemyLoc)) enemies.Add(EnemyFactory.Create(enemyMaster, enemyLoc, sys.MasterGetter.DungeonSettingMaster));
            }
            return new FloorBuildResult(floor, playerLoc, enemies.ToArray(), new FieldItemContentModel[0], new FieldTrap[0], new FieldTips[0]);
        }
    }
}
