using System;
using System.Collections.Generic;
using System.Linq;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// The player's levels from PlayerExpMaster: a level is reached at its row's experience, and
    /// the last row only bounds the level below it (PlayerExpMasterExtensions.GetRequiredExp).
    /// The attack base grows by one a level from AttackBaseOfFirstLevel.
    /// </summary>
    public class PlayerExpTable
    {
        const int AttackBaseOfFirstLevel = 3;

        readonly PlayerExpMaster[] _masters;

        public PlayerExpTable(IEnumerable<PlayerExpMaster> masters)
        {
            _masters = masters.OrderBy(e => e.Level).ToArray();
        }

        public int PlayerMaxLevel { get { return Math.Max(1, _masters.Length - 1); } }

        /// <summary>
        /// The total experience needed for level; int.MaxValue past the highest level.
        /// </summary>
        public int GetExpRequipedToLevel(int level)
        {
            return _masters.GetRequiredExp(level);
        }

        public int GetAttackBaseValue(int level)
        {
            return AttackBaseOfFirstLevel + level - 1;
        }

        /// <summary>
        /// For a total of exp: the level, the share (0 to 1) of the way to the next level, and
        /// the level's attack base. At the highest level the share is 1.
        /// </summary>
        public Tuple<int, float, int> CalcExpInfo(int exp)
        {
            var level = 1;
            while (level < PlayerMaxLevel && GetExpRequipedToLevel(level + 1) <= exp)
            {
                level++;
            }
            var gauge = 1f;
            if (level < PlayerMaxLevel)
            {
                var current = GetExpRequipedToLevel(level);
                var next = GetExpRequipedToLevel(level + 1);
                gauge = Math.Max(0f, Math.Min(1f, (float)(exp - current) / (next - current)));
            }
            return Tuple.Create(level, gauge, GetAttackBaseValue(level));
        }
    }
}
