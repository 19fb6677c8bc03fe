/*
 * Tests the inventory library on entries that print as key:name: a dictionary inventory keyed by
 * id that reports adds, updates and removes to subscribers, views filtered, mapped or limited from
 * it, a holder that follows one id, a data binder that keeps one container per item, and lists
 * bound to it that stay sorted and capped. Inventory builds each test's source, Log turns its
 * change stream into strings, and Keys turns ids into a comma list so outcomes compare as a single
 * value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelneLio;
using WelneLio.ComponentModel.Inventories;
using WelneLio.Inventories;
using WelneLio.Inventories.Bindings;
using Xunit;

namespace Game.Tests.Library
{
    public class InventoryTests
    {
        /// <summary>
        /// Adds the given entries in order to a new dictionary inventory, with no change logged
        /// because nothing subscribes yet.
        /// </summary>
        static DictionaryInventory<Entry> Inventory(params Entry[] items)
        {
            var inventory = new DictionaryInventory<Entry>(false);
            foreach (var item in items) inventory.Add(item);
            return inventory;
        }

        /// <summary>
        /// The returned list fills as changes arrive; an update that carries old items adds " was"
        /// and its one old item, which Single requires to be exactly one.
        /// </summary>
        static List<string> Log(IObservable<IInventoryItemChangedArg<Entry>> changed)
        {
            var log = new List<string>();
            changed.Subscribe(a => log.Add($"{a.Action} {a.Item}" +
                (a.Action == InventoryItemChangedAction.Update && a.OldItems != null ? $" was {a.OldItems.Single()}" : "")));
            return log;
        }

        /// <summary>
        /// Keeps the order it is given, so callers sort first wherever the source order is not
        /// fixed.
        /// </summary>
        static string Keys<T>(IEnumerable<T> items) where T : IIdentifiable => string.Join(",", items.Select(x => x.Id.AsInt()));

        [Fact]
        public void InventoryTellsSubscribersOfAddsRemovesAndChanges()
        {
            var inventory = Inventory();
            var log = Log(inventory.Changed);

            inventory.Add(new Entry(1, "a"));
            // A second add of an id already held neither replaces the first nor logs anything.
            inventory.Add(new Entry(1, "second add of an id is dropped"));
            inventory.Update(new Entry(1, "b"));
            // Updating an id not held logs an add, as "Add 2:c" shows.
            inventory.Update(new Entry(2, "c"));
            inventory.Remove(inventory.GetItem(1.ToIdentity()));
            inventory.Remove<Entry>(2.ToIdentity());

            Assert.Equal(new[] { "Add 1:a", "Update 1:b was 1:a", "Add 2:c", "Remove 1:b", "Remove 2:c" }, log);
            Assert.Empty(inventory.Items);
        }

        [Fact]
        public void ResetAndClearReportTheAddedAndDroppedItems()
        {
            var inventory = Inventory(new Entry(1, "a"), new Entry(2, "b"), new Entry(3, "c"));
            var added = new List<int>();
            var removed = new List<int>();
            inventory.ItemAdded().Subscribe(x => added.Add(x.Key));
            inventory.ItemRemoved().Subscribe(x => removed.Add(x.Id.AsInt()));

            inventory.Reset(new[] { new Entry(2, "b2"), new Entry(4, "d") });
            // Reset keeps 2 without logging an add, adds only 4 and drops 1 and 3; removals are
            // sorted because their order is not part of the check.
            Assert.Equal(("4", "1,3", "2,4"), (string.Join(",", added), string.Join(",", removed.OrderBy(x => x)), Keys(inventory.Items.OrderBy(x => x.Key))));

            inventory.Remove<Entry>(2.ToIdentity());
            inventory.Clear();
            // The first two removals came from the reset; the explicit remove of 2 and then Clear
            // of the lone 4 give the rest.
            Assert.Equal(new[] { 2, 4 }, removed.Skip(2));
            Assert.Empty(inventory.Items);
        }

        [Fact]
        public void UpdateCheckerDropsEqualUpdatesAndDeferredChangesNotifyWhenDisposed()
        {
            var inventory = Inventory(new Entry(1, "a"));
            inventory.SetUpdateChecker(new DelegateEqualityComparer<Entry>((x, y) => x.Name == y.Name));
            var log = Log(inventory.Changed);

            // The checker finds the names equal, so the update is dropped and returns a null
            // handle.
            Assert.True(inventory.Update(new Entry(1, "a")).IsNull);
            // A deferred update replaces the item at once but holds its notification until the
            // returned handle is disposed.
            var pending = inventory.Update(new Entry(1, "b"), deferred: true);
            Assert.Equal("b", inventory.GetItem(1.ToIdentity()).Name);
            Assert.Empty(log);

            pending.Dispose();
            Assert.Equal(new[] { "Update 1:b was 1:a" }, log);
        }

        [Fact]
        public void FilteredMappedAndLimitedInventoriesFollowTheirSource()
        {
            var inventory = Inventory(new Entry(3, "c"), new Entry(1, "a"));
            var evens = inventory.Where(e => e.Key % 2 == 0);
            var upper = inventory.Select(e => new Entry(e.Key, e.Name.ToUpperInvariant()));
            var firstTwo = inventory.Limit(2, new LimitOption<Entry>(2, new DelegateComparer<Entry>((x, y) => x.Key - y.Key), e => true));
            var evenLog = Log(evens.Changed);
            var upperLog = Log(upper.Changed);

            inventory.Add(new Entry(2, "b"));
            inventory.Add(new Entry(5, "e"));
            inventory.Remove<Entry>(1.ToIdentity());
            // The limit is read only after Flush; it keeps the two lowest keys by the comparer, so
            // after adding 2 and 5 and removing 1 it holds 2 and 3.
            firstTwo.Flush();

            Assert.Equal(new[] { "Add 2:b" }, evenLog);
            Assert.Equal(new[] { "Add 2:B", "Add 5:E", "Remove 1:A" }, upperLog);
            // The filtered view does not hold odd ids, so 3 is not found there, while the mapped
            // view holds it with its name upper-cased.
            Assert.Equal(("2", null, "C"), (Keys(evens.Items), evens.GetItem(3.ToIdentity()), upper.GetItem(3.ToIdentity()).Name));
            Assert.Equal("2,3", Keys(firstTwo.Items.OrderBy(x => x.Key)));
        }

        [Fact]
        public void ItemHolderFollowsItsItemUntilItIsRemoved()
        {
            var inventory = Inventory(new Entry(1, "a"), new Entry(2, "b"));
            var holder = inventory.GetItemHolder(2.ToIdentity());
            var log = Log(holder.Changed);

            inventory.Update(new Entry(1, "x"));
            inventory.Update(new Entry(2, "c"));
            inventory.Remove(inventory.GetItem(2.ToIdentity()));

            // Only id 2 is logged; the update of id 1 passes the holder by, and after the removal
            // it holds nothing.
            Assert.Equal(new[] { "Update 2:c", "Remove 2:c" }, log);
            Assert.Null(holder.Item);
        }

        /// <summary>
        /// Container that the binder fills with text and disposes when its item leaves.
        /// </summary>
        class Box : IDisposable
        {
            public string Text;
            public bool Disposed;
            public void Dispose() => Disposed = true;
        }

        /// <summary>
        /// Holds the containers by id; Keys lists them sorted for assertions.
        /// </summary>
        class BoxHolder : IItemsHolder<Box>
        {
            readonly Dictionary<int, Box> _boxes = new Dictionary<int, Box>();
            public void Add(int id, Box box) => _boxes.Add(id, box);
            public void Remove(int id) => _boxes.Remove(id);
            public Box this[int id] => _boxes[id];
            public int Count => _boxes.Count;
            public string Keys => string.Join(",", _boxes.Keys.OrderBy(x => x));
        }

        [Fact]
        public void DataBinderKeepsOneContainerPerItem()
        {
            var first = new Entry(1, "a");
            var inventory = Inventory(first);
            var holder = new BoxHolder();
            var binder = DataBinder.New<Entry, Box>(inventory, holder, _ => new Box(), (item, property, box) => box.Text = $"{item.Name}/{property}");
            // The first fill passes no property name, so the text ends in a bare slash.
            Assert.Equal("a/", holder[1].Text);

            inventory.Add(new Entry(2, "b"));
            var updated = new Entry(1, "c");
            inventory.Update(updated);
            Assert.Equal(("c/", "b/"), (holder[1].Text, holder[2].Text));
            // the container follows the object now held, not the one replaced
            first.Name = "old";
            updated.Name = "d";
            // Only the entry now held under id 1 reaches its container, and a change to a property
            // passes that property's name.
            Assert.Equal("d/Name", holder[1].Text);

            // the reset keeps id 1 with another object: its container shows and follows that one
            var second = holder[2];
            inventory.Reset(new[] { first, new Entry(3, "x") });
            // The reset disposes the container of the dropped id 2 and fills id 1 from the first
            // object again, now named "old".
            Assert.Equal(("1,3", true, "old/", "x/"), (holder.Keys, second.Disposed, holder[1].Text, holder[3].Text));
            updated.Name = "stale";
            first.Name = "d";
            Assert.Equal("d/Name", holder[1].Text);
            var third = holder[3];
            inventory.Remove<Entry>(3.ToIdentity());
            Assert.Equal(("1", true), (holder.Keys, third.Disposed));

            binder.Dispose();
            first.Name = "e";
            // After the binder is disposed, a property change no longer reaches the container.
            Assert.Equal("d/Name", holder[1].Text);
        }

        [Theory]
        [InlineData(false, "1,3,5", "1,3,4", "1,3", "2,6,7")]
        [InlineData(true, "3,5,7", "4,5,7", "5,7", "6,7,8")]
        public void BoundListStaysSortedAndCappedAtMax(bool removeFirst, string initial, string afterAdds, string afterRemove, string afterReset)
        {
            var inventory = Inventory(new Entry(5, "e"), new Entry(1, "a"), new Entry(7, "g"), new Entry(3, "c"));
            var list = new List<Entry>();
            list.Bind(inventory, ObservableBinder.Create<Entry>(Selector.Create<Entry>(), 3, removeFirst));
            Assert.Equal(initial, Keys(list));

            inventory.Add(new Entry(4, "d"));
            // sorts outside the kept range, so it is not shown
            inventory.Add(removeFirst ? new Entry(2, "b") : new Entry(9, "i"));
            inventory.Update(new Entry(4, "new"));
            Assert.Equal((afterAdds, "new"), (Keys(list), list.Single(x => x.Key == 4).Name));

            inventory.Remove<Entry>(4.ToIdentity());
            // The freed place is not filled from an item left outside the range (5, or 3 with
            // removeFirst); only the reset builds the range again.
            Assert.Equal(afterRemove, Keys(list));

            inventory.Reset(new[] { new Entry(8, "h"), new Entry(2, "b"), new Entry(7, "g"), new Entry(6, "f") });
            Assert.Equal(afterReset, Keys(list));
        }

        /// <summary>
        /// Takes the Id of the entry it was made from, so the binder can match it to its item, and
        /// records when it is disposed.
        /// </summary>
        class Tile : IIdentifiable, IDisposable
        {
            public Entry Source;
            public bool Disposed;
            public Identity Id => Source.Id;
            public void Dispose() => Disposed = true;
        }

        [Fact]
        public void DisposingBinderDisposesEveryTargetItDrops()
        {
            var inventory = Inventory(new Entry(1, "a"), new Entry(2, "b"));
            var made = new List<Tile>();
            var list = new List<Tile>();
            var binding = list.Bind(inventory, ObservableBinder.CreateWithDispose(Selector.Create<Entry, Tile>(e =>
            {
                made.Add(new Tile { Source = e });
                return made.Last();
            }), 2));

            inventory.Update(new Entry(1, "A"));
            inventory.Add(new Entry(0, "z"));
            inventory.Reset(new[] { new Entry(5, "e") });
            // Five tiles were made, one for each entry seen, including a second for the updated id
            // 1; all but the tile of 5 are disposed, in the order they were made.
            Assert.Equal(("5", 5, "1,2,1,0"), (Keys(list), made.Count, Keys(made.Where(x => x.Disposed))));

            binding.Dispose();
            // Disposing the binding also disposes the tile it still held.
            Assert.All(made, x => Assert.True(x.Disposed));
        }
    }
}
