/*
 * Supplies the marker attribute the C# compiler applies to read-only references.
 */
#pragma warning disable

namespace System.Runtime.CompilerServices
{
    internal sealed class IsReadOnlyAttribute : System.Attribute
    {
    }
}
