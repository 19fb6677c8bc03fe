/*
 * Shared view-model base for shop dialogs. It wraps a ShopModel and a character id, exposes gold
 * and bag-space checks for the purchase flow, and builds ordered content models for each shop
 * kind. The factories filter by master subtype, sort by Order, and create models lazily, so
 * callers copy them with ToArray.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelneLio;
using WelneLio.ComponentModel;
using WelneLio.Inventories;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Pages.Home
{
	/// <summary>
	/// ShopDialog のベース コンポジットを表します。
	/// </summary>
	public class ShopDialogModelBase : DisposeOnDetachingBindableBase
	{
		/// <summary>
		/// ShopDialogModelBase の新しいインスタンスを初期化します。
		/// </summary>
		public ShopDialogModelBase(ShopModel shopModel, int characterMasterId)
		{
			this.ShopModel = shopModel;
			this.CharacterMasterId = characterMasterId;
		}

		/// <summary>
		/// ショップモデルを取得します。
		/// </summary>
		protected ShopModel ShopModel { get; private set; }

		internal int CharacterMasterId { get; private set; }
		internal int Gold { get { return this.ShopModel.Gold.Item; } }
		/// <summary>
		/// Compares the bag's item count with the character's capacity; for example, 20 items with
		/// capacity 20 gives false.
		/// </summary>
		internal bool CanBuy { get { return ((IInventory<Item>)this.ShopModel.BaggageItems).Items.Count() < ShopModel.GetBaggageCapacity(CharacterMasterId); } }

		protected IEnumerable<ShopContentModel> CreateGoldShopContentModels(IEnumerable<ShopMaster> masters)
		{
			// Masters of other subtypes are dropped. A new model is made on each enumeration, so
			// the result should be taken once.
			return masters.OfType<ShopMasterGold>()
				.OrderBy(x => ((ShopMaster)x).Order)
				.Select(y => new ShopContentModel(ShopModel, y));
		}
		
		protected IEnumerable<ChargeShopContentModel> CreateChargeShopContentModels(IEnumerable<ShopMaster> masters)
		{
			return masters.OfType<ShopMasterCharge>()
				.OrderBy(x => ((ShopMaster)x).Order)
				.Select(y => new ChargeShopContentModel(ShopModel, y));
		}

		protected IEnumerable<MedalShopContentModel> CreateMedalShopContentModels(IEnumerable<ShopMaster> masters)
		{
			return masters.OfType<ShopMasterMedal>()
				.OrderBy(x => ((ShopMaster)x).Order)
				.Select(y => new MedalShopContentModel(ShopModel, y));
		}

		/// <summary>
		/// Passes the call to ShopModel.BuyItem, which decides success or failure.
		/// </summary>
		internal bool BuyItem(ShopMasterGold master)
		{
			return ShopModel.BuyItem(master);
		}
	}
}
