using System.ComponentModel;
using System.Linq;
using WelneLio.Common;
using WelneLio.ComponentModel;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Pages.Home
{
    /// <summary>
    /// The bag and the storehouse on two tabs: lists the open one with its count and capacity,
    /// and moves, equips and sorts its items.
    /// </summary>
    public class HomeItemSelectionDialogModel : DisposeOnDetachingBindableBase
    {
        static readonly PropertyChangedEventArgs StorageTypeProperty = new PropertyChangedEventArgs(nameof(StorageType));
        static readonly PropertyChangedEventArgs ContentModelsProperty = new PropertyChangedEventArgs(nameof(ContentModels));
        static readonly PropertyChangedEventArgs ItemCountProperty = new PropertyChangedEventArgs(nameof(ItemCount));

        struct NotifyRecord
        {
            public ItemStorageType StorageType;
            public HomeItemSelectionContentModel[] ContentModels;
            public Fraction<int> ItemCount;
        }

        NotifyRecord _value;
        readonly ItemModel _itemModel;

        /// <summary>
        /// The bag's capacity is the character's; with no character given, the one last selected.
        /// </summary>
        public HomeItemSelectionDialogModel(ItemModel itemModel, CharacterModel characterModel, ItemStorageType type, int? selectedCharacterMasterId)
        {
            _itemModel = itemModel;
            CharacterMasterId = (int)(selectedCharacterMasterId ?? characterModel.LatestSelectedCharacterId);
            _value.StorageType = type;
            Invalidate();
        }

        public int CharacterMasterId { get; private set; }

        public ItemStorageType StorageType
        {
            get { return _value.StorageType; }
            private set { SetProperty(ref _value.StorageType, value, StorageTypeProperty); }
        }

        public HomeItemSelectionContentModel[] ContentModels
        {
            get { return _value.ContentModels; }
            private set { SetProperty(ref _value.ContentModels, value, ContentModelsProperty); }
        }

        /// <summary>
        /// Items of the open tab over its capacity, e.g. 7/20.
        /// </summary>
        public Fraction<int> ItemCount
        {
            get { return _value.ItemCount; }
            private set { SetProperty(ref _value.ItemCount, value, ItemCountProperty); }
        }

        public bool IsBaggage => StorageType == ItemStorageType.Baggage;

        /// <summary>
        /// Where the Move operation sends an item of the open tab.
        /// </summary>
        public ItemStorageType MoveDestination => IsBaggage ? ItemStorageType.Storehouse : ItemStorageType.Baggage;

        /// <summary>
        /// The next storehouse extension for sale; null once every extension is bought.
        /// </summary>
        public ProductMaster ExtendStorehouseCapacityProductMaster => _itemModel.NextExtendStorehouseCapacityProductMaster;

        public Item[] Items => ContentModels.Select(x => x.Item).ToArray();

        public void SetStorageType(ItemStorageType type)
        {
            if (StorageType == type) return;
            StorageType = type;
            Invalidate();
        }

        /// <summary>
        /// Only weapons, shields, arrows and rings in the bag can be equipped at home.
        /// </summary>
        public bool CanEquip(Item item)
        {
            return IsBaggage && item.ItemMaster.Type.CanEquip();
        }

        public bool IsEquipped(Item item)
        {
            return _itemModel.IsEquipped(item);
        }

        /// <summary>
        /// Moves the item to the other place; false, with nothing moved, when that place is full.
        /// </summary>
        public bool Move(Item item)
        {
            var moved = IsBaggage
                ? _itemModel.MoveToStorehouse(new[] { item.Id })
                : _itemModel.MoveToBaggage(new[] { item.Id }, CharacterMasterId);
            Invalidate();
            return moved;
        }

        public void ToggleEquipment(Item item)
        {
            if (_itemModel.IsEquipped(item))
                _itemModel.Unequip(item.Id);
            else
                _itemModel.Equip(item.Id);
            Invalidate();
        }

        public void SortItems()
        {
            _itemModel.SortItems(StorageType);
            Invalidate();
        }

        /// <summary>
        /// Reads the open tab again, after an operation or a purchase changed it.
        /// </summary>
        public void Invalidate()
        {
            var items = IsBaggage ? _itemModel.BaggageItems.Items : _itemModel.StorehouseItems.Items;
            ContentModels = items.Select(x => new HomeItemSelectionContentModel(x, _itemModel.IsEquipped(x))).ToArray();
            var capacity = IsBaggage ? _itemModel.GetBaggageCapacity(CharacterMasterId) : _itemModel.StorehouseCapacity;
            ItemCount = new Fraction<int>(ContentModels.Length, capacity);
        }
    }
}
