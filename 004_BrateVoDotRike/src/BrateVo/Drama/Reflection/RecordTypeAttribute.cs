using System;

namespace BrateVo.Drama.Reflection
{
    /// <summary>
    /// Marks a class as a record: a type the serializers read and write through the
    /// TypeRepository registration in its static constructor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class RecordTypeAttribute : Attribute
    {
    }
}
