using GeneratedCommon.Data;

namespace BrateVo.DotRike.Pages.Dungeon
{
    /// <summary>
    /// <see cref="DungeonItemSelectionDialog"/> 用のモデルです。
    /// </summary>
    public class DungeonItemSelectionContentModelBase : BindableBase
    {

    }
}
