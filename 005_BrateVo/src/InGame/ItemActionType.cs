/*
 * Names the actions that can be taken on an item; Close, value 0, is the default.
 */
namespace InGame
{
    public enum ItemActionType
    {
        Close,
        Use,
        Throw,
        Put,
        Take,
        Exchange,
        Identify,
    }
}
