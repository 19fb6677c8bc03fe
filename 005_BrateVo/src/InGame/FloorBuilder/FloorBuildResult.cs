namespace InGame.FloorBuilder
{
    /// <summary>
    /// A newly built floor: its map, where the player starts, and what stands on it.
    /// </summary>
    public class FloorBuildResult
    {
        public FloorBuildResult(Floor floor, Loc playerLoc, Enemy[] enemies, FieldItemContentModel[] fieldItems, FieldTrap[] fieldTraps, FieldTips[] fieldTips)
        {
            Floor = floor;
            PlayerLoc = playerLoc;
            Enemies = enemies;
            FieldItems = fieldItems;
            FieldTraps = fieldTraps;
            FieldTips = fieldTips;
        }

        public Floor Floor { get; private set; }
        public Loc PlayerLoc { get; private set; }
        public Enemy[] Enemies { get; private set; }
        public FieldItemContentModel[] FieldItems { get; private set; }
        public FieldTrap[] FieldTraps { get; private set; }
        public FieldTips[] FieldTips { get; private set; }
    }
}
