using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using DynamicData;
using DynamicData.Kernel;
using Norvivio.Bl.Domain;
using Norvivio.Bl.Logic;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.Utility.Iterator;
using Action = Norvivio.Bl.Logic.Action;
using ComponentType = DRAREREX.BusinessLayer.Contracts.Domain.Component.ComponentType;
using IMediaSourceSpeaker = DRAREREX.BusinessLayer.Contracts.Domain.Component.IMediaSourceSpeaker;

namespace DRAREREX.BusinessLayer.NblServices
{
    /// <summary>
    /// The domain's macros (automatic rules among them) over the logic service: listed once into Macros, changed and
    /// launched on the server; the domain's components over the domain service.
    /// </summary>
    public partial class DomainServiceProxy : IDomainServiceProxy
    {
        private readonly IRootContainer _root;
        private readonly SourceCache<IMacro, string> _macros = new SourceCache<IMacro, string>(macro => macro.Guid);
        private readonly LoadMacrosTask _loadMacros;
        private readonly CompositeDisposable _cleanup = new CompositeDisposable();

        public DomainServiceProxy(IRootContainer root)
        {
            _root = root;
            _loadMacros = new LoadMacrosTask(root);
            // Each loaded list replaces the cache; the message has no domain, the proxy's is kept on each macro.
            _cleanup.Add(_loadMacros.Result.Subscribe(macros => _macros.Edit(cache =>
            {
                foreach (var macro in macros)
                    macro.Domain = _root.DomainName;
                cache.Clear();
                cache.AddOrUpdate(macros);
            })));
            _cleanup.Add(_loadMacros);
            _cleanup.Add(_macros);
        }

        public IObservableCache<IMacro, string> Macros => _macros.AsObservableCache();

        public Task EnsureFirstTimeMacrosLoadedAsync() => _loadMacros.EnsureMacrosLoaded();

        /// <summary>
        /// The automatic rule whose detector conditions watch the source for one of the events.
        /// </summary>
        public async Task<Optional<IMacro>> QueryAutomaticRulesAsync(string source, IEnumerable<string> events)
        {
            await EnsureFirstTimeMacrosLoadedAsync().ConfigureAwait(false);
            var eventTypes = events.ToList();
            return Optional<IMacro>.ToOptional(_macros.Items.FirstOrDefault(macro => macro.Mode != null && macro.Mode.IsAutorule &&
                macro.Conditions.Values.Any(c => c.Detector != null && c.Detector.SourceAp == source && eventTypes.Contains(c.Detector.EventType))));
        }

        /// <summary>
        /// The time zone of the camera's automatic rule that writes it to the archive; null when it has none.
        /// </summary>
        public async Task<string> GetArchiveBindingTimeZoneAsync(string cameraName, string archiveName)
        {
            await EnsureFirstTimeMacrosLoadedAsync().ConfigureAwait(false);
            return findWriteArchiveRule(cameraName, archiveName)?.Mode.Autorule.TimezoneId;
        }

        public Task SetWriteArchiveTimeZoneAutomaticRuleAsync(IEnumerable<IVideoSourceUnitTypeDescriptor> selected, IEnumerable<string> removed, string archiveName, string timeZone)
            => SetWriteArchiveTimeZoneAutomaticRuleAsync(selected.Select(source => (source, timeZone)), removed, archiveName);

