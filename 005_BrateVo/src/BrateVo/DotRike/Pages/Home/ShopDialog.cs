/*
 * Gold shop dialog that lists ShopContentModel entries from ShopDialogModel. It binds on
 * data-context change, updates the list on "ContentModels" events, and pushes once at start.
 * Gamepad buttons close it with a navigation result: B gives none, Y gives MyBag (sell), and X
 * gives ChargeShop. The shared base handles list clicks and the purchase flow.
 */
using System;
using System.Linq;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using UnityEngine;

namespace BrateVo.DotRike.Pages.Home
{
	/// <summary>
	/// ShopDialog を表します。
	/// </summary>
	[DataContextType(typeof(ShopDialogModel))]
	public class ShopDialog : ShopDialogBase, IDataContextType
	{
		/// <summary>
		/// Linked to gamepad X and closes toward the charge shop.
		/// </summary>
		[SerializeField]
		private CommonButton _openChargeShopButton;
		[SerializeField]
		private CommonButton _myBagButton;

		Type IDataContextType.DataContextType
		{
			get { return typeof(ShopDialogModel); }
		}

		/// <summary>
		/// ビュー モデルを取得します。
		/// </summary>
		public new ShopDialogModel ViewModel
		{
			get { return (ShopDialogModel)this.DataContext; }
		}

		private void OnStart()
		{
			DataContextChanged.Subscribe(dc =>
			{
				if (ViewModel != null)
				{
					// Each binding also starts the help playback in SetBindingThis.
					SetBindingThis(this.ViewModel);

					SetContentModels(this.ViewModel != null ? this.ViewModel.ContentModels : null);
				}
			});

			// ViewModelのプロパティが変更されたときの動作を記述します。
			SourcePropertyChangedEvent.Subscribe(value =>
			{
				switch (value.EventArgs.PropertyName)
				{
					case "ContentModels":
						SetContentModels(this.ViewModel != null ? this.ViewModel.ContentModels : null);
						break;
				}
			});

			// DataContextに紐付いたデータに基づいて表示を更新します。
			if (this.ViewModel != null)
			{
				SetBindingThis(this.ViewModel);

				SetContentModels(this.ViewModel != null ? this.ViewModel.ContentModels : null);
			}
		}

		/// <summary>
		/// このクラスのコンポジットの組み立てが完了し、すべての包含要素の初期化が終了した段階で呼び出されます。
		/// </summary>
		protected override void StartInternal()
		{
			base.StartInternal();

			OnStart();
			this.Play(SoundEffects.SystemOpenDialog);

			this._titleText.text = TermDefinition.ShopDialog.Title;

			this._closeButton.Label = TermDefinition.Common.Close;
			this._closeButton.Sound = SoundEffects.SystemCancel;

			this._myBagButton.Label = TermDefinition.ShopDialog.Sell;

			this._openChargeShopButton.Label = TermDefinition.ChargeShopDialog.Title;

			var gamePad = this.GetDataBagValue<GamePadController>();

			gamePad.ClickButtonDown(GamePadController.ButtonType.B, this._closeButton, Disposables, () =>
			{
				this.Close();
			});

			// Y goes with the sell button, so closing leads to the bag screen.
			gamePad.ClickButtonDown(GamePadController.ButtonType.Y, this._myBagButton, Disposables, () =>
			{
				this.Close(HomeViewBase.ShopNavigationType.MyBag);
			});

			gamePad.ClickButtonDown(GamePadController.ButtonType.X, this._openChargeShopButton, Disposables, () =>
			{
				this.Close(HomeViewBase.ShopNavigationType.ChargeShop);
			});
		}

		private void SetBindingThis(ShopDialogModel value)
		{
			SetContentListView(value);

			// Runs on the initial binding and again on every data-context change. The help task is
			// started without awaiting it, so the dialog does not wait for it.
			var helpManager = this.GetDataBagValue<HelpManager>();
			helpManager.PlayHelpAsync(2005).FireAndForget();
		}

		private void SetContentModels(ShopContentModel[] value)
		{
			// Null or empty shows ListIsEmpty; any item clears the text.
			this._contentListText.text = (value ?? Enumerable.Empty<ShopContentModel>()).Any() ? string.Empty : TermDefinition.ShopDialog.ListIsEmpty;
			this._contentListView.DataContext = value;
		}
	}
}
