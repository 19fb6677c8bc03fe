using System.Collections.Generic;
using System.Linq;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// The squall limit of a floor: warnings on given turns of the floor and, at the last one, a
    /// squall that blows the player to the next floor. Debug floors (number 0 or below) have none.
    /// </summary>
    public class SquallEventManager
    {
        private readonly ActionLimitInfo[] _infos;

        public SquallEventManager(IEnumerable<ActionLimitInfo> infos)
        {
            _infos = infos.EmptyIfNull().ToArray();
        }

        /// <summary>
        /// The step due exactly on this turn of the floor, or null.
        /// </summary>
        public ActionLimitInfo FindActionLimitInfo(int floorTurnCount, int floorNumber)
        {
            if (floorNumber <= 0)
                return null;
            return _infos.FirstOrDefault(e => e.Turn == floorTurnCount);
        }
    }
}
