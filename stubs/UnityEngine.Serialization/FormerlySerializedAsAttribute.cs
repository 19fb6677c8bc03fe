// Stand-in for the Unity engine (UnityEngine.Serialization.FormerlySerializedAsAttribute): marks a field's old serialized name.
using System;

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true, Inherited = false)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        private readonly string m_OldName;

        public FormerlySerializedAsAttribute(string oldName) { m_OldName = oldName; }

        public string oldName { get { return m_OldName; } }
    }
}
