/*
 * Keeps the master data and the gallery model so the memories dialog can ask for the progress of
 * one gallery type. The count comes from GallerySelectionDialogModel's static helper, called with
 * null as its third argument.
 */
using GeneratedCommon.Data;
using WelneLio.Common;
using UnityEngine;
using BrateVo.DotRike.Game.Children;
using GeneratedCommon.Tasks;


namespace BrateVo.DotRike.Pages
{
	public class MemoriesDialogModel : BindableBase
	{
		#region Fields
		MasterRepository _masters;
		GalleryModel _galleryModel;
		#endregion

		public MemoriesDialogModel(MasterRepository masters, GalleryModel galleryModel)
		{
			_masters = masters;
			_galleryModel = galleryModel;
		}

		public Fraction<int> GetGalleryProgress(GalleryMasterType type)
		{
			return GallerySelectionDialogModel.GetGalleryProgress(_masters, _galleryModel, null, type);
		}
	}
}
