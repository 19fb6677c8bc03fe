/*
 * Shows one lap row: the floor label, the lap time, a background whose alpha alternates by index,
 * and the time color. On start it applies all four values from the model and re-applies them when
 * the data context changes. A property change refreshes only the part it names.
 */
using System;
using WelneLio;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Dungeon
{
	[DataContextType(typeof(AdventureResultLapRecordContentModel))]
	public class AdventureResultLapRecordContent : WelneLio.UI.Controls.CommonView, IDataContextType
	{
		[SerializeField] private Text _floorNumberText;
		[SerializeField] private Text _lapTimeText;
		[SerializeField] private Image _backgroundImage;

		public AdventureResultLapRecordContent()
		{
		}

		Type IDataContextType.DataContextType => typeof(AdventureResultLapRecordContentModel);

		public AdventureResultLapRecordContentModel ViewModel => (AdventureResultLapRecordContentModel)DataContext;

		private void OnStart()
		{
			DataContextChanged.Subscribe(dc =>
			{
				if(ViewModel == null) return;
				// The null-coalescing default only matters if ViewModel is null, which the check
				// above already excludes.
				SetFloorNumber(ViewModel?.FloorNumber ?? default);
				SetRecordTime(ViewModel?.RecordTime ?? default);
				SetIndex(ViewModel?.Index ?? default);
				SetLapTimeColor(ViewModel?.LapTimeColor ?? default);
			});

			SourcePropertyChangedEvent.Subscribe(value =>
			{
				switch(value.EventArgs.PropertyName)
				{
					case nameof(AdventureResultLapRecordContentModel.FloorNumber):
						SetFloorNumber(ViewModel?.FloorNumber ?? default);
						break;
					case nameof(AdventureResultLapRecordContentModel.RecordTime):
						SetRecordTime(ViewModel?.RecordTime ?? default);
						break;
					case nameof(AdventureResultLapRecordContentModel.Index):
						SetIndex(ViewModel?.Index ?? default);
						break;
					case nameof(AdventureResultLapRecordContentModel.LapTimeColor):
						SetLapTimeColor(ViewModel?.LapTimeColor ?? default);
						break;
				}
			});

			if(ViewModel != null)
			{
				SetFloorNumber(ViewModel?.FloorNumber ?? default);
				SetRecordTime(ViewModel?.RecordTime ?? default);
				SetIndex(ViewModel?.Index ?? default);
				SetLapTimeColor(ViewModel?.LapTimeColor ?? default);
			}
		}

		protected override void StartInternal()
		{
			base.StartInternal();

			OnStart();
		}

		private void SetFloorNumber(int value)
		{
			_floorNumberText.text = $"{value}F";
		}

		/// <summary>
		/// Durations over 999 hours are clamped to 999:59:59 so the digital format stays bounded;
		/// for example, 1000 hours shows as 999:59:59.
		/// </summary>
		private void SetRecordTime(System.TimeSpan value)
		{
			if(value.TotalHours > 999)
			{
				// 更新できない最大値
				value = new System.TimeSpan(999, 59, 59);
			}
			_lapTimeText.text = value.FormatDigital();
		}

		/// <summary>
		/// Even indices get a 0.25 alpha and odd indices are fully transparent; the RGB of the
		/// background is kept.
		/// </summary>
		private void SetIndex(int value)
		{
			var color = _backgroundImage.color;
			color.a = value % 2 == 0 ? 0.25f : 0f;
			_backgroundImage.color = color;
		}

		/// <summary>
		/// Recolors the lap time text; the lap dialog passes white for normal laps and the negative
		/// color for the unfinished floor.
		/// </summary>
		private void SetLapTimeColor(Color value)
		{
			_lapTimeText.color = value;
		}
	}
}
