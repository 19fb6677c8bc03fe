/*
 * Keeps one pooled GameObject view for each element of a bound IList and mirrors the list's change
 * notifications onto those views. Assigning a context through DataContext or SetData goes to
 * SetItemsSourceInternal, which detaches handlers from the previous source and rebuilds the views.
 * It then attaches to the new source's CollectionChanged and, for an ISelectableCollection, to its
 * SelectionChanged. Views come from ItemViewHolder, which reuses disabled views before it calls
 * CreateViewInternal, where a prefab is chosen by the item's type name with the single prefab as
 * fallback. ItemRecyclingMode decides whether disabled views are destroyed after an update or kept
 * for reuse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Reactive.Subjects;
using UnityEngine;
using System.Reflection;
using System.Linq;
using WelneLio.Support.Unity;
using WelneLio.Inventories;
using SystemAsync;

namespace WelneLio.UI.Controls
{
    /// <summary>
    /// アイテムの表示担当者を操作し、それを表示する機能を提供する。
    /// </summary>
    public class ItemsControl : CommonPanel, IContentFactory, IEditorContentFactory, IReusableView
    {
        /// <summary>
        /// コンポーネントを追加し、プロパティを設定する。
        /// </summary>
        public static ItemsControl AddComponent(GameObject target, GameObject itemsContainer, GameObject itemPrefab = null, GameObject[] itemPrefabs = null, ItemRecyclingMode itemRecyclingMode = ItemRecyclingMode.Recycling)
        {
            // Code that runs inside AddComponent sees the field defaults, because the arguments
            // are only applied after the component exists.
            var itemsControl = target.AddComponent<ItemsControl>();
            itemsControl._itemsContainer = itemsContainer;
            itemsControl._itemPrefab = itemPrefab;
            itemsControl._itemPrefabs = itemPrefabs;
            itemsControl._itemRecyclingMode = itemRecyclingMode;
            return itemsControl;
        }

        /// <summary>
        /// インスタンス化されたViewの親要素を表すゲームオブジェクト。
        /// </summary>
        [SerializeField]
        protected GameObject _itemsContainer = null;

        /// <summary>
        /// DataContextに紐づく単一Viewのプレハブ。
        /// アイテムを追加するごとに_prefabTableとの参照がない場合、このプレハブを使用して新たにViewを作成する。
        /// </summary>
        [SerializeField]
        protected GameObject _itemPrefab = null;

        /// <summary>
        /// DataContextに紐づく複数Viewのプレハブ。
        /// </summary>
        [SerializeField]
        protected GameObject[] _itemPrefabs = null;

        /// <summary>
        /// アイテム追加/削除時のView作成モード。
        /// </summary>
        [SerializeField]
        ItemRecyclingMode _itemRecyclingMode = ItemRecyclingMode.Recycling;

        /// <summary>
        /// バインディングソースを別のものに切り替えた時のViewの生成方法。
        /// </summary>
        [SerializeField]
        CollectionResetMode _collectionResetMode = CollectionResetMode.ResetAll;

        /// <summary>
        /// インスタンス化されたViewの親要素を表すゲームオブジェクトのプロパティ。
        /// </summary>
        public GameObject ItemsContainer
        {
            get
            {
                return this._itemsContainer;
            }
            set
            {
                this._itemsContainer = value;
            }
        }

        /// <summary>
        /// コンストラクター。
        /// </summary>
        public ItemsControl()
        {
        }

        /// <summary>
        /// DataContextに紐づく単一Viewのプレハブのプロパティ。
        /// </summary>
        public GameObject ContentPrefab => _itemPrefab;

        /// <summary>
        /// DataContextに紐づく複数Viewのプレハブのプロパティ。
        /// </summary>
        public GameObject[] ContentPrefabs => _itemPrefabs;

        /// <summary>
        /// BindingSource変更イベント通知用のSubject。
        /// </summary>
        readonly Subject<Null> _itemsSourceChanged = new Subject<Null>();
        /// <summary>
        /// Emits once at the end of each OnItemsChanged, after the views for a newly assigned
        /// source have been rebuilt; add, remove and other change events on the same source do not
        /// emit.
        /// </summary>
        public IObservable<Null> ItemsSourceChanged => _itemsSourceChanged;

        /// <summary>
        /// Unityエディター上からPrefabをドラッグアンドドロップで登録するメソッド。
        /// </summary>
        /// <param name="prefab">追加するプレハブ。</param>
        void IEditorContentFactory.AddPrefab(GameObject prefab)
        {
            // The first prefab registered fills the single-prefab slot that serves as the
            // fallback, and each later one is appended to the array.
            if (_itemPrefab == null)
            {
                _itemPrefab = prefab;
            }
            else
            {
                // A null array is treated as empty, so the first appended prefab yields a
                // one-element array.
                _itemPrefabs = (_itemPrefabs ?? new GameObject[0]).Concat(new[] {prefab}).ToArray();
            }
        }

        /// <summary>
        /// プレハブ置換メソッド。
        /// </summary>
        /// <param name="prefab">プレハブ。</param>
        /// <param name="prefabs">プレハブ配列</param>
        public void ReplacePrefabs(GameObject prefab = null, GameObject[] prefabs = null)
        {
            _itemPrefab = prefab;
            _itemPrefabs = prefabs;
            // Dropping the table makes the next PrefabTable access rebuild it from the new
            // prefabs. Views already created keep the prefab they came from, and pooled ones can
            // still be reused for new items.
            _prefabTable = null;
        }

        /// <summary>
        /// プレハブをクラス名で引くためのテーブル。
        /// </summary>
        Dictionary<string, GameObject> _prefabTable;
        /// <summary>
        /// Built on first lookup and cached until ReplacePrefabs clears it.
        /// </summary>
        Dictionary<string, GameObject> PrefabTable => _prefabTable ?? (_prefabTable = this.CreatePrefabTables());

        /// <summary>
        /// Created on first use with CreateViewInternal as its factory, so a subclass overriding
        /// that method controls how new views are made.
        /// </summary>
        protected ItemViewHolder ViewHolder => this._viewHolder
            ?? (this._viewHolder = new ItemViewHolder(this.CreateViewInternal));
        ItemViewHolder _viewHolder;

        /// <summary>
        /// アイテム表示用Viewの一覧のプロパティ。
        /// </summary>
        public IEnumerable<GameObject> Items => this.ViewHolder.Views;

        /// <summary>
        /// Subscription to the current source's SelectionChanged, disposed whenever another source
        /// is assigned.
        /// </summary>
        IDisposable _selectionChangedSubscription = null;
        IList _itemsSource;

        /// <summary>
        /// バインディングソースのプロパティ。
        /// </summary>
        public IList ItemsSource => _itemsSource;

        /// <summary>
        /// The source viewed as INotifyCollectionChanged, kept so the handler is detached from
        /// exactly the instance it was attached to.
        /// </summary>
        INotifyCollectionChanged _itemsSourceAsNotifyCollectionChanged;

        /// <summary>
        /// DataContextのプロパティ。
        /// </summary>
        public override object DataContext
        {
            get
            {
                return base.DataContext;
            }
            set
            {
                // Assigning the context that is already set still re-runs SetItemsSourceInternal,
                // which rebuilds all views from the list's current contents; a non-null value that
                // is not an IList throws InvalidCastException on the cast.
                if (this.DataContext == value)
                {
                    this.SetItemsSourceInternal((IList)value);
                }
                else
                {
                    base.DataContext = value;
                }
            }
        }

        protected override void SetData(object data)
        {
            // Non-IList data throws on the cast, while null is accepted and leaves no views bound.
            SetItemsSourceInternal((IList)data);
        }

        /// <summary>
        /// バインディングソースの設定を行うメソッド。
        /// </summary>
        /// <param name="value">バインディングソースとして設定するインスタンス。</param>
        void SetItemsSourceInternal(IList value)
        {
            // The old source loses its handler first so its later changes no longer reach these
            // views.
            if (_itemsSourceAsNotifyCollectionChanged != null)
            {
                _itemsSourceAsNotifyCollectionChanged.CollectionChanged -= Items_CollectionChanged;
            }

            _selectionChangedSubscription?.Dispose();

            _itemsSource = value;
            OnItemsChanged();

            _itemsSourceAsNotifyCollectionChanged = value as INotifyCollectionChanged;
            if (_itemsSourceAsNotifyCollectionChanged != null)
            {
                _itemsSourceAsNotifyCollectionChanged.CollectionChanged += Items_CollectionChanged;
            }

            var sc = _itemsSource as ISelectableCollection;
            if (sc != null)
            {
                _selectionChangedSubscription = sc.SelectionChanged.Subscribe(x=>OnSelectionChanged(sc,x));
            }

            // In Clear mode, or in ClearWhenEmpty with a null or empty source, views the rebuild
            // left in the pool are destroyed instead of kept for reuse.
            if (CanClearItems)
            {
                ViewHolder.TrimExcess();
            }
        }

        void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The handling is passed to SynchronizationContext.PostIfNotCurrent, so it may run
            // later rather than inside the raising call; the event args are captured by the
            // closure.
            SynchronizationContext.PostIfNotCurrent(() => OnItems_CollectionChanged(e));
        }

        void OnItems_CollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Add and Remove touch only the changed items, while Move, Reset in ResetAll mode and
            // a non-identifiable Replace rebuild from the whole source, reusing the views that the
            // clear has just pooled.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    if (e.NewItems != null)
                    {
                        AddItemViews(e.NewItems);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    if (e.OldItems != null)
                    {
                        RemoveItemViews(e.OldItems);
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    // Only the first new item is checked; when it is IIdentifiable, every new item
                    // is cast to IIdentifiable and rebinds the view that shows the old item with
                    // the same Id.
                    if (e.NewItems != null && e.NewItems.Count > 0 
                        && e.NewItems[0] is IIdentifiable)
                    {
                        ReplaceItemViews(e.NewItems);
                    }
                    else
                    {
                        this.ClearItemViews();
                        AddItemViews(_itemsSource);
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    switch (_collectionResetMode)
                    {
                        case CollectionResetMode.ResetAll:
                            this.ClearItemViews();
                            AddItemViews(_itemsSource);
                            break;
                        case CollectionResetMode.ResetIfDataContextChanged:
                            // Diffs shown items against the source: for shown {a, b} and source
                            // {b, c}, a's view is pooled, b keeps its view and c gets one,
                            // possibly a's. OnItemsUpdated is called here because this path
                            // bypasses AddItemViews.
                            this.ViewHolder.ResetIfDataContextChanged(_itemsSource);
                            OnItemsUpdated();
                            break;
                    }
                    break;
                case NotifyCollectionChangedAction.Move:
                    this.ClearItemViews();
                    AddItemViews(_itemsSource);
                    break;
            }
            // Trimming runs after every change, so in Clear mode a removed item's view is
            // destroyed at once, while in ClearWhenEmpty views are only destroyed once the source
            // is empty.
            if (CanClearItems)
            {
                ViewHolder.TrimExcess();
            }
        }

        void OnSelectionChanged(ISelectableCollection selectableCollection, int? selectedIndex)
        {
            // Keeps only the last toggle found on while its item is not selected; switching it off
            // is deferred until the loop has switched the selected one on, so one toggle is turned
            // off per notification.
            IToggleContent disableToggle = null;

            foreach (var item in Items)
            {
                var toggle = item.GetComponent<IToggleContent>();
                if (toggle != null)
                {
                    var bt = item.GetComponent<IBindingTarget>();
                    // Matched by reference equality between the collection's SelectedItem and each
                    // view's DataContext.
                    var sel = selectableCollection.SelectedItem == bt.DataContext;
                    if (sel != toggle.IsOn)
                    {
                        if (sel)
                        {
                            toggle.IsOn = true;
                            continue;
                        }
                        disableToggle = toggle;
                    }
                }
            }
            if (disableToggle != null)
            {
                if (disableToggle.IsOn)
                {
                    disableToggle.IsOn = false;
                }
            }
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so this is true for Clear, or for ClearWhenEmpty when
        /// the source is null or has no items, and false for Recycling; ClearWhenEmpty with three
        /// items gives false.
        /// </summary>
        bool CanClearItems => this._itemRecyclingMode == ItemRecyclingMode.Clear
            || this._itemRecyclingMode == ItemRecyclingMode.ClearWhenEmpty
            && (this._itemsSource == null
                || this._itemsSource.Count == 0);

        protected virtual void OnItemsChanged()
        {
            // Clearing only disables and pools the views; AddItemViews then takes from that pool
            // before creating new ones.
            ClearItemViews();

            if (this._itemsSource != null)
            {
                this.AddItemViews(this._itemsSource);
            }

            this._itemsSourceChanged.OnNext(null);
        }

        void AddItemViews(IList items)
        {
            foreach (var item in items)
            {
                this.OnItemAdded(item);
            }

            // Called once per batch, not per item, giving subclasses one point at which to
            // rearrange the views.
            this.OnItemsUpdated();
        }

        void RemoveItemViews(IList items)
        {
            foreach (var item in items)
            {
                this.OnItemRemoved(item);
            }

            this.OnItemsUpdated();
        }

        void ReplaceItemViews(IList items)
        {
            foreach (var item in items.Cast<IIdentifiable>())
            {
                this.OnItemReplaced(item);
            }

            this.OnItemsUpdated();
        }

        /// <summary>
        /// データコンテキストを指定して、表示する要素を作成するメソッド。
        /// デフォルトの実装では、プレハブテーブルからデータコンテキストの型名に該当するプレハブを取り出している。
        /// </summary>
        /// <param name="dataContext">データコンテキスト。</param>
        /// <returns>作成された表示要素。</returns>
        protected virtual GameObject CreateViewInternal(object dataContext)
        {
            // A null item gets no view, and ItemViewHolder then records nothing for it.
            if (dataContext == null)
            {
                return null;
            }

            var itemType = dataContext.GetType();
            // The single prefab is the fallback when neither the type nor any base class has a
            // table entry.
            var prefab = this.FindPrefab(itemType) ?? this.ContentPrefab;

            var obj = prefab.Create(this.ItemsContainer);
            var tf = obj.transform;
            // Local position and scale are reset so the view starts at its parent's origin at unit
            // scale, whatever the prefab stored.
            tf.localPosition = Vector3.zero;
            tf.localScale = Vector3.one;
            this.OnViewCreated(obj);

            // The toggle is initialised only when a view is created; a reused pooled view keeps
            // its toggle state until a selection change updates it.
            var sc = _itemsSource as ISelectableCollection;
            if (sc != null)
            {
                var toggle = obj.GetComponent<IToggleContent>();
                if (toggle != null)
                {
                    toggle.IsOn = sc.SelectedItem == dataContext;
                }
            }
            return obj;
        }

        GameObject FindPrefab(Type dcType)
        {
            if (PrefabTable == null)
            {
                return null;
            }

            // Lookup uses Type.Name without namespace, then walks base classes: for class B : A
            // with only an "A" entry, B misses and A is found. Value types and classes deriving
            // directly from object stop after their own name.
            var name = dcType.Name;
            GameObject prefab = null;
            if (PrefabTable.TryGetValue(name, out prefab))
            {
                return prefab;
            }

            if (dcType.IsValueType)
            {
                return null;
            }

            var baseType = dcType.BaseType;
            if (baseType == typeof(object))
            {
                return null;
            }

            return this.FindPrefab(baseType);
        }

        protected virtual void OnViewCreated(GameObject view)
        {
        }

        protected virtual void OnItemsUpdated()
        {
        }

        /// <summary>
        /// データソースの要素を指定して、アイテム表示用のViewを有効化するメソッド。
        /// </summary>
        /// <param name="item">データソースの要素。</param>
        protected virtual void OnItemAdded(object item)
        {
            this.ViewHolder.Enable(item);
        }

        protected virtual void OnItemRemoved(object item)
        {
            // Removing an item that has no bound view does nothing.
            this.ViewHolder.Disable(item);
        }

        protected virtual void OnItemReplaced(IIdentifiable item)
        {
            this.ViewHolder.Replace(item);
        }

        /// <summary>
        /// アイテム表示用Viewを全て削除するメソッド。
        /// </summary>
        protected virtual void ClearItemViews()
        {
            // Views are disabled and pooled, not destroyed; destruction only happens in
            // TrimExcess.
            this.ViewHolder.Clear();
        }

        protected override void OnDestroyInternal()
        {
            // Goes through the DataContext setter; when the context is already null this calls
            // SetItemsSourceInternal(null), which detaches the collection and selection handlers
            // and clears the views.
            this.DataContext = null;
            base.OnDestroyInternal();
        }

        public void Reset()
        {
            // Components are copied to a list before each IReusableView.Reset is called, and views
            // without one are skipped; since ItemsControl implements IReusableView, a nested
            // ItemsControl on an item view resets its own items in turn.
            new List<IReusableView>(this.Items.Select(x => x.GetComponent<IReusableView>())
                .Where(x => x != null)).ForEach(x => x.Reset());
        }
    }

    /// <summary>
    /// Owns every view created through the factory: _views lists all of them, _disableViews is the
    /// pool not currently bound, and _enableViews maps each bound item to its view using the item's
    /// own equality. A view leaves _views only in TrimExcess, where it is destroyed.
    /// </summary>
    public class ItemViewHolder
    {
        List<GameObject> _views;
        List<GameObject> _disableViews;
        Dictionary<object, GameObject> _enableViews;
        readonly Func<object, GameObject> _createView;

        public IEnumerable<GameObject> Views => _views;

        public IEnumerable<GameObject> DisabledViews => _disableViews;

        public ItemViewHolder(Func<object, GameObject> createView)
        {
            this._views = new List<GameObject>();
            this._disableViews = new List<GameObject>();
            this._enableViews = new Dictionary<object, GameObject>();
            this._createView = createView;
        }

        GameObject GetView(object dataContext)
        {
            // Destroyed Unity objects compare equal to null and are skipped. A pooled view whose
            // type equals the item's type is preferred, then one bound to a base type, and only
            // then is a new view created and registered in _views.
            var disableViews = DisabledViews.Where(x => x != null).ToArray();
            var view = disableViews.FirstOrDefault(x => Predicate(x,dataContext,false));
            if (view == null)
            {
                view = disableViews.FirstOrDefault(x => Predicate(x, dataContext, true));
            }
            if (view == null)
            {
                view = _createView(dataContext);
                if (view != null)
                {
                    _views.Add(view);
                }
            }
            return view;
        }

        bool Predicate(GameObject x, object dataContext, bool isIncludeSubclass)
        {
            var bt = x.GetComponent<BindingTarget>() as IDataContextType;
            // An untyped view therefore matches in the first pass, competing with exact-type views
            // by pool order.
            if (bt == null) return true;// BindingTargetを持たない場合は常に返す
            if (bt.DataContextType == dataContext.GetType()) return true;// 型が完全一致するものを返す
            if (isIncludeSubclass && bt.DataContextType.IsAssignableFrom(dataContext.GetType())) return true;// サブクラス要素でも良いなら返す
            return false;
        }

        internal GameObject GetViewByViewModel(object vm)
        {
            GameObject view = null;
            if (_enableViews.TryGetValue(vm, out view))
            {
                return view;
            }
            return null;
        }

        GameObject GetViewById(IIdentifiable vm, out IIdentifiable oldVm)
        {
            // Scans bound items that implement IIdentifiable; the first whose Id equals the new
            // item's Id is used.
            var oldVmKey = _enableViews.Keys.OfType<IIdentifiable>().FirstOrDefault(x => x.Id == vm.Id);
            if (oldVmKey != null)
            {
                oldVm = oldVmKey;
                return _enableViews[oldVmKey];
            }

            oldVm = null;
            return null;
        }

        public GameObject Enable(object item)
        {
            var view = GetView(item);
            if (view != null)
            {
                // If an item is enabled twice, the second view overwrites the map entry and the
                // first stays out of both the map and the pool.
                _enableViews[item] = view;
                _disableViews.Remove(view);
                view.Enable(item);
            }
            return view;
        }

        public void Disable(object item)
        {
            var view = GetViewByViewModel(item);
            // An item with no bound view, or whose view is already pooled, is ignored.
            if (view != null && !_disableViews.Contains(view))
            {
                _enableViews.Remove(item);
                _disableViews.Add(view);
                view.Disable();
            }
        }

        public void Replace(IIdentifiable item)
        {
            IIdentifiable oldVm = null;
            var view = GetViewById(item, out oldVm);
            if (view != null)
            {
                // The view is rekeyed from the old item to the new one and rebound; with no bound
                // item of the same Id nothing happens and the new item gets no view.
                _enableViews.Remove(oldVm);
                _enableViews[item] = view;
                view.Enable(item);
            }
        }

        public void ResetIfDataContextChanged(IList newItems)
        {
            // Bound items missing from the new list, compared by default equality.
            var exceptVm = _enableViews.Keys.Except(newItems.Cast<object>()).ToArray();
            foreach (var vm in exceptVm)//削除されると思われるもの
            {
                GameObject view;
                if (_enableViews.TryGetValue(vm, out view))
                {
                    _enableViews.Remove(vm);
                    _disableViews.Add(view);
                    view.Disable();
                }
            }

            // Items that still have a view keep it untouched; only unbound ones go through Enable,
            // which may reuse the views just pooled.
            foreach (var vm in newItems)
            {
                var bt = GetViewByViewModel(vm);
                if (bt == null) Enable(vm);
            }
        }

        public void Clear()
        {
            // The pool is emptied first so that AddRange puts every created view, bound or not,
            // into it exactly once.
            _disableViews.Clear();
            _enableViews.Clear();
            foreach (var v in Views)
            {
                v.Disable();
            }
            _disableViews.AddRange(Views);
        }

        public void TrimExcess()
        {
            // Iterates a copy because the pool changes inside the loop; each pooled view is
            // removed from both lists and destroyed, while bound views are untouched.
            var disableViews = _disableViews.ToArray();
            foreach (var v in disableViews)
            {
                _disableViews.Remove(v);
                _views.Remove(v);
                UnityEngine.Object.Destroy(v);
            }
        }
    }
}
