/*
 * Helpers that read the Id an event concerns and that test or fetch items by Id. They use an
 * argument's own cache when it offers one and a linear search otherwise.
 */
using System.Linq;

namespace WelneLio.Inventories
{
  public static class InventoryItemChangedArgExtensions
  {
    public static Identity GetId<T>(this IInventoryItemChangedArg<T> args) where T : IIdentifiable
    {
      var item = args.Item;
      // Prefers the item's Id and falls back to the bare Id of a removal by id.
      return item != null ? item.Id : args.Id;
    }

    /// <summary>そのIDを扱う引数かどうかを調べます。調べるだけなのでプロパティへのアクセスは発生しません。</summary>
    public static bool Matches<T>(this IInventoryItemChangedArg<T> args, Identity id)
        where T : IIdentifiable
    {
      // Remove | UpdateのどちらかでIDが含まれる場合
      if (args.GetId() == id)
        return true;

      // Resetで途中のリストに含まれる場合
      if (args.Action == InventoryItemChangedAction.Reset)
      {
        // A Reset matches when either its new list or its old list holds an item with that Id.
        if (args.GetNewItem(id) != null)
          return true;

        if (args.GetOldItem(id) != null)
          return true;
      }

      return false;
    }

    /// <summary>指定したIDに一致するアイテムを取得します。Reset以外の動作も、正常に動作しない場合があります。
    /// 直接アイテムを比較しない理由はHashCodeによって変化する場合があるからです。</summary>
    public static T GetNewItem<T>(this IInventoryItemChangedArg<T> args, Identity id) where T : IIdentifiable
    {
      if (args is IInventoryItemChangedArgCached<T> cached)
        return cached.GetNewItem(id);

      // Without a cache, a linear scan returns the first item with the Id, or default.
      return args.NewItems != null ? args.NewItems.FirstOrDefault(i => i.Id == id) : default;
    }

    public static T GetOldItem<T>(this IInventoryItemChangedArg<T> args, Identity id) where T : IIdentifiable
    {
      if (args is IInventoryItemChangedArgCached<T> cached)
        return cached.GetOldItem(id);

      return args.OldItems != null ? args.OldItems.FirstOrDefault(i => i.Id == id) : default;
    }
  }
}
