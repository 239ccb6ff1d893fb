using System.Collections.Generic;
using DynamicData;

namespace DRAREREX.BusinessLayer.Contracts
{
    /// <summary>
    /// An observable list (Connect for its changes) that can also be enumerated directly, as the
    /// root collection hands out its roots.
    /// </summary>
    public interface IExtendedObservableList<T> : IObservableList<T>, IEnumerable<T>
    {
    }
}
