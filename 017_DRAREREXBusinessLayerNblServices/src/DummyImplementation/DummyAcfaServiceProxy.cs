/*
 * Implements IAcfaServiceProxy with methods that do no work and return already completed tasks.
 * Each task holds a new empty dictionary, list or sequence, an empty string from
 * PerformActionAsync, or true from SetupVisualizationAsync. No method reads its arguments,
 * including the cancellation tokens, so calls never throw, block or cancel, and lookups by
 * component or access point find nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Acfa;
using Norvivio.Bl.Domain;
using Action = Norvivio.Bl.Acfa.Action;
using DRAREREX.BusinessLayer.Contracts.Services;

namespace DRAREREX.BusinessLayer.NblServices.DummyImplementation
{
    public class DummyAcfaServiceProxy : IAcfaServiceProxy
    {
        /// <summary>
        /// A new empty dictionary is created per call, so there are no streams for the caller to
        /// dispose.
        /// </summary>
        public Task<Dictionary<string, Stream>> DownloadDataAsync(AcfaComponent component, string[] dataIds, CancellationToken token)
        {
            return Task.FromResult(new Dictionary<string, Stream>());
        }

        public Task<IEnumerable<Action>> ListActionsAsync(AcfaComponent component, CancellationToken token)
        {
            return Task.FromResult(Enumerable.Empty<Action>());
        }

        public Task<IEnumerable<Event>> ListEventsAsync(AcfaComponent component, CancellationToken token)
        {
            return Task.FromResult(Enumerable.Empty<Event>());
        }

        public Task<IDictionary<string, IEnumerable<Event>>> ListEventsAsync(IEnumerable<string> accessPoints, CancellationToken token)
        {
            // The cast is needed because Task.FromResult would infer Dictionary rather than
            // IDictionary, and Task<T> is not covariant.
            return Task.FromResult((IDictionary<string, IEnumerable<Event>>)new Dictionary<string, IEnumerable<Event>>());
        }

        public Task<IDictionary<AcfaComponent, IEnumerable<State>>> ListStatesAsync(IEnumerable<AcfaComponent> components, ListUnitsStatesRequest.Types.EStatesMode mode, CancellationToken token)
        {
            return Task.FromResult((IDictionary<AcfaComponent, IEnumerable<State>>)new Dictionary<AcfaComponent, IEnumerable<State>>());
        }

        public Task<List<UnitTypeInfo>> ListUnitTypesAsync(IEnumerable<string> nodeNames, CancellationToken token)
        {
            return Task.FromResult(new List<UnitTypeInfo>());
        }

        public Task<IEnumerable<Visualization>> ListVisualizationsAsync(AcfaComponent component, CancellationToken token)
        {
            return Task.FromResult(Enumerable.Empty<Visualization>());
        }

        public Task<IDictionary<AcfaComponent, IEnumerable<Visualization>>> ListVisualizationsAsync(IEnumerable<AcfaComponent> components, CancellationToken token)
        {
            return Task.FromResult((IDictionary<AcfaComponent, IEnumerable<Visualization>>)new Dictionary<AcfaComponent, IEnumerable<Visualization>>());
        }

        public Task<string> PerformActionAsync(AcfaComponent component, Action action, CancellationToken token)
        {
            // The returned id or message is always String.Empty, whatever action is given.
            return Task.FromResult(String.Empty);
        }

        public Task<bool> SetupVisualizationAsync(IEnumerable<AcfaComponent> components, CancellationToken token)
        {
            // Reports true without inspecting the components.
            return Task.FromResult(true);
        }
    }
}
