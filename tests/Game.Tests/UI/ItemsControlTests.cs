/*
 * Checks that an items control and a list view mirror an observable inventory: views are made,
 * reused or dropped as entries are added, updated, removed and reset, and clicks drive selection.
 * Each test resets the engine loop, fills an inventory with lettered entries, and uses an inactive
 * ItemView prefab as the item template. Results are read through Shown, which waits frames until
 * every active view holds its entry, and then compared as key-sorted strings so view order does
 * not matter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Game.Tests.Library;
using UnityEngine;
using WelneLio;
using WelneLio.ComponentModel.Inventories;
using WelneLio.Inventories;
using WelneLio.UI.Controls;
using Xunit;

namespace Game.Tests.UI
{
    [Collection("Engine")]
    public class ItemsControlTests
    {
        /// <summary>
        /// Keys run from 1 to count and letters from 'a', so count 3 gives (1,"a"), (2,"b"),
        /// (3,"c").
        /// </summary>
        static DictionaryInventory<Entry> Inventory(int count)
        {
            var inventory = new DictionaryInventory<Entry>(false);
            for (var i = 1; i <= count; i++) inventory.Add(new Entry(i, ((char)('a' + i - 1)).ToString()));
            return inventory;
        }

        /// <summary>
        /// The template for item views is one ItemView on an object left inactive.
        /// </summary>
        static GameObject ItemPrefab()
        {
            var prefab = new GameObject("Item");
            prefab.AddComponent<ItemView>();
            prefab.SetActive(false);
            return prefab;
        }

        /// <summary>The items the shown views hold, in key order, once new views have started and taken theirs.</summary>
        static string Shown(ItemsControl control)
        {
            // Only active views are counted, because after a removal in Recycling mode the emptied
            // view stays in Items but is hidden.
            var shown = control.Items.Where(v => v.activeSelf).Select(v => v.GetComponent<ItemView>()).ToArray();
            // New views take their entry only after they start, so this runs frames until all the
            // snapshotted views have one.
            Frames.Until(() => shown.All(v => v.DataContext != null));
            return string.Join(",", shown.Select(v => (Entry)v.DataContext).OrderBy(e => e.Key));
        }

        /// <summary>
        /// Joins entry keys in the given order, so entries 1 and 3 give "1,3".
        /// </summary>
        static string Keys(IEnumerable items) => string.Join(",", items.Cast<Entry>().Select(e => e.Key));

        /// <summary>
        /// Removing entry 2 hides its view under Recycling, which leaves 3 views, and destroys it
        /// under Clear, which leaves 2.
        /// </summary>
        [Theory]
        [InlineData(ItemRecyclingMode.Recycling, 3)]
        [InlineData(ItemRecyclingMode.Clear, 2)]
        public void ItemsControlKeepsAViewPerInventoryItem(ItemRecyclingMode mode, int viewsAfterRemove)
        {
            EngineLoop.Reset();
            var inventory = Inventory(2);
            var container = new GameObject("container");
            var control = ItemsControl.AddComponent(new GameObject("list"), container, ItemPrefab(), itemRecyclingMode: mode);

            control.DataContext = inventory.AsObservableCollection();
            Assert.Equal("1:a,2:b", Shown(control));
            inventory.Add(new Entry(3, "c"));
            Assert.Equal("1:a,2:b,3:c", Shown(control));
            inventory.Remove<Entry>(2.ToIdentity());
            Assert.Equal(("1:a,3:c", viewsAfterRemove), (Shown(control), control.Items.Count()));
            // A hidden view must have dropped its entry, so it shows nothing stale.
            Assert.All(control.Items.Where(v => !v.activeSelf), v => Assert.Null(v.GetComponent<ItemView>().DataContext));

            // Recycling shows the next item in the hidden view; Clear made a new one.
            inventory.Update(new Entry(3, "c2"));
            inventory.Add(new Entry(4, "d"));
            // The add in Recycling mode reuses the hidden view, so both modes reach three views
            // here.
            EngineLoop.RunFrame();
            Assert.Equal(("1:a,3:c2,4:d", 3), (Shown(control), control.Items.Count()));
            // Every view, new or reused, is parented under container and not under the list
            // object, and no stray children are left there.
            Assert.All(control.Items, v => Assert.Same(container.transform, v.transform.parent));
            Assert.Equal(3, container.transform.childCount);

            // Reset keeps entry 1 and swaps the rest for entry 5.
            inventory.Reset(new[] { inventory.GetItem(1.ToIdentity()), new Entry(5, "e") });
            Assert.Equal("1:a,5:e", Shown(control));
        }

        /// <summary>
        /// In Single mode only the last click stays selected. In Multiple mode a second click on an
        /// item deselects it, so "1,2,1" leaves "2". In None mode nothing is selected, yet clicks
        /// are still reported. After entry 2 is removed, "1,2,3" becomes "1,3".
        /// </summary>
        [Theory]
        [InlineData(ItemsSelectionMode.Single, "1,2", "2", "")]
        [InlineData(ItemsSelectionMode.Multiple, "1,2,3", "1,2,3", "1,3")]
        [InlineData(ItemsSelectionMode.Multiple, "1,2,1", "2", "")]
        [InlineData(ItemsSelectionMode.None, "1", "", "")]
        public void ListViewSelectsClickedItemsAndForgetsRemovedOnes(ItemsSelectionMode mode, string clicks, string selected, string afterRemovingTwo)
        {
            EngineLoop.Reset();
            var inventory = Inventory(3);
            var list = new GameObject("list").AddComponent<ListView>();
            list.ReplacePrefabs(ItemPrefab());
            list.SelectionMode = mode;
            var clicked = new List<object>();
            list.ItemClicked.Subscribe(e => clicked.Add(e.Item));
            list.DataContext = inventory.AsObservableCollection();
            // Clicks find a view by its entry's key, so every view must hold its entry first.
            Frames.Until(() => list.Items.All(v => v.GetComponent<ItemView>().DataContext != null));

            foreach (var key in clicks.Split(',').Select(int.Parse))
                Assert.True(EngineLoop.Click(list.Items.Single(v => (v.GetComponent<ItemView>().DataContext as Entry)?.Key == key)));
            Assert.Equal((clicks, selected), (Keys(clicked), Keys(list.SelectedItems)));
            // SelectedItem must be the first selected item, or null when nothing is selected.
            Assert.Same(list.SelectedItems.Count > 0 ? list.SelectedItems[0] : null, list.SelectedItem);
            // Setting an item that is not in the list is rejected.
            Assert.Throws<ArgumentException>(() => list.SelectedItem = new Entry(9, "not listed"));

            inventory.Remove<Entry>(2.ToIdentity());
            Assert.Equal(afterRemovingTwo, Keys(list.SelectedItems));
        }
    }
}
