/*
 * Holds the enemies, floor items and traps that a placement pass produced, as three properties set
 * only in the constructor.
 */
namespace InGame.FloorBuilder
{
    /// <summary>
    /// What one placement pass put on the floor.
    /// </summary>
    public class FloorPlaceInfo
    {
        /// <summary>
        /// The arrays are stored as given, not copied, so a null argument stays null and later
        /// changes to an array show through its property.
        /// </summary>
        public FloorPlaceInfo(Enemy[] placedEnemies, FieldItemContentModel[] placedFieldItems, FieldTrap[] placedFieldTraps)
        {
            PlacedEnemies = placedEnemies;
            PlacedFieldItems = placedFieldItems;
            PlacedFieldTraps = placedFieldTraps;
        }

        public Enemy[] PlacedEnemies { get; private set; }
        public FieldItemContentModel[] PlacedFieldItems { get; private set; }
        public FieldTrap[] PlacedFieldTraps { get; private set; }
    }
}
