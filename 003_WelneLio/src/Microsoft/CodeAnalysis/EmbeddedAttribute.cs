/*
 * Declares an empty internal marker attribute, with compiler warnings suppressed.
 */
#pragma warning disable

namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : System.Attribute
    {
    }
}
