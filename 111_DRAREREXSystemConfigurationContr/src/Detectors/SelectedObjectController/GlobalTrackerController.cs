namespace DRAREREX.System.Configuration.Controllers.Detectors.SelectedObjectController
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Reactive;
    using global::System.Reactive.Disposables;
    using global::System.Reactive.Linq;
    using global::System.Reactive.Subjects;
    using global::System.Threading;
    using global::System.Threading.Tasks;
    using BusinessLayer.Contracts;
    using BusinessLayer.Contracts.Configuration;
    using BusinessLayer.Contracts.Configurator;
    using BusinessLayer.Contracts.Map;
    using BusinessLayer.Model.Map;
    using BusinessLayer.NblServices.Configurator.Descriptors;
    using ConfigurableObjects;
    using Devices.SelectedObjectController;
    using Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
    using Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog;
    using Framework.UI.Utility;
    using Framework.UI.Utility.PropertyGridCustomization;
    using Framework.Utility;
    using DRAREREX.BusinessLayer.Contracts.Configuration.Protocols;

    /// <summary>
    /// Events supporting and controlling the behavior of the hierarchy ObjectConfigurableControl when configuring GlobalTracker.
    /// </summary>
    public class GlobalTrackerController : GridSupportedController
    {
        /// <summary>
        /// Delay in milliseconds before executing the action, allowing rapid calls to be grouped into one.
        /// </summary>
        private const int WAIT_MILLISECONDS = 500;

        /// <summary>
        /// Base object for the GlobalTracker.
        /// </summary>
        private readonly IGlobalTrackerUnitTypeDescriptor _globalTrackerUnitTypeDescriptor;

        /// <summary>
        /// Interface of the control for GlobalTracker.
        /// </summary>
        private readonly IGlobalTrackerControl _globalTrackerControl;

        /// <summary>
        /// Root service of maps settings.
        /// </summary>
        private readonly IBusinessLayerProvider _blProvider;

        /// <summary>
        /// A subject that fires when rows update is requested.
        /// </summary>
        private Subject<Unit> _updateRowsSubject;

        /// <summary>
        /// A storage for source events subscriptions.
        /// </summary>
        private CompositeDisposable _cleanup;

        /// <summary>
        /// Source for canceling asynchronous methods.
        /// </summary>
        private CancellationTokenSource _token;

        /// <summary>
        /// All of the existing maps.
        /// </summary>
        private IMap[] _allMaps = Array.Empty<IMap>();

        /// <summary>
        /// Value indicating whether the map load has completed since the last start.
        /// </summary>
        private bool _isMapsLoaded;

        /// <summary>
        /// Initializes a new instance of the <see cref="GlobalTrackerController"/> class.
        /// All you need for the correct operation(<see cref="IController.Start"/>)
        /// </summary>
        /// <param name="rootConfigurableObject">The root configurable object.</param>
        /// <param name="view">The form for detectors configuration.</param>
        /// <param name="selectedObject">The selected object.</param>
        /// <param name="businessLayerProvider">Root service of maps settings.</param>
        public GlobalTrackerController(
            IRootConfigurableObject rootConfigurableObject,
            IDetectorsConfigurationDialog view,
            IDisplayableObject selectedObject,
            IBusinessLayerProvider businessLayerProvider)
            : base(rootConfigurableObject, view, selectedObject, view.GlobalTrackerControl)
        {
            _blProvider = businessLayerProvider;
            // The cast throws if the selected object is not a global tracker descriptor.
            _globalTrackerUnitTypeDescriptor = (IGlobalTrackerUnitTypeDescriptor)SelectedConfigurableObject.BusinessObject;
            _globalTrackerControl = view.GlobalTrackerControl;
        }

        /// <summary>
        /// During <see cref="IController.Start"/> a <see cref="GlobalTrackerController"/> makes all the necessary preparations for the operation.
        /// </summary>
        public override void Start()
        {
            base.Start();

            _cleanup = new CompositeDisposable();
            _updateRowsSubject = new Subject<Unit>();
            _token = new CancellationTokenSource();

            // The descriptor reports that maps are not loaded until the load completes.
            _isMapsLoaded = false;
            _globalTrackerUnitTypeDescriptor.IsAvailableMapsLoaded = false;

            // The continuation uses the synchronization context captured here, so Start must be
            // called on the UI thread for the descriptor and grid updates below to run there.
            Task.Run(async () =>
            {
                try
                {
                    await _blProvider.MapManager.LoadMapsMetaAsync(_token.Token);
                }
                catch (OperationCanceledException)
                {
                }
            }, _token.Token).ContinueWith((task) =>
            {
                // The continuation runs even when the load faults or is cancelled, so map data is
                // applied only when the status is RanToCompletion. A cancellation thrown inside
                // the load is caught, so that case also reaches this branch.
                if (task.Status == TaskStatus.RanToCompletion)
                {
                    _allMaps = _blProvider.MapManager.MapsMeta;
                    updateAvailableMaps();
                    _globalTrackerUnitTypeDescriptor.ResetProperties();
                    _updateRowsSubject.OnNext(Unit.Default);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());

            _globalTrackerControl.DetectorSelectionChanged += globalTrackerControl_DetectorSelectionChanged;
            _globalTrackerUnitTypeDescriptor.MapCollectionChanged += globalTrackerUnitTypeDescriptor_MapCollectionChanged;

            // Sample passes on at most the latest request in each 500 ms window. A burst of update
            // requests, such as a map change together with SelectedObject.Updated, therefore
            // rebuilds the grid once. A window with no request emits nothing.
            _cleanup.Add(_updateRowsSubject
                .Sample(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS))
                .ObserveOnMain()
                .Subscribe(_ => onRowsUpdated()));

            _cleanup.Add(SelectedObject.Updated
                .Subscribe(_ => _updateRowsSubject.OnNext(Unit.Default)));

            // Cancelling the token stops a map load still in flight, so its continuation does not
            // apply maps after Stop. Handlers are detached here rather than in Stop, so they are
            // tied to the lifetime of the disposable.
            _cleanup.Add(Disposable.Create(() =>
            {
                _token?.Cancel();
                _token?.Dispose();
                _globalTrackerControl.DetectorSelectionChanged -= globalTrackerControl_DetectorSelectionChanged;
                _globalTrackerUnitTypeDescriptor.MapCollectionChanged -= globalTrackerUnitTypeDescriptor_MapCollectionChanged;
            }));

            // The grid is rendered immediately. Until the maps load, _allMaps is empty, so no map
            // rows appear.
            _globalTrackerUnitTypeDescriptor.ResetProperties();
            _updateRowsSubject.OnNext(Unit.Default);
        }

        /// <summary>
        /// During <see cref="IController.Stop"/> a <see cref="GlobalTrackerController"/> frees up memory resources
        /// associated with the operation of the controller.
        /// </summary>
        public override void Stop()
        {
            // A Stop without a prior Start, or a second Stop, does nothing.
            if (!IsStarted)
            {
                return;
            }

            _cleanup?.Dispose();
            // Clearing the field lets the next Start create a fresh set of subscriptions.
            _cleanup = null;

            base.Stop();
        }

        /// <summary>
        /// Updates rows in the global tracker control.
        /// </summary>
        private void onRowsUpdated()
        {
            _globalTrackerControl.UpdateHeaders(SelectedConfigurableObject);
            var rows = collectRowsData();
            _globalTrackerControl.AddRowsToGridView(rows);
        }

        /// <summary>
        /// Collects rows data for the global tracker grid.
        /// </summary>
        /// <returns>List of row data objects.</returns>
        private List<GlobalTrackerRowData> collectRowsData()
        {
            var rows = new List<GlobalTrackerRowData>();
            var selectedMaps = getRelevantMaps();

            foreach (var map in selectedMaps)
            {
                processMap(map, rows);
            }

            foreach (var unit in _globalTrackerUnitTypeDescriptor.Units.OfType<GlobalTrackerSourceUnitTypeDescriptor>())
            {
                // Only Changed units override the rows. The row's IsDetectorAdded flag then
                // reflects the pending edit: true for an addition and false for a removal,
                // whatever status the row was built with.
                if (unit.EditingStatus == EditingStatus.Changed)
                {
                    // Matching uses substring containment of the unit source in the detector
                    // access point, not equality. One unit can therefore mark several rows.
                    rows.Where(r => r.DetectorAccessPoint is not null && r.DetectorAccessPoint.Contains(unit.Source))
                        .ForEach(r =>
                        {
                            r.IsEdited = true;
                            r.IsDetectorAdded = !unit.IsRemoving;
                        });
                }
            }

            return rows;
        }

        /// <summary>
        /// Get the maps to show and updates <see cref="_globalTrackerUnitTypeDescriptor"/> state.
        /// </summary>
        /// <returns>The maps to show.</returns>
        private IEnumerable<IMap> getRelevantMaps()
        {
            // Any grid rebuild or map change reports maps as loaded only once the load finishes.
            _globalTrackerUnitTypeDescriptor.IsAvailableMapsLoaded = _isMapsLoaded;
            // MapsIds holds map ids as strings, so the Guid is converted to a string before
            // comparing.
            return _allMaps.Where(map => _globalTrackerUnitTypeDescriptor.MapsIds.Contains(map.Id.ToString()));
        }

        /// <summary>
        /// Initializes the corresponding maps in the grid view which affect the global tracker descriptor.
        /// </summary>
        /// <param name="map">Map containing detectors.</param>
        /// <param name="rows">A collection of rows.</param>
        private void processMap(IMap map, List<GlobalTrackerRowData> rows)
        {
            foreach (var domain in RootConfigurableObject.Children)
            {
                foreach (var group in domain.Children)
                {
                    var cameras = getCamerasOnMap(group, map);

                    if (!cameras.Any())
                    {
                        // Each group with no cameras on the map adds its own row, so a map yields
                        // one NoCamerasOnMap row per group, not one per map.
                        rows.Add(createRowData(GlobalTrackerSourceStatus.NoCamera, map));
                        continue;
                    }

                    foreach (var camera in cameras)
                    {
                        processCamera(map, camera, rows);
                    }
                }
            }
        }

        /// <summary>
        /// Get the cameras on the given map.
        /// </summary>
        /// <param name="node">The <see cref="IConfigurableObject"/>.</param>
        /// <param name="map">The selected map.</param>
        /// <returns>The collection of <see cref="CameraConfigurableObject"/>.</returns>
        private IEnumerable<CameraConfigurableObject> getCamerasOnMap(IConfigurableObject node, IMap map)
        {
            // A camera belongs to a map when some marker's ComponentName equals the camera access
            // point exactly.
            return node
                .GetAllItemCollection()
                .OfType<CameraConfigurableObject>()
                .Where(cam => map.Markers.Any(m => m.ComponentName == cam.BusinessObject.AccessPoint));
        }

        /// <summary>
        /// Processes the camera detectors.
        /// </summary>
        /// <param name="map">The selected map.</param>
        /// <param name="camera">The processed camera.</param>
        /// <param name="rows">A collection of rows.</param>
        private void processCamera(IMap map, CameraConfigurableObject camera, List<GlobalTrackerRowData> rows)
        {
            var detectorsWithRecognition = getDetectorsWithRecognition(camera);

            if (!detectorsWithRecognition.Any())
            {
                rows.Add(createRowData(GlobalTrackerSourceStatus.NoDetector, map, camera));
                return;
            }

            var globalTrackerSources = getGlobalTrackerSources(detectorsWithRecognition);
            // Except compares detector objects. Both sequences come from the same detectors, so
            // any detector not matched by a unit source lands here.
            var detectorsNotAddedToGlobalTracker = detectorsWithRecognition.Except(globalTrackerSources).ToList();

            processGlobalSources(map, camera, globalTrackerSources, rows);
            processNotAddedDetectors(map, camera, detectorsNotAddedToGlobalTracker, rows);
        }

        /// <summary>
        /// Get the detectors with recognition from the given camera.
        /// </summary>
        /// <param name="camera">The processed camera.</param>
        /// <returns>The detectors with recognition.</returns>
        private IEnumerable<DetectorConfigurableObject> getDetectorsWithRecognition(CameraConfigurableObject camera)
        {
            var detectors = camera.Children.OfType<DetectorConfigurableObject>();
            // Properties are acquired before RecognitionEnable is read. Because detectors is lazy,
            // each enumeration of the returned sequence enumerates Children again.
            detectors.ForEach(d => d.BusinessObject.AcquireProperties());
            return detectors.Where(d => d.BusinessObject.GetPropertyValue<bool>(PropertyName.RecognitionEnable));
        }

        /// <summary>
        /// Get the detectors for the given global tracker collection.
        /// </summary>
        /// <param name="detectors">The detectors with recognition.</param>
        /// <returns>The detectors.</returns>
        private IEnumerable<DetectorConfigurableObject> getGlobalTrackerSources(IEnumerable<DetectorConfigurableObject> detectors)
        {
            return _globalTrackerUnitTypeDescriptor.Units
                .OfType<GlobalTrackerSourceUnitTypeDescriptor>()
                .Where(s => s.EditingStatus != EditingStatus.Changed || s.IsRemoving)
                .Select(s => detectors.FirstOrDefault(d => d.BusinessObject.AccessPoint.Contains(s.Source)))
                .Where(d => d is not null)
                .ToList();
        }

        /// <summary>
        /// Initializes the corresponding detectors on the map for which global tracker sources where added.
        /// </summary>
        /// <param name="map">The map.</param>
        /// <param name="camera">The camera.</param>
        /// <param name="detectors">The added detectors.</param>
        /// <param name="rows">A collection of rows.</param>
        private void processGlobalSources(
            IMap map,
            CameraConfigurableObject camera,
            IEnumerable<DetectorConfigurableObject> detectors,
            List<GlobalTrackerRowData> rows)
        {
            // Cameras are matched to markers of any type in getCamerasOnMap, but a status is taken
            // only from a VideoCameraMarker. If none matches, the camera's source detectors
            // produce no rows.
            var marker = map.Markers.OfType<VideoCameraMarker>()
                .FirstOrDefault(m => m.ComponentName == camera.BusinessObject.AccessPoint);

            if (marker is null)
            {
                return;
            }

            // A camera whose marker has a complete link list is reported as SameMap. Otherwise it
            // is reported as DifferentMaps. All source detectors of that camera share this one
            // status.
            GlobalTrackerSourceStatus status = marker.ImmersionData.IsCompleteLinkList
                ? GlobalTrackerSourceStatus.SameMap
                : GlobalTrackerSourceStatus.DifferentMaps;

            foreach (var detector in detectors)
            {
                rows.Add(createRowData(status, map, camera, detector, isDetectorAdded: true));
            }
        }

        /// <summary>
        /// Initializes the corresponding detectors on the map for which no global tracker sources where added.
        /// </summary>
        /// <param name="map">The map.</param>
        /// <param name="camera">The camera.</param>
        /// <param name="detectors">The not added detectors.</param>
        /// <param name="rows">A collection of rows.</param>
        private void processNotAddedDetectors(
            IMap map,
            CameraConfigurableObject camera,
            IEnumerable<DetectorConfigurableObject> detectors,
            List<GlobalTrackerRowData> rows)
        {
            foreach (var detector in detectors)
            {
                rows.Add(createRowData(GlobalTrackerSourceStatus.DetectorNotSelected, map, camera, detector));
            }
        }

        /// <summary>
        /// Creates row data for the global tracker grid.
        /// </summary>
        /// <param name="status">Detector status.</param>
        /// <param name="map">Map to which the row is associated.</param>
        /// <param name="camera">Camera to which the row is associated, if exists.</param>
        /// <param name="detector">Detector to which the row is associated, if exists.</param>
        /// <param name="isDetectorAdded">Value indicating whether detector has been added as global tracker source.</param>
        /// <returns>Row data for the global tracker grid.</returns>
        private GlobalTrackerRowData createRowData(
            GlobalTrackerSourceStatus status,
            IMap map,
            CameraConfigurableObject camera = null,
            DetectorConfigurableObject detector = null,
            bool isDetectorAdded = false)
        {
            var data = new GlobalTrackerRowData();
            data.MapId = map.Id.ToString();
            data.MapName = map.Name;
            data.CameraName = camera?.FullDisplayName;
            data.CameraAccessPoint = camera?.BusinessObject.AccessPoint;
            data.DetectorName = detector?.DisplayName;
            data.DetectorAccessPoint = detector?.BusinessObject.AccessPoint;
            data.IsDetectorAdded = isDetectorAdded;
            data.Status = status;

            return data;
        }

        /// <summary>
        /// Creates a config unit for global tracker source.
        /// </summary>
        /// <param name="source">Detector access point.</param>
        /// <returns>Config unit.</returns>
        private IConfigUnit createGlobalTrackerSourceUnit(string source)
        {
            return new ConfigUnit
            {
                Uid = Guid.NewGuid().ToString(),
                Type = UnitType.GlobalTrackerSource,
                Properties = new List<Norvivio.Bl.Config.PropertyDescriptor>
                {
                    new()
                    {
                        // The source is read-only, so the detector binding can only change by
                        // removing the unit and adding a new one.
                        Id = PropertyName.Source,
                        Value = source,
                        Readonly = true,
                    },
                },
            };
        }

        /// <summary>
        /// Updates the available maps.
        /// </summary>
        private void updateAvailableMaps()
        {
            // ToDictionary throws if two maps share an Id.
            _globalTrackerUnitTypeDescriptor.AvailableMaps = _allMaps.ToDictionary(m => m.Id, m => m.Name);
            _isMapsLoaded = true;
            _globalTrackerUnitTypeDescriptor.IsAvailableMapsLoaded = true;
        }

        /// <summary>
        /// Detector selection changed handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Changed event argument.</param>
        private void globalTrackerControl_DetectorSelectionChanged(
            object sender,
            DataEventArgs<Pair<string, bool>> e)
        {
            var source = e.Data.First;

            // Second is true when the detector was ticked and false when it was unticked. First is
            // the detector access point.
            if (e.Data.Second)
            {
                var configUnit = createGlobalTrackerSourceUnit(source);
                // The unit is created in the configuration service of the tracker's own domain and
                // attached under the tracker descriptor.
                var createdUnit = _blProvider.RootCollection.GetRoot(_globalTrackerUnitTypeDescriptor.Domain)
                    .ConfigurationService.CreateUnit(configUnit, _globalTrackerUnitTypeDescriptor)
                    .As<IGlobalTrackerSourceUnitTypeDescriptor>();
                _globalTrackerUnitTypeDescriptor.UpdateSources(createdUnit, true);
            }
            else
            {
                // The first unit whose source is contained in the access point is the one removed.
                // If no unit matches, nothing changes.
                var unit = _globalTrackerUnitTypeDescriptor.Units.OfType<GlobalTrackerSourceUnitTypeDescriptor>()
                    .FirstOrDefault(s => source.Contains(s.Source));

                if (unit is not null)
                {
                    _globalTrackerUnitTypeDescriptor.UpdateSources(unit, false);
                }
            }

            // The unit is looked up again after the update, so the row shows the editing state
            // that results from it. When no unit remains, the row is shown as not edited.
            var changedUnit = _globalTrackerUnitTypeDescriptor.Units.OfType<GlobalTrackerSourceUnitTypeDescriptor>()
                .FirstOrDefault(s => source.Contains(s.Source));
            _globalTrackerControl.UpdateEditingStatusInCurrentRow(changedUnit?.EditingStatus == EditingStatus.Changed);
        }

        /// <summary>
        /// Handles changes in the map IDs collection to the global tracker unit.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Changed properties argument.</param>
        private void globalTrackerUnitTypeDescriptor_MapCollectionChanged(
            object sender,
            DataEventArgs<IEnumerable<Guid>> e)
        {
            // Sources are adjusted before the rebuild is requested, so the next grid rebuild
            // already reflects the removals.
            removeSourcesNotOnRemainingMaps();
            _updateRowsSubject.OnNext(Unit.Default);
        }

        /// <summary>
        /// Removes sources from the global tracker unit those are not on the remaining maps.
        /// </summary>
        private void removeSourcesNotOnRemainingMaps()
        {
            if (!_isMapsLoaded)
            {
                return;
            }

            var remainingMaps = getRelevantMaps().ToList();
            var sourcesOnRemainingMaps = collectSourcesFromMaps(remainingMaps);

            // This loop iterates over a copy of Units, because UpdateSources is called inside it.
            foreach (var source in _globalTrackerUnitTypeDescriptor.Units.OfType<GlobalTrackerSourceUnitTypeDescriptor>().ToList())
            {
                // Containment is checked in both directions, so a source is kept whether it holds
                // the full access point or only a part of it.
                var sourceAreOnRemainingMaps = sourcesOnRemainingMaps.Any(s => s.Contains(source.Source) || source.Source.Contains(s));

                // When a map is added back, sources that were pending removal because of an
                // earlier map change are restored rather than recreated.
                if (sourceAreOnRemainingMaps && source.IsRemoving)
                {
                    source.IsRemoving = false;
                }
                else if (!sourceAreOnRemainingMaps && !source.IsRemoving)
                {
                    _globalTrackerUnitTypeDescriptor.UpdateSources(source, false);
                }
            }
        }

        /// <summary>
        /// Collect sources from the give maps.
        /// </summary>
        /// <param name="maps">The maps.</param>
        /// <returns>The collection of <see cref="string"/> representing sources.</returns>
        private HashSet<string> collectSourcesFromMaps(IEnumerable<IMap> maps)
        {
            return maps.SelectMany(getAllDetectorsOnMap)
                .Select(det => det.BusinessObject.AccessPoint)
                .ToHashSet();
        }

        /// <summary>
        /// Retrieves all detectors with recognition enabled on the given map.
        /// </summary>
        /// <param name="map">The map.</param>
        /// <returns>The collection of <see cref="DetectorConfigurableObject"/>.</returns>
        private IEnumerable<DetectorConfigurableObject> getAllDetectorsOnMap(IMap map)
        {
            return RootConfigurableObject.Children
                .SelectMany(domain => domain.Children)
                .SelectMany(node => getCamerasOnMap(node, map))
                .SelectMany(getDetectorsWithRecognition);
        }
    }
}
