/*
 * Names the dungeon menu entries: foot, status, message history, interruption, give up, settings
 * and three galleries.
 */
namespace BrateVo.DotRike.Pages.Dungeon
{
    public enum DungeonMenuType
    {
        ShowFoot,
        ShowStatus,
        ShowMessageHistory,
        ShowDungeonInterruption,
        ShowDungeonGiveUp,
        ShowSettings,
        ShowEnemyGallery,
        ShowItemGallery,
        ShowEquipmentGallery,

    }
}
