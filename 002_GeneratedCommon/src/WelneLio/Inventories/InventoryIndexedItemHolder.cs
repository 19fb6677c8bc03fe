/*
 * Keeps a cursor over a fixed list of item holders and exposes the item under it, with wrap-around
 * movement. Changed forwards item events only from the holder at the cursor. It also emits an
 * Update for the new current item whenever Index is set. Subscribe and the GetArrayHolder helpers
 * build on this.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace WelneLio.Inventories
{
  /// <summary>インベントリに関連付けられた、インデックスによって操作可能なアイテムを扱うクラス。</summary>
  /// <typeparam name="T">要素の型。</typeparam>
  public class InventoryIndexedItemHolder<T> : INotifyItemChangedItem<T> where T : IIdentifiable
  {
    private IList<InventoryItemHolder<T>> _holders;
    private int _index;
    private Subject<int> _indexChanged;

    /// <summary>インスタンスを初期化します。</summary>
    public InventoryIndexedItemHolder(IList<InventoryItemHolder<T>> holders)
    {
      _indexChanged = new Subject<int>();
      // The list is copied to an array, so later edits to the caller's list do not change the
      // cursor range.
      _holders = holders.ToArray();

      // Each subscriber gets its own subscriptions to every holder and to index changes, and
      // disposing the returned composite releases them all together.
      Changed = System.Reactive.Linq.Observable.Create<IInventoryItemChangedArg<T>>(handler =>
      {
        var disposable = new System.Reactive.Disposables.CompositeDisposable();

        for (int i = 0; i < holders.Count; i++)
        {
          // Copies the loop variable, since every lambda would otherwise share the one i and see
          // its final value.
          var index = i;
          disposable.Add(_holders[i].Changed.Subscribe(arg =>
          {
            if (index == Index)
              handler.OnNext(arg);
          }));
        }

        // Setting Index always publishes an Update, even when the new index equals the old one.
        disposable.Add(_indexChanged.Subscribe(arg =>
            handler.OnNext(InventoryItemChangedArg.Update(holders[arg].Item))));

        return disposable;
      });
    }
    /// <summary>カーソルのデフォルトとなるアイテムを指定してインスタンスを初期化します。</summary>
    public InventoryIndexedItemHolder(IList<InventoryItemHolder<T>> holders, Identity startId) : this(holders)
    {
      // The first holder whose item Id matches becomes the cursor; with no match the cursor stays
      // at 0. Setting _index directly publishes no change.
      for (int i = 0; i < holders.Count; i++)
      {
        if (holders[i].Item.Id == startId)
        {
          _index = i;
          return;
        }
      }
    }

    public int Index
    {
      get
      {
        return _index;
      }
      set
      {
        _index = ClampIndex(value);
        _indexChanged.OnNext(_index);
      }
    }

    private int ClampIndex(int value)
    {
      // Wraps into 0..Count-1: with 3 holders, 5 gives 2, and -1 gives -1 and then 2.
      var index = value % _holders.Count;
      if (index < 0)
        index += _holders.Count;
      return index;
    }

    /// <summary>カーソル位置を進めます。</summary>
    public void MoveNext()
    {
      Index++;
    }

    /// <summary>カーソル位置を戻します。</summary>
    public void MovePrevious()
    {
      Index--;
    }

    public IObservable<IInventoryItemChangedArg<T>> Changed { get; }

    public T Item => _holders[Index].Item;

    public T NextItem => _holders[ClampIndex(Index + 1)].Item;

    public T PreviousItem => _holders[ClampIndex(Index - 1)].Item;

    /// <summary>
    /// Calls action once with the current item, then with the item of each forwarded change.
    /// </summary>
    public System.IDisposable Subscribe(System.Action<T> action)
    {
      action(this.Item);
      return Changed.Subscribe(arg => action(arg.Item));
    }
  }

  public static class InventoryIndexedItemHolder
  {
    public static InventoryIndexedItemHolder<T> GetArrayHolder<T>(
        this INotifyItemChangedInventory<T> inventory, int[] ids) where T : IIdentifiable
    {
      return new InventoryIndexedItemHolder<T>(InventoryItemHolder.GetItemHolders<T>(inventory, ids));
    }

    public static InventoryIndexedItemHolder<T> GetArrayHolder<T>(
        this INotifyItemChangedInventory<T> inventory, int[] ids, int startId) where T : IIdentifiable
    {
      return new InventoryIndexedItemHolder<T>(InventoryItemHolder.GetItemHolders<T>(inventory, ids), startId.ToIdentity());
    }

    public static InventoryIndexedItemHolder<T> GetArrayHolder<T>(
        this INotifyItemChangedInventory<T> inventory, Identity[] ids, Identity? startId = null) where T : IIdentifiable
    {
      return startId.HasValue
          ? new InventoryIndexedItemHolder<T>(InventoryItemHolder.GetItemHolders<T>(inventory, ids), startId.Value)
          : new InventoryIndexedItemHolder<T>(InventoryItemHolder.GetItemHolders<T>(inventory, ids));
    }
  }
}
