/*
 * Mutable pairing of an API method name with a JSON key.
 */
namespace GeneratedCommon.Api
{
    public class ExtractionSetting
    {
        public string MethodName { get; set; }

        public string JsonKey { get; set; }
    }
}
