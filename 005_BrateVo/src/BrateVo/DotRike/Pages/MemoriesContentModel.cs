/*
 * Data for one memories menu entry, set once in the constructor: its label, the result the dialog
 * closes with when the entry is chosen, and a progress fraction that defaults to null.
 */
using System;
using GeneratedCommon.Data;
using WelneLio;
using WelneLio.Common;
using WelneLio.ComponentModel;
using UnityEngine;

namespace BrateVo.DotRike.Pages
{
	public class MemoriesContentModel : BindableBase
	{
		#region Properties

		public string Label { get; private set; }
		public MemoriesDialogResult MemoriesDialogResult { get; private set; }
		public Fraction<int> Progress { get; private set; }

		#endregion

		public MemoriesContentModel(string label, MemoriesDialogResult memoriesDialogResult, Fraction<int> progress = null)
		{
			Label = label;
			MemoriesDialogResult = memoriesDialogResult;
			Progress = progress;
		}
	}
}
