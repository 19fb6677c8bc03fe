/*
 * Builds one empty Dictionary<int, T> for each listed master type and passes it to a method with
 * an empty body. Calling Dummy() therefore has no effect beyond constructing those closed
 * dictionary types. Adding a master type means adding one more line of the same form.
 */
using System.Collections.Generic;

using BrateVo.DotRike;

namespace AotDummy.MasterRepository
{
	public class AotDummy
	{
		public static void Dummy()
		{
			Dummy(new Dictionary<int, AliasMaster>());
			Dummy(new Dictionary<int, BonusAbilityLotteryMaster>());
			Dummy(new Dictionary<int, CharacterMaster>());
			Dummy(new Dictionary<int, DramaMaster>());
			Dummy(new Dictionary<int, DungeonMaster>());
			Dummy(new Dictionary<int, EnemyDropItemMaster>());
			Dummy(new Dictionary<int, EnemyMaster>());
			Dummy(new Dictionary<int, ExpeditionMaster>());
			Dummy(new Dictionary<int, FixedFloorMaster>());
			Dummy(new Dictionary<int, FloorEnemyMaster>());
			Dummy(new Dictionary<int, FloorItemMaster>());
			Dummy(new Dictionary<int, FloorMaster>());
			Dummy(new Dictionary<int, FloorSettingMaster>());
			Dummy(new Dictionary<int, FloorTrapMaster>());
			Dummy(new Dictionary<int, GameSettingMaster>());
			Dummy(new Dictionary<int, GiftMaster>());
			Dummy(new Dictionary<int, HelpMaster>());
			Dummy(new Dictionary<int, ItemGuideMaster>());
			Dummy(new Dictionary<int, ItemMaster>());
			Dummy(new Dictionary<int, LanguageMaster>());
			Dummy(new Dictionary<int, PlayerExpMaster>());
			Dummy(new Dictionary<int, ProductMaster>());
			Dummy(new Dictionary<int, TermDefinitionMaster>());
			Dummy(new Dictionary<int, TipsMaster>());
			Dummy(new Dictionary<int, TrapMaster>());
			Dummy(new Dictionary<int, GalleryMaster>());
			Dummy(new Dictionary<int, ShopMaster>());
		}
		/// <summary>
		/// Takes object so that any dictionary type can be passed in; the empty body discards the
		/// argument.
		/// </summary>
		private static void Dummy(object x)
		{
		}
	}
}
