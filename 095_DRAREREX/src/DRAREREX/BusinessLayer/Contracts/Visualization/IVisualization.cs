using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.Visualization
{
    /// <summary>
    /// A named set of forms (icons or polylines) of a device: one form a state (Events, by state
    /// name) and a Default form for the rest.
    /// </summary>
    public interface IVisualization<T> : IFriendlyNamedObject
    {
        string Name { get; }

        string Type { get; }

        T Default { get; }

        Dictionary<string, T> Events { get; }
    }
}
