/*
 * Gives a composite a string-keyed data bag and an enumerable of parent composites.
 */
using System.Collections.Generic;

namespace WelneLio.UI.Controls
{
    public interface IComposite
    {
        Dictionary<string, object> DataBag { get; }
        IEnumerable<IComposite> Parents { get; }
    }
}
