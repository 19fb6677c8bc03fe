/*
 * Shows one real-money product in the charge shop list and keeps it in step with its
 * ChargeShopContentModel. OnStart binds in three ways: a full refresh on each data-context change,
 * single-field updates on property-change events, and an initial push when a model is already set.
 * The base class fills the thumbnail, name and new icon. SetProductMaster fills both price labels.
 */
using System;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Game.Children;
using UnityEngine;

namespace BrateVo.DotRike.Pages.Home
{
	/// <summary>
	/// ChargeShopContent を表します。
	/// </summary>
	[DataContextType(typeof(ChargeShopContentModel))]
	public class ChargeShopContent : ShopContentBase, IDataContextType
	{
		/// <summary>
		/// Written only when the product is priced in medals; otherwise it keeps whatever text it
		/// already had.
		/// </summary>
		[SerializeField]
		private UnityEngine.UI.Text _medalPriceText;
		[SerializeField]
		private UnityEngine.UI.Text _chargePriceText;

		Type IDataContextType.DataContextType
		{
			get { return typeof(ChargeShopContentModel); }
		}

		/// <summary>
		/// ビュー モデルを取得します。
		/// </summary>
		public new ChargeShopContentModel ViewModel
		{
			// A null DataContext gives null; a non-null context of another type makes the cast
			// throw.
			get { return (ChargeShopContentModel)this.DataContext; }
		}

		private void OnStart()
		{
			DataContextChanged.Subscribe(dc =>
			{
				if (ViewModel != null)
				{
					SetIsNew(this.ViewModel != null ? this.ViewModel.IsNew : false);
					SetThumbnail(this.ViewModel != null ? this.ViewModel.Thumbnail : null);
					SetDisplayName(this.ViewModel != null ? this.ViewModel.DisplayName : null);
					SetProductMaster(this.ViewModel != null ? this.ViewModel.ProductMaster : null);
				}
			});

			// ViewModelのプロパティが変更されたときの動作を記述します。
			SourcePropertyChangedEvent.Subscribe(value =>
			{
				// "Master", "SellingPrice" and "IsLimited" are matched but change nothing here,
				// since this view has no labels for them.
				switch (value.EventArgs.PropertyName)
				{
					case "Master":
						break;
					case "IsNew":
						SetIsNew(this.ViewModel != null ? this.ViewModel.IsNew : false);
						break;
					case "Thumbnail":
						SetThumbnail(this.ViewModel != null ? this.ViewModel.Thumbnail : null);
						break;
					case "DisplayName":
						SetDisplayName(this.ViewModel != null ? this.ViewModel.DisplayName : null);
						break;
					case "SellingPrice":
						break;
					case "IsLimited":
						break;
					case "ProductMaster":
						SetProductMaster(this.ViewModel != null ? this.ViewModel.ProductMaster : null);
						break;
				}
			});

			// DataContextに紐付いたデータに基づいて表示を更新します。
			if (this.ViewModel != null)
			{
				// The subscriptions above only react to later changes, so a model set before start
				// must be pushed once here.
				SetIsNew(this.ViewModel != null ? this.ViewModel.IsNew : false);
				SetThumbnail(this.ViewModel != null ? this.ViewModel.Thumbnail : null);
				SetDisplayName(this.ViewModel != null ? this.ViewModel.DisplayName : null);
				SetProductMaster(this.ViewModel != null ? this.ViewModel.ProductMaster : null);
			}
		}

		/// <summary>
		/// このクラスのコンポジットの組み立てが完了し、すべての包含要素の初期化が終了した段階で呼び出されます。
		/// </summary>
		protected override void StartInternal()
		{
			// The base start must finish before OnStart so the inherited UI references are ready.
			base.StartInternal();

			OnStart();
		}

		private void SetThumbnail(ItemMaster value)
		{
			base.SetThumbnail(value);
		}

		private void SetDisplayName(string value)
		{
			base.SetDisplayName(value);
		}

		private void SetIsNew(bool value)
		{
			base.SetIsNew(value);
		}

		private void SetProductMaster(ProductMaster value)
		{
			// The localized price string comes from the IAPManager in the data bag, looked up by
			// product Id.
			var purchaseManager = this.GetDataBagValue<IAPManager>();
			this._chargePriceText.text = purchaseManager.GetLocalizedPriceString(value.Id);

			// The PriceMedal cast depends on this discriminator check; other price kinds leave the
			// medal label alone.
			if (value.Price != null && value.Price.Discriminator == PriceType.Medal)
			{
				this._medalPriceText.text = string.Format(TermDefinition.ChargeShopDialog.MedalCountFormat, ((PriceMedal)value.Price).Value.ToSeparateString());
			}
		}
	}
}
