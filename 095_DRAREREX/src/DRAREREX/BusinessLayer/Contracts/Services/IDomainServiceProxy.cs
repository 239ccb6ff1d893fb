/*
 * Domain-level service contract that holds macros in an observable cache keyed by string, and
 * supports querying automatic rules, launching, adding and batch-changing macros. It also sets
 * archive time-zone rules and looks up speakers, components and user scripts per node. The proxy
 * is disposable.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Logic;
using DynamicData;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using Norvivio.Bl.Domain;
using String = System.String;


namespace DRAREREX.BusinessLayer.Contracts.Services
{
    public partial interface IDomainServiceProxy : IDisposable
    {
        IObservableCache<IMacro, string> Macros { get; }

        /// <summary>
        /// An Optional result lets a missing rule for the source and events come back empty rather
        /// than as null.
        /// </summary>
        Task<Optional<IMacro>> QueryAutomaticRulesAsync(string source, IEnumerable<string> events);
        
        Task<string> GetArchiveBindingTimeZoneAsync(string cameraName, string archiveName);

        Task SetWriteArchiveTimeZoneAutomaticRuleAsync(IEnumerable<IVideoSourceUnitTypeDescriptor> selected, IEnumerable<string> removed, string archiveName, string timeZone);
        
        /// <summary>
        /// This overload gives each video source its own time zone instead of one zone shared by
        /// all selected sources.
        /// </summary>
        Task SetWriteArchiveTimeZoneAutomaticRuleAsync(IEnumerable<(IVideoSourceUnitTypeDescriptor archive, string timeZone)> selected, IEnumerable<string> removed, string archiveName);

        Task LaunchMacroAsync(String macroId);

        Task AddMacrosAsync(IReadOnlyCollection<MacroConfig> added);

        /// <summary>
        /// Only modified is required, and added and deleted default to null, so a caller can pass
        /// just the kinds of change it has.
        /// </summary>
        Task ChangeMacrosAsync(
            IReadOnlyCollection<MacroConfig> modified,
            IReadOnlyCollection<MacroConfig> added = null,
            IReadOnlyCollection<string> deleted = null);
        Task<IMediaSourceSpeaker> GetSpeakerAsync(String accessPoint, String audioSourceAp = "", CancellationToken token = default);
        Task<List<Component>> GetComponentsAsync(ComponentType type, EViewMode view = EViewMode.ViewModeNoChildObjects, CancellationToken token = default);
        Task<IEnumerable<String>> GetUserScriptsAsync (String nodeId, CancellationToken token = default);
        
        Task EnsureFirstTimeMacrosLoadedAsync();
    }
}
