/*
 * Declares a component that accepts a repository injected from outside.
 */
namespace GeneratedCommon
{
    public interface IDependent<in T>
    {
        void SetRepository(T repository);
    }
}
