/*
 * Dialog that shows one trap's icon, name and description and closes with a TrapActionType: Close
 * from the close button or B, Fire from the use button or A. StartInternal calls the base first,
 * then OnStart, which subscribes to data-context and property changes and then fills the view from
 * the current model. Labels, sounds and gamepad bindings are set after that.
 */
using BrateVo.DotRike.UI;
using WelneLio; 
using WelneLio.UI.Controls;
using TaskNavigation;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using InGame;
using System;
using System.Reactive.Linq;


namespace BrateVo.DotRike.Pages.Dungeon
{
	[DataContextType(typeof(DungeonTrapOperationDialogModel))]
	public class DungeonTrapOperationDialog : ResultDialogBase<TrapActionType>, IDataContextType, IAudioConsumer, IComposite
	{
		[SerializeField]
		private Text _titleText;

		[SerializeField]
		private Image _trapIconImage;

		[SerializeField]
		private Text _descriptionText;

		[SerializeField]
		private CommonButton _closeButton;

		[SerializeField]
		private CommonButton _useButton;

		Type IDataContextType.DataContextType { get { return typeof(DungeonTrapOperationDialogModel); } }
		public DungeonTrapOperationDialogModel ViewModel { get { return (DungeonTrapOperationDialogModel)DataContext; } }

		void OnStart()
		{
			DataContextChanged.Subscribe(dc =>
			{
				// Skips the update when the new context is not a DungeonTrapOperationDialogModel
				// or is null.
				if (ViewModel == null) return;
				SetTrapImageName(ViewModel?.TrapImageName);
				SetTrapName(ViewModel?.TrapName);
				SetTrapDescription(ViewModel?.TrapDescription);
			});

			SourcePropertyChangedEvent.Subscribe(value =>
			{
				// These strings must match the model's property names; any other property name is
				// ignored.
				switch (value.EventArgs.PropertyName)
				{
					case "TrapImageName":
						SetTrapImageName(ViewModel?.TrapImageName);
						break;
					case "TrapName":
						SetTrapName(ViewModel?.TrapName);
						break;
					case "TrapDescription":
						SetTrapDescription(ViewModel?.TrapDescription);
						break;
				}
			});

			// Fills the view from a model that is already set when OnStart runs.
			if (ViewModel != null)
			{
				SetTrapImageName(ViewModel?.TrapImageName);
				SetTrapName(ViewModel?.TrapName);
				SetTrapDescription(ViewModel?.TrapDescription);
			}
		}

		protected override void StartInternal()
		{
			base.StartInternal();
			OnStart();
			this.Play(ResourceModel.SoundEffects.SystemOpenDialog);

			_closeButton.Label = TermDefinition.Common.Close;
			_closeButton.Sound = ResourceModel.SoundEffects.SystemCancel;
			_useButton.Label = TermDefinition.Common.Tread;

			var gamepadHandler = this.GetDataBagValue<GamePadController>();
			// Both bindings are added to Disposables, and each closes the dialog with its own
			// TrapActionType result.
			gamepadHandler.ClickButtonDown(GamePadController.ButtonType.B, _closeButton, Disposables, () => Close(TrapActionType.Close), true);
			gamepadHandler.ClickButtonDown(GamePadController.ButtonType.A, _useButton, Disposables, () => Close(TrapActionType.Fire), true);
		}

		private void SetTrapImageName(string value)
		{
			// For example, ImageName "spike" gives "Images/Trap/trap_spike". A null name gives
			// "Images/Trap/trap_".
			string trapImagePath = $"Images/Trap/trap_{value}";
			_trapIconImage.SetSprite(AssetBundleAssetLoader.Load<Sprite>(trapImagePath), false);
		}

		private void SetTrapName(string value)
		{
			_titleText.text = value;
		}

		private void SetTrapDescription(string value)
		{
			_descriptionText.text = value;
		}
	}
}
