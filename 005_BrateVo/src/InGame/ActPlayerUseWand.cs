/*
 * Player act for waving an owned wand: it runs the shared wand sequence with a no-op
 * swing-finished callback and records the act as using an owned item.
 */
using System.Collections;
using BrateVo.DotRike;
using UnityEngine;

namespace InGame
{
	public class ActPlayerUseWand : ActPlayerUseWandBase
	{
		public ActPlayerUseWand(Player player, DungeonItem wandItem, FindFrontResult findResult)
			: base(player, wandItem, findResult)
		{
		}

		protected override IEnumerator Run(MainSystem sys)
		{
			return UseWandInternal(() => { }, sys);
		}

		public override PlayerActRecord ToPlayerActRecord()
		{
			return new PlayerActRecord(PlayerActType.UseOwnItem, Player.Dir, WandItem.Id);
		}
	}
}
