/*
 * Reads the player's items or crystals, wraps each as an entry model, and exposes the list, the
 * active tab and the held-over-capacity count as bindable properties. The three values live in one
 * NotifyRecord struct, and each setter raises its own notice through SetProperty. Invalidate
 * rebuilds the list and count from the player. It runs on first attach, after a tab change and
 * after sorting, so those are the only times this model reads the player's collections.
 */
using System;
using System.ComponentModel;
using System.Linq;
using GeneratedCommon.Tasks;
using InGame;
using WelneLio;
using WelneLio.Common;
using WelneLio.ComponentModel;

namespace BrateVo.DotRike.Pages.Dungeon
{
    public class DungeonItemSelectionDialogModel : DisposeOnDetachingBindableBase
    {
        /// <summary>
        /// Event args are created once and shared by all instances instead of per change.
        /// </summary>
        private static readonly PropertyChangedEventArgs ContentModelsProperty =
            new PropertyChangedEventArgs("ContentModels");
        private static readonly PropertyChangedEventArgs IsCrystalProperty =
            new PropertyChangedEventArgs("IsCrystal");
        private static readonly PropertyChangedEventArgs ItemCountProperty =
            new PropertyChangedEventArgs("ItemCount");

        /// <summary>
        /// <see cref="ContentModels"/> と <see cref="ItemCount"/> を一度に処理するためのものです。
        /// </summary>
        private struct NotifyRecord
        {
            public DungeonItemSelectionContentModelBase[] ContentModels;
            public bool IsCrystal;
            public Fraction<int> ItemCount;
        }

        /// <summary>
        /// Backing storage for the three notifying properties; each setter writes its field by
        /// reference.
        /// </summary>
        private NotifyRecord _value;
        private Player _player;

        /// <summary>
        /// Records only the tab and scroll position; ContentModels and ItemCount stay unset until
        /// OnFirstAttaching calls Invalidate.
        /// </summary>
        public DungeonItemSelectionDialogModel(Player player, bool isCrystal, float scrollPosition)
        {
            _player = player;
            IsCrystal = isCrystal;
            ScrollPosition = scrollPosition;
        }

        public DungeonItemSelectionContentModelBase[] ContentModels
        {
            get { return _value.ContentModels; }
            set { SetProperty(ref _value.ContentModels, value, ContentModelsProperty); }
        }

        public bool IsCrystal
        {
            get { return _value.IsCrystal; }
            set { SetProperty(ref _value.IsCrystal, value, IsCrystalProperty); }
        }

        public Fraction<int> ItemCount
        {
            get { return _value.ItemCount; }
            set { SetProperty(ref _value.ItemCount, value, ItemCountProperty); }
        }

        /// <summary>
        /// Set only at construction for the dialog to restore; scrolling does not update it.
        /// </summary>
        public float ScrollPosition { get; private set; }

        protected override void OnFirstAttaching()
        {
            base.OnFirstAttaching();
            Invalidate();
        }

        /// <summary>
        /// Returns IsCrystal after assignment, which is the argument passed.
        /// </summary>
        public bool SetIsCrystal(bool isCrystal)
        {
            IsCrystal = isCrystal;
            Invalidate();
            return IsCrystal;
        }

        private void Invalidate()
        {
            // ContentModels is assigned before Count is read, so the count matches the new list.
            // Example: with 3 crystals and a CrystalMaxCount of 5, the list gets 3 crystal entries
            // and ItemCount becomes 3 of 5.
            if (IsCrystal)
            {
                ContentModels = CreateDungeonCrystalSelectionContentModels().ToArray();
                ItemCount = new Fraction<int>(ContentModels.Count(), _player.CrystalMaxCount);
            }
            else
            {
                ContentModels = CreateDungeonItemSelectionContentModels().ToArray();
                ItemCount = new Fraction<int>(ContentModels.Count(), _player.ItemMaxCount);
            }
        }

        /// <summary>
        /// Lazy: the player's items are enumerated when Invalidate calls ToArray, and each entry
        /// records whether that item is equipped.
        /// </summary>
        private System.Collections.Generic.IEnumerable<DungeonItemSelectionContentModel> CreateDungeonItemSelectionContentModels()
        {
            foreach (var item in _player.Items)
            {
                var isEquipped = _player.IsEquipItem(item);
                yield return new DungeonItemSelectionContentModel(item, isEquipped);
            }
        }

        private System.Collections.Generic.IEnumerable<DungeonCrystalSelectionContentModel> CreateDungeonCrystalSelectionContentModels()
        {
            foreach (var item in _player.Crystals)
            {
                yield return new DungeonCrystalSelectionContentModel(item);
            }
        }

        /// <summary>
        /// Sorts the player's own data, then rebuilds the entries for the current tab so the new
        /// order shows.
        /// </summary>
        public void SortItems()
        {
            _player.SortItems();
            Invalidate();
        }
    }
}
