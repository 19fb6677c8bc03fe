/*
 * Holds whether one ad entry has been watched and its position in the list. IsWatched lives in a
 * private struct, and its setter raises change notifications under the name "IsWatched".
 */
using System;
using System.ComponentModel;
using WelneLio.ComponentModel;

namespace BrateVo.DotRike.Pages.Home
{
	public class MedalDetailButtonContentModel : DisposeOnDetachingBindableBase
	{
		#region Properties

		/// <summary>
		/// 特定の広告が見られたか
		/// </summary>
		public bool IsWatched
		{
			get { return _value.IsWatched; }
			set { SetProperty(ref _value.IsWatched, value, IsWatchedProperty); }
		}

		/// <summary>
		/// Position given when the dialog model builds the list; the dialog passes it back to
		/// WatchedAd after a successful ad.
		/// </summary>
		public int Index
		{
			get;
			private set;
		}

		#endregion

		#region Fields

		private NotifyRecord _value;
		private static readonly PropertyChangedEventArgs IsWatchedProperty = new PropertyChangedEventArgs("IsWatched");


		/// <summary>
		/// Models of notification reflected in UI
		/// </summary>
		struct NotifyRecord
		{
			public bool IsWatched;
		}
		#endregion

		public MedalDetailButtonContentModel(bool isWatched, int index)
		{
			IsWatched = isWatched;
			Index = index;
		}
	}
}
