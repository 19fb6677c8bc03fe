using System.Linq;
using WelneLio.Randoms;

namespace InGame
{
    /// <summary>
    /// Which enemies appear on a floor: those its FloorEnemyMaster rows name, drawn by their
    /// weights.
    /// </summary>
    public class PopupEnemyManager
    {
        readonly MasterGetter _masterGetter;
        readonly int _floorId;

        public PopupEnemyManager(MasterGetter masterGetter, int floorId)
        {
            _masterGetter = masterGetter;
            _floorId = floorId;
        }

        /// <summary>
        /// n enemy ids drawn with replacement; none when the floor names no known enemy.
        /// </summary>
        public int[] PickUpPopupEnemyIds(int n, RandomBase random)
        {
            var candidates = _masterGetter.CollectFloorEnemyMasters(_floorId)
                .Where(e => e.Probability > 0 && _masterGetter.FindEnemyMaster(e.EnemyId) != null)
                .ToArray();
            if (candidates.Length == 0)
            {
                return new int[0];
            }
            var indexes = Utils.SampleWithProbability(n, candidates.Select(e => e.Probability).ToArray(), random);
            return indexes.Select(e => candidates[e].EnemyId).ToArray();
        }
    }
}
