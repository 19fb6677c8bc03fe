using System;
using System.Linq;
using WelneLio;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Pages.Home
{
	/// <summary>
	/// ShopDialog のビュー モデルを表します。
	/// </summary>
	public class ShopDialogModel : ShopDialogModelBase
	{
		private static readonly System.ComponentModel.PropertyChangedEventArgs ContentModelsProperty = new System.ComponentModel.PropertyChangedEventArgs("ContentModels");

		private struct NotifyRecord
		{
			public ShopContentModel[] ContentModels;
		}

		private NotifyRecord _value;
		/// <summary>
		/// ShopDialogModel の新しいインスタンスを初期化します。
		/// </summary>
		public ShopDialogModel(ShopModel shopModel, int characterMasterId) : base(shopModel, characterMasterId)
		{
			// Only gold masters are listed, sorted by their Order value.
			this.ContentModels = this.CreateGoldShopContentModels(shopModel.SellingItems).ToArray();
		}

		/// <summary>
		/// コンテンツ一覧を取得します。
		/// </summary>
		public ShopContentModel[] ContentModels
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

			Disposables.Add(this.ShopModel.SellingItemChanged.Subscribe(items => this.ContentModels = this.CreateGoldShopContentModels(items).ToArray()));
		}

		/// <summary>
		/// ビュー モデルが View からデタッチされた (DataContext から解放された) のち、誰も View にアタッチしていない状態になったときに呼び出されます。
		/// </summary>
		protected override void OnLastDetaching()
		{
			base.OnLastDetaching();

			this.ShopModel.UpdateLineup();
		}
	}
}
