/*
 * Picks random directions from the run's RandomBase, taking the Dir values 0 to 7 as the eight
 * directions.
 */
using System.Linq;
using BrateVo.DotRike;
using WelneLio.Randoms;

namespace InGame
{
    public static class Dirs
    {
        public static Dir RandomDir(RandomBase random)
        {
            // Next(8) gives a value from 0 to 7, one for each direction.
            return (Dir)random.Next(8);
        }

        /// <summary>
        /// The eight directions in a random order.
        /// </summary>
        public static Dir[] RandomDirs(RandomBase random)
        {
            return Enumerable.Range(0, 8).Select(i => (Dir)i).ToArray().InplaceShuffle(random);
        }
    }
}
