/*
 * Keeps guardian events sorted by occurrence turn. Each turn it returns the event scheduled
 * exactly for that turn, and it remembers the latest event at or before that turn, whose enemy
 * master id it exposes.
 */
using System.Collections.Generic;
using System.Linq;
using BrateVo.DotRike;
using Debug = UnityEngine.Debug;

namespace InGame
{
    public class GuardianEventManager
    {
        GuardianEvent _lastOccuredEvent;

        GuardianEvent[] _guardianEvents;

        public GuardianEventManager(IEnumerable<GuardianEvent> guardianEvents)
        {
            _lastOccuredEvent = null;
            // A null sequence becomes an empty array. OrderBy is stable, so events sharing a turn
            // keep their input order.
            _guardianEvents = guardianEvents.EmptyIfNull().OrderBy(e => e.OccurrenceTurn).ToArray();
        }

        public int? GuardianEnemyMasterId
        {
            get { return _lastOccuredEvent?.GuardianEnemyMasterId; }
        }

        /// <summary>
        /// Example with events at turns 3 and 5: Update(4) returns null but leaves the turn-3 event
        /// as the last occurred one. Update(5) returns the turn-5 event. If two events share a
        /// turn, the first one is returned and the second is never reached.
        /// </summary>
        public GuardianEvent Update(int turn)
        {
            _lastOccuredEvent = null;
            foreach (var evt in _guardianEvents)
            {
                var occurrenceTurn = evt.OccurrenceTurn;
                if (occurrenceTurn > turn)
                {
                    break;
                }
                else
                {
                    _lastOccuredEvent = evt;
                }
                if (occurrenceTurn == turn)
                {
                    return _lastOccuredEvent;
                }
            }

            return null;
        }
    }
}
