using System.Collections.Generic;
using System.Linq;

namespace InGame
{
    /// <summary>
    /// The item kinds (master ids) the player has identified in this run.
    /// </summary>
    public class ItemIdentificationManager
    {
        readonly HashSet<int> _identifiedMasterIds;

        public ItemIdentificationManager(IEnumerable<int> identifiedMasterIds)
        {
            _identifiedMasterIds = new HashSet<int>(identifiedMasterIds ?? Enumerable.Empty<int>());
        }

        public void Identify(int masterId)
        {
            _identifiedMasterIds.Add(masterId);
        }

        public int[] GetIdentifiedMasterIds()
        {
            return _identifiedMasterIds.OrderBy(e => e).ToArray();
        }
    }
}
