/*
 * Names the walking modes: walking, dash or stepping; Walking, value 0, is the default.
 */
namespace InGame
{
    public enum WalkingMode
    {
        Walking,
        Dash,
        Stepping,
    }
}
