/*
 * Declares a response that carries a base URL string.
 */
namespace GeneratedCommon
{
    public interface IBaseUrlResponse
    {
        string BaseUrl { get; }
    }
}
