using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The engine stand-in is process-global: every test that drives it joins this collection,
    /// which runs its tests one at a time and apart from the others.
    /// </summary>
    [CollectionDefinition("Engine", DisableParallelization = true)]
    public class EngineCollection
    {
    }
}
