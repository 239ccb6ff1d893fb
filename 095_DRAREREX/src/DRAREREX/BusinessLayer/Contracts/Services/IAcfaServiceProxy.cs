using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Acfa;
using Norvivio.Bl.Domain;
using Grpc.Core;
using Action = Norvivio.Bl.Acfa.Action;

namespace DRAREREX.BusinessLayer.Contracts.Services
{
    /// <summary>
    /// Per the summary below, SetupVisualizationAsync must run before any other method on this
    /// proxy; the list methods also cache visualizations for later access.
    /// </summary>
    public interface IAcfaServiceProxy
    {
        /// <summary>
        /// Sets up visualization for acfa components and must be called before workking with any other methods
        /// </summary>
        Task<bool> SetupVisualizationAsync(IEnumerable<AcfaComponent> components, CancellationToken token);

        /// <summary>
        /// List visualizations for acfa components and caches visualizations for latter access
        /// </summary>
        Task<IDictionary<AcfaComponent, IEnumerable<Norvivio.Bl.Acfa.Visualization>>> ListVisualizationsAsync(IEnumerable<AcfaComponent> components, CancellationToken token);

        /// <summary>
        /// List visualizations for acfa component and caches visualizations for latter access
        /// </summary>
        Task<IEnumerable<Norvivio.Bl.Acfa.Visualization>> ListVisualizationsAsync(AcfaComponent component, CancellationToken token);

        /// <summary>
        /// List states for acfa component and caches visualizations for latter access
        /// </summary>
        Task<IDictionary<AcfaComponent, IEnumerable<State>>> ListStatesAsync(IEnumerable<AcfaComponent> components, ListUnitsStatesRequest.Types.EStatesMode mode, CancellationToken token);

        /// <summary>
        /// List actions for acfa component and caches visualizations for latter access
        /// </summary>
        Task<IEnumerable<Action>> ListActionsAsync(AcfaComponent component, CancellationToken token);

        /// <summary>
        /// List events for acfa component and caches visualizations for latter access
        /// </summary>
        Task<IEnumerable<Event>> ListEventsAsync(AcfaComponent component, CancellationToken token);

        /// <summary>
        /// List events for acfa component and caches visualizations for latter access
        /// </summary>
        Task<IDictionary<string, IEnumerable<Event>>> ListEventsAsync(IEnumerable<string> accessPoints, CancellationToken token);

        /// <summary>
        /// Downloads datas to streams from acfa component
        /// </summary>
        Task<Dictionary<string, Stream>> DownloadDataAsync(AcfaComponent component, string[] dataIds, CancellationToken token);

        /// <summary>
        /// Performs acfa action specified by id on acfa object and returns result of operation
        /// </summary>
        Task<string> PerformActionAsync(AcfaComponent component, Action action, CancellationToken token);

        /// <summary>
        /// Performs unit info request to nodes with descriptors
        /// </summary>
        Task<List<UnitTypeInfo>> ListUnitTypesAsync(IEnumerable<string> nodeNames, CancellationToken token);
    }
}
