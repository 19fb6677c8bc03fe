/*
 * Lists the token kinds a JSON reader can meet, with NONE as the default.
 */
namespace GeneratedCommon.Serialization.Json
{
    enum JsonToken
    {
        NONE,
        CURLY_OPEN,
        CURLY_CLOSE,
        SQUARED_OPEN,
        SQUARED_CLOSE,
        COLON,
        COMMA,
        STRING,
        NUMBER,
        TRUE,
        FALSE,
        NULL
    }
}
