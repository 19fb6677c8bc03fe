using BrateVo.DotRike.Game.Children;
using GeneratedCommon.Data;

namespace BrateVo.DotRike.Pages.Home
{
	/// <summary>
	/// ShopContentModelBase を表します。
	/// </summary>
	public class ShopContentModelBase : BindableBase
	{
		/// <summary>
		/// ShopContentModelBase の新しいインスタンスを初期化します。
		/// </summary>
		public ShopContentModelBase(ShopModel shopModel, ShopMaster master)
		{
			this.Master = master;
			// The thumbnail comes from the master's item, so a master without an item throws here.
			this.Thumbnail = master.Item.ItemMaster;
			this.DisplayName = master.DisplayName;
			this.IsNew = master.IsNew;
		}

		/// <summary>
		/// 商品マスターを取得します。
		/// </summary>
		public ShopMaster Master { get; private set; }

		/// <summary>
		/// NEWアイコン表示を表示するかどうかを取得します。
		/// </summary>
		public bool IsNew { get; private set; }

		/// <summary>
		/// サムネイルを取得します。
		/// </summary>
		public ItemMaster Thumbnail { get; private set; }

		/// <summary>
		/// 表示名を取得します。
		/// </summary>
		public string DisplayName { get; private set; }
	}
}
