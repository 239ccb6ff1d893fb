/*
 * Builds the item trees a rules editor offers for picking a condition: one tree of event types
 * grouped by category and, for a chosen event type, a tree of the folders, servers and devices
 * that can raise it. Each item's Data holds a macro condition object, a wrapper or a plain string,
 * and the event-source tree for a pick is chosen by the runtime type of that Data. Finished trees
 * go into two concurrent caches. Both caches are emptied as a whole when configuration
 * notifications arrive, when recognizer lists change, or when the domain display name changes.
 * Device data comes from the root container's collections and services, and load failures are
 * logged and replaced by empty lists. Dispose ends both change subscriptions and detaches the
 * event handler.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Domain;
using Norvivio.Bl.Events;
using Norvivio.Bl.Logic;
using Norvivio.Bl.Realtimerecognizer;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using Folder = DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Recognizer;
using DRAREREX.BusinessLayer.Model;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using Action = System.Action;
using Component = Norvivio.Bl.Domain.Component;
using ComponentType = DRAREREX.BusinessLayer.Contracts.Domain.Component.ComponentType;
using acfa = Norvivio.Bl.Acfa;
using bl = Norvivio.Bl;
using InternalEventTypes = Norvivio.Bl.Events.IpDeviceStateChangedEvent.Types;
using Pair = DRAREREX.Framework.Utility.Pair<string, string>;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public partial class EventSourceTreeBuilder : IDisposable
    {
        /// <summary>
        /// Shared logger; the loaders report swallowed failures through it, and
        /// BuildEventSourceTreeAsync warns through it when no domain folder is found.
        /// </summary>
        private static readonly ILogger Log = global::DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<EventSourceTreeBuilder>();
        private readonly IRootContainer _root;
        private readonly IBusinessLayerProvider _provider;
        private readonly IObjectNamingService _namingService;
        /// <summary>
        /// Marker list id for the Not listed entries of the face and plate nodes;
        /// AddRecognizersAsync treats a condition holding it as matching any camera with a suitable
        /// recognition detector, with no list membership check.
        /// </summary>
        private static readonly string EmptyId = Guid.Empty.ToString();
        /// <summary>
        /// Shared 500 ms window: configuration notifications are buffered in windows of this
        /// length, and recognizer list changes must pause this long before the caches are cleared.
        /// </summary>
        private const int WAIT_MILLISECONDS = 500;
        /// <summary>
        /// Finished event-source trees keyed by the selected event type plus both flags of
        /// LoadEventSourceItemsAsync. Entries live until ClearCaches empties the whole dictionary,
        /// and the concurrent dictionary lets clears fired from Rx timer callbacks run alongside
        /// loads.
        /// </summary>
        private readonly ConcurrentDictionary<EventSourceCacheKey, IEnumerable<IItem>> _eventSourceCache;
        /// <summary>
        /// Type trees are keyed only by the macro's condition count and the ending-condition flag.
        /// Two macros with the same count share one cached tree, except single-condition macros
        /// with the ending flag, whose trees are not cached.
        /// </summary>
        private readonly ConcurrentDictionary<EventTypeCacheKey, IEnumerable<IItem>> _eventTypeCache;
        /// <summary>
        /// Owns both Rx subscriptions and the unhook action for DomainDisplayNameChanged, so one
        /// Dispose call releases all three.
        /// </summary>
        private readonly global::System.Reactive.Disposables.CompositeDisposable _cleanup;

        /// <summary>
        /// Order matters: both caches and _cleanup are created before SubscribeToConfigChanged,
        /// because that method adds its subscriptions to _cleanup and their callbacks clear the
        /// caches.
        /// </summary>
        public EventSourceTreeBuilder(
            IRootContainer root,
            IBusinessLayerProvider provider,
            IObjectNamingService namingService)
        {
            _root = root;
            _provider = provider;
            _namingService = namingService;
            _eventSourceCache = new ConcurrentDictionary<EventSourceCacheKey, IEnumerable<IItem>>();
            _eventTypeCache = new ConcurrentDictionary<EventTypeCacheKey, IEnumerable<IItem>>();

            _cleanup = new global::System.Reactive.Disposables.CompositeDisposable();

            SubscribeToConfigChanged();

            // The handler keeps this builder reachable from _root; registering the matching
            // unsubscribe in _cleanup makes Dispose detach it.
            _root.DomainDisplayNameChanged += OnDomainDisplayNameChanged;
            _cleanup.Add(global::System.Reactive.Disposables.Disposable.Create(() =>
            {
                _root.DomainDisplayNameChanged -= OnDomainDisplayNameChanged;
            }));
        }

        /// <summary>
        /// Disposing the composite disposes every subscription added to it; a second call does
        /// nothing more for a CompositeDisposable.
        /// </summary>
        public void Dispose()
        {
            _cleanup?.Dispose();
        }
        
        /// <summary>
        /// Empties both caches at once, so the next LoadEventSourceItemsAsync or
        /// LoadEventTypeItemsAsync call rebuilds from current data. Called from both change
        /// subscriptions and from OnDomainDisplayNameChanged.
        /// </summary>
        private void ClearCaches()
        {
            _eventSourceCache.Clear();
            _eventTypeCache.Clear();
        }

        private void SubscribeToConfigChanged()
        {
            // Buffer emits a list at the end of every 500 ms window even when nothing happened, so
            // the Where drops empty windows. Each non-empty window becomes one deferred clear, and
            // Concat runs those one after another. Example: 40 configuration notifications inside
            // one window give a single clear, not 40; a steady stream of notifications still
            // clears about twice a second.
            _cleanup.Add(global::System.Reactive.Linq.Observable.Concat(
                    _root.NotificationService.ConfigChanged.Connect()
                        .Buffer(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS))
                        .Where(items => items.Count > 0)
                        .Select(events => global::System.Reactive.Linq.Observable.FromAsync(ClearCachesAsync))
                )
                .Subscribe());

            // Throttle behaves differently from the buffering above: each recognizer list-cache
            // notification restarts the 500 ms timer. A burst therefore clears once, 500 ms after
            // its last notification, and a burst that never pauses for 500 ms keeps delaying the
            // clear.
            _cleanup.Add(global::System.Reactive.Linq.Observable.Concat(
                _root.RecognizerService.ListCacheChanged
                    .Throttle(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS))
                    .Select(events => global::System.Reactive.Linq.Observable.FromAsync(ClearCachesAsync))
            ).Subscribe());
        }

        /// <summary>
        /// Adapter for Observable.FromAsync, which needs a Task-returning function; the clear
        /// itself is synchronous, so an already completed task is returned.
        /// </summary>
        private Task ClearCachesAsync()
        {
            ClearCaches();
            return Task.CompletedTask;
        }
        
        public async Task<IEnumerable<IItem>> LoadEventSourceItemsAsync(
            object selectedEventType,
            bool addEndingCondition,
            bool addDeviceFromCondition,
            CancellationToken token)
        {
            // The key combines the selected event type object with both flags, so the same event
            // type with a different flag pair is built and stored separately.
            var cacheKey = new EventSourceCacheKey(selectedEventType, addEndingCondition, addDeviceFromCondition);

            // A hit returns the stored collection itself, so all callers with an equal key share
            // the same item instances.
            if (_eventSourceCache.TryGetValue(cacheKey, out var cached))
            {
                return cached;
            }

            // On cancellation the builder throws before the store below, so nothing is cached. Two
            // concurrent misses for one key both build, and the later store replaces the earlier
            // one.
            var tree = await BuildEventSourceTreeAsync(selectedEventType, addEndingCondition, addDeviceFromCondition, token).ConfigureAwait(false);
            _eventSourceCache[cacheKey] = tree;
            return tree;
        }

        /// <summary>
        /// Both public getters forward to the private loaders, which log and return empty
        /// collections on failure instead of throwing; the camera loader also returns empty when
        /// the domain has no folder.
        /// </summary>
        public Task<IReadOnlyCollection<ICameraAdapter>> GetCameraAdaptersAsync(CancellationToken token) 
        => LoadCameraAdaptersAsync(token);

        public Task<IReadOnlyList<IAcfaComponentAdapter>> GetAcfaComponentsAsync(CancellationToken token)
        => LoadAcfaComponentsAsync(token);

        public async Task<IEnumerable<IItem>> LoadEventTypeItemsAsync(
            GuiMacro macro,
            bool addEndingCondition,
            CancellationToken token)
        {
            // A macro with one condition and addEndingCondition true gets a closing counterpart
            // taken from that condition, so its tree is built each time and not cached.
            if (addEndingCondition && macro?.Conditions?.Count == 1)
            {
                return await BuildEventTypeTreeAsync(macro, addEndingCondition, token).ConfigureAwait(false);
            }

            // Every cached case yields a tree that does not depend on the macro's contents: with
            // addEndingCondition false AddInitiatorEvent is skipped, and with any count other than
            // 1 it returns at once. A null macro or null Conditions counts as 0, so it shares the
            // entry of a macro with no conditions.
            var cacheKey = new EventTypeCacheKey(macro?.Conditions?.Count ?? 0, addEndingCondition);

            if (_eventTypeCache.TryGetValue(cacheKey, out IEnumerable<IItem> cached))
            {
                return cached;
            }

            var tree = await BuildEventTypeTreeAsync(macro, addEndingCondition, token).ConfigureAwait(false);
            _eventTypeCache[cacheKey] = tree;
            return tree;
        }

        /// <summary>
        /// Catches every exception, OperationCanceledException included, and returns an empty list;
        /// callers therefore check the token themselves after awaiting it so that a cancellation is
        /// not lost.
        /// </summary>
        private async Task<IReadOnlyList<IAcfaComponentAdapter>> LoadAcfaComponentsAsync(CancellationToken token)
        {
            try
            {
                return await _root.DomainComponentCollections.SearchAcfaComponentsAsync(false, false, token).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error in LoadAcfaComponentsAsync. Acfa components skipped");
                return new List<IAcfaComponentAdapter>();
            }
        }

        private async Task<IReadOnlyCollection<ICameraAdapter>> LoadCameraAdaptersAsync(CancellationToken token)
        {
            // The domain folder is the first folder whose Domain equals the current domain name,
            // and its group id scopes the camera search. With no such folder the result is empty
            // and nothing is logged, unlike in BuildEventSourceTreeAsync.
            var domainFolder = _provider.Folders.Items.FirstOrDefault(f => f.Domain == _root.DomainName);
            if (domainFolder == null)
            {
                return new List<ICameraAdapter>();
            }

            try
            {
                return await _root.DomainComponentCollections.SearchForCameraAdaptersAsync(
                    new[] { domainFolder.Group.GroupId }, "", false, false, token).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error in LoadCameraAdaptersAsync. Camera adapters skipped");
                return new List<ICameraAdapter>();
            }
        }

        /// <summary>
        /// Same log-and-return-empty pattern as the other loaders; an empty result just leaves
        /// common devices out of the detectors tree.
        /// </summary>
        private async Task<IEnumerable<ICommonDeviceAdapter>> LoadCommonDeviceAdaptersAsync(CancellationToken token)
        {
            try
            {
                return await _root.DomainComponentCollections.SearchForCommonDeviceAdaptersAsync(
                    false, false, token).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error in LoadCommonDeviceAdaptersAsync. Common device adapters skipped");
                return new List<ICommonDeviceAdapter>();
            }
        }

        /// <summary>
        /// Loads all Opctgroup components in full view and keeps only the outermost ones by access
        /// point.
        /// </summary>
        private async Task<List<bl.Domain.Component>> LoadTextSourcesAsync(CancellationToken token)
        {
            try
            {
                var components = await _root.DomainService.GetComponentsAsync(
                    ComponentType.Opctgroup, EViewMode.ViewModeFull, token).ConfigureAwait(false);

                // A component is dropped when its access point starts with another component's
                // different access point. Example: with access points P and P/1, P/1 starts with P
                // and differs, so it is removed and only P remains; P/1 and P/2 without a P both
                // stay. Every pair is compared, so the cost grows with the square of the count.
                return components.Where(c => !components.Any(cc => c.AccessPoint.StartsWith(cc.AccessPoint) && c.AccessPoint != cc.AccessPoint)).ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error in LoadTextSourcesAsync. Text sources skipped");
                return new List<bl.Domain.Component>();
            }
        }

        // EventType tree — series of awaits for equipment, detectors, acfa
        private async Task<IEnumerable<IItem>> BuildEventTypeTreeAsync(
            GuiMacro macro,
            bool addEndingCondition,
            CancellationToken token)
        {
            // Category order in the result is fixed: the optional closing condition first, then
            // cameras, equipment, detectors, archives, time schedules, event sources, PTZ and
            // technical state. Only the equipment and detector steps call services; the other
            // categories are static lists.
            var items = new List<ItemDescription>();

            // The null check guards AddInitiatorEvent, which reads macro.Conditions directly; that
            // method itself decides whether the macro qualifies.
            if (addEndingCondition && macro != null)
            {
                AddInitiatorEvent(items, macro);
            }

            AddCameraEventTypes(items);
            
            await AddEquipmentEventTypesAsync(items, token).ConfigureAwait(false);
            // Rechecked between steps so that a cancelled build stops before the next load starts.
            token.ThrowIfCancellationRequested();
            await AddDetectorEventTypesAsync(items, token).ConfigureAwait(false);   // digital detectors + recognition lists
            token.ThrowIfCancellationRequested();   
            AddArchiveEventTypes(items);
            AddTimeZoneEventTypes(items);
            AddTextSourceEventTypes(items);
            AddPtzEventTypes(items);
            AddServerEventTypes(items);

            return items;
        }

        /// <summary>
        /// Category header built with null data; its children are added to Items afterwards.
        /// </summary>
        private TreeItemDescription CreateTreeItem(string text)
        {
            return new TreeItemDescription(text, null);
        }

        /// <summary>
        /// Derives the closing counterpart of a single opening condition. The slots are tested in a
        /// fixed order, detector, archive write, then device, and the first matching state wins:
        /// detector On becomes Ended with the same event type, archive write On becomes Off, device
        /// Disconnected becomes Connected, and SignalLost becomes SignalRestored. Any other
        /// condition or state adds nothing.
        /// </summary>
        private void AddInitiatorEvent(List<ItemDescription> items, GuiMacro macro)
        {
            if (macro.Conditions.Count != 1)
            {
                return;
            }

            object condition = null;
            var detectorCondition = macro.Conditions[0].Detector;
            if (detectorCondition != null && detectorCondition.State == DetectorEvent.Types.AlertState.On)
            {
                condition = new DetectorMacroCondition
                {
                    State = DetectorEvent.Types.AlertState.Ended, 
                    EventType = detectorCondition.EventType
                };
            }
            else
            {
                var archiveCondition = macro.Conditions[0].ArchiveWrite;
                if (archiveCondition != null && archiveCondition.State == StateControlStateChangeEvent.Types.SCSwitch.On)
                {
                    condition = new WriteArchiveMacroCondition
                    {
                        State = StateControlStateChangeEvent.Types.SCSwitch.Off
                    };
                }
                else
                {
                    var deviceCondition = macro.Conditions[0].Device;
                    if (deviceCondition != null && deviceCondition.State == InternalEventTypes.State.Disconnected)
                    {
                        condition = new DeviceStateMacroCondition
                        {
                            State = InternalEventTypes.State.Connected
                        };
                    }
                    else if (deviceCondition != null && deviceCondition.State == InternalEventTypes.State.SignalLost)
                    {
                        condition = new DeviceStateMacroCondition
                        {
                            State = InternalEventTypes.State.SignalRestored
                        };
                    }
                }
            }
            
            // The item lands at the front of the tree, because BuildEventTypeTreeAsync calls this
            // before any category is added.
            if (condition != null) {
                items.Add(new ItemDescription
                {
                    Text = StringResources.Rules_ConditionFromCondition,
                    Data = condition
                });
            }
        }

        /// <summary>
        /// Static Cameras category with two groups: seven alert cases and three arm states.
        /// </summary>
        private void AddCameraEventTypes(List<ItemDescription> items)
        {
            var camerasItems = CreateTreeItem(StringResources.Rules_ConditionTree_Cameras);

            var alarmsItems = CreateTreeItem(StringResources.Rules_ConditionTree_Alarms);
            // The last three alert entries reuse the closed-alert text with a localized severity
            // suffix. The severities map to cases as SvAlarm to AcAlertDangerous, SvWarning to
            // AcAlertSuspicious and SvFalse to AcAlertHarmless.
            alarmsItems.Items.AddRange(new []
            {
                new ItemDescription(StringResources.Rules_AlertDetected,                     new AlertMacroCondition{ AlertCase = AlertMacroCondition.Types.EAlertCase.AcAlertRaised }),
                new ItemDescription(StringResources.Rules_AlertOnReview,                     new AlertMacroCondition{ AlertCase = AlertMacroCondition.Types.EAlertCase.AcAlertTaken}),
                new ItemDescription(StringResources.Rules_AlertMissed,                       new AlertMacroCondition{ AlertCase = AlertMacroCondition.Types.EAlertCase.AcAlertMissed}),
                new ItemDescription(StringResources.Rules_AlertClosed,                       new AlertMacroCondition{ AlertCase = AlertMacroCondition.Types.EAlertCase.AcAlertClosed}),
                new ItemDescription($"{StringResources.Rules_AlertClosed} - {AlertExtensions.GetLocalizedSeverityText(AlertState.Types.ESeverity.SvAlarm)}", new AlertMacroCondition{ AlertCase = AlertMacroCondition.Types.EAlertCase.AcAlertDangerous }),
                new ItemDescription($"{StringResources.Rules_AlertClosed} - {AlertExtensions.GetLocalizedSeverityText(AlertState.Types.ESeverity.SvWarning)}",    new AlertMacroCondition{ AlertCase = AlertMacroCondition.Types.EAlertCase.AcAlertSuspicious }),
                new ItemDescription($"{StringResources.Rules_AlertClosed} - {AlertExtensions.GetLocalizedSeverityText(AlertState.Types.ESeverity.SvFalse)}",    new AlertMacroCondition{ AlertCase = AlertMacroCondition.Types.EAlertCase.AcAlertHarmless }),
            });
            camerasItems.Items.Add(alarmsItems);

            var camerasStatusItems = CreateTreeItem(StringResources.Rules_ConditionTree_Statuses);
            camerasStatusItems.Items.AddRange(new []
            {
                new ItemDescription(StringResources.Rules_Armed,         new ArmStateCondition {State = CameraArmStateEvent.Types.ECameraArmState.CsArm}),
                new ItemDescription(StringResources.Rules_Armed_Private, new ArmStateCondition {State = CameraArmStateEvent.Types.ECameraArmState.ArmPrivate}),
                new ItemDescription(StringResources.Rules_Disarmed,      new ArmStateCondition {State = CameraArmStateEvent.Types.ECameraArmState.Disarm}),
            });
            camerasItems.Items.Add(camerasStatusItems);
            items.Add(camerasItems);
        }

        /// <summary>
        /// Equipment category: sensor inputs and relay outputs are static, each with a start and an
        /// end entry, while the ACFA group comes from device types loaded from the domain. The ACFA
        /// load has no try block, so its exceptions reach the caller of LoadEventTypeItemsAsync.
        /// </summary>
        private async Task AddEquipmentEventTypesAsync(List<ItemDescription> items, CancellationToken token)
        {
            var equipmentItems = CreateTreeItem(StringResources.Rules_ConditionTree_Equipment);

            var inputsItems = CreateTreeItem(StringResources.Rules_ConditionTree_Inputs);
            // Inputs use RayMacroConditionWrapper, which BuildEventSourceTreeAsync answers with
            // rays; outputs store RelayMacroCondition directly, which it answers with relays.
            inputsItems.Items.AddRange(new[]
            {
                new ItemDescription(StringResources.NGPObject_Sensor_DefaultDisplayName + ": " + StringResources.Rules_TriggeringStart, new RayMacroConditionWrapper {State = DetectorEvent.Types.AlertState.On}),
                new ItemDescription(StringResources.NGPObject_Sensor_DefaultDisplayName + ": " + StringResources.Rules_TriggeringEnd, new RayMacroConditionWrapper {State = DetectorEvent.Types.AlertState.Ended})
            });
            equipmentItems.Items.Add(inputsItems);

            var outputsItems = CreateTreeItem(StringResources.Rules_ConditionTree_Outputs);
            outputsItems.Items.AddRange(new [] {
                new ItemDescription(StringResources.NGPObject_Relay_DefaultDisplayName + ": " + StringResources.Rules_TriggeringStart, new RelayMacroCondition {State = StateControlStateChangeEvent.Types.SCSwitch.On}),
                new ItemDescription(StringResources.NGPObject_Relay_DefaultDisplayName + ": " + StringResources.Rules_TriggeringEnd,
                    new RelayMacroCondition {State = StateControlStateChangeEvent.Types.SCSwitch.Off})
            });
            equipmentItems.Items.Add(outputsItems);

            var acfaItems = CreateTreeItem(StringResources.Rules_ConditionTree_Acfa);
            var deviceTypeGroups = await _root.DomainComponentCollections
                .GetAcfaDeviceTypesAsync(token).ConfigureAwait(false);
            token.ThrowIfCancellationRequested();
            acfaItems.Items.AddRange(ConvertAcfaDeviceTypesToItems(deviceTypeGroups));
            equipmentItems.Items.Add(acfaItems);
            items.Add(equipmentItems);
        }

        /// <summary>
        /// Detectors category: detector types found on the domain's cameras, then a face-list node
        /// and a plate-list node. The category is added even when it ends up empty, but the face
        /// and plate nodes appear only when at least one list of that kind exists.
        /// </summary>
        private async Task AddDetectorEventTypesAsync(List<ItemDescription> items, CancellationToken token)
        {
            var detectorItems = CreateTreeItem(StringResources.Rules_ConditionTree_Detectors);

            // Digital detectors
            var cameras = await LoadCameraAdaptersAsync(token).ConfigureAwait(false);
            token.ThrowIfCancellationRequested();
            var detectorActions = GetDetectorActions(cameras);
            detectorItems.Items.AddRange(detectorActions);
            token.ThrowIfCancellationRequested();

            // Face recognition lists
            var recognizerLists = await GetFaceListsAsync(string.Empty, token).ConfigureAwait(false);
            token.ThrowIfCancellationRequested();
            var faceNode = CreateTreeItem(StringResources.DetectorType_FaceAppeared);
            if (recognizerLists.Any())
            {
                // Lists are sorted by name, and each entry stores the list id with Presence true;
                // the Not listed entry with EmptyId is appended last.
                recognizerLists.OrderBy(o => o.Name).ForEach(x => faceNode.Items.Add(new ItemDescription(x.Name, new RecognitionMacroCondition
                {
                    List = x.Id,
                    Type = RecognitionMacroCondition.Types.DetectionType.DtFace,
                    Presence = true
                })));
                faceNode.Items.Add(new ItemDescription(StringResources.NonListed, new RecognitionMacroCondition
                {
                    List = EmptyId,
                    Type = RecognitionMacroCondition.Types.DetectionType.DtFace,
                    Presence = true
                }));
                detectorItems.Items.Add(faceNode);
            }

            // LPR lists
            var lprLists = await GetLprListsAsync(string.Empty, token).ConfigureAwait(false);
            token.ThrowIfCancellationRequested();
            var lprNode = CreateTreeItem(StringResources.DetectorType_PlateRecognized);
            if (lprLists.Any())
            {
                // Same layout as the face node, with DtPlate as the detection type.
                lprLists.OrderBy(o => o.Name).ForEach(x => lprNode.Items.Add(new ItemDescription(x.Name, new RecognitionMacroCondition
                {
                    List = x.Id,
                    Type = RecognitionMacroCondition.Types.DetectionType.DtPlate,
                    Presence = true
                })));
                lprNode.Items.Add(new ItemDescription(StringResources.NonListed,
                    new RecognitionMacroCondition
                    {
                        List = EmptyId,
                        Type = RecognitionMacroCondition.Types.DetectionType.DtPlate,
                        Presence = true
                    }));
                detectorItems.Items.Add(lprNode);
            }

            items.Add(detectorItems);
        }

        /// <summary>
        /// EListType.EltFace selects face lists, and EListType.EltLpr selects plate lists.
        /// </summary>
        private Task<IReadOnlyList<IRecognizerList>> GetFaceListsAsync(string nodeName, CancellationToken token)
            => _root.RecognizerService.GetListsAsync(nodeName, EListType.EltFace, null, token);

        private Task<IReadOnlyList<IRecognizerList>> GetLprListsAsync(string nodeName, CancellationToken token)
            => _root.RecognizerService.GetListsAsync(nodeName, EListType.EltLpr, null, token);

        // Build detector tree for event type selection
        private List<ItemDescription> GetDetectorActions(IReadOnlyCollection<ICameraAdapter> cameras)
        {
            // Groups detectors from all cameras by type. Top-level detectors, those without
            // ParentDetector, are deduplicated by Type with the first one kept, and sorted by
            // TypeName or by Type when TypeName is empty. Each type node gets sub-nodes for the
            // child detector types found under any detector of that type and, unless the detector
            // is a neuro detector, its own motion and internal events. Nodes that end up empty are
            // dropped.
            var actions = new List<ItemDescription>();

            var detectors = cameras.SelectMany(x => x.Camera.NblDetectors).ToList();

            foreach (var detector in detectors.Where(x => x.ParentDetector.IsNullOrEmpty()).DistinctBy(x => x.Type).OrderBy(x => x.TypeName.IsNullOrEmpty() ? x.Type : x.TypeName))
            {
                var detectorNode = CreateTreeItem(detector.TypeName.IsNullOrEmpty() ? detector.Type : detector.TypeName);
                // Access points of every detector of this type on every camera, so children are
                // gathered across cameras. Example: type T on two cameras at A1 and A2, with a
                // child of type S under A1 and another of type S under A2, gives one T node
                // holding one S node.
                var parentAccessPoints = detectors.Where(x => x.Type == detector.Type).Select(x => x.AccessPoint).ToArray();
                foreach (var @event in detectors.Where(x=> x.ParentDetector.In(parentAccessPoints)).DistinctBy(x => x.Type).OrderBy(x => x.TypeName))
                {
                    var analiticsNode = CreateTreeItem(@event.TypeName);
                    // Events come from the first child of each type only, and the stored
                    // DetectorType is the top-level detector's Type, not the child's.
                    @event.Events.Where(x => x.EventType.In(Norvivio.Bl.Domain.DetectorEventInfo.Types.EventType.MotionStateEvent, Norvivio.Bl.Domain.DetectorEventInfo.Types.EventType.Internal))
                        .ForEach(x => AddDetectorAnaliticsActions(analiticsNode, x, detector));
                    if (analiticsNode.Items.Any())
                    {
                        detectorNode.Items.Add(analiticsNode);
                    }
                }

                // Neuro detectors contribute through their children only; other detectors also
                // list their own events directly under the type node.
                if (!detector.IsNeuroDetector())
                {
                    detector.Events.Where(x => x.EventType.In(Norvivio.Bl.Domain.DetectorEventInfo.Types.EventType.MotionStateEvent, Norvivio.Bl.Domain.DetectorEventInfo.Types.EventType.Internal))
                        .ForEach(x => AddDetectorAnaliticsActions(detectorNode, x, detector));
                }
                if (detectorNode.Items.Any())
                {
                    actions.Add(detectorNode);
                }
            }

            return actions;
        }

        /// <summary>
        /// Motion-state events get one Began entry, plus a Specified entry when the detector is a
        /// face detector. The other event type passed in, Internal, gets a start entry with On and
        /// an end entry with Ended. Every entry stores the event's Id as EventType and the given
        /// detector's Type.
        /// </summary>
        private void AddDetectorAnaliticsActions(TreeItemDescription item, Norvivio.Bl.Domain.DetectorEventInfo eventInfo, Norvivio.Bl.Domain.Detector detector)
        {
            if (eventInfo.EventType == Norvivio.Bl.Domain.DetectorEventInfo.Types.EventType.MotionStateEvent)
            {
                item.Items.Add(new ItemDescription
                {
                    Text = eventInfo.Name + ": " + StringResources.Rules_Triggering,
                    Data = new DetectorMacroConditionWrapper
                    {
                        DetectorType = detector.Type,
                        EventType = eventInfo.Id,
                        State = DetectorEvent.Types.AlertState.Began
                    }
                });

                if (detector.IsFaceDetector())
                {
                    item.Items.Add(new ItemDescription
                    {
                        Text = eventInfo.Name + ": " + StringResources.Rules_TriggeringSpecified,
                        Data = new DetectorMacroConditionWrapper
                        {
                            DetectorType = detector.Type,
                            EventType = eventInfo.Id,
                            State = DetectorEvent.Types.AlertState.Specified
                        }
                    });
                }
            }
            else
            {
                item.Items.Add(new ItemDescription
                {
                    Text = eventInfo.Name + ": " + StringResources.Rules_TriggeringStart,
                    Data = new DetectorMacroConditionWrapper
                    {
                        DetectorType = detector.Type,
                        EventType = eventInfo.Id,
                        State = DetectorEvent.Types.AlertState.On
                    }
                });
                item.Items.Add(new ItemDescription
                {
                    Text = eventInfo.Name + ": " + StringResources.Rules_TriggeringEnd,
                    Data = new DetectorMacroConditionWrapper
                    {
                        DetectorType = detector.Type,
                        EventType = eventInfo.Id,
                        State = DetectorEvent.Types.AlertState.Ended
                    }
                });
            }
        }

        /// <summary>
        /// Turns each ACFA device type group into a selectable node carrying its type name and
        /// access point, with one selectable child per child type. Only two levels are produced,
        /// and the input order is kept.
        /// </summary>
        private List<ItemDescription> ConvertAcfaDeviceTypesToItems(
            IReadOnlyList<AcfaDeviceTypeGroup> deviceTypeGroups)
        {
            var acfaDeviceTypeItems = new List<ItemDescription>();

            foreach (var deviceTypeGroup in deviceTypeGroups)
            {
                var deviceTypeGroupItem = new TreeItemDescription(deviceTypeGroup.DisplayName, new AcfaMacroConditionWrapper
                {
                    DeviceType = deviceTypeGroup.DeviceTypeName,
                    AccessPoint = deviceTypeGroup.AccessPoint
                }, isSelectable: true);

                foreach (var childDeviceType in deviceTypeGroup.ChildTypes)
                {
                    deviceTypeGroupItem.Items.Add(new TreeItemDescription(childDeviceType.DisplayName, new AcfaMacroConditionWrapper
                    {
                        DeviceType = childDeviceType.DeviceTypeName,
                        AccessPoint = childDeviceType.AccessPoint
                    }, isSelectable: true));
                }

                acfaDeviceTypeItems.Add(deviceTypeGroupItem);
            }

            return acfaDeviceTypeItems;
        }

        /// <summary>
        /// Recording on and off; On is also the archive state that AddInitiatorEvent turns into
        /// Off.
        /// </summary>
        private void AddArchiveEventTypes(List<ItemDescription> items)
        {
            var archiveItems = CreateTreeItem(StringResources.Rules_ConditionTree_Archives);
            archiveItems.Items.AddRange(new []
            {
                new ItemDescription(StringResources.Rules_RecOn, new WriteArchiveMacroCondition
                {
                    State = StateControlStateChangeEvent.Types.SCSwitch.On
                }),
                new ItemDescription(StringResources.Rules_RecOff, new WriteArchiveMacroCondition
                {
                    State = StateControlStateChangeEvent.Types.SCSwitch.Off
                }),
            });
            items.Add(archiveItems);
        }

        /// <summary>
        /// Time-schedule boundaries, start and end; either pick leads to a source tree listing
        /// every time zone.
        /// </summary>
        private void AddTimeZoneEventTypes(List<ItemDescription> items)
        {
            var timeZonesCondition = CreateTreeItem(StringResources.Rules_ConditionTree_TimeSchedules);
            timeZonesCondition.Items.AddRange(new ItemDescription[] {
                new ItemDescription(StringResources.Rules_ZoneStart, new TimeZoneMacroCondition { BoundaryCase = TimeZoneMacroCondition.Types.ETimezonesBoundary.TbBegining}),
                new ItemDescription(StringResources.Rules_ZoneEnd,   new TimeZoneMacroCondition { BoundaryCase = TimeZoneMacroCondition.Types.ETimezonesBoundary.TbEnding})
            });
            items.Add(timeZonesCondition);
        }

        /// <summary>
        /// One entry with an empty TextEventCondition; picking it leads to the text sources tree
        /// built from LoadTextSourcesAsync.
        /// </summary>
        private void AddTextSourceEventTypes(List<ItemDescription> items)
        {
            var opcItems = CreateTreeItem(StringResources.Rules_ConditionTree_EventSources);
            opcItems.Items.Add(new ItemDescription(StringResources.Rules_TextEvent, new TextEventCondition()));
            items.Add(opcItems);
        }

        /// <summary>
        /// Three PTZ reasons; whichever is picked, the source tree lists cameras that have
        /// telemetry.
        /// </summary>
        private void AddPtzEventTypes(List<ItemDescription> items)
        {
            var ptzItems = CreateTreeItem(StringResources.Rules_ConditionTree_PTZ);
            ptzItems.Items.Add(new ItemDescription(StringResources.Rules_PerEnteredPreset, new PtzMacroCondition { Reason = PTZEvent.Types.Reason.PerEnteredPreset}));
            ptzItems.Items.Add(new ItemDescription(StringResources.Rules_PerManualControl, new PtzMacroCondition { Reason = PTZEvent.Types.Reason.PerManualControl}));
            ptzItems.Items.Add(new ItemDescription(StringResources.Rules_PerCannotEnterPreset, new PtzMacroCondition{ Reason = PTZEvent.Types.Reason.PerCannotEnterPreset}));
            items.Add(ptzItems);
        }

        /// <summary>
        /// Technical-state category with four groups: archive volume health, camera connection
        /// states, server statistics and server connections. The archive health entries are built
        /// as selectable tree items, not as plain items.
        /// </summary>
        private void AddServerEventTypes(List<ItemDescription> items)
        {
            var serverItems = CreateTreeItem(StringResources.Rules_ConditionTree_TechnicalState);

            var serverArchiveItems = CreateTreeItem(StringResources.Rules_ConditionTree_Archives);
            serverArchiveItems.Items.AddRange(new[]
            {
                new TreeItemDescription(StringResources.MacroCondition_Archive_Error,     new VolumeHealthMacroCondition { Health = VolumeHealthEvent.Types.State.VhCorrupted}, isSelectable: true),
                new TreeItemDescription(StringResources.MacroCondition_Archive_Restored,  new VolumeHealthMacroCondition { Health = VolumeHealthEvent.Types.State.VhRestored}, isSelectable: true)
            });
            serverItems.Items.Add(serverArchiveItems);

            var serverCamerasItems = CreateTreeItem(StringResources.Rules_ConditionTree_Cameras);
            serverCamerasItems.Items.AddRange(new[]
            {
                new ItemDescription(StringResources.Rules_Connected,                 new DeviceStateMacroCondition { State = InternalEventTypes.State.Connected}),
                new ItemDescription(StringResources.Rules_Disconnected,              new DeviceStateMacroCondition { State = InternalEventTypes.State.Disconnected}),
                new ItemDescription(StringResources.Rules_SignalLost,                new DeviceStateMacroCondition { State = InternalEventTypes.State.SignalLost}),
                new ItemDescription(StringResources.Rules_SignalRestored,            new DeviceStateMacroCondition { State = InternalEventTypes.State.SignalRestored}),
                new ItemDescription(StringResources.Rules_AuthorizationFailed,       new DeviceStateMacroCondition { State = InternalEventTypes.State.AuthorizationFailed}),
            });
            serverItems.Items.Add(serverCamerasItems);

            var serverServersItems = CreateTreeItem(StringResources.Rules_ConditionTree_Servers);
            // The Point strings are the keys BuildStatisticsTreeAsync dispatches on:
            // archive_channel_starving leads to per-camera archive endpoints, archive_usage to
            // archives per server, and any other point to the list of servers. Only the
            // channel-starving entry sets a Trend; the others keep the default.
            serverServersItems.Items.AddRange(new[]
            {
                new ItemDescription(StringResources.Rules_ArchiveChannelStarving,    new StatisticsCondition
                {
                    Point = "archive_channel_starving", 
                    Trend = StatisticsCondition.Types.Trend.High
                }),
                new ItemDescription(StringResources.Rules_ArchiveUsage,              new StatisticsCondition{ Point = "archive_usage"}),
                new ItemDescription(StringResources.Rules_DriveUsage,                new StatisticsCondition{ Point = "disk_space_usage"}),
                new ItemDescription(StringResources.Rules_MemoryUsage,               new StatisticsCondition{ Point = "memory_total_usage"}),
                new ItemDescription(StringResources.Rules_NetUsage,                  new StatisticsCondition{ Point = "net_max_usage"}),
                new ItemDescription(StringResources.Rules_CpuUsage,                  new StatisticsCondition{ Point = "cpu_total_usage"})
            });
            serverItems.Items.Add(serverServersItems);

            var serverConnectionsItems = CreateTreeItem(StringResources.Rules_ConditionTree_ServerConnections);
            serverConnectionsItems.Items.AddRange(new[]
            {
                new ItemDescription(StringResources.MacroCondition_LicenseServer_Connection_Broken,   new LicenseServerCondition { Status = Norvivio.Bl.License.LicenseServiceStatus.LsUnavailable}),
                new ItemDescription(StringResources.MacroCondition_LicenseServer_Connection_Restored, new LicenseServerCondition { Status = Norvivio.Bl.License.LicenseServiceStatus.Activated}),
                new ItemDescription(StringResources.MacroCondition_Server_Disconnected,                              new ServerStateMacroCondition { State = ServerStateMacroCondition.Types.ServerState.SsOffline}),
                new ItemDescription(StringResources.MacroCondition_Server_Connected,                                 new ServerStateMacroCondition { State = ServerStateMacroCondition.Types.ServerState.SsOnline}),
            });
            serverItems.Items.Add(serverConnectionsItems);

            items.Add(serverItems);
        }

        /// <summary>
        /// Any change of the domain display name drops both caches, so the next load rebuilds from
        /// scratch.
        /// </summary>
        private void OnDomainDisplayNameChanged(object sender, DataEventArgs<string> args)
        {
            ClearCaches();
        }
        
        private async Task<IEnumerable<IItem>> BuildEventSourceTreeAsync(
            object selectedEventType,
            bool addEndingCondition,
            bool addDeviceFromCondition,
            CancellationToken token)
        {
            // Every source tree starts from the domain folder. Without it a warning is logged and
            // an empty list returned, and LoadEventSourceItemsAsync caches that empty result until
            // the next clear.
            var items = new List<ItemDescription>();
            var domainFolder = _provider.Folders.Items.FirstOrDefault(f => f.Domain == _root.DomainName);
            if (domainFolder == null)
            {
                Log.Warn($"Could not get default folder for domain: {_root.DomainName}");
                return items;
            }

            // Dispatch is on the runtime type of the picked Data; null or any type not listed in
            // the branches below leaves items empty.
            if (selectedEventType is AcfaMacroConditionWrapper acfaMacroCondition)
            {
                var acfaComponents = await LoadAcfaComponentsAsync(token).ConfigureAwait(false);
                token.ThrowIfCancellationRequested();
                var deviceType = acfaMacroCondition.DeviceType;
                var acfaTreeItem = GetAcfaTree(acfaComponents, domainFolder, deviceType);
                items.Add(acfaTreeItem);
            }
            else if (selectedEventType is AlertMacroCondition ||
                selectedEventType is ArmStateCondition ||
                selectedEventType is WriteArchiveMacroCondition ||
                selectedEventType is DeviceStateMacroCondition) {
                // The Device from condition leaf goes before the tree, so items then has two
                // entries and the auto-expand loop at the end does nothing. For the camera-based
                // types its data is a plain string.
                if (addDeviceFromCondition)
                {
                    items.Add(CreateCheckedLeafItem(StringResources.Rules_DeviceFromCondition, string.Empty));
                }
                
                var cameras = await LoadCameraAdaptersAsync(token).ConfigureAwait(false);
                token.ThrowIfCancellationRequested();
                var camerasTreeItem = GetCamerasTree(cameras, domainFolder);
                items.Add(camerasTreeItem);
            }
            else if (selectedEventType is RecognitionMacroCondition recognitionCondition) {
                if (addDeviceFromCondition)
                {
                    items.Add(CreateCheckedLeafItem(StringResources.Rules_DeviceFromCondition, new RecognitionMacroCondition { Camera = string.Empty }));
                }

                var cameras = await LoadCameraAdaptersAsync(token).ConfigureAwait(false);
                token.ThrowIfCancellationRequested();
                var recognizersTreeItem = await GetRecognizersTreeAsync(cameras, domainFolder, recognitionCondition, token).ConfigureAwait(false);
                token.ThrowIfCancellationRequested();
                items.Add(recognizersTreeItem);
            }
            else if (selectedEventType is PtzMacroCondition) {
                var cameras = await LoadCameraAdaptersAsync(token).ConfigureAwait(false);
                token.ThrowIfCancellationRequested();
                var ptzTreeItem = GetPtzTree(cameras, domainFolder);
                items.Add(ptzTreeItem);
            }
            else if (selectedEventType is DetectorMacroConditionWrapper || selectedEventType is RayMacroConditionWrapper || selectedEventType is RelayMacroCondition) {
                // Only detector picks get the Device from condition leaf; ray and relay picks
                // never do, whatever the flag says.
                if (addDeviceFromCondition && selectedEventType is DetectorMacroConditionWrapper)
                {
                    items.Add(CreateCheckedLeafItem(StringResources.Rules_DeviceFromCondition, new DetectorMacroCondition { SourceAp = string.Empty }));
                }

                // Cameras and common devices are loaded one after the other; both loaders return
                // empty on failure, leaving that part of the tree out.
                var cameras = await LoadCameraAdaptersAsync(token).ConfigureAwait(false);
                token.ThrowIfCancellationRequested();
                var commonDevices = await LoadCommonDeviceAdaptersAsync(token).ConfigureAwait(false);
                token.ThrowIfCancellationRequested();
                var detectorsTreeItem = GetDetectorsTree(cameras, commonDevices, domainFolder, selectedEventType);
                items.Add(detectorsTreeItem);
            }
            else if (selectedEventType is VolumeHealthMacroCondition) {
                // Root node with an empty condition, then one data-less folder per domain server
                // holding its archives, each archive carrying its access point as Storage. Servers
                // without archives are left out.
                var folderNode = CreateCheckedFolderItem(domainFolder.Name, new VolumeHealthMacroCondition());
                var nodes = _root.ConfigurationService.All.Items.Where(item => item.Type == UnitType.Node && item.Domain == _root.DomainName).Select(unitTwins => unitTwins.Origin).ToArray();
                // Children of all servers are loaded concurrently and awaited before
                // GetUnitsOfType reads them.
                await Task.WhenAll(nodes.Select(node => node.EnsureChildrenLoaded())).ConfigureAwait(false);
                token.ThrowIfCancellationRequested();
                foreach (var node in nodes) {
                    var nodeFolder = CreateCheckedFolderItem(node.DisplayName);
                    foreach (var archive in node.GetUnitsOfType(UnitType.Archive)) {
                        nodeFolder.Items.Add(CreateCheckedFolderItem(archive.DisplayName, new VolumeHealthMacroCondition { Storage = archive.AccessPoint }));
                    }
                    if (nodeFolder.Items.Any()) {
                        folderNode.Items.Add(nodeFolder);
                    }
                }
                items.Add(folderNode);
            }
            else if (selectedEventType is TimeZoneMacroCondition) {
                var timeZonesFolder = CreateCheckedFolderItem(domainFolder.Name, new TimeZoneMacroCondition());
                // Every time zone becomes a leaf whose id is stored as a string; the root folder
                // carries an empty condition so the whole folder can also be chosen.
                foreach (var timeZone in _root.TimeZoneManager.TimeZones.Items) {
                    timeZonesFolder.Items.Add(CreateCheckedLeafItem(timeZone.Name, new TimeZoneMacroCondition { TimezoneId = timeZone.Id.ToString() }));
                }
                items.Add(timeZonesFolder);
            }
            else if (selectedEventType is StatisticsCondition statisticsCondition) {
                await BuildStatisticsTreeAsync(items, statisticsCondition, domainFolder, token).ConfigureAwait(false);
            }
            else if (selectedEventType is ServerStateMacroCondition) {
                var serverStateFolderItem = CreateCheckedFolderItem(domainFolder.Name, new ServerStateMacroCondition());

                // Servers sorted by display name; the condition stores the server's Name, not its
                // display name.
                foreach (var host in _root.DomainComponentCollections.Nodes.Items.OrderBy(x => x.DisplayName)) {
                    serverStateFolderItem.Items.Add(CreateCheckedLeafItem(host.DisplayName, new ServerStateMacroCondition { Subject = host.Name }));
                }

                items.Add(serverStateFolderItem);
            }
            else if (selectedEventType is LicenseServerCondition) {
                var folderItem = CreateCheckedFolderItem(domainFolder.Name, new LicenseServerCondition());

                // Same server list as for server state, with the Name stored as Node.
                foreach (var host in _root.DomainComponentCollections.Nodes.Items.OrderBy(x => x.DisplayName)) {
                    folderItem.Items.Add(CreateCheckedLeafItem(host.DisplayName, new LicenseServerCondition { Node = host.Name }));
                }

                items.Add(folderItem);
            }
            else if (selectedEventType is TextEventCondition) {
                var opcsTreeItem = await LoadTextSourcesAsync(token).ConfigureAwait(false);
                token.ThrowIfCancellationRequested();
                var sourcesTreeItem = GetTextSourcesTree(opcsTreeItem, domainFolder);
                items.Add(sourcesTreeItem);
            }

            // Auto-expand: while the current level holds exactly one item and that item is a tree
            // node, mark it expanded and descend into its children. Example: when items holds only
            // the domain folder, and that folder holds both the Folders and Devices containers,
            // the domain folder is expanded and the loop stops, because the next level has two
            // items. Only Expanded flags change; the original list is returned.
            var clearedItems = items;
            while (clearedItems.Count == 1 && clearedItems.First() is TreeItemDescription level) {
                level.Expanded = true;
                clearedItems = level.Items.OfType<ItemDescription>().ToList();
            }

            return items;
        }

        /// <summary>
        /// Chooses the statistics source tree by the Point string set in AddServerEventTypes:
        /// archive_channel_starving gives the camera archive tree, archive_usage gives archives per
        /// domain server, and any other point gives the servers sorted by display name, with Item
        /// set to each server's Name.
        /// </summary>
        private async Task BuildStatisticsTreeAsync(List<ItemDescription> items, StatisticsCondition statisticsCondition, Folder.IFolder domainFolder, CancellationToken token) {
            if (statisticsCondition.Point == "archive_channel_starving") {
                var cameras = await LoadCameraAdaptersAsync(token).ConfigureAwait(false);
                token.ThrowIfCancellationRequested();
                var statisticsTree = GetStatisticsTree(cameras, domainFolder);
                items.Add(statisticsTree);
            }
            else if (statisticsCondition.Point == "archive_usage") {
                var folderNode = CreateCheckedFolderItem(domainFolder.Name, new StatisticsCondition());
                var nodes = _root.ConfigurationService.All.Items.Where(item => item.Type == UnitType.Node && item.Domain == _root.DomainName).Select(unitTwins => unitTwins.Origin).ToArray();
                await Task.WhenAll(nodes.Select(node => node.EnsureChildrenLoaded())).ConfigureAwait(false);
                token.ThrowIfCancellationRequested();
                foreach (var node in nodes) {
                    var nodeItem = CreateCheckedFolderItem(node.DisplayName);
                    foreach (var archive in node.GetUnitsOfType(UnitType.Archive)) {
                        nodeItem.Items.Add(CreateCheckedFolderItem(archive.DisplayName, new StatisticsCondition { Item = archive.AccessPoint }));

                    }
                    if (nodeItem.Items.Any()) {
                        folderNode.Items.Add(nodeItem);
                    }
                }
                items.Add(folderNode);
            }
            else {
                var server = CreateCheckedFolderItem(domainFolder.Name, new StatisticsCondition());

                foreach (var subject in _root.DomainComponentCollections.Nodes.Items.OrderBy(x => x.DisplayName)) {
                    server.Items.Add(CreateCheckedLeafItem(subject.DisplayName, new StatisticsCondition { Item = subject.Name }));
                }

                items.Add(server);
            }
        }

        /// <summary>
        /// Recursive over the folder hierarchy; each folder node stores the folder id as Item.
        /// Under the root folder, leaves are grouped per server; under other folders they hang
        /// directly from the folder without data, so they are shown but cannot be selected.
        /// </summary>
        private TreeItemDescription GetStatisticsTree(IReadOnlyCollection<ICameraAdapter> cameras, Folder.IFolder folder) {
            var item = CreateCheckedFolderItem(folder.Name, new StatisticsCondition { Item = folder.Id });

            var (folderGroups, folderDevices) = GetDescriptionsForGroupsAndDevices(item, folder.IsRoot);
            foreach (var subFolder in folder.Folders) {
                folderGroups.Items.Add(GetStatisticsTree(cameras, subFolder));
            }

            if (folder.IsRoot) {
                // One leaf per storage endpoint: for each camera of this folder on the server, the
                // video storage access points of every archive binding are paired with the archive
                // name and the camera's display id and name. Example: an archive bound to two
                // storage points gives two leaves with the same text, each storing one access
                // point as Item.
                foreach (var nodeName in cameras.Select(x => x.NodeName).Distinct()) {
                    var nodeItem = CreateCheckedFolderItem(nodeName);
                    var endpoints = cameras.Where(x => x.GroupIds.Contains(folder.Id) && x.NodeName == nodeName)
                        .SelectMany(camera => camera.Camera.Archives.SelectMany(archive => archive.GetAllBindings().SelectMany(b => b.VideoStorageAccessPoints).Select(s => new Pair(archive.DisplayName + " " + camera.DisplayIdWithName, s.Value))))
                        .OrderBy(p => p.First);
                    foreach (var endpoint in endpoints) {
                        nodeItem.Items.Add(CreateCheckedLeafItem(endpoint.First, new StatisticsCondition { Item = endpoint.Second }));
                    }

                    if (nodeItem.Items.Any()) {
                        folderDevices.Items.Add(nodeItem);
                    }
                }

                AddGroupsAndDevicesToParent(folderGroups, folderDevices, item);

            }
            else {
                var endpoints = cameras.Where(x => x.GroupIds.Contains(folder.Id))
                    .SelectMany(camera => camera.Camera.Archives.SelectMany(archive => archive.GetAllBindings().SelectMany(b => b.VideoStorageAccessPoints).Select(s => new Pair(archive.DisplayName + " " + camera.DisplayIdWithName, s.Value))))
                    .OrderBy(p => p.First);
                foreach (var endpoint in endpoints) {
                    item.Items.Add(CreateCheckedLeafItem(endpoint.First));
                }
            }

            return item;
        }

        /// <summary>
        /// Same folder layout as the other camera trees, but built with awaits because each camera
        /// may need a list lookup; subfolders and cameras are processed one at a time.
        /// </summary>
        private async Task<TreeItemDescription> GetRecognizersTreeAsync(IReadOnlyCollection<ICameraAdapter> cameras, Folder.IFolder folder, RecognitionMacroCondition condition, CancellationToken token)
        {
            var folderNode = CreateCheckedFolderItem(folder.Name, new RecognitionMacroCondition { Camera = folder.Id });

            var (folderGroups, folderDevices) = GetDescriptionsForGroupsAndDevices(folderNode, folder.IsRoot);

            foreach (var subFolder in folder.Folders)
            {
                folderGroups.Items.Add(await GetRecognizersTreeAsync(cameras, subFolder, condition, token).ConfigureAwait(false));
            }

            if (folder.IsRoot)
            {
                foreach (var nodeName in cameras.Select(x => x.NodeName).Distinct())
                {
                    var hostNode = CreateCheckedFolderItem(nodeName);
                    foreach (var camera in cameras.Where(x => x.GroupIds.Contains(folder.Id) && x.NodeName == nodeName).OrderBy(o => o.DisplayId))
                    {
                        await AddRecognizersAsync(hostNode, camera, condition, token).ConfigureAwait(false);
                    }

                    if (hostNode.Items.Any())
                    {
                        folderDevices.Items.Add(hostNode);
                    }
                }

                AddGroupsAndDevicesToParent(folderGroups, folderDevices, folderNode);
            }
            else
            {
                foreach (var camera in cameras.Where(x => x.GroupIds.Contains(folder.Id)).OrderBy(o => o.DisplayId))
                {
                    await AddRecognizersAsync(folderNode, camera, condition, token).ConfigureAwait(false);
                }
            }

            return folderNode;
        }

        /// <summary>
        /// A camera is added when it has a real-time recognition detector of the picked kind, face
        /// or plate, and either the condition holds the Not listed id or the lists on the camera's
        /// server include the picked list id. Each qualifying camera costs one list request. The
        /// two blocks test different detection types, so at most one leaf is added per camera.
        /// </summary>
        private async Task AddRecognizersAsync(TreeItemDescription folderNode, ICameraAdapter camera, RecognitionMacroCondition condition, CancellationToken token)
        {
            if (condition.Type == RecognitionMacroCondition.Types.DetectionType.DtFace)
            {
                if (camera.Camera.NblDetectors.Any(o => o.IsFaceDetectorWithRealtimeRecognition()))
                {
                    var lists = await GetFaceListsAsync(camera.Camera.NodeName, token).ConfigureAwait(false);
                    token.ThrowIfCancellationRequested();
                    if (condition.List == EmptyId || lists.Any(x => x.Id == condition.List))
                    {
                        folderNode.Items.Add(CreateCheckedLeafItem(camera.DisplayIdWithName, new RecognitionMacroCondition { Camera = camera.Name }));
                    }
                }
            }

            if (condition.Type == RecognitionMacroCondition.Types.DetectionType.DtPlate)
            {
                if (camera.Camera.NblDetectors.Any(o => o.IsLPRDetectorWithRealtimeRecognition()))
                {
                    var lists = await GetLprListsAsync(camera.NodeName, token).ConfigureAwait(false);
                    token.ThrowIfCancellationRequested();
                    if (condition.List == EmptyId || lists.Any(x => x.Id == condition.List))
                    {
                        folderNode.Items.Add(CreateCheckedLeafItem(camera.DisplayIdWithName, new RecognitionMacroCondition { Camera = camera.Name }));
                    }
                }
            }
        }

        /// <summary>
        /// Only cameras with at least one telemetry entry appear. Under the root they are grouped
        /// per server and store the camera Name; under other folders they are leaves without data.
        /// </summary>
        private TreeItemDescription GetPtzTree(IReadOnlyCollection<ICameraAdapter> cameras, Folder.IFolder folder)
        {
            var item = CreateCheckedFolderItem(folder.Name, new PtzMacroCondition { Camera = folder.Id });

            var (folderGroups, folderDevices) = GetDescriptionsForGroupsAndDevices(item, folder.IsRoot);
            foreach (var subFolder in folder.Folders)
            {
                folderGroups.Items.Add(GetPtzTree(cameras, subFolder));
            }

            if (folder.IsRoot)
            {
                foreach (var nodeName in cameras.Select(x => x.NodeName).Distinct())
                {
                    var hostNode = CreateCheckedFolderItem(nodeName);
                    foreach (var camera in cameras.Where(x => x.GroupIds.Contains(folder.Id) && x.NodeName == nodeName && x.Telemetries.Any()).OrderBy(o => o.DisplayId))
                    {
                        hostNode.Items.Add(CreateCheckedLeafItem(camera.DisplayIdWithName, new PtzMacroCondition { Camera = camera.Name }));
                    }

                    if (hostNode.Items.Any())
                    {
                        folderDevices.Items.Add(hostNode);
                    }
                }

                AddGroupsAndDevicesToParent(folderGroups, folderDevices, item);

            }
            else
            {
                foreach (var camera in cameras.Where(x => x.GroupIds.Contains(folder.Id) && x.Telemetries.Any()).OrderBy(o => o.DisplayId))
                {
                    item.Items.Add(CreateCheckedLeafItem(camera.DisplayIdWithName));
                }
            }
            

            return item;
        }

        /// <summary>
        /// Unlike the other trees, Data holds plain strings here: the folder id on folders and the
        /// camera Name on leaves under the root; leaves under other folders carry no data.
        /// </summary>
        private TreeItemDescription GetCamerasTree(IReadOnlyCollection<ICameraAdapter> cameras, Folder.IFolder folder)
        {
            var item = CreateCheckedFolderItem(folder.Name, folder.Id);

            var (folderGroups, folderDevices) = GetDescriptionsForGroupsAndDevices(item, folder.IsRoot);
            foreach (var subFolder in folder.Folders)
            {
                folderGroups.Items.Add(GetCamerasTree(cameras, subFolder));
            }

            if (folder.IsRoot)
            {
                foreach (var nodeName in cameras.Select(x => x.NodeName).Distinct())
                {
                    var hostNode = CreateCheckedFolderItem(nodeName);
                    foreach (var camera in cameras.Where(x => x.GroupIds.Contains(folder.Id) && x.NodeName == nodeName).OrderBy(o => o.DisplayId))
                    {
                        hostNode.Items.Add(CreateCheckedLeafItem(camera.DisplayIdWithName, camera.Name));
                    }

                    if (hostNode.Items.Any())
                    {
                        folderDevices.Items.Add(hostNode);
                    }
                }

                AddGroupsAndDevicesToParent(folderGroups, folderDevices, item);
            }
            else
            {
                foreach (var camera in cameras.Where(x => x.GroupIds.Contains(folder.Id)).OrderBy(o => o.DisplayId))
                {
                    item.Items.Add(CreateCheckedLeafItem(camera.DisplayIdWithName));
                }
            }

            return item;
        }

        /// <summary>
        /// Folder node data depends on the picked type; see
        /// CreateFolderNodeForSelectedConditionType. Under the root, servers are the union of
        /// camera and common-device server names, and each server lists its cameras with matching
        /// detectors, rays or relays, followed by its common devices. Common devices are not
        /// filtered by folder and appear only under the root; other folders list cameras only, as
        /// entries without data.
        /// </summary>
        private TreeItemDescription GetDetectorsTree(
            IReadOnlyCollection<ICameraAdapter> cameras,
            IEnumerable<ICommonDeviceAdapter> commonDevices,
            Folder.IFolder folder,
            object selectedEventType)
        {
            var item = CreateFolderNodeForSelectedConditionType(folder.Name, folder.Id, selectedEventType);

            var (folderGroups, folderDevices) = GetDescriptionsForGroupsAndDevices(item, folder.IsRoot);
            foreach (var subFolder in folder.Folders)
            {
                folderGroups.Items.Add(GetDetectorsTree(cameras, commonDevices, subFolder, selectedEventType));
            }

            if (folder.IsRoot)
            {
                var nodes = cameras.Select(x => x.NodeName).Concat(commonDevices.Select(x => x.NodeName)).Distinct();

                foreach (var nodeName in nodes)
                {
                    var hostNode = CreateCheckedFolderItem(nodeName);

                    var deviceCameras = cameras.Where(x => x.GroupIds.Contains(folder.Id) && x.Camera.NodeName == nodeName)
                        .OrderBy(o => o.DisplayId);
                    foreach (var camera in deviceCameras)
                    {
                        AddNodeForCameraWithDetectors(hostNode, camera, selectedEventType);
                    }

                    var filteredDevices = commonDevices.Where(x => x.NodeName == nodeName).OrderBy(o => o.Identity.DisplayIdWithName);
                    foreach (var commonDevice in filteredDevices)
                    {
                        AddNodeForCommonDevice(hostNode, commonDevice, selectedEventType);
                    }

                    if (hostNode.Items.Any())
                    {
                        folderDevices.Items.Add(hostNode);
                    }
                }

                AddGroupsAndDevicesToParent(folderGroups, folderDevices, item);
            }
            else
            {
                foreach (var camera in cameras.Where(x => x.GroupIds.Contains(folder.Id)).OrderBy(o => o.DisplayId))
                {
                    AddNodeForCameraWithoutDetectors(item, camera, selectedEventType);
                }
            }

            return item;
        }

        /// <summary>
        /// Detector picks give a DetectorMacroCondition with the folder as SourceAp and the picked
        /// event type. Ray picks give the same condition type with EventType Ray, like the leaves
        /// from AddRays. Relay picks give a RelayMacroCondition for the folder, and any other type
        /// stores the bare folder id.
        /// </summary>
        private TreeItemDescription CreateFolderNodeForSelectedConditionType(
            string folderName, 
            string folderId, 
            object selectedEventType)
        {
            if (selectedEventType is DetectorMacroConditionWrapper)
            {
                return CreateCheckedFolderItem(
                folderName,
                new DetectorMacroCondition
                {
                    SourceAp = folderId,
                    EventType = (selectedEventType as DetectorMacroConditionWrapper).EventType
                });
            } 
            if(selectedEventType is RayMacroConditionWrapper) {
                return CreateCheckedFolderItem(
                    folderName,
                    new DetectorMacroCondition
                    {
                        SourceAp = folderId,
                        EventType = "Ray"
                    });
            }else if(selectedEventType is RelayMacroCondition) {
                return CreateCheckedFolderItem(
                    folderName,
                    new RelayMacroCondition
                    {
                        Relay = folderId
                    });
            }
            return CreateCheckedFolderItem(folderName, folderId);
        }

        /// <summary>
        /// Builds a data-less camera node and fills it with matching detectors, rays or relays. The
        /// node is attached only when something was added, so cameras with nothing relevant are
        /// left out.
        /// </summary>
        private void AddNodeForCameraWithDetectors(
            TreeItemDescription folderNode,
            ICameraAdapter camera, 
            object selectedEventType)
        {
            var cameraNode = CreateCheckedFolderItem(camera.DisplayIdWithName);

            if (selectedEventType is DetectorMacroConditionWrapper) {
                camera.Camera.Detectors.ForEach(x =>
                    AddDetectors(cameraNode, x, selectedEventType));
            }
            else if (selectedEventType is RayMacroConditionWrapper) {
                AddRays(cameraNode, camera.Camera.Equipment);
            }
            else if(selectedEventType is RelayMacroCondition)
            {
                AddRelays(cameraNode, camera.Camera.Equipment);
            }

            if (cameraNode.Items.Any())
            {
                folderNode.Items.Add(cameraNode);
            }
        }

        /// <summary>
        /// Adds an empty, data-less camera entry only when the camera has something for the picked
        /// type: a detector passing CheckDetectors, at least one ray, or at least one relay.
        /// </summary>
        private void AddNodeForCameraWithoutDetectors(
            TreeItemDescription folderNode, 
            ICameraAdapter camera,
            object selectedEventType)
        {
            var cameraNode = CreateCheckedFolderItem(camera.DisplayIdWithName);

            if ((selectedEventType is DetectorMacroConditionWrapper && camera.Camera.Detectors.Any(x => CheckDetectors(x, selectedEventType))) ||
                (selectedEventType is RayMacroConditionWrapper && camera.Camera.Equipment.Rays.Any()) ||
                (selectedEventType is RelayMacroCondition && camera.Camera.Equipment.Relays.Any()))
            {
                folderNode.Items.Add(cameraNode);
            }
        }

        /// <summary>
        /// Common devices offer only rays and relays; a detector pick adds nothing here, and the
        /// empty node is then dropped.
        /// </summary>
        private void AddNodeForCommonDevice(
            TreeItemDescription folderNode,
            ICommonDeviceAdapter commonDevice,
            object selectedEventType)
        {
            var deviceNode = CreateCheckedFolderItem(commonDevice.Identity.DisplayIdWithName);

            if (selectedEventType is RayMacroConditionWrapper)
            {
                AddRays(deviceNode, commonDevice.Equipment);
            }
            else if (selectedEventType is RelayMacroCondition)
            {
                AddRelays(deviceNode, commonDevice.Equipment);
            }

            if (deviceNode.Items.Any())
            {
                folderNode.Items.Add(deviceNode);
            }
        }

        /// <summary>
        /// Recursive test of whether a detector or one of its descendants offers the picked event.
        /// A branch is pruned unless this detector's TypeName, or that of an ancestor on the
        /// current path, equals the picked DetectorType. Neuro detectors never match by their own
        /// events and pass only through children; others match when any event Name equals the
        /// picked EventType, otherwise their children are tried. Each child gets its own copy of
        /// the path, so siblings do not see each other's entries.
        /// </summary>
        private bool CheckDetectors(IDetector detector, object selectedEventType, List<IDetector> parents = null)
        {
            if (!(selectedEventType is DetectorMacroConditionWrapper detectorMacroCondition))
            {
                return false;
            }

            if (parents == null)
            {
                parents = new List<IDetector>();
            }

            if (detector.TypeName != detectorMacroCondition.DetectorType && parents.All(x => x.TypeName != detectorMacroCondition.DetectorType))
            {
                return false;
            }

            // Example: a neuro detector of type N holding a child X whose events include E, with
            // type N and event E picked. N passes the type test and recurses with path [N]; X's
            // TypeName differs but its path contains N, and its events include E, so the result is
            // true.
            if (detector.IsNeuroDetector())
            {
                parents.Add(detector);
                return detector.Detectors.Any(x => CheckDetectors(x, selectedEventType, parents.ToList()));
            }
                
            if (detector.Events.Any(x => x.Name == detectorMacroCondition.EventType))
            {
                return true;
            }

            parents.Add(detector);
            return detector.Detectors.Any(x => CheckDetectors(x, selectedEventType, parents.ToList()));
        }

        /// <summary>
        /// Each ray becomes a leaf with a DetectorMacroCondition of event type Ray and the ray's
        /// Name as source; the text comes from the naming service.
        /// </summary>
        private void AddRays(TreeItemDescription parent, IEquipmentHolder equipment)
        {
            foreach (var ray in equipment.Rays)
            {
                var displayName = _namingService.GetDisplayName(ray);

                parent.Items.Add(CreateCheckedLeafItem(displayName,
                    new DetectorMacroCondition
                    {
                        EventType = "Ray",
                        SourceAp = ray.Name
                    }));
            }
        }

        /// <summary>
        /// Each relay becomes a leaf storing its Name in a RelayMacroCondition, with the text from
        /// the naming service.
        /// </summary>
        private void AddRelays(TreeItemDescription parent, IEquipmentHolder equipment)
        {
            foreach (var relay in equipment.Relays)
            {
                var displayName = _namingService.GetDisplayName(relay);

                parent.Items.Add(CreateCheckedLeafItem(displayName, new RelayMacroCondition { Relay = relay.Name }));
            }
        }

        /// <summary>
        /// Adds the detector as a source when it has the selected event (CheckDetectors), stored
        /// as the inputs are: a detector condition with the event type and the detector as source.
        /// </summary>
        private void AddDetectors(TreeItemDescription parent, IDetector detector, object selectedEventType)
        {
            if (!CheckDetectors(detector, selectedEventType))
                return;

            // The cast holds because CheckDetectors returns false for anything but a
            // DetectorMacroConditionWrapper. The leaf always names the top-level detector as
            // source, even when the match was found in a child.
            parent.Items.Add(CreateCheckedLeafItem(_namingService.GetDisplayName(detector),
                new DetectorMacroCondition
                {
                    EventType = ((DetectorMacroConditionWrapper)selectedEventType).EventType,
                    SourceAp = detector.Name
                }));
        }

        /// <summary>
        /// Builds the ACFA indexes once and shares them across the whole recursive walk.
        /// </summary>
        private TreeItemDescription GetAcfaTree(
            IReadOnlyList<IAcfaComponentAdapter> acfaComponents,
            Folder.IFolder folder,
            string deviceTypeName)
        {
            var indexes = AcfaHelper.BuildAcfaIndexes(acfaComponents);
            return GetAcfaTreeInternal(folder, deviceTypeName, indexes);
        }

        /// <summary>
        /// The root folder's condition has an empty Object, and other folders store their id. Under
        /// the root, components are listed per server from RootByGroup with selectable nodes. Under
        /// other folders, each component of that group starts a branch without data, and its
        /// descendants carry no data either.
        /// </summary>
        private TreeItemDescription GetAcfaTreeInternal(
            Folder.IFolder folder,
            string deviceTypeName,
            AcfaHelper.AcfaIndexes indexes)
        {
            var item = CreateCheckedFolderItem(folder.Name, new AcfaMacroCondition
            {
                Object = folder.IsRoot ? string.Empty : folder.Id
            });

            var (folderGroups, folderDevices) = GetDescriptionsForGroupsAndDevices(item, folder.IsRoot);
            foreach (var subFolder in folder.Folders)
            {
                folderGroups.Items.Add(GetAcfaTreeInternal(subFolder, deviceTypeName, indexes));
            }

            if (folder.IsRoot)
            {
                foreach (var nodeName in indexes.NodeNames)
                {
                    var hostNode = CreateCheckedFolderItem(nodeName);
                    AddAcfas(hostNode, deviceTypeName, folder.Id, string.Empty, false, nodeName, indexes);

                    if (hostNode.Items.Any())
                    {
                        folderDevices.Items.Add(hostNode);
                    }
                }

                AddGroupsAndDevicesToParent(folderGroups, folderDevices, item);
            }
            else
            {
                // A folder with no entry in AcfasByGroup gets an empty list and so no device
                // nodes; a component is kept when its branch has kept items or its own device type
                // is the picked one.
                var acfasByGroup = indexes.AcfasByGroup.TryGetValue(folder.Id, out var byGroup) ? byGroup : new List<IAcfaComponentAdapter>();
                foreach (var acfa in acfasByGroup)
                {
                    var nodeItem = CreateCheckedFolderItem(acfa.DisplayIdWithName);
                    AddAcfas(nodeItem, deviceTypeName, folder.Id, acfa.Name, true, acfa.NodeName, indexes);

                    if (nodeItem.Items.Any() || acfa.DeviceType.Name == deviceTypeName)
                    {
                        folderGroups.Items.Add(nodeItem);
                    }
                }
            }

            return item;
        }

        /// <summary>
        /// Recursively adds components below parent: from ChildrenByParent when parentName is set,
        /// otherwise the folder's root components on one server. A component is kept when its own
        /// device type is the picked one or when anything under it was kept. Example: a controller
        /// of type C holding a reader of type R; with R picked, both are kept; with C picked, the
        /// reader is dropped. With underGroup false each node stores the component Name; with true,
        /// no data.
        /// </summary>
        private void AddAcfas(
            TreeItemDescription parent,
            string deviceTypeName,
            string folderId,
            string parentName,
            bool underGroup,
            string nodeName,
            AcfaHelper.AcfaIndexes indexes)
        {
            List<IAcfaComponentAdapter> source;
            if (parentName != string.Empty)
            {
                source = indexes.ChildrenByParent.TryGetValue(parentName, out var children) ? children : new List<IAcfaComponentAdapter>();
            }
            else
            {
                source = indexes.RootByGroup.TryGetValue(folderId, out var root)
                    ? root.Where(x => x.NodeName == nodeName).ToList()
                    : new List<IAcfaComponentAdapter>();
            }

            foreach (var component in source)
            {
                var nodeItem = CreateCheckedFolderItem(component.DisplayIdWithName,
                    underGroup
                        ? null
                        : new AcfaMacroCondition { Object = component.Name });

                AddAcfas(nodeItem, deviceTypeName, folderId, component.Name, underGroup, nodeName, indexes);

                if (nodeItem.Items.Any() || component.DeviceType.Name == deviceTypeName)
                {
                    parent.Items.Add(nodeItem);
                }
            }
        }

        /// <summary>
        /// Components are placed in every folder whose id is among their GroupIds, sorted by
        /// display id and name. Only under the root do leaves carry a TextEventCondition with the
        /// identity's Name; elsewhere they have no data, while the folder node stores the folder id
        /// as Source, or an empty Source at the root.
        /// </summary>
        private TreeItemDescription GetTextSourcesTree(List<bl.Domain.Component> components, Folder.IFolder folder)
        {
            var item = CreateCheckedFolderItem(folder.Name, new TextEventCondition { Source = folder.IsRoot ? string.Empty : folder.Id });
            var (folderGroups, folderDevices) = GetDescriptionsForGroupsAndDevices(item, folder.IsRoot);
            foreach (var subFolder in folder.Folders) {
                folderGroups.Items.Add(GetTextSourcesTree(components, subFolder));
            }

            components.Where(c => c.GroupIds.Contains(folder.Id))
                .Select(x => new ComponentIdentity(ComponentType.Opctgroup, x.AccessPoint, x.DisplayId, x.DisplayName))
                .OrderBy(x => x.DisplayIdWithName).ToList()
                .ForEach(x => folderDevices.Items.Add(CreateCheckedLeafItem(x.DisplayIdWithName, folder.IsRoot ? new TextEventCondition { Source = x.Name } : null)));
            AddGroupsAndDevicesToParent(folderGroups, folderDevices, item);

            return item;
        }

        /// <summary>
        /// For the root folder, subfolders and devices go into two separate data-less containers,
        /// with the parent and the devices container expanded. For any other folder both results
        /// are the parent itself, so subfolders and devices are added straight to it.
        /// </summary>
        private (TreeItemDescription FolderGroups, TreeItemDescription FolderDevices) 
            GetDescriptionsForGroupsAndDevices(
            TreeItemDescription parent,
            bool createFolders)
        {
            var folderGroups = parent;
            var folderDevices = parent;

            if (createFolders)
            {
                parent.Expanded = true;
                folderGroups = CreateCheckedFolderItem(StringResources.DeviceConfigurationDialog_FolderCheckBoxText);
                folderDevices = CreateCheckedFolderItem(StringResources.DeviceConfigurationDialog_DeviceCheckBoxText);
                folderDevices.Expanded = true;
            }

            return (folderGroups, folderDevices);
        }

        /// <summary>
        /// Attaches each container only when it is a separate node and not empty, folders before
        /// devices; for a non-root folder both arguments are the parent, so nothing is added.
        /// </summary>
        private void AddGroupsAndDevicesToParent(
            TreeItemDescription folderGroups,
            TreeItemDescription folderDevices,
            TreeItemDescription parentFolder)
        {
            if (folderGroups != parentFolder &&
                folderGroups.Items.Any())
            {
                parentFolder.Items.Add(folderGroups);
            }

            if (folderDevices != parentFolder &&
                folderDevices.Items.Any())
            {
                parentFolder.Items.Add(folderDevices);
            }
        }

        /// <summary>
        /// Selectable and checkable exactly when data is non-null; nodes built without data only
        /// group or label their children.
        /// </summary>
        private TreeItemDescription CreateCheckedFolderItem(string text, object data = null)
        {
            return new TreeItemDescription
            {
                Text = text,
                Data = data,
                IsSelectable = data != null,
                Checkable = data != null
            };
        }

        /// <summary>
        /// Leaf counterpart of CreateCheckedFolderItem with the same rule: a leaf without data is
        /// shown but can be neither selected nor checked.
        /// </summary>
        private ItemDescription CreateCheckedLeafItem(string text, object data = null)
        {
            return new ItemDescription
            {
                Text = text,
                Data = data,
                IsSelectable = data != null,
                Checkable = data != null
            };
        }

        /// <summary>
        /// Payload of detector entries in the event-type tree. BuildEventSourceTreeAsync routes it
        /// to the detectors tree, and the source folders and leaves copy its EventType into a
        /// DetectorMacroCondition.
        /// </summary>
        public class DetectorMacroConditionWrapper
        {
            public string DetectorType { get; set; }
            public string EventType { get; set; }
            public DetectorEvent.Types.AlertState State { get; set; }
        }

        /// <summary>
        /// Payload of ACFA device type entries; the source tree uses DeviceType to decide which
        /// components to keep, and AccessPoint is not read by this class.
        /// </summary>
        public class AcfaMacroConditionWrapper
        {
            public string DeviceType { get; set; }
            public string AccessPoint { get; set; }
        }

        /// <summary>
        /// Payload of sensor input entries; only the state is kept, and picking one lists rays as
        /// DetectorMacroCondition leaves with event type Ray.
        /// </summary>
        public class RayMacroConditionWrapper
        {
            public DetectorEvent.Types.AlertState State { get; set; }
        }
    }
}
