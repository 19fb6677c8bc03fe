/*
 * Names what is found in front: nothing, a character or a wall.
 */
namespace InGame
{
    public enum FindFrontResultType
    {
        Nothing,
        Character,
        Wall,
    }
}
