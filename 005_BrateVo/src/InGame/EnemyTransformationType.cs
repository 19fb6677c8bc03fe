/*
 * Names where an enemy transformation applies: in the dungeon or only in a floor popup.
 */
namespace InGame
{
    public enum EnemyTransformationType
    {
        Dungeon,
        FloorPopupOnly,
    }
}
