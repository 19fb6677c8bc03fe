/*
 * Declares a read-only Loc position and an IsQuad flag for an object placed on the map.
 */
namespace InGame
{
    public interface ILocatable
    {
        bool IsQuad { get; }
        Loc Loc { get; }
    }
}
