using GeneratedCommon;
using System.Collections.Generic;

namespace WelneLio.Inventories
{
    /// <summary>
    /// Stored as a byte; Add is zero, so a default action reads as Add.
    /// </summary>
    public enum InventoryItemChangedAction : byte
    {
        Add,
        Remove,
        Update,
        Reset
    }
    public interface IInventoryItemChangedArg<T>
    {
        /// <summary>
        /// Tells which of Item, NewItems and OldItems are meaningful for this change.
        /// </summary>
        InventoryItemChangedAction Action { get; }

        /// <summary> 変更で生成された新しい要素または消去された要素 </summary>
        T Item { get; }

        /// <summary> 変更で生成された新しい要素または消去された要素のID </summary>
        Identity Id { get; }

        /// <summary> 更新で追加された/更新された要素たち </summary>
        IEnumerable<T> NewItems { get; }

        /// <summary> 更新で削除された要素たち </summary>
        IEnumerable<T> OldItems { get; }

        /// <summary> 変更で影響を受けた 全ての要素たち</summary>
        IEnumerable<T> AllItems { get; }
    }
}
