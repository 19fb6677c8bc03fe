using System;

namespace WelneLio
{
    /// <summary>
    /// Names the type of data context a view shows.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class DataContextTypeAttribute : Attribute
    {
        public DataContextTypeAttribute(Type dataContextType)
        {
            DataContextType = dataContextType;
        }

        public Type DataContextType { get; }
    }
}
