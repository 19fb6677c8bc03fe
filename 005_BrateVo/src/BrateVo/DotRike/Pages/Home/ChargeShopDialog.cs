/*
 * Dialog that lists charge shop products together with the player's medal count. It binds to a
 * ChargeShopDialogModel through the same three steps as the other shop views: refresh on
 * data-context change, react to "Medal" and "ContentModels" events, and push once at start. The
 * shared base class wires up list clicks and purchases. The gamepad B button closes with no
 * result. The Y button closes with the Medal navigation result.
 */
using System;
using System.Linq;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using UnityEngine;

namespace BrateVo.DotRike.Pages.Home
{
	/// <summary>
	/// ChargeShopDialog を表します。
	/// </summary>
	[DataContextType(typeof(ChargeShopDialogModel))]
	public class ChargeShopDialog : ShopDialogBase, IDataContextType
	{
		[SerializeField]
		private UnityEngine.UI.Text _medalLabelText;
		[SerializeField]
		private UnityEngine.UI.Text _medalValueText;
		/// <summary>
		/// Linked to gamepad Y and closes the dialog toward the medal screen.
		/// </summary>
		[SerializeField]
		private CommonButton _medalButton;

		Type IDataContextType.DataContextType
		{
			get { return typeof(ChargeShopDialogModel); }
		}

		/// <summary>
		/// ビュー モデルを取得します。
		/// </summary>
		public new ChargeShopDialogModel ViewModel
		{
			get { return (ChargeShopDialogModel)this.DataContext; }
		}

		private void OnStart()
		{
			DataContextChanged.Subscribe(dc =>
			{
				if (ViewModel != null)
				{
					// Re-registers the click and scroll handlers for the new model, so each model
					// gets its own purchase handlers.
					SetBindingThis(this.ViewModel);

					SetMedal(this.ViewModel != null ? this.ViewModel.Medal : 0);
					SetContentModels(this.ViewModel != null ? this.ViewModel.ContentModels : null);
				}
			});

			// ViewModelのプロパティが変更されたときの動作を記述します。
			SourcePropertyChangedEvent.Subscribe(value =>
			{
				switch (value.EventArgs.PropertyName)
				{
					case "Medal":
						SetMedal(this.ViewModel != null ? this.ViewModel.Medal : 0);
						break;
					case "ContentModels":
						SetContentModels(this.ViewModel != null ? this.ViewModel.ContentModels : null);
						break;
				}
			});

			// DataContextに紐付いたデータに基づいて表示を更新します。
			if (this.ViewModel != null)
			{
				SetBindingThis(this.ViewModel);

				SetMedal(this.ViewModel != null ? this.ViewModel.Medal : 0);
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
			// The open sound plays after OnStart, so the binding is in place first.
			this.Play(SoundEffects.SystemOpenDialog);

			this._titleText.text = TermDefinition.ChargeShopDialog.Title;

			this._medalLabelText.text = TermDefinition.ShopPurchaseDialog.PossessionMedal;

			this._closeButton.Label = TermDefinition.Common.Close;
			this._closeButton.Sound = SoundEffects.SystemCancel;

			this._medalButton.Label = TermDefinition.MedalDetailDialog.Title;

			var gamePad = this.GetDataBagValue<GamePadController>();

			// A Close call with no argument returns no navigation target.
			gamePad.ClickButtonDown(GamePadController.ButtonType.B, this._closeButton, Disposables, () =>
			{
				this.Close();
			});

			gamePad.ClickButtonDown(GamePadController.ButtonType.Y, this._medalButton, Disposables, () =>
			{
				this.Close(HomeViewBase.ShopNavigationType.Medal);
			});
		}

		private void SetBindingThis(ChargeShopDialogModel value)
		{
			SetContentListView(value);
		}

		private void SetMedal(int value)
		{
			// Shows the medal count formatted by ToSeparateString.
			this._medalValueText.text = value.ToSeparateString();
		}

		private void SetContentModels(ChargeShopContentModel[] value)
		{
			// Null and empty arrays both show ListIsEmpty. For example, 0 items shows the
			// empty-list text, while 3 items clears it.
			this._contentListText.text = (value ?? Enumerable.Empty<ChargeShopContentModel>()).Any() ? string.Empty : TermDefinition.ShopDialog.ListIsEmpty;
			// Assigned even when null, which clears the list view.
			this._contentListView.DataContext = value;
		}
	}
}
