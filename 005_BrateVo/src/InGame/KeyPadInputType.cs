/*
 * Names the key pad input kinds: None, the default, or Move.
 */
namespace InGame
{
    public enum KeyPadInputType
    {
        None,
        Move,
    }
}
