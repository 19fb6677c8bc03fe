/*
 * Menu dialog that lists the memories entries and closes with the MemoriesDialogResult of the
 * chosen one. Binding the model fills the list with eight fixed entries, three of them carrying
 * gallery progress from the model, subscribes to item clicks and starts a help sequence. Gamepad B
 * closes with Cancel, and gamepad scrolling picks an entry by its index in the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using WelneLio;
using WelneLio.Common;
using WelneLio.ComponentModel;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.Common.Thumbnail;
using BrateVo.DotRike.UI;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.Pages.Home;
using BrateVo.Drama.ViewModels;
using GeneratedCommon.Tasks;
using TaskNavigation.Navigatables.Dialogs;
namespace BrateVo.DotRike.Pages
{
	[DataContextType(typeof(MemoriesDialogModel))]
	public class MemoriesDialog : ResultDialogBase<MemoriesDialogResult>, IDataContextType
	{
		#region IDataContextType interface

		Type IDataContextType.DataContextType
		{
			get { return typeof(MemoriesDialogModel); }
		}

		#endregion

		#region Prperties

		public MemoriesDialogModel ViewModel
		{
			get { return (MemoriesDialogModel)DataContext; }
		}

		#endregion

		#region Fields

		[SerializeField]
		private Text _titleText;
		[SerializeField]
		private ScrollRect _scrollRect;
		[SerializeField]
		private ListView _contentListView;
		[SerializeField]
		private CommonButton _closeButton;


		#endregion

		#region Private methods
		void OnStart()
		{
			DataContextChanged.Subscribe(dc =>
			{
				if (ViewModel == null) return;

				SetBindingThis(ViewModel);
			});

			SourcePropertyChangedEvent.Subscribe(value =>
				{
					switch (value.EventArgs.PropertyName)
					{
					}
				});
			if (ViewModel != null)
			{
				SetBindingThis(ViewModel);
			}
		}

		protected override void StartInternal()
		{
			base.StartInternal();
			OnStart();

			this.Play(SoundEffects.SystemOpenDialog);

			_titleText.text = TermDefinition.MemoriesDialog.Title;


			_closeButton.Label = TermDefinition.Common.Close;
			_closeButton.Sound = SoundEffects.SystemCancel;

			var gamePad = this.GetDataBagValue<GamePadController>();
			gamePad.ClickButtonDown(GamePadController.ButtonType.B, _closeButton, Disposables, () => Close(MemoriesDialogResult.Cancel));

			// The index is resolved against ItemsSource, the array built in SetBindingThis, and
			// the item is cast back to its model to read the result.
			Disposables.Add(new GamePadScroll(gamePad, _scrollRect, index =>
				{
					var model = (MemoriesContentModel)_contentListView.ItemsSource[index];
					Close(model.MemoriesDialogResult);
				}));
		}

		void SetBindingThis(MemoriesDialogModel value)
		{
			// ToArray runs the iterator once, so each gallery progress is computed at bind time
			// rather than on every read of the list.
			_contentListView.DataContext = CreateContentModels(value).ToArray();

			// The subscription's lifetime is tied to the current data context through
			// DataContextDisposables.
			DataContextDisposables.Add(_contentListView.ItemClicked.Subscribe<MemoriesContentModel>(m =>
				{
					Close(m.MemoriesDialogResult);
				}));

			var help = this.GetDataBagValue<HelpManager>();
			// Every binding starts the help sequence again without waiting for it to finish.
			help.PlayHelpAsync(2004).FireAndForget();
		}

		/// <summary>
		/// The order here is the display order; entries given no progress argument get null and
		/// show no progress group.
		/// </summary>
		IEnumerable<MemoriesContentModel> CreateContentModels(MemoriesDialogModel value)
		{
			yield return new MemoriesContentModel(TermDefinition.HomePage.Ranking, MemoriesDialogResult.Ranking);
			yield return new MemoriesContentModel(TermDefinition.GallerySelectionDialog.EnemyGallery, MemoriesDialogResult.EnemyGallery, value.GetGalleryProgress(GalleryMasterType.Monsters));
			yield return new MemoriesContentModel(TermDefinition.GallerySelectionDialog.ItemGallery, MemoriesDialogResult.ItemGallery, value.GetGalleryProgress(GalleryMasterType.Items));
			yield return new MemoriesContentModel(TermDefinition.GallerySelectionDialog.EquipmentGallery, MemoriesDialogResult.EquipmentGallery, value.GetGalleryProgress(GalleryMasterType.Equipments));
            yield return new MemoriesContentModel(TermDefinition.AdventureResultSelectionDialog.History, MemoriesDialogResult.History);
            yield return new MemoriesContentModel(TermDefinition.MemoriesDialog.BattleRecord, MemoriesDialogResult.BattleRecord);
			yield return new MemoriesContentModel(TermDefinition.RankingSelectionDialog.Achievement, MemoriesDialogResult.Achievements);
			yield return new MemoriesContentModel(TermDefinition.RankingSelectionDialog.Leaderbord, MemoriesDialogResult.Leaderboards);
		}

		#endregion
	}
}
