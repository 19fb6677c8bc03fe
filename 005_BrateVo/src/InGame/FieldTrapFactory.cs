/*
 * Builds a field trap by pairing a new Trap with an SSTrap animation at the location's screen
 * position, or restores one from resume data.
 */
using InGame.FloorBuilder;
using BrateVo.DotRike;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// Field に置くトラップを作成する共通処理
    /// </summary>
    public static class FieldTrapFactory
    {
        public static FieldTrap Create(TrapMaster trapMaster, Loc loc)
        {
            var trap = new Trap(trapMaster);
            var ssTrap = SSTrap.Create(trapMaster, loc.ToPosition());
            return new FieldTrap(trap, loc, ssTrap);
        }

        public static FieldTrap Create(TrapInterruptionData data, TrapMaster trapMaster)
        {
            var fieldTrap = Create(trapMaster, Loc.From(data.Loc));
            if (data.IsDiscovered)
            {
                // Passing false reveals a restored discovered trap whether or not the player is
                // currently blind.
                fieldTrap.OnDiscovered(false);
            }
            return fieldTrap;
        }
    }
}
