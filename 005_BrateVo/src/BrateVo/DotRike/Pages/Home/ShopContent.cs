/*
 * Shows one gold shop product: thumbnail, name and new icon through the base class, plus a price
 * label and a limited badge. It binds to ShopContentModel in three ways: a full refresh on
 * data-context change, single-field updates on property events, and an initial push when a model
 * is already set at start.
 */
using System;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Game.Children;
using UnityEngine;

namespace BrateVo.DotRike.Pages.Home
{
	/// <summary>
	/// ShopContent を表します。
	/// </summary>
	[DataContextType(typeof(ShopContentModel))]
	public class ShopContent : ShopContentBase, IDataContextType
	{
		/// <summary>
		/// Only visible when the model's IsLimited is true; the text itself is set once at start.
		/// </summary>
		[SerializeField]
		private UnityEngine.UI.Text _limitedText;
		[SerializeField]
		private UnityEngine.UI.Text _priceText;

		Type IDataContextType.DataContextType
		{
			get { return typeof(ShopContentModel); }
		}

		/// <summary>
		/// ビュー モデルを取得します。
		/// </summary>
		public new ShopContentModel ViewModel
		{
			get { return (ShopContentModel)this.DataContext; }
		}

		private void OnStart()
		{
			DataContextChanged.Subscribe(dc =>
			{
				if (ViewModel != null)
				{
					// A null model is skipped by the outer check, so the inner fallbacks (0,
					// false, null) are not reached here.
					SetSellingPrice(this.ViewModel != null ? this.ViewModel.SellingPrice : 0);
					SetIsLimited(this.ViewModel != null ? this.ViewModel.IsLimited : false);
					SetIsNew(this.ViewModel != null ? this.ViewModel.IsNew : false);
					SetThumbnail(this.ViewModel != null ? this.ViewModel.Thumbnail : null);
					SetDisplayName(this.ViewModel != null ? this.ViewModel.DisplayName : null);
				}
			});

			// ViewModelのプロパティが変更されたときの動作を記述します。
			SourcePropertyChangedEvent.Subscribe(value =>
			{
				switch (value.EventArgs.PropertyName)
				{
					case "SellingPrice":
						SetSellingPrice(this.ViewModel != null ? this.ViewModel.SellingPrice : 0);
						break;
					case "IsLimited":
						SetIsLimited(this.ViewModel != null ? this.ViewModel.IsLimited : false);
						break;
					// "Master" is matched but has no visible effect.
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
				}
			});

			// DataContextに紐付いたデータに基づいて表示を更新します。
			if (this.ViewModel != null)
			{
				// Covers a model assigned before start, which the subscriptions above would not
				// report.
				SetSellingPrice(this.ViewModel != null ? this.ViewModel.SellingPrice : 0);
				SetIsLimited(this.ViewModel != null ? this.ViewModel.IsLimited : false);
				SetIsNew(this.ViewModel != null ? this.ViewModel.IsNew : false);
				SetThumbnail(this.ViewModel != null ? this.ViewModel.Thumbnail : null);
				SetDisplayName(this.ViewModel != null ? this.ViewModel.DisplayName : null);
			}
		}

		/// <summary>
		/// このクラスのコンポジットの組み立てが完了し、すべての包含要素の初期化が終了した段階で呼び出されます。
		/// </summary>
		protected override void StartInternal()
		{
			base.StartInternal();

			OnStart();

			// Sets only the label text; its visibility is left to SetIsLimited.
			this._limitedText.text = TermDefinition.ShopContent.Limited;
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

		private void SetSellingPrice(int value)
		{
			// The value is formatted by ToSeparateString and followed by "G".
			this._priceText.text = string.Format("{0}G", value.ToSeparateString());
		}

		private void SetIsLimited(bool value)
		{
			// Toggles the whole badge object rather than just its text.
			this._limitedText.gameObject.SetActive(value);
		}
	}
}
