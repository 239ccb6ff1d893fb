using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    /// <summary>
    /// Finds the components that markers stand for, by marker component name (the cluster's list of markers).
    /// </summary>
    internal interface IMarkerComponentProvider
    {
        Task<Dictionary<string, IComponentAdapter>> GetMarkerComponents(IReadOnlyList<IMarker> markers, CancellationToken token);
    }
}
