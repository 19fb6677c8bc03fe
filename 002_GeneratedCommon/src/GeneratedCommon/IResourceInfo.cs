/*
 * Declares resource metadata made up of a version, a URL and a content type.
 */
namespace GeneratedCommon
{
    public interface IResourceInfo
    {
        string Version { get; }

        string Url { get; }

        string ContentType { get; }
    }
}
