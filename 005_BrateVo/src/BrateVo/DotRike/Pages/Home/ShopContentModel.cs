using GeneratedCommon.Data;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Pages.Home
{
	/// <summary>
	/// ShopContent のビュー モデルを表します。
	/// </summary>
	public class ShopContentModel : ShopContentModelBase
	{
		/// <summary>
		/// ShopContentModel の新しいインスタンスを初期化します。
		/// </summary>
		public ShopContentModel(ShopModel shopModel, ShopMaster master) : base(shopModel, master)
		{
			// Only gold masters set a price and a limited flag; any other type leaves the price at
			// 0 and the flag false.
			if (master.Discriminator == ShopMasterType.Gold)
			{
				this.SellingPrice = ((ShopMasterGold)master).SellingPrice;
				// An item sold just once is marked as limited.
				this.IsLimited = ((ShopMasterGold)master).SellingType == SellingType.JustOnce;
			}
		}

		/// <summary>
		/// 価格を取得します。
		/// </summary>
		public int SellingPrice { get; private set; }
		
		/// <summary>
		/// 期間限定かどうかを取得します。
		/// </summary>
		public bool IsLimited { get; private set; }
	}
}
