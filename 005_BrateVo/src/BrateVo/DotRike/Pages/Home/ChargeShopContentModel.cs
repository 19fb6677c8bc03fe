using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Pages.Home
{
	/// <summary>
	/// ChargeShopContent のビュー モデルを表します。
	/// </summary>
	public class ChargeShopContentModel : ShopContentModelBase
	{
		/// <summary>
		/// ChargeShopContentModel の新しいインスタンスを初期化します。
		/// </summary>
		public ChargeShopContentModel(ShopModel shopModel, ShopMasterCharge master) : base(shopModel, master)
		{
			// The product master is copied once here, so a later change to the master's product is
			// not seen by this model.
			this.ProductMaster = master.ProductMaster;
		}

		/// <summary>
		/// 課金アイテムマスターを取得します。
		/// </summary>
		public ProductMaster ProductMaster { get; private set; }
	}
}
