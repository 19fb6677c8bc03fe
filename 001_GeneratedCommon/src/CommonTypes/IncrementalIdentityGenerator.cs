/*
 * Hands out ids that count up from startId, one per call. The counter holds startId - 1 and is
 * advanced with Interlocked.Increment.
 */
using System.Threading;

namespace GeneratedCommon.CommonTypes
{
	public struct IncrementalIdentityGenerator<T> : IIdentityGenerator, IIdentityGenerator<Id<T>>
	{
		private int _id;
		public IncrementalIdentityGenerator(Id<T> startId) => _id = startId.Value - 1;
		WelneLio.Inventories.Identity IIdentityGenerator.Generate() => Generate().ToIdentity();
		public Id<T> Generate()	=> (Id<T>)Interlocked.Increment(ref _id);
	}
}
