/*
 * Immutable event argument for one inventory change: an added, removed or updated item, a removal
 * by id, or a reset with the full list and optional new and old lists. The static
 * InventoryItemChangedArg class offers one factory per case. GetNewItem and GetOldItem look up
 * items by Id through dictionaries built on first use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace WelneLio.Inventories
{
  /// <summary>インベントリの変更を通知するイベントに利用する、イベント引数の実装。</summary>
  public struct InventoryItemChangedArg<T> : IInventoryItemChangedArg<T>
  {
    public InventoryItemChangedAction Action { get; }
    public T Item { get; }
    public Identity Id { get; }
    public IEnumerable<T> NewItems { get; }
    public IEnumerable<T> OldItems { get; }
    public IEnumerable<T> AllItems { get; }

    /// <summary>アイテムのないイベント引数を初期化します。</summary>
    public InventoryItemChangedArg(InventoryItemChangedAction action)
    {
      // Every other constructor chains here, so all properties and both cache fields start
      // assigned, as a struct constructor must assign every field.
      Action = action;
      Item = default;
      Id = default;
      NewItems = default;
      OldItems = default;
      AllItems = default;
      _newItemMap = null;
      _oldItemMap = null;
    }

    public InventoryItemChangedArg(InventoryItemChangedAction action, T item) : this(action)
    {
      Item = item;
    }

    public InventoryItemChangedArg(T item, T oldItem) : this(InventoryItemChangedAction.Update)
    {
      Item = item;
      // The previous item is carried as a one-element OldItems, so GetOldItem can find it by Id.
      OldItems = new T[] { oldItem };
    }

    public InventoryItemChangedArg(InventoryItemChangedAction action, Identity id) : this(action)
    {
      Id = id;
    }

    public InventoryItemChangedArg(IEnumerable<T> allItems) : this(InventoryItemChangedAction.Reset)
    {
      AllItems = allItems;
    }

    internal InventoryItemChangedArg(IEnumerable<T> allItems, IEnumerable<T> newItems, IEnumerable<T> oldItems)
        : this(allItems)
    {
      NewItems = newItems;
      OldItems = oldItems;
    }

    public override string ToString()
    {
      var b = new StringBuilder();
      // For example, a Reset with old items a,b and new item c prints "Reset
      // oldItems:a,b,newItems:c,". AllItems is never printed, and actions outside the switch print
      // only their name.
      b.Append(Action + " ");

      switch (Action)
      {
        case InventoryItemChangedAction.Add:    // item
        case InventoryItemChangedAction.Update:
          b.Append("item:" + Item);
          break;
        case InventoryItemChangedAction.Remove: // id or item
          // A Remove built from an Id has a default Item, so the Id is shown instead.
          if (Item != null)
            b.Append("item:" + Item);
          else
            b.Append("id:" + Id);
          break;
        case InventoryItemChangedAction.Reset:  // old, new
          if (OldItems != null)
          {
            b.Append("oldItems:");
            foreach (var t in OldItems)
            {
              b.Append(t);
              b.Append(",");
            }
          }

          if (NewItems != null)
          {
            b.Append("newItems:");
            foreach (var t in NewItems)
            {
              b.Append(t);
              b.Append(",");
            }
          }
          break;
      }

      return b.ToString();
    }

    private Dictionary<Identity, T> _newItemMap;

    public T GetNewItem(Identity id)
    {
      if (NewItems == null)
        return default;
      else if (!typeof(IIdentifiable).IsAssignableFrom(typeof(T)))
        return default;

      // The dictionary is built once per struct value and then reused; ToDictionary throws if two
      // new items share an Id. A copy of this struct taken before the first call keeps its own
      // empty cache.
      _newItemMap ??= this.NewItems.ToDictionary(x => ((IIdentifiable)x).Id);

      return _newItemMap.TryGetValue(id, out var item) ? item : default;
    }

    private Dictionary<Identity, T> _oldItemMap;

    public T GetOldItem(Identity id)
    {
      if (OldItems == null)
        return default;
      else if (!typeof(IIdentifiable).IsAssignableFrom(typeof(T)))
        return default;

      // Uses the same lazy cache as for new items, kept separately.
      _oldItemMap ??= this.OldItems.ToDictionary(x => ((IIdentifiable)x).Id);

      return _oldItemMap.TryGetValue(id, out var item) ? item : default;
    }
  }

  public static class InventoryItemChangedArg
  {
    public static InventoryItemChangedArg<T> Add<T>(T item) =>
        new InventoryItemChangedArg<T>(InventoryItemChangedAction.Add, item);

    public static InventoryItemChangedArg<T> Remove<T>(T item) =>
        new InventoryItemChangedArg<T>(InventoryItemChangedAction.Remove, item);

    public static InventoryItemChangedArg<T> Remove<T>(Identity id) =>
        new InventoryItemChangedArg<T>(InventoryItemChangedAction.Remove, id);

    public static InventoryItemChangedArg<T> Update<T>(T item) =>
        new InventoryItemChangedArg<T>(InventoryItemChangedAction.Update, item);

    public static InventoryItemChangedArg<T> Update<T>(T item, T oldItem) =>
        new InventoryItemChangedArg<T>(item, oldItem);

    public static InventoryItemChangedArg<T> Reset<T>(IEnumerable<T> allItems) =>
        new InventoryItemChangedArg<T>(allItems);

    /// <summary>
    /// Internal, so only this assembly can attach new and old lists to a reset.
    /// </summary>
    internal static InventoryItemChangedArg<T> Reset<T>(IEnumerable<T> allItems,
        IEnumerable<T> newItems, IEnumerable<T> oldItems) =>
        new InventoryItemChangedArg<T>(allItems, newItems, oldItems);
  }
}
