/*
 * Adds a selection to ItemsControl: SelectedItems is an observable collection created on first
 * access, and SelectedItem reads and writes its first entry. Each addition is checked against
 * ItemsSource and every change is reported through SelectionChanged. Each newly created view's
 * IView events become ItemClicked and ItemHeld. A click updates the selection according to
 * SelectionMode and then writes the item into the source when it is an ISelectableCollection.
 * Removing, replacing or rebuilding items drops the affected entries from the selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reactive.Subjects;
using GeneratedCommon.Data;
using WelneLio.Inventories;
using UnityEngine;

namespace WelneLio.UI.Controls
{
    /// <summary>
    /// 選択項目のUI一覧を制御する抽象クラス。
    /// </summary>
    public abstract class Selector : ItemsControl
    {
        /// <summary>
        /// 選択モード。
        /// </summary>
        [SerializeField]
        ItemsSelectionMode _selectionMode;

        /// <summary>
        /// 選択モードのプロパティ。
        /// </summary>
        public ItemsSelectionMode SelectionMode
        {
            get
            {
                return this._selectionMode;
            }
            set
            {
                this._selectionMode = value;
            }
        }

        readonly Subject<SelectionChangedEventPattern> _SelectionChanged = new Subject<SelectionChangedEventPattern>();
        public IObservable<SelectionChangedEventPattern> SelectionChanged => _SelectionChanged;


        /// <summary>
        /// 選択された要素のプロパティ。
        /// </summary>
        public object SelectedItem
        {
            get
            {
                return this.SelectedItems.Count == 0 ? null : this.SelectedItems[0];
            }
            set
            {
                // Setting the current first item, compared with Equals, does nothing. In Multiple
                // mode only the first entry is replaced and other selected entries stay.
                if (this.SelectedItem != null && this.SelectedItem.Equals(value))
                {
                    return;
                }

                if (value == null)
                {
                    _selectedItems.RemoveAll();// 選択状態解除
                }
                else
                {
                    if (!ItemsSource.Contains(value))
                    {
                        throw new ArgumentException("Selected value does not contain ItemsSource.");
                    }
                    if (this.SelectedItems.Count > 0)
                    {
                        this.SelectedItems[0] = value;
                    }
                    else
                    {
                        this.SelectedItems.Add(value);
                    }
                }
            }
        }

        RangeObservableCollection<object> _selectedItems;

        /// <summary>
        /// 選択された要素のコレクションのプロパティ。
        /// </summary>
        public IList SelectedItems
        {
            get
            {
                if(_selectedItems == null)
                {
                    _selectedItems = new RangeObservableCollection<object>();
                    // The handler is attached once at creation and detached in OnDestroyInternal.
                    _selectedItems.CollectionChanged += SelectedItems_CollectionChanged;
                }
                return _selectedItems;
            }
        }

        protected override void OnDestroyInternal()
        {
            if (_selectedItems != null)
            {
                _selectedItems.CollectionChanged -= SelectedItems_CollectionChanged;
            }
            base.OnDestroyInternal();
        }

        protected override void OnItemsChanged()
        {
            // The selection is emptied before the base rebuild; by this point ItemsSource already
            // refers to the new list.
            this.SelectedItems.Clear();
            base.OnItemsChanged();
        }

        protected override void OnItemRemoved(object item)
        {
            base.OnItemRemoved(item);

            if (this._selectedItems == null)
            {
                return;
            }

            // Runs after the view has been pooled; only the first equal entry is removed from the
            // selection.
            var i = this._selectedItems.IndexOf(item);
            if (i >= 0)
            {
                this._selectedItems.RemoveAt(i);
            }
        }

        protected override void OnItemReplaced(IIdentifiable item)
        {
            base.OnItemReplaced(item);

            if (this._selectedItems == null)
            {
                return;
            }
            // A replaced item is deselected rather than swapped: the selected entry with the same
            // Id is removed and the new item is not added.
            var oldItem = _selectedItems.OfType<IIdentifiable>().FirstOrDefault(x => x.Id == item.Id);
            if (oldItem == null)
            {
                return;
            }

            var i = this._selectedItems.IndexOf(oldItem);
            if (i >= 0)
            {
                this._selectedItems.RemoveAt(i);
            }
        }

        protected override void ClearItemViews()
        {
            this._selectedItems?.RemoveAll();
            base.ClearItemViews();
        }


        readonly Subject<ViewCreatedEventPattern> _ViewCreated = new Subject<ViewCreatedEventPattern>();
        public IObservable<ViewCreatedEventPattern> ViewCreated => _ViewCreated;

        readonly Subject<ItemEventPattern> _ItemClicked = new Subject<ItemEventPattern>();
        public IObservable<ItemEventPattern> ItemClicked => _ItemClicked;

        readonly Subject<ItemEventPattern> _ItemHeld = new Subject<ItemEventPattern>();
        public IObservable<ItemEventPattern> ItemHeld => _ItemHeld;

        [SerializeField]
        bool _isHoldEnabled = false;

        protected override void OnViewCreated(GameObject go)
        {
            if (go == null)
            {
                return;
            }

            // Fires only for new views, not for reused pooled ones. The subscriptions below are
            // likewise attached once per GameObject; handlers read DataContext at event time, so a
            // reused view reports the item it currently shows.
            this._ViewCreated.OnNext(new ViewCreatedEventPattern(this, go));

            if (IsItemColliderEnabled)
            {
                // The Collider is looked up on the view's GameObject once per MonoBehaviour, so
                // the same collider may be enabled several times; event wiring depends on the
                // interfaces each component implements.
                foreach (var mb in go.GetComponents<MonoBehaviour>())
                {
                    var col = mb.GetComponent<Collider>();
                    if (col != null) col.enabled = true;
                    var view = mb as IView;
                    if (view != null)
                    {
                        var bt = mb as IBindingTarget;
                        if (bt != null)
                        {
                            // With hold enabled, a short click counts as a click and a hold raises
                            // ItemHeld; otherwise every Click counts.
                            if (this._isHoldEnabled)
                            {
                                view.ShortClick.Subscribe(args => this.OnItemViewClick((IBindingTarget)(args.Sender)));
                                view.Hold.Subscribe(args => this.OnItemViewHeld((IBindingTarget)(args.Sender)));
                            }
                            else
                            {
                                view.Click.Subscribe(args => this.OnItemViewClick((IBindingTarget)(args.Sender)));
                            }
                        }

                        var toggle = mb as IToggleContent;
                        if (toggle != null)
                        {
                            // Clicking a toggle view switches every other toggle among the current
                            // views off and leaves the clicked one to the toggle itself.
                            view.Click.Subscribe(args =>
                            {
                                foreach (var t in Toggles)
                                {
                                    if (toggle != t)
                                    {
                                        t.IsOn = false;
                                    }
                                }
                            });
                        }
                    }
                }
            }
        }

        IEnumerable<IToggleContent> Toggles => Items.Select(v => v.GetComponent<IToggleContent>()).Where(x => x != null);

        protected virtual bool IsItemColliderEnabled => true;

        void OnItemViewHeld(IBindingTarget bt)
        {
            var item = bt.DataContext;
            if (item == null)
            {
                return;
            }

            // ItemHeld carries the selector as sender, while ItemClicked carries the clicked
            // binding target.
            this._ItemHeld.OnNext(new ItemEventPattern(this, item));
        }

        void OnItemViewClick(IBindingTarget bt)
        {
            var item = bt.DataContext;
            if (item == null)
            {
                return;
            }

            this._ItemClicked.OnNext(new ItemEventPattern(bt, item));

            // Single assigns SelectedItem, which is a no-op for the already selected item, so
            // clicking it again keeps it; Multiple toggles membership, so clicking a selected item
            // removes it.
            switch (this.SelectionMode)
            {
                case ItemsSelectionMode.None:
                    break;
                case ItemsSelectionMode.Single:
                    this.SelectedItem = item;
                    break;
                case ItemsSelectionMode.Multiple:
                    if (this.SelectedItems.Contains(item))
                    {
                        this.SelectedItems.Remove(item);
                    }
                    else
                    {
                        this.SelectedItems.Add(item);
                    }
                    break;
            }

            // The item is then also written to the source when it is an ISelectableCollection, the
            // same collection whose SelectionChanged ItemsControl observes to sync toggles.
            var sc = ItemsSource as ISelectableCollection;
            if (sc != null)
            {
                sc.SelectedItem = bt.DataContext;
            }
        }

        void SelectedItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // An added item outside ItemsSource throws here, and SelectionChanged is emitted only
            // when all new items pass.
            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    if (!ItemsSource.Contains(item))
                    {
                        throw new ArgumentException("Selected value does not contain ItemsSource.");
                    }
                }
            }
            this._SelectionChanged.OnNext(new SelectionChangedEventPattern(this, e.NewItems, e.OldItems));
        }
    }
}
