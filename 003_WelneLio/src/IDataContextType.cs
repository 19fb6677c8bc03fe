using System;

namespace WelneLio
{
    /// <summary>
    /// The type of data context a view shows.
    /// </summary>
    public interface IDataContextType
    {
        Type DataContextType { get; }
    }
}
