/*
 * Names the two master selections, Debug (value 0, the default) and Release.
 */
namespace InGame
{
    public enum MasterSelection
    {
        Debug,
        Release,
    }
}
