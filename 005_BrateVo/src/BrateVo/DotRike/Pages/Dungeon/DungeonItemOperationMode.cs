/*
 * Names the dungeon item operation modes; Normal, value 0, is the default mode.
 */
namespace BrateVo.DotRike.Pages.Dungeon
{
    public enum DungeonItemOperationMode
    {
        Normal,
        RedrawBonusAbility,
        IncreaseUsageCountForWand,
        IdentifyItem,
        RemoveCurse,
        RepairEquipment,
    }
}
