/*
 * Names the validation outcomes: success, a version difference, or an error.
 */
namespace InGame
{
    public enum ValidateResultType
    {
        Success,
        VersionDifference,
        Error,
    }
}