        /// <summary>
        /// Each selected camera gets (or keeps, with its new time zone) an automatic rule writing it to the archive in
        /// its time zone; the removed cameras' rules for the archive are deleted.
        /// </summary>
        public async Task SetWriteArchiveTimeZoneAutomaticRuleAsync(IEnumerable<(IVideoSourceUnitTypeDescriptor archive, string timeZone)> selected, IEnumerable<string> removed, string archiveName)
        {
            await EnsureFirstTimeMacrosLoadedAsync().ConfigureAwait(false);
            var modified = new List<MacroConfig>();
            var added = new List<MacroConfig>();
            foreach (var (source, timeZone) in selected)
            {
                var existing = findWriteArchiveRule(source.AccessPoint, archiveName);
                if (existing != null)
                {
                    var macro = existing.Clone();
                    macro.Mode.Autorule.TimezoneId = timeZone;
                    modified.Add(macro);
                    continue;
                }
                var rule = new MacroConfig
                {
                    Guid = Guid.NewGuid().ToString(),
                    Name = source.DisplayIdWithName,
                    Mode = new MacroMode { Enabled = true, Autorule = new MacroModeAutorule { ZoneAp = source.AccessPoint, TimezoneId = timeZone } }
                };
                rule.Rules[0] = new MacroRule { Action = new MacroActionRule { Action = new Action { WriteArchive = new WriteArchiveAction { Camera = source.AccessPoint, Archive = archiveName } } } };
                added.Add(rule);
            }
            var deleted = removed.Select(camera => findWriteArchiveRule(camera, archiveName)?.Guid).Where(guid => guid != null).ToList();
            await ChangeMacrosAsync(modified, added, deleted).ConfigureAwait(false);
        }

        public async Task LaunchMacroAsync(string macroId)
        {
            await _root.Grpc.ExecuteAsync((LogicService.LogicServiceClient client) => client.LaunchMacroAsync(
                new LaunchMacroRequest { MacroId = macroId },
                deadline: _root.DeadlineService.Deadline(client))).ConfigureAwait(false);
        }

        public Task AddMacrosAsync(IReadOnlyCollection<MacroConfig> added) => ChangeMacrosAsync(null, added);

        /// <summary>
        /// Sends the changes, then lists the macros again so that Macros holds what the server keeps.
        /// </summary>
        public async Task ChangeMacrosAsync(IReadOnlyCollection<MacroConfig> modified, IReadOnlyCollection<MacroConfig> added = null, IReadOnlyCollection<string> deleted = null)
        {
            var request = new ChangeMacrosRequest();
            request.ModifiedMacros.Add(modified ?? new MacroConfig[0]);
            request.AddedMacros.Add(added ?? new MacroConfig[0]);
            request.RemovedMacros.Add(deleted ?? new string[0]);
            await _root.Grpc.ExecuteAsync((LogicService.LogicServiceClient client) => client.ChangeMacrosAsync(
                request,
                deadline: _root.DeadlineService.Deadline(client, request))).ConfigureAwait(false);
            await _loadMacros.ReloadAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// A speaker's media source (MediaSourceSpeaker) is not made here: its callers, the macro editor's speaker rules
        /// and the notifier's configuration, are not reachable from the client.
        /// </summary>
        public Task<IMediaSourceSpeaker> GetSpeakerAsync(string accessPoint, string audioSourceAp = "", CancellationToken token = default)
        {
            throw new NotSupportedException("A speaker's media source is not available in this build.");
        }

        /// <summary>
        /// The domain's components of the type; a type the domain service does not list has none.
        /// </summary>
        public async Task<List<Component>> GetComponentsAsync(ComponentType type, EViewMode view = EViewMode.ViewModeNoChildObjects, CancellationToken token = default)
        {
            if (!Enum.TryParse("Ct" + type, out EComponentType componentType))
                return new List<Component>();
            await using var iterator = new Iterators.ListComponentIterator(_root, new ListComponentsRequest { ComponentType = componentType, View = view }, token);
            return await iterator.Traverse().ToListAsync(token).ConfigureAwait(false);
        }

        /// <summary>
        /// 095's contract has no call listing a node's user scripts.
        /// </summary>
        public Task<IEnumerable<string>> GetUserScriptsAsync(string nodeId, CancellationToken token = default)
        {
            throw new NotSupportedException("The server's user scripts can't be listed in this build.");
        }

        public void Dispose()
        {
            _cleanup.Dispose();
        }

        private MacroConfig findWriteArchiveRule(string camera, string archive)
        {
            return _macros.Items.OfType<MacroConfig>().FirstOrDefault(macro => macro.Mode != null && macro.Mode.IsAutorule &&
                macro.Rules.Values.Select(rule => rule.Action?.Action?.WriteArchive).Any(write => write != null && write.Camera == camera && write.Archive == archive));
        }
    }
}
