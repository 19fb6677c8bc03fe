/*
 * View model for the charge shop dialog. It holds the medal count and the charge product models
 * built from the ShopModel's selling items. Live updates begin only on first attach, and the
 * subscriptions go into Disposables. On last detach it asks the ShopModel to refresh its lineup.
 */
using System;
using System.Linq;
using WelneLio;
using WelneLio.Inventories;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Pages.Home
{
	/// <summary>
	/// ChargeShopDialog のビュー モデルを表します。
	/// </summary>
	public class ChargeShopDialogModel : ShopDialogModelBase
	{
		private static readonly System.ComponentModel.PropertyChangedEventArgs MedalProperty = new System.ComponentModel.PropertyChangedEventArgs("Medal");
		private static readonly System.ComponentModel.PropertyChangedEventArgs ContentModelsProperty = new System.ComponentModel.PropertyChangedEventArgs("ContentModels");

		/// <summary>
		/// Backing storage for the notifying properties; SetProperty gets a ref to each field.
		/// </summary>
		private struct NotifyRecord
		{
			public int Medal;
			public ChargeShopContentModel[] ContentModels;
		}

		private NotifyRecord _value;
		/// <summary>
		/// ChargeShopDialogModel の新しいインスタンスを初期化します。
		/// </summary>
		public ChargeShopDialogModel(ShopModel shopModel, int characterMasterId) : base(shopModel, characterMasterId)
		{
			// Values are read once here; later changes arrive only through the subscriptions made
			// in OnFirstAttaching.
			this.Medal = shopModel.Medal.Item;
			this.ContentModels = this.CreateChargeShopContentModels(shopModel.SellingItems).ToArray();
		}

		/// <summary>
		/// メダルを取得します。
		/// </summary>
		public int Medal
		{
			get { return this._value.Medal; }
			set { SetProperty(ref this._value.Medal, value, MedalProperty); }
		}

		/// <summary>
		/// コンテンツ一覧を取得します。
		/// </summary>
		public ChargeShopContentModel[] ContentModels
		{
			get { return this._value.ContentModels; }
			set { SetProperty(ref this._value.ContentModels, value, ContentModelsProperty); }
		}

		/// <summary>
		/// 初めてビュー モデルが View にアタッチされた (DataContext に設定された) ときに呼び出されます。
		/// </summary>
		protected override void OnFirstAttaching()
		{
			base.OnFirstAttaching();

			// Every lineup change builds a new array, so SetProperty raises "ContentModels" and
			// the dialog rebinds its list.
			Disposables.Add(this.ShopModel.SellingItemChanged.Subscribe(items => this.ContentModels = this.CreateChargeShopContentModels(items).ToArray()));
			Disposables.Add(this.ShopModel.Medal.ItemUpdated().Subscribe(x => this.Medal = x));
		}

		/// <summary>
		/// ビュー モデルが View からデタッチされた (DataContext から解放された) のち、誰も View にアタッチしていない状態になったときに呼び出されます。
		/// </summary>
		protected override void OnLastDetaching()
		{
			base.OnLastDetaching();

			// Runs only once no view is attached any longer.
			this.ShopModel.UpdateLineup();
		}
	}
}
