/*
 * Read-only view model for the trap dialog that exposes the Trap's image name, name and
 * description. None of its properties raises a change notification itself.
 */
using GeneratedCommon.Data;
using InGame;
using UnityEngine;
using WelneLio.UI.Controls;

namespace BrateVo.DotRike.Pages.Dungeon
{
	public class DungeonTrapOperationDialogModel : BindableBase
	{
		Trap _trap;

		public DungeonTrapOperationDialogModel(Trap trap)
		{
			_trap = trap;
		}

		public string TrapImageName
		{
			get
			{
				return _trap.ImageName;
			}
		}

		public string TrapName
		{
			get
			{
				return _trap.Name;
			}
		}

		public string TrapDescription
		{
			get
			{
				return _trap.Desc;
			}
		}
	}
}
