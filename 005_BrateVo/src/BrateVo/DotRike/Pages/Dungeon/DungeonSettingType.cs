/*
 * Names the dungeon settings: sound, key pad, dash and default dash type.
 */
namespace BrateVo.DotRike.Pages.Dungeon
{
    public enum DungeonSettingType
    {
        Sound,
        KeyPad,
        Dash,
        DefaultDashType,
    }
}
