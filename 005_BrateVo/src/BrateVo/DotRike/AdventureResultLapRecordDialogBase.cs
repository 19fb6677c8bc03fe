/*
 * Turns a run's lap seconds into list rows laid out in a grid, and shows the total elapsed time.
 * An uncleared run gets one extra row for the floor where the run ended. That row shows the total
 * time in the negative color. The grid's constraint count and cell width depend on how many rows
 * there are.
 */
using System.Linq;
using WelneLio;
using BrateVo.DotRike.Pages.Dungeon;
using BrateVo.DotRike.ResourceModel;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike
{
	public class AdventureResultLapRecordDialogBase : DialogBase, IAudioConsumer
	{
		[SerializeField] private Text _titleText;
		[SerializeField] private Text _totalTimeLabelText;
		[SerializeField] private Text _totalTimeValueText;
		[SerializeField] private GridLayoutGroup _contentLayoutGroup;
		[SerializeField] private WelneLio.UI.Controls.ListView _contentListView;

		/// <summary>
		/// Above this many rows, the constraint count becomes half the row count, rounded up,
		/// instead of the fixed 15.
		/// </summary>
		private const int MaxDisplayCount = 30;

		public AdventureResultLapRecordDialogBase()
		{
		}

		protected void Initialize()
		{
			this.Play(SoundEffects.SystemOpenDialog);
			_titleText.text = TermDefinition.AdventureResultLapRecordDialog.Title;
			// This label is a fixed literal, not a term.
			_totalTimeLabelText.text = "TOTAL TIME";

		}

		protected void SetContentModels(AdventureResultLapRecordDialogModelBase value)
		{
			// A null array counts as empty, and only values up to the first non-positive one are
			// used; for example, [30, 45, 0, 20] gives two laps.
			var recordTimes = value.LapRecordsSeconds.EmptyIfNull().TakeWhile(e => e > 0).ToArray();
			// For example, 5 laps on an uncleared run gives 6 rows; a cleared run gives 5.
			var maxCount = recordTimes.Length + (value.DungeonCleared ? 0 : 1);
			// For example, 40 rows gives a constraint count of 20, while 12 or 30 rows give 15.
			var constraintCount = maxCount > MaxDisplayCount ? Mathf.CeilToInt(maxCount / 2f) : 15;
			// Floors are numbered from 1, and the index restarts at each constraint boundary; the
			// row view uses even or odd to alternate its background.
			var list = recordTimes.Select((x, i) => new AdventureResultLapRecordContentModel(i + 1, x,
				i % constraintCount, Color.white)).ToList();
			// For example, with 5 laps the extra row is floor 6, with index 5 % 15 = 5 and the
			// run's total time.
			if(!value.DungeonCleared)
				list.Add(new AdventureResultLapRecordContentModel(maxCount, (int)value.TotalTime.TotalSeconds, (maxCount - 1) % constraintCount,
					ColorConstants.NegativeColor.ToColor()));
			// More than 15 rows use narrow 260-wide cells; otherwise cells are 560 wide.
			_contentLayoutGroup.cellSize = maxCount > 15 ? new Vector2(260, 40) : new Vector2(560, 40);
			_contentLayoutGroup.constraintCount = constraintCount;
			_contentListView.DataContext = list;
			_totalTimeValueText.text = value.TotalTime.FormatDigital();
		}
	}
}
