/*
 * Shows one reward item as a thumbnail and a name, both read from the GiftItemContentModel bound
 * as the data context. On start the view subscribes to data-context changes and also applies the
 * current model once, so it is filled whether the model arrives before or after start. A null
 * model leaves the previous display unchanged.
 */
using System;
using WelneLio;
using WelneLio.UI.Controls;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Dungeon
{
	[DataContextType(typeof(GiftItemContentModel))]
	class GiftItemContent : CommonView, IDataContextType
	{
		#region Fields

		[SerializeField]
		private ContentControl _thumbnailControl;

		[SerializeField]
		private Text _nameText;

		#endregion

		#region IDataContextType interface

		Type IDataContextType.DataContextType
		{
			get { return typeof(GiftItemContentModel); }
		}

		#endregion

		#region Prperties

		public GiftItemContentModel ViewModel
		{
			get { return (GiftItemContentModel)DataContext; }
		}

		#endregion

		void OnStart()
		{
			DataContextChanged.Subscribe(dc =>
			{
				if (ViewModel == null) return;

				SetThumbnail(ViewModel == null ? default(BrateVo.DotRike.Common.Thumbnail.ItemThumbnailContentModel) : ViewModel.Thumbnail);
				SetDisplayName(ViewModel == null ? null : ViewModel.DisplayName);
			});

			if (ViewModel != null)
			{
				SetThumbnail(ViewModel == null ? default(BrateVo.DotRike.Common.Thumbnail.ItemThumbnailContentModel) : ViewModel.Thumbnail);
				SetDisplayName(ViewModel == null ? null : ViewModel.DisplayName);
			}
		}


		#region CommonView

		protected override void StartInternal()
		{
			base.StartInternal();
			OnStart();
		}

		#endregion

		#region Functions

		void SetDisplayName(string value)
		{
			_nameText.text = value;
		}

		/// <summary>
		/// The thumbnail is not drawn here: its model is handed to the nested content control as
		/// that control's data context.
		/// </summary>
		void SetThumbnail(BrateVo.DotRike.Common.Thumbnail.ItemThumbnailContentModel value)
		{
			_thumbnailControl.DataContext = value;
		}

		#endregion

	}
}
