/*
 * Picks an index with chance proportional to its weight: the roll from random.Next(1, sum + 1) is
 * matched against running totals, and the first index whose total reaches it is returned.
 */
using System.Linq;
using WelneLio.Randoms;

namespace BrateVo.DotRike
{
    public static class GameUtils
    {
        public static int ChooseWithProbability(int[] weights, RandomBase random)
        {
            var sum = weights.Sum();
            var ra = random.Next(1, sum + 1);

            var s = 0;
            for (var i = 0; i < weights.Length; i++ )
            {
                s += weights[i];
                if (s >= ra)
                {
                    return i;
                }
            }
            return 0;
        }
    }
}
