/*
 * Names the six popup font colors; Blue, value 0, is the default.
 */
namespace InGame
{
    public enum PopupFontColor
    {
        Blue,
        Green,
        Red,
        White,
        Yellow,
        Orange,
    }
}
