using System.Linq;

namespace BrateVo.DotRike.Game.Children
{
	/// <summary>
	/// The id lists of the saved game (Id[], null when empty) read and grown as ints.
	/// </summary>
	internal static class SyncIds
	{
		public static int[] Values(this Id[] ids)
		{
			return ids == null ? new int[0] : ids.Select(x => x.Value).ToArray();
		}

		public static bool Has(this Id[] ids, int id)
		{
			return ids != null && ids.Any(x => x.Value == id);
		}

		/// <summary>
		/// The list with the id added; the same list when it holds it already.
		/// </summary>
		public static Id[] With(this Id[] ids, int id)
		{
			return ids.Has(id) ? ids : (ids ?? new Id[0]).Concat(new[] { new Id(id) }).ToArray();
		}

		public static Id[] Without(this Id[] ids, int id)
		{
			return ids == null ? null : ids.Where(x => x.Value != id).ToArray();
		}
	}
}
