/*
 * Hands out longs that count up from startId, one per call. The counter holds startId - 1 and is
 * advanced atomically.
 */
using WelneLio.Inventories;
using System.Threading;

namespace GeneratedCommon.CommonTypes
{
	public struct IncrementalLongIdentityGenerator : IIdentityGenerator, IIdentityGenerator<long>
	{
		private long _id;
		public IncrementalLongIdentityGenerator(long startId) => _id = startId - 1;
		Identity IIdentityGenerator.Generate() => Generate().ToIdentity();
		public long Generate() => Interlocked.Increment(ref _id);
	}
}
