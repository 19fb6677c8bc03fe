using System.ComponentModel;
using System.Linq;
using WelneLio.ComponentModel;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Pages.Home
{
    /// <summary>
    /// Picks items to sell and sells them. Items that cannot be sold may be picked, but are left
    /// out of the sale and of the total.
    /// </summary>
    public class HomeItemSellingDialogModel : DisposeOnDetachingBindableBase
    {
        static readonly PropertyChangedEventArgs TotalSellingPriceProperty = new PropertyChangedEventArgs(nameof(TotalSellingPrice));

        struct NotifyRecord
        {
            public int TotalSellingPrice;
        }

        NotifyRecord _value;
        readonly ItemModel _itemModel;

        /// <summary>
        /// A single item starts picked, as when it is sold from its operation dialog.
        /// </summary>
        public HomeItemSellingDialogModel(ItemModel itemModel, Item[] items)
        {
            _itemModel = itemModel;
            ContentModels = items.Select(x => new HomeItemSellingContentModel(x, itemModel.GetSellingPrice(x), itemModel.IsEquipped(x))).ToArray();
            if (ContentModels.Length == 1) ContentModels[0].IsSelected = true;
            Invalidate();
        }

        public HomeItemSellingContentModel[] ContentModels { get; private set; }

        /// <summary>
        /// Sum of the prices of the picked items that can be sold.
        /// </summary>
        public int TotalSellingPrice
        {
            get { return _value.TotalSellingPrice; }
            private set { SetProperty(ref _value.TotalSellingPrice, value, TotalSellingPriceProperty); }
        }

        public HomeItemSellingContentModel[] SelectedSellableContents => ContentModels.Where(x => x.IsSelected && x.CanSell).ToArray();

        public Item[] SelectedUnsellableItems => ContentModels.Where(x => x.IsSelected && !x.CanSell).Select(x => x.Item).ToArray();

        public bool ContainsEquipped => SelectedSellableContents.Any(x => x.IsEquipped);

        public void Toggle(HomeItemSellingContentModel content)
        {
            content.IsSelected = !content.IsSelected;
            Invalidate();
        }

        /// <summary>
        /// Picks every item, or, when all are picked already, none.
        /// </summary>
        public void SelectAll()
        {
            var select = ContentModels.Any(x => !x.IsSelected);
            foreach (var x in ContentModels) x.IsSelected = select;
            Invalidate();
        }

        /// <summary>
        /// Sells the picked items that can be sold and returns the gold received.
        /// </summary>
        public int Sell()
        {
            var sold = SelectedSellableContents;
            var gold = sold.Sum(x => x.SellingPrice);
            _itemModel.Remove(sold.Select(x => x.Item.Id).ToArray());
            _itemModel.AddGold(gold);
            foreach (var x in ContentModels) x.IsSelected = false;
            Invalidate();
            return gold;
        }

        void Invalidate()
        {
            TotalSellingPrice = SelectedSellableContents.Sum(x => x.SellingPrice);
        }
    }
}
