/*
 * Names the memories dialog choices: Cancel, value 0 and the default, then eight destinations.
 */
namespace BrateVo.DotRike.Pages
{
    public enum MemoriesDialogResult
    {
        Cancel,
        Ranking,
        EnemyGallery,
        ItemGallery,
        EquipmentGallery,
        History,
        Achievements,
        Leaderboards,
        BattleRecord,
    }
}
