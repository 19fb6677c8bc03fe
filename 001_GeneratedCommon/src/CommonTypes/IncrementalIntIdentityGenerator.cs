/*
 * Hands out ints that count up from startId, one per call. A default instance starts at 1 because
 * its counter begins at 0.
 */
using WelneLio.Inventories;
using System.Threading;

namespace GeneratedCommon.CommonTypes
{
	public struct IncrementalIntIdentityGenerator : IIdentityGenerator, IIdentityGenerator<int>
	{
		private int _id;
		public IncrementalIntIdentityGenerator(int startId) => _id = startId - 1;
		Identity IIdentityGenerator.Generate() => Generate().ToIdentity();
		public int Generate() => Interlocked.Increment(ref _id);
	}
}
