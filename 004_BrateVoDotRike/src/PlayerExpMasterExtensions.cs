/*
 * Looks up the experience required for a level in a sequence of experience records, returning
 * int.MaxValue when no record applies.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrateVo.DotRike
{
    public static class PlayerExpMasterExtensions
    {
        public static int GetRequiredExp(
            this IEnumerable<PlayerExpMaster> masters,
            int level)
        {
            var current = masters.FirstOrDefault(x => x.Level == level);
            // Only levels 1 to count−1 qualify: with five records, level 5 yields int.MaxValue.
            if (0 < level && level < masters.Count() && current != null)
            {
                return current.Exp;
            }
            else
            {
                return int.MaxValue;
            }
        }
    }
}
