/*
 * Tests ContentControl and ListView. A content control chooses among prefabs by the type of its
 * data context and reuses the view while that type stays the same. A list view forwards item
 * clicks typed as the item and turns them into a selection in a selectable source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using WelneLio;
using WelneLio.UI;
using WelneLio.UI.Controls;
using Xunit;

namespace Game.Tests.UI
{
    /// <summary>
    /// A view that declares string as its data context type, so a content control can choose it for
    /// string contexts.
    /// </summary>
    public class TextView : CommonView, IDataContextType
    {
        Type IDataContextType.DataContextType => typeof(string);
    }

    [Collection("Engine")]
    public class ContentControlTests
    {
        [Fact]
        public void AContentControlShowsItsDataContextInTheViewMadeForItsType()
        {
            EngineLoop.Reset();
            var control = new GameObject("control").AddComponent<ContentControl>();
            var textPrefab = new GameObject("Text");
            textPrefab.AddComponent<TextView>();
            var otherPrefab = new GameObject("Other");
            otherPrefab.AddComponent<ItemView>();
            // The prefabs are private fields, so the test sets them through reflection:
            // _contentPrefab is the fallback and _contentPrefabs holds the type-specific ones.
            void Set(string field, object value) => typeof(ContentControl).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(control, value);
            Set("_contentPrefab", otherPrefab);
            Set("_contentPrefabs", new[] { textPrefab });
            // The shown view is the single active child with a binding target; Single also fails
            // if more than one child is active.
            IBindingTarget Shown() => control.transform.Cast<Transform>().Select(t => t.GetComponent<IBindingTarget>()).Single(v => ((Component)v).gameObject.activeSelf);

            control.DataContext = "a";
            var text = Shown();
            // The data context reaches the view only after one or more frames, so the test waits
            // for it.
            Frames.Until(() => Equals(text.DataContext, "a"));
            Assert.IsType<TextView>(text);
            control.DataContext = "b";
            // A second string keeps the same view instance instead of making a new one.
            Assert.Same(text, Shown());
            Frames.Until(() => Equals(text.DataContext, "b"));

            // No prefab is registered for int, so the fallback ItemView is shown.
            control.DataContext = 3;
            EngineLoop.RunFrame();
            Assert.IsType<ItemView>(Shown());
            control.DataContext = null;
            Assert.DoesNotContain(control.transform.Cast<Transform>(), t => t.gameObject.activeSelf);
        }

        [Fact]
        public void ItemClicksReachSubscribersAsTheItemsTypeAndSelectInTheSource()
        {
            EngineLoop.Reset();
            var list = new GameObject("list").AddComponent<ListView>();
            var prefab = new GameObject("Item");
            prefab.AddComponent<ItemView>();
            prefab.SetActive(false);
            list.ReplacePrefabs(prefab);
            var clicked = new List<string>();
            list.ItemClicked.Subscribe<string>(clicked.Add);
            // Given true, the source starts with its first item selected, which the later check on
            // "x" confirms.
            var source = new SelectableCollection<string>(new[] { "x", "y" }, true);
            var selections = new List<int?>();
            source.SelectionChanged.Subscribe(selections.Add);
            list.DataContext = source;
            Frames.Until(() => list.Items.All(v => v.GetComponent<ItemView>().DataContext != null));
            Assert.Equal("x", source.SelectedItem);

            // Clicking "y" reports it to string subscribers and selects index 1; setting an item
            // that is not in the list then clears the selection to null.
            EngineLoop.Click(list.Items.Single(v => Equals(v.GetComponent<ItemView>().DataContext, "y")));
            ((ISelectableCollection)source).SelectedItem = "not listed";
            Assert.Equal(new[] { "y" }, clicked);
            Assert.Equal(new int?[] { 1, null }, selections);
        }
    }
}
