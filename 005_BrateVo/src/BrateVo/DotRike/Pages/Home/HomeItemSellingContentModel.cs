/*
 * Wraps one item for the sale list. Price, equipped flag, coloured name and thumbnail are fixed at
 * construction, and IsSelected is the one changing value that raises change notifications.
 */
using System.ComponentModel;
using GeneratedCommon.Data;
using BrateVo.DotRike.Common.Thumbnail;

namespace BrateVo.DotRike.Pages.Home
{
    /// <summary>
    /// One item offered for sale, with its price; a price of 0 means it cannot be sold.
    /// </summary>
    public class HomeItemSellingContentModel : BindableBase
    {
        /// <summary>
        /// One shared instance, reused for every IsSelected change.
        /// </summary>
        static readonly PropertyChangedEventArgs IsSelectedProperty = new PropertyChangedEventArgs(nameof(IsSelected));

        struct NotifyRecord
        {
            public bool IsSelected;
        }

        NotifyRecord _value;

        public HomeItemSellingContentModel(Item item, int sellingPrice, bool isEquipped)
        {
            Item = item;
            SellingPrice = sellingPrice;
            IsEquipped = isEquipped;
            ItemName = item.GetDisplayNameWithColor();
            Thumbnail = new ItemThumbnailContentModel(item, isEquipped);
        }

        public Item Item { get; private set; }

        public int SellingPrice { get; private set; }

        public bool IsEquipped { get; private set; }

        /// <summary>
        /// A price of 0 or below means the item cannot be sold: 0 gives false, and 1 gives true.
        /// </summary>
        public bool CanSell => SellingPrice > 0;

        public string ItemName { get; private set; }

        public ItemThumbnailContentModel Thumbnail { get; private set; }

        public bool IsSelected
        {
            get { return _value.IsSelected; }
            // Writes into the record's field by reference and raises the change with the shared
            // args; the row view watches this to show or hide its mark.
            set { SetProperty(ref _value.IsSelected, value, IsSelectedProperty); }
        }
    }
}
