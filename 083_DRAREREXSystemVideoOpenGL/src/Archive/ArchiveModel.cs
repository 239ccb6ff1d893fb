/*
 * Keeps one archive playback track per camera, maps viewports to those tracks, and drives the
 * shared archive position, play speed, time range and selection for every connected viewport.
 * Initialize stores the video model and the updater part builders. The first track that is really
 * added calls startIfNecessary, which builds the ArchiveParams, the uncompleted-command strategy,
 * the metadata strategy and the TrackCollectionUpdater and wires up their events; most public
 * members do nothing until then. Position and speed commands go to the viewports through a single
 * lazily created ArchiveIteratorAdapter and shared archive connection. UpdateContent reads
 * rendered frame times back to move ArchivePosition and to refresh metadata and record status.
 * Data loaded by the updater returns through its TrackCollectionChanged event and is re-raised
 * with the filtered track data.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Disposables;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;
using DRAREREX.BusinessLayer.NblServices.MonitorContainer;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.TrackData;
using DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand;
using DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.PositionSearchStrategies;
using DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater;
using DRAREREX.System.Video.OpenGL.ArchiveIterator;
using DRAREREX.System.Video.OpenGL.Model;
using DRAREREX.System.Video.OpenGL.TrackData;
using SeekPosition = garvito.ngp.BusinessLayer.SeekPosition;
using EventFilter = DRAREREX.BusinessLayer.Contracts.EventFilter;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.System.Video.OpenGL.Archive
{
    public partial class ArchiveModel : IArchiveModel, ICommonArchiveModel, IDisposable
    {
        /// <summary>
        /// Passed as the tolerance to HasArchiveHolesInRange when ChangeArchivePosition checks
        /// reverse playback for holes at the cursor; 10000 ms.
        /// </summary>
        public const int ARCHIVE_LAZY_WRITE_BUFFER_IN_MILLISECONDS = 10000;

        /// <summary>
        /// Minimum gap in milliseconds between time-driven metadata updates; updateTracksMetadata
        /// compares it with the time since _lastUpdateMetadataCall.
        /// </summary>
        private const int UPDATE_METADATA_INTERVAL = 500;

        /// <summary>
        /// Limit handed to ArchiveParams by the constructor and by startIfNecessary;
        /// SetArchiveParameters can replace it later.
        /// </summary>
        private const int DEFAULT_LIMIT = 700;

        /// <summary>
        /// Set only by Initialize. GetVideoData, addTrack and the update paths dereference
        /// _videoModel.Model directly, so Initialize must run before them.
        /// </summary>
        private IVideoMonitorModelProxy _videoModel;

        /// <summary>
        /// One second, passed to every ArchiveParams this class creates.
        /// </summary>
        private readonly TimeSpan _defaultPrecision = new TimeSpan(0, 0, 1);

        /// <summary>
        /// A single filter object shared by every track query: SetSearchFilter and SetEventFilter
        /// write into it, and track data extraction and TrackCollectionChanged read through it.
        /// </summary>
        private readonly TrackDataFilter _trackDataFilter;

        /// <summary>
        /// Viewport id to track id. Because addTrack returns the existing track for a camera, two
        /// viewports showing the same camera map to the same track id. Tracks that no viewport maps
        /// to are the camera tracks handled by SetCameraTracks and ClearCameraTracks.
        /// </summary>
        private readonly ConcurrentDictionary<int, Guid> _viewportToTrackMapping = new ConcurrentDictionary<int, Guid>();

        /// <summary>
        /// Owns the Track objects by id; every removal path disposes the track before or while
        /// taking it out.
        /// </summary>
        private readonly ITrackCollection _trackCollection;

        /// <summary>
        /// Once disposed, isStarted stays false and Initialize and addTrack return at once, so the
        /// model cannot be restarted. startIfNecessary registers the event unsubscription,
        /// ArchiveParams and the metadata strategy here.
        /// </summary>
        private readonly CompositeDisposable _cleanup = new CompositeDisposable();

        /// <summary>
        /// Guid.Empty means no selection; SelectTrack only stores ids present in _trackCollection.
        /// </summary>
        private Guid _selectedTrackId = Guid.Empty;

        /// <summary>
        /// -1 means no viewport is selected.
        /// </summary>
        private int _selectedViewportId = -1;

        /// <summary>
        /// True only between startIfNecessary and either Stop or Dispose, and only after
        /// Initialize; most public members test it first.
        /// </summary>
        private bool isStarted
        {
            get { return _isInitialized && _isStarted && !_cleanup.IsDisposed; }
        }

        /// <summary>
        /// Set last in startIfNecessary and cleared by Stop.
        /// </summary>
        private bool _isStarted;

        /// <summary>
        /// Set once by Initialize.
        /// </summary>
        private bool _isInitialized;

        /// <summary>
        /// Created in startIfNecessary and holds the pending fragment-move command; navigation,
        /// selection, speed and range changes reset it, and its TrackUpdateRequired event asks for
        /// more track data.
        /// </summary>
        private UncompletedCommandStrategy _uncompletedCommandStrategy;

        /// <summary>
        /// Created in startIfNecessary; updates bookmark and alert metadata for viewports and is
        /// disposed by Stop or by _cleanup.
        /// </summary>
        private UpdateTrackMetadataStrategy _updateTrackMetadataStrategy;

        /// <summary>
        /// Null until startIfNecessary; loads track data, reports progress and raises the
        /// data-loaded events this class relays.
        /// </summary>
        private TrackCollectionUpdater _trackCollectionUpdater;

        /// <summary>
        /// Последнее вызванное обновление данных для брекетов - не чаще чем раз в 0.5 секунды
        /// </summary>
        private DateTime _lastUpdateMetadataCall = DateTime.MinValue;

        /// <summary>
        /// Created by doConnectViewportToArchive and cleared by disposeMultiArchiveGroupParams;
        /// callers read it through getAdapter and treat null as no viewport connected.
        /// </summary>
        private ArchiveIteratorAdapter _archiveIteratorAdapter;

        /// <summary>
        /// One connection shared by all viewports, built from the archives of the first viewport
        /// connected after it was last cleared.
        /// </summary>
        private IArchiveConnection _multiArchiveConnection;

        /// <summary>
        /// Static logger for this class.
        /// </summary>
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<ArchiveModel>();
        /// <summary>
        /// Read once from configuration in the constructor; isRecordAbsent compares it in
        /// milliseconds against the gap between the rendered frame and the archive position.
        /// </summary>
        private readonly int _deltaToDetectAbsenceOfArchiveRecord;
        /// <summary>
        /// Guards _archiveIteratorAdapter and _multiArchiveConnection, which are created and
        /// cleared from different paths.
        /// </summary>
        private volatile object _lock = new object();

        /// <summary>
        /// Builds the filter and collection only; the updater and strategies are made later by
        /// startIfNecessary. The constructor resolves IConfigurationStorage from the service
        /// locator, so it must be registered before an ArchiveModel is created.
        /// </summary>
        public ArchiveModel()
        {
            _trackDataFilter = new TrackDataFilter();
            _trackCollection = new TrackCollection();
            // Until startIfNecessary replaces it, ArchiveParams holds a MinValue position, empty
            // range and selection and a paused default speed, so the read-only properties return
            // these values before the first track is added.
            ArchiveParams = new ArchiveParams(DateTime.MinValue, TimeRange.Empty, TimeRange.Empty, PlaySpeed.DefaultPositivePlaySpeed.ToPause(), DEFAULT_LIMIT,
                _defaultPrecision);
            // Taken once here, so a configuration change later does not affect an existing model.
            _deltaToDetectAbsenceOfArchiveRecord = DependencyInjector.ServiceLocator.GetInstance<IConfigurationStorage>().DeltaToDetectAbsenceOfArchiveRecord;
            _skipUpdateArchivePositionRequired = false;
        }

        /// <summary>
        /// Relays the updater's progress reports unchanged.
        /// </summary>
        public event DataEventHandler<ProgressInfo> UpdaterProgressChanged;

        /// <summary>
        /// Carries the filtered data of all tracks for the whole ArchiveParams.Range, along with
        /// the range that changed and, when known, the track and its parameters.
        /// </summary>
        public event EventHandler<TrackCollectionChangedEventArgs> TrackCollectionChanged;

        /// <summary>
        /// Изменилась позиция просмотра архива клиентом или отрисованная версия движком
        /// </summary>
        public event DataEventHandler<ArchivePositionUpdate> ArchivePositionUpdated;

        /// <summary>
        /// Данные трека начали загружаться
        /// </summary>
        public event EventHandler DataLoadStarted;

        /// <summary>
        /// Данные трека закончили загружаться
        /// </summary>
        public event EventHandler DataLoadFinished;

        /// <summary>
        /// Изменился режим воспроизведения архива
        /// </summary>
        public event DataEventHandler<PlaySpeed> ArchivePlaySpeedChanged;

        /// <summary>
        /// Raised by updateArchiveRecordAbsence with one status entry per mapped viewport.
        /// </summary>
        public event EventHandler<ArchiveRecordStatusChangedEventArgs> ArchiveRecordUpdateStatusRequested;

        /// <summary>
        /// Raised by SelectTrack with the new id, which is Guid.Empty when the selection is
        /// cleared.
        /// </summary>
        public event DataEventHandler<Guid> SelectedTrackChanged;

        /// <summary>
        /// Raised by ChangeArchive after the viewport has been switched to the new archives.
        /// </summary>
        public event EventHandler ArchiveChanged;

        /// <summary>
        /// Read from ArchiveParams, so it changes when startIfNecessary replaces ArchiveParams.
        /// </summary>
        public PlaySpeed CurrentPlaySpeed { get { return ArchiveParams.PlaySpeed; } }

        /// <summary>
        /// The last position applied by updateArchivePositionIfRequired; the jitter check there
        /// measures new positions against it.
        /// </summary>
        private DateTime _newArchivePosition = DateTime.MinValue;

        /// <summary>
        /// Only setArchivePosition writes the underlying value, so every change goes with an
        /// ArchivePositionUpdated event.
        /// </summary>
        public DateTime ArchivePosition
        {
            get
            {
                return ArchiveParams.Position;
            }
        }

        /// <summary>
        /// Does nothing when the model is not started or the value is unchanged, so repeated calls
        /// with one position raise a single event. isItFinal is true only when the position comes
        /// from rendered frames in updateArchivePositionIfRequired; requested moves pass false.
        /// </summary>
        private void setArchivePosition(DateTime value, bool isItFinal, bool lastRequestReceived = true)
        {
            if (!isStarted || ArchiveParams.Position == value)
                return;

            ArchiveParams.Position = value;
            // A zero-length selection follows the cursor: with selection 10:00–10:00 and a new
            // position of 10:05, it becomes 10:05–10:05, while a non-empty selection is left
            // alone.
            if (ArchiveParams.Selection.Span.TotalSeconds == 0)
            {
                ArchiveParams.Selection = new TimeRange(ArchiveParams.Position, ArchiveParams.Position);
            }

            var eventArgs = new ArchivePositionUpdate
            {
                Position = ArchiveParams.Position,
                IsFinal = isItFinal,
                LastFrameReceived = lastRequestReceived,
            };

            Log.Trace(string.Format("SetArchivePosition value={0}, lastRequestReceived={1}", value.ToShortString(), lastRequestReceived));
            CallHelper.Call(ArchivePositionUpdated, this, eventArgs);
        }

        public TimeRange ArchiveRange
        {
            get { return ArchiveParams.Range; }
        }

        /// <summary>
        /// Получить камеру по id viewport'а
        /// </summary>
        /// <param name="viewportId">Id viewport'а</param>
        /// <returns>Камера трека</returns>
        public ICameraAdapter GetCameraAdapter(int viewportId)
        {
            Guid trackId;
            if (!_viewportToTrackMapping.TryGetValue(viewportId, out trackId))
                return null;

            return GetCameraAdapter(trackId);
        }

        /// <summary>
        /// Получить камеру по id трека
        /// </summary>
        /// <param name="trackId">Id трека</param>
        /// <returns>Камера трека</returns>
        public ICameraAdapter GetCameraAdapter(Guid trackId)
        {
            Track track;
            if (!_trackCollection.TryGetValue(trackId, out track))
                return null;

            return track.Camera;
        }

        /// <summary>
        /// Опрашивает, если ли record для того, чтобы просмотреть arсhive данные в указанном диапазоне.
        /// </summary>
        /// <param name="viewportId">Id viewport'а</param>
        /// <param name="range">Диапазон дат, для просмотра</param>
        public bool HasRecord(int viewportId, TimeRange range)
        {
            Guid trackId;
            return _viewportToTrackMapping.TryGetValue(viewportId, out trackId) && HasRecord(trackId, range);
        }

        /// <summary>
        /// Опрашивает, если ли record для того, чтобы просмотреть arсhive данные в указанном диапазоне.
        /// </summary>
        /// <param name="trackId">Id трека</param>
        /// <param name="range">Диапазон дат, для просмотра</param>
        public bool HasRecord(Guid trackId, TimeRange range)
        {
            Track track;
            return _trackCollection.TryGetValue(trackId, out track) && track.ArchiveFragments.HasRecordForRange(range);
        }

        /// <summary>
        /// Опрашивает, если ли record для того, чтобы просмотреть arсhive данные в указанном диапазоне
        /// </summary>
        /// <param name="trackId">Id трека</param>
        /// <param name="range">Диапазон дат, для просмотра</param>
        /// <param name="recordRange">Диапазон дат, если record'ы есть только в части</param>
        public bool HasRecord(Guid trackId, TimeRange range, out TimeRange recordRange)
        {
            Track track;
            if (_trackCollection.TryGetValue(trackId, out track))
            {
                return track.ArchiveFragments.HasRecordForRange(range, out recordRange);
            }
            recordRange = TimeRange.Empty;
            return false;
        }

        /// <summary>
        /// Возвращает архивы, данные которых воспроизводит данный трек
        /// </summary>
        /// <param name="viewportId">Id viewport'а</param>
        public IEnumerable<IArchiveDataSource> GetArchives(int viewportId)
        {
            Guid trackId;
            if (!_viewportToTrackMapping.TryGetValue(viewportId, out trackId))
                return null;

            return GetArchives(trackId);
        }

        /// <summary>
        /// Возвращает архивы, данные которых воспроизводит данный трек
        /// </summary>
        /// <param name="trackId">Id трека</param>
        public IEnumerable<IArchiveDataSource> GetArchives(Guid trackId)
        {
            Track track;
            if (!_trackCollection.TryGetValue(trackId, out track))
                return null;

            return track.Archives;
        }

        /// <summary>
        /// Возвращает список камер и соотвествующих им архивов
        /// </summary>
        public IDictionary<ICameraAdapter, IEnumerable<IArchiveDataSource>> GetArchives()
        {
            var result = new Dictionary<ICameraAdapter, IEnumerable<IArchiveDataSource>>();

            _trackCollection.Values.ForEach(o => result[o.Camera] = o.Archives);

            return result;
        }

        public IEnumerable<int> ViewportIdCollection
        {
            get
            {
                // Returns a copy, so callers can enumerate while viewports are added or removed.
                return _viewportToTrackMapping.Keys.ToList();
            }
        }

        public int TrackCount
        {
            get { return _trackCollection.Count; }
        }

        public Guid SelectedTrackId
        {
            get
            {
                return _selectedTrackId;
            }
        }

        public int SelectedViewportId
        {
            get
            {
                return _selectedViewportId;
            }

            // The field is set before SelectTrack runs; an unmapped viewport gives Guid.Empty and
            // so clears the track selection. Before start SelectTrack returns at once, so only the
            // viewport id changes.
            set
            {
                if (_selectedViewportId == value)
                    return;

                _selectedViewportId = value;

                Guid trackId = Guid.Empty;

                if (value != -1)
                {
                    _viewportToTrackMapping.TryGetValue(value, out trackId);
                }

                SelectTrack(trackId);
            }
        }

        /// <summary>
        /// An id that is not in the collection is treated as Guid.Empty. If the selected viewport
        /// shows a different track, the viewport selection drops to -1, so the selected viewport
        /// and track never point at different tracks. The pending fragment command is reset
        /// whenever tracks exist.
        /// </summary>
        public void SelectTrack(Guid trackId)
        {
            if (!isStarted)
                return;

            var value = Guid.Empty;

            if (_trackCollection.ContainsKey(trackId))
            {
                value = trackId;
            }
            if (_selectedTrackId == value)
                return;

            _selectedTrackId = value;

            Guid selectedTackId;
            if (_selectedViewportId != -1
                && _viewportToTrackMapping.TryGetValue(_selectedViewportId, out selectedTackId)
                && selectedTackId != value)
            {
                _selectedViewportId = -1;
            }

            if (TrackCount > 0)
                _uncompletedCommandStrategy.ResetUncompletedCommand();
            CallHelper.Call(SelectedTrackChanged, this, value);
        }

        /// <summary>
        /// False before start, so callers need not check whether the updater exists.
        /// </summary>
        public bool IsTracksUpdating
        {
            get { return isStarted && _trackCollectionUpdater.IsTracksUpdating; }
        }

        /// <summary>
        /// Replaced by startIfNecessary and passed to the TrackCollectionUpdater, so position,
        /// range, limit and speed changes made here are the values the updater reads.
        /// </summary>
        internal ArchiveParams ArchiveParams { get; private set; }

        /// <summary>
        /// Ignored before start or when the viewport has no track.
        /// </summary>
        public void UpdateTrack(int viewportId, TimeRange range)
        {
            Guid trackId;
            Track track;
            if (isStarted
                && _viewportToTrackMapping.TryGetValue(viewportId, out trackId)
                && _trackCollection.TryGetValue(trackId, out track))
            {
                // The last argument is the flag the public SendTrackDataUpdateRequest passes as
                // anyway; it is set here, so the request is sent regardless.
                _trackCollectionUpdater.SendTrackDataUpdateRequest(trackId, range, false, true);
            }
        }

        /// <summary>
        /// Uses the caller's filter, whereas the move commands use the model's own
        /// _trackDataFilter.
        /// </summary>
        public IPositionSearchStrategy CreatePositionSearchStrategy(ITrackDataFilter filter)
        {
            return new AlertsPositionSearchStrategy(this, _trackCollection, filter, false);
        }

        /// <summary>
        /// Runs only once and not after Dispose; a second call keeps the first video model and
        /// builders.
        /// </summary>
        public void Initialize(ITrackDataUpdaterPartBuilder[] trackUpdaterPartBuilders, IVideoMonitorModelProxy videoModel)
        {
            if (_isInitialized || _cleanup.IsDisposed)
                return;

            _isInitialized = true;
            _videoModel = Guard.ArgumentNotNull(videoModel, nameof(videoModel));
            _trackUpdaterPartBuilders = Guard.ArgumentNotNull(trackUpdaterPartBuilders, nameof(trackUpdaterPartBuilders));
        }

        /// <summary>
        /// Unsubscribes from the updater, stops it, disposes the metadata strategy and drops the
        /// shared archive connection, but keeps the tracks and viewport mappings. A later addTrack
        /// for a camera without a track calls startIfNecessary again, which builds new updater and
        /// strategies.
        /// </summary>
        public void Stop()
        {
            if (_isStarted)
            {
                _isStarted = false;

                _trackCollectionUpdater.UpdateTimerTick -= trackDataUpdater_UpdateTimerTick;
                _trackCollectionUpdater.DataLoadStarted -= trackDataUpdater_DataLoadStarted;
                _trackCollectionUpdater.DataLoadFinished -= trackDataUpdater_DataLoadFinished;
                _trackCollectionUpdater.TrackCollectionChanged -= trackDataUpdater_TrackCollectionChanged;
                _trackCollectionUpdater.TrackCollectionUpdaterProgressChanged -=
                    trackDataUpdater_OnTrackCollectionUpdaterProgressChanged;
                _trackCollectionUpdater.Stop();

                _updateTrackMetadataStrategy.Dispose();

                disposeMultiArchiveGroupParams();
            }
        }

        /// <summary>
        /// Compares cameras with ==, which for the ICameraAdapter interface is reference equality;
        /// the ToList copy lets the search run while the collection changes.
        /// </summary>
        public ITrack GetTrack(ICameraAdapter camera)
        {
            return _trackCollection.Values.ToList().FirstOrDefault(track => track.Camera == camera);
        }

        /// <summary>
        /// Добавляет трек ассоциированный с видеопорт
        /// </summary>
        /// <param name="viewportId">Id viewport'а</param>
        /// <param name="archives">Список архивов для просмотра</param>
        public void AddViewportTrack(int viewportId, IEnumerable<IArchiveDataSource> archives, ITrackParams trackParams)
        {
            if (_viewportToTrackMapping.ContainsKey(viewportId))
                return;

            ICameraAdapter camera = _videoModel.Model.GetSource(viewportId);
            if (camera == null)
                return;

            // A channel switched to archive without track parameters (its mode button, a click on its timeline)
            // gets all the data kinds, as the other callers of this path pass.
            Guid trackId = addTrack(camera, archives, trackParams ?? TrackParams.TrackParamsCommonState());

            // addTrack returns Guid.Empty when the model is not initialized, is disposed, or the
            // camera has no activated archive; no mapping is made then.
            if (trackId == Guid.Empty)
                return;

            _viewportToTrackMapping.TryAdd(viewportId, trackId);

            if (viewportId == _selectedViewportId)
                SelectTrack(trackId);

            // Connection errors are only logged, so the track and mapping stay even if the
            // viewport could not be connected.
            tryConnectViewportToArchive(viewportId, archives);
        }

        /// <summary>
        /// Переназначить трек в другой viewport.
        /// </summary>
        public void ReassignTrackToViewport(Guid trackId, int oldViewportId, int newViewportId)
        {
            Track track;
            if (!isStarted
                || !_viewportToTrackMapping.ContainsKey(oldViewportId)
                || !_trackCollection.TryGetValue(trackId, out track))
            {
                return;
            }

            bool hasNewViewportsVideoData = GetVideoData(newViewportId) != null;

            if (!hasNewViewportsVideoData)
                return;

            Guid trackIdInOldViewport;
            // Returns if another call removed the old mapping first.
            if (!_viewportToTrackMapping.TryRemove(oldViewportId, out trackIdInOldViewport))
                return;

            _viewportToTrackMapping.TryAdd(newViewportId, trackId);

            if (oldViewportId == _selectedViewportId)
                SelectedViewportId = newViewportId;

            disposeMultiArchiveGroupParams();

            tryConnectViewportToArchive(newViewportId, track.Archives);
            foreach (var mapping in _viewportToTrackMapping.ToList())
            {
                Track mappedTrack;
                if (mapping.Key != newViewportId && _trackCollection.TryGetValue(mapping.Value, out mappedTrack))
                    tryConnectViewportToArchive(mapping.Key, mappedTrack.Archives);
            }
        }

        /// <summary>
        /// Добавляет новый трек под ассоциированную с ней камерой (шлюза нет). По умолчанию ассоциируется с первым архивом
        /// </summary>
        public void AddCameraTrack(ICameraAdapter camera, ITrackParams trackParams)
        {
            addTrack(camera, new[] { camera.DefaultOrFirstArchive }, trackParams);
        }

        /// <summary>
        /// Переопределить треки цифровых камер в модели внутри диапазнона, задаваемого переданной выборкой цифровых камер.
        /// Если трек для камеры из cameras ранее уже не был добавлен, то добавить его, иначе оставить. Удалить из модели все треки, выпавшие из задаваемого множества.
        /// Параметры трека передаются в AddCameraTrack
        /// </summary>
        public void SetCameraTracks(IEnumerable<ICameraAdapter> cameras, ITrackParams trackParams)
        {
            if (!isStarted)
                return;

            List<KeyValuePair<Guid, Track>> trackCamerasInfo = _trackCollection
                .Where(item => !_viewportToTrackMapping
                    .Any(viewportToTrack => item.Key == viewportToTrack.Value))
                .ToList();
            List<KeyValuePair<Guid, Track>> tracksCamerasInfoToClear = trackCamerasInfo.Where(track => !cameras.Contains(track.Value.Camera)).ToList();
            IEnumerable<ICameraAdapter> trackCameras = trackCamerasInfo.Select(track => track.Value.Camera);
            List<ICameraAdapter> camerasToAdd = cameras.Where(camera => !trackCameras.Contains(camera)).ToList();

            // Nothing to remove or add means no event.
            if (!tracksCamerasInfoToClear.Any() && !camerasToAdd.Any())
                return;

            if (tracksCamerasInfoToClear.Any())
                clearCameraTracks(tracksCamerasInfoToClear);

            if (camerasToAdd.Any())
            {
                var defaultParams = trackParams ?? new TrackParams(true, false, false, false, false);
                camerasToAdd.ForEach(cameraToAdd => AddCameraTrack(cameraToAdd, defaultParams));
            }

            raiseTrackCollectionChanged(TimeRange.Empty);
        }

        /// <summary>
        /// Удалить треки цифровых камер в модели.
        /// </summary>
        public void ClearCameraTracks()
        {
            if (!isStarted)
                return;

            List<KeyValuePair<Guid, Track>> tracksCamerasInfoToClear = _trackCollection.Where(item => !_viewportToTrackMapping.Any(viewportToTrack => item.Key == viewportToTrack.Value)).ToList();

            clearCameraTracks(tracksCamerasInfoToClear);
        }

        /// <summary>
        /// Each track is removed from the updater and the metadata cache and deselected before it
        /// is disposed, and only then removed from the collection.
        /// </summary>
        private void clearCameraTracks(List<KeyValuePair<Guid, Track>> tracksToClear)
        {
            tracksToClear.ForEach(trackToClear =>
            {
                _trackCollectionUpdater.RemoveTrack(trackToClear.Key);

                _updateTrackMetadataStrategy.RemoveTrackCache(trackToClear.Value);
                if (SelectedTrackId == trackToClear.Key)
                    SelectTrack(Guid.Empty);

                trackToClear.Value.Dispose();
                _trackCollection.Remove(trackToClear.Key);
            });
        }

        /// <summary>
        /// Keeps one track per camera: an existing track's id is returned without creating
        /// anything. startIfNecessary runs before the track is built so the updater exists when the
        /// track is registered with it. The new track is visible, gets its parameters in the
        /// updater, and prepareTrack asks for data over the current range.
        /// </summary>
        private Guid addTrack(ICameraAdapter camera, IEnumerable<IArchiveDataSource> archives, ITrackParams trackParams)
        {
            if (!_isInitialized || _cleanup.IsDisposed || !camera.HasActivatedArchive)
                return Guid.Empty;

            ITrack existedTrack = GetTrack(camera);
            if (existedTrack != null)
            {
                return existedTrack.Id;
            }

            startIfNecessary();

            Guid trackId = Guid.NewGuid();

            Guard.ArgumentNotNull(archives, "archives");
            _trackCollection.AddTrack(new Track(trackId, archives, camera, trackParams)
            {
                IsVisible = true
            });

            _trackCollectionUpdater.AddTrack(trackId, trackParams);
            prepareTrack(trackId);

            return trackId;
        }

        /// <summary>
        /// Установить видимость для всех, кроме выбранного трека
        /// </summary>
        public void SetUnselectedTrackVisibility(bool isVisible)
        {
            if (!isStarted || _trackCollection.Count == 0)
                return;

            foreach (var track in _trackCollection.Values)
            {
                track.IsVisible = track.Id == SelectedTrackId || isVisible;
            }
        }

        /// <summary>
        /// Устанавливает значения параметров архива в значения по умолчанию
        /// </summary>
        public void SetToDefaultState(TimeRange range, int limit)
        {
            if (!isStarted)
                return;

            SetArchiveParameters(limit);
            ChangeArchiveRange(range);
        }

        /// <summary>
        /// Меняет архив на просмотр для указанного трека
        /// </summary>
        /// <param name="viewportId">Id viewport'а, для которого необходимо поменять архив</param>
        /// <param name="archives">Список архивов для просмотра</param>
        public void ChangeArchive(int viewportId, IEnumerable<IArchiveDataSource> archives)
        {
            Log.Debug(string.Format("ChangeArchive. Viewport id = {0}", viewportId));
            Guid trackId;
            Track track;
            if (!isStarted || !_viewportToTrackMapping.TryGetValue(viewportId, out trackId) || !_trackCollection.TryGetValue(trackId, out track))
                return;
            if (track == null || !track.ChangeArchive(archives))
                return;

            _trackCollectionUpdater.UpdateTrackParams(trackId, track.TrackParams, true);

            var videoData = (VideoData) _videoModel.Model.GetVideoData(viewportId);
            if (videoData == null)
            {
                Log.Error("Trying to change archive for undefined VideoData.");
                return;
            }
            // When no viewport is connected, getAdapter returns null and only the model's state
            // changes.
            getAdapter()?.ChangeArchive(viewportId, archives, videoData.CameraAdapter.GetVideoChannelFor(archives));

            CallHelper.Call(ArchiveChanged, this);

            prepareTrack(trackId);
        }

        /// <summary>
        /// Создать объект TrackUpdater для трека
        /// </summary>
        public T CreateUpdater<T>(Guid trackId) where T : ITrackDataUpdaterPart
        {
            return _trackCollectionUpdater.CreateUpdater<T>(trackId);
        }

        public T GetUpdaterPartByType<T>(Guid trackId) where T : ITrackDataUpdaterPart
        {
            return _trackCollectionUpdater.GetUpdaterPartByType<T>(trackId);
        }

        /// <summary>
        /// Внедрить часть TrackUpdater'а в существующий трек
        /// </summary>
        public void InjectUpdater(Guid trackId, ITrackDataUpdaterPart updaterPart, TimeRange range)
        {
            if (!isStarted)
                return;

            _trackCollectionUpdater.AddUpdater(trackId, updaterPart);
            _trackCollectionUpdater.SendTrackDataUpdateRequest(trackId, range, true, false);
        }

        /// <summary>
        /// Удалить часть TrackUpdater'а из существующего трека
        /// </summary>
        public void RemoveUpdater<T>(Guid trackId) where T : ITrackDataUpdaterPart
        {
            if (!isStarted)
                return;

            _trackCollectionUpdater.RemoveUpdater<T>(trackId);
        }

        /// <summary>
        /// Обнулить кэш для трека
        /// </summary>
        public void ResetExtendedCacheData(Guid trackId)
        {
            Track track;
            if (_trackCollection.TryGetValue(trackId, out track))
            {
                track.ExtendedAlertEventFragments.Clear();
            }
        }

        /// <summary>
        /// Удалить из кэша все события кроме указанных в параметре
        /// </summary>
        public void RemoveFromExtendedCacheData(Guid trackId, IEnumerable<Guid> listToLeave)
        {
            Track track;
            if (!_trackCollection.TryGetValue(trackId, out track))
                return;
            // GetContent returns all events, and the loop keeps only listed
            // ones. Content is replaced only when an event is removed.
            track.ExtendedAlertEventFragments.All().ForEach((f) =>
            {
                IList<ITimelineTrackAlertEventData> content = f.GetContent();

                bool wasAny = false;
                var newContent = new List<ITimelineTrackAlertEventData>();
                foreach (ITimelineTrackAlertEventData timelineTrackAlertEventData in content)
                {
                    if (listToLeave.Contains(timelineTrackAlertEventData.EventGuid))
                    {
                        newContent.Add(timelineTrackAlertEventData);
                    }
                    else
                    {
                        wasAny = true;
                    }
                }

                if (wasAny)
                {
                    f.SetContent(newContent);
                }
            });

            raiseTrackCollectionChanged(TimeRange.Eternity, null, trackId);
        }

        /// <summary>
        /// There is one pending command for the whole model, so any known track id resets it.
        /// </summary>
        public void ResetCommand(Guid trackId)
        {
            if (_trackCollection.ContainsKey(trackId))
            {
                _uncompletedCommandStrategy?.ResetUncompletedCommand();
            }
        }

        /// <summary>
        /// Содержит ли видеопорт трек
        /// </summary>
        /// <param name="viewportId">Id viewport'а</param>
        public bool ContainsTrack(int viewportId)
        {
            Guid trackId;
            return isStarted && _viewportToTrackMapping.TryGetValue(viewportId, out trackId) && ContainsTrack(trackId);
        }

        /// <summary>
        /// Содержит ли коллекция трек
        /// </summary>
        /// <param name="trackId">Id трека</param>
        public bool ContainsTrack(Guid trackId)
        {
            return isStarted && _trackCollection.ContainsKey(trackId);
        }

        /// <summary>
        /// Удалить трек для указанного viewport. Если трека нет и запрошен stopPlaing, то остановка воспроизведения все равно выполняется.
        /// </summary>
        /// <param name="viewportId">Id viewport'а, для которого необходимо удалить трек</param>
        /// <param name="stopPlaying">Запрошена остановка плейбэка</param>
        public void RemoveTrack(int viewportId, bool stopPlaying)
        {
            Guid trackId;
            if (!isStarted || !_viewportToTrackMapping.TryRemove(viewportId, out trackId) || _viewportToTrackMapping.Values.Contains(trackId))
                return;

            _trackCollectionUpdater.RemoveTrack(trackId);

            Track track;
            if (_trackCollection.TryGetValue(trackId, out track))
            {
                _updateTrackMetadataStrategy.RemoveTrackCache(track);
                if (SelectedTrackId == trackId)
                    SelectTrack(Guid.Empty);

                track.Dispose();
            }

            // The event is raised only when the track really left the collection.
            if (_trackCollection.Remove(trackId))
            {
                raiseTrackCollectionChanged(TimeRange.Empty, changedTrackId: trackId);
            }

            // Camera tracks count here too, so playback stops only when no track of any kind
            // remains.
            if (_trackCollection.Count == 0)
            {
                disposeMultiArchiveGroupParams();

                if (stopPlaying && ArchiveParams.PlaySpeed != PlaySpeed.DefaultPositivePlaySpeed.ToPause())
                {
                    ArchiveParams.PlaySpeed = PlaySpeed.DefaultPositivePlaySpeed.ToPause();
                    onArchivePlaySpeedChanged(ArchiveParams.PlaySpeed);
                }
            }
        }

        /// <summary>
        /// Изменить позицию в архиве с оповещением всем подписчиков
        /// </summary>
        /// <param name="cursorPosition">Новая позиция для просмотра из архива</param>
        public void ChangeArchivePositionWithNotification(DateTime cursorPosition, SeekPosition seekPosition)
        {
            changeArchivePosition(cursorPosition, seekPosition);
        }

        /// <summary>
        /// Spans all tracks' non-empty borders, gaps included: borders 10:00–11:00 and 10:30–12:00
        /// give 10:00–12:00. The result is empty when no track has borders.
        /// </summary>
        public TimeRange ArchiveBorders
        {
            get
            {
                var archiveBorders = TimeRange.Empty;
                // Ids are read first and looked up again, so a track removed meanwhile is skipped.
                _trackCollection.Keys.ForEach(trackId =>
                {
                    Track track;
                    if (_trackCollection.TryGetValue(trackId, out track))
                    {
                        TimeRange border = track.ArchiveFragments.ArchiveBorders;
                        if (!border.IsEmpty())
                        {
                            if (archiveBorders.IsEmpty())
                            {
                                archiveBorders = border;
                            }
                            else
                            {
                                archiveBorders = new TimeRange(
                                    new DateTime(Math.Min(archiveBorders.Begin.Ticks, border.Begin.Ticks), DateTimeKind.Local),
                                    new DateTime(Math.Max(archiveBorders.End.Ticks, border.End.Ticks), DateTimeKind.Local));
                            }
                        }
                    }
                });
                return archiveBorders;
            }
        }

        /// <summary>
        /// Получить границы архива для конкретного трека
        /// </summary>
        public TimeRange GetArchiveBorder(int viewportId)
        {
            Guid trackId;
            Track track;
            if (!_viewportToTrackMapping.TryGetValue(viewportId, out trackId) || !_trackCollection.TryGetValue(trackId, out track))
                return TimeRange.Empty;

            return track.ArchiveFragments.ArchiveBorders;
        }

        /// <summary>
        /// Uses the current union of all tracks' borders; isBegin true means a Previous seek, false
        /// a Next seek.
        /// </summary>
        public void ChangeArchivePosition(DateTime cursorPosition, bool isBegin = true, bool byDrag = false)
        {
            ChangeArchivePosition(cursorPosition, ArchiveBorders, isBegin, byDrag);
        }

        /// <summary>
        /// Sets the position at once as not final, then may push the end border out, choose the
        /// seek direction, clamp the cursor, and finally sends the position to the viewports
        /// through changeArchivePosition.
        /// </summary>
        public void ChangeArchivePosition(DateTime cursorPosition, TimeRange archiveBorders, bool isBegin, bool byDrag)
        {
            Log.Trace(string.Format(
                "ChangeArchivePosition position = {0}, borders = {1}, isBegin = {2}, byDrag = {3}",
                cursorPosition,
                archiveBorders,
                isBegin,
                byDrag));

            setArchivePosition(cursorPosition, false, true);

            // Filled by TryGetLastArchiveBorder for each track in the loop below.
            TimeRange lastArchiveBorder = default(TimeRange);
            // The cached borders may end before the cameras' newest records, so a cursor past the
            // end asks each viewport's camera for its last archive border and keeps the latest end
            // found.
            if (!archiveBorders.IsEmpty() && cursorPosition > archiveBorders.End)
            {
                DateTime lastBorderEnd = archiveBorders.End;
                foreach (Guid trackId in _trackCollection.Keys.ToList())
                {
                    Track track;
                    if (!_trackCollection.TryGetValue(trackId, out track))
                        continue;

                    // FirstOrDefault gives 0 when no viewport shows the track, so viewport id 0 is
                    // treated as none and camera tracks are skipped.
                    int viewportId = _viewportToTrackMapping
                        .Where(kvp => kvp.Value == trackId)
                        .Select(kvp => kvp.Key)
                        .FirstOrDefault();
                    if (viewportId == 0)
                        continue;

                    ICameraAdapter camera = _videoModel?.Model?.GetVideoData(viewportId)?.CameraAdapter;
                    if (camera == null)
                        continue;

                    IEnumerable<IArchiveDataSource> archives = GetArchives(viewportId);
                    if (camera.TryGetLastArchiveBorder(archives, out lastArchiveBorder) && lastArchiveBorder.End > lastBorderEnd)
                    {
                        lastBorderEnd = lastArchiveBorder.End;
                    }
                }

                // Only a later end extends the borders; the begin is kept.
                if (lastBorderEnd > archiveBorders.End)
                {
                    archiveBorders = new TimeRange(archiveBorders.Begin, lastBorderEnd);
                }
            }

            // The default seek comes from isBegin; the checks below can override it.
            SeekPosition seek = isBegin ? SeekPosition.Previous : SeekPosition.Next;
            // В данном случае выбранная граница отрезка - максимальная по всем трекам, границы рекордов которых ассоциированы с просматриваемыми во viewports
            // камерами
            if (archiveBorders.End != DateTime.MinValue && archiveBorders.End <= cursorPosition || cursorPosition >= DateTime.Now.AddSeconds(-10))
            {
                // && binds tighter than ||, so this branch runs when a known end is at or before
                // the cursor, or whenever the cursor is within ten seconds of now. Example:
                // borders ending at 12:00 and cursor 12:05 give a Next seek from 12:00.
                seek = SeekPosition.Next;
                // Проверка на превышение курсором позиции в архиве границы конца архива
                if (!archiveBorders.IsEmpty() && cursorPosition > archiveBorders.End)
                {
                    cursorPosition = archiveBorders.End;
                    setArchivePosition(cursorPosition, false, true);
                }
            }
            else if (ArchiveParams.PlaySpeed.IsPositiveOrZero)
            {
                // With forward or zero speed, a cursor before the first record is moved to the
                // begin of the borders; in reverse it is left as is.
                if (cursorPosition < archiveBorders.Begin)
                {
                    cursorPosition = archiveBorders.Begin;
                }
            }

            // In reverse playback, holes at the cursor within the lazy-write tolerance switch the
            // seek to Next.
            if (!ArchiveParams.PlaySpeed.IsPause
                && !ArchiveParams.PlaySpeed.IsPositiveOrZero
                && _trackCollection.HasArchiveHolesInRange(new TimeRange(cursorPosition, cursorPosition), ARCHIVE_LAZY_WRITE_BUFFER_IN_MILLISECONDS))
            {
                seek = SeekPosition.Next;
            }

            changeArchivePosition(cursorPosition, seek, byDrag);
        }

        /// <summary>
        /// Returns when neither the speed nor the pause state changes; the IsPause comparison makes
        /// a pause toggle count as a change whatever PlaySpeed's equality covers. ArchiveParams is
        /// updated even with no viewports, but ArchivePlaySpeedChanged is raised only when some
        /// viewport is mapped.
        /// </summary>
        public void ChangeArchivePlaySpeed(PlaySpeed archivePlaySpeed)
        {
            if (!isStarted || ArchiveParams.PlaySpeed == archivePlaySpeed &&
                ArchiveParams.PlaySpeed.IsPause == archivePlaySpeed.IsPause)
            {
                return;
            }
            ArchiveParams.PlaySpeed = archivePlaySpeed;
            _uncompletedCommandStrategy.ResetUncompletedCommand();
            var viewportIds = getTrackIds();
            getAdapter()?.ChangeArchivePlaySpeed(viewportIds, ArchiveParams.PlaySpeed, true);

            if (viewportIds.Any())
            {
                onArchivePlaySpeedChanged(archivePlaySpeed);
            }
        }

        /// <summary>
        /// Resets the pending command and stores the range. If no track needed a new request and
        /// the new range is not inside the old one, TrackCollectionChanged is raised so listeners
        /// redraw the wider timeline from cached data. Example: widening 10:00–12:00 to 09:00–12:00
        /// with all data cached raises the event, while narrowing it does not.
        /// </summary>
        public void ChangeArchiveRange(TimeRange range)
        {
            if (!isStarted)
                return;

            _uncompletedCommandStrategy.ResetUncompletedCommand();

            bool timeLineWillStretch = !ArchiveParams.Range.IsWiderOrEqual(range);

            if (!changeArchiveRange(range) && timeLineWillStretch)
            {
                raiseTrackCollectionChanged(range);
            }
        }

        /// <summary>
        /// Empty before start.
        /// </summary>
        public TimeRange GetArchiveSelection()
        {
            if (!isStarted)
                return TimeRange.Empty;

            return ArchiveParams.Selection;
        }

        /// <summary>
        /// Stored as given; setArchivePosition collapses it onto the position only while its span
        /// is zero.
        /// </summary>
        public void ChangeArchiveSelection(TimeRange selection)
        {
            if (!isStarted)
                return;

            _uncompletedCommandStrategy.ResetUncompletedCommand();
            ArchiveParams.Selection = selection;
        }

        /// <summary>
        /// Has no isStarted check; raiseTrackCollectionChanged does nothing while
        /// ArchiveParams.Range has no length.
        /// </summary>
        public void ClearDataInRange(TimeRange range)
        {
            _trackCollection.Values.ForEach(t => t.ArchiveFragments.ClearDataInRange(range));
            raiseTrackCollectionChanged(range);
        }

        /// <summary>
        /// Stored in ArchiveParams, which the updater reads.
        /// </summary>
        public void SetArchiveParameters(int limit)
        {
            if (!isStarted)
                return;

            ArchiveParams.Limit = limit;
        }

        /// <summary>
        /// Sent to every mapped viewport; with no connected viewport, getAdapter returns null and
        /// nothing is sent.
        /// </summary>
        public void MoveToNextFrame()
        {
            if (!isStarted)
                return;

            _uncompletedCommandStrategy.ResetUncompletedCommand();
            getAdapter()?.ArchiveMoveToNextFrame(getTrackIds());
        }

        /// <summary>
        /// Ignored at or before ArchiveParams.MinDate.
        /// </summary>
        public void MoveToPreviousFrame()
        {
            if (!isStarted || ArchiveParams.Position <= ArchiveParams.MinDate)
                return;

            _uncompletedCommandStrategy.ResetUncompletedCommand();
            getAdapter()?.ArchiveMoveToPreviousFrame(getTrackIds());
        }

        /// <summary>
        /// Searches with the model's filter on the selected track, or the first track when none is
        /// selected; true means the fragment was found in cached data.
        /// </summary>
        public bool TryMoveToNextFragment()
        {
            return tryMoveToNextFragment(new MoveToNextFragmentCommand(this, getAlertPositionSearchStrategyForMoveCommand()), getSelectedOrFirstTrackId());
        }

        /// <summary>
        /// Goes through ChangeArchivePosition with isBegin true, so the seek is Previous; does
        /// nothing when no track has borders.
        /// </summary>
        public void MoveToBegin()
        {
            if (!isStarted)
                return;

            var borders = ArchiveBorders;
            if (borders.IsEmpty())
                return;

            Log.Debug("TryMoveToBegin currentPosition - " + ArchivePosition.ToShortString());
            ChangeArchivePosition(borders.Begin);
        }

        /// <summary>
        /// Passes isBegin false, so the seek is Next, and the end check in ChangeArchivePosition
        /// always applies at the end border.
        /// </summary>
        public void MoveToEnd()
        {
            if (!isStarted)
                return;

            var borders = ArchiveBorders;
            if (borders.IsEmpty())
                return;

            Log.Debug("TryMoveToBegin currentPosition - " + ArchivePosition.ToShortString());
            ChangeArchivePosition(borders.End, false);
        }

        /// <summary>
        /// When the cached data already held the fragment, the next updateArchivePositionIfRequired
        /// returns once without reading rendered frame times.
        /// </summary>
        private bool tryMoveToNextFragment(IUncompletedCommand command, Guid trackId)
        {
            if (!isStarted)
                return false;

            Log.Debug(string.Format("TryMoveToNextFragment enter - viewport {0}, currentPosition - {1}", trackId,
                ArchivePosition.ToShortString()));

            DateTime newPosition;
            bool isFragmentFoundInCache = _uncompletedCommandStrategy.Move(command, trackId, out newPosition);

            Log.Debug(string.Format("TryMoveToNextFragment exit - viewport {0}, newPosition - {1}, isFragmentFoundInCache - {2}",
                trackId, newPosition.ToShortString(), isFragmentFoundInCache));
            if (isFragmentFoundInCache)
                _skipUpdateArchivePositionRequired = true;
            return isFragmentFoundInCache;

        }

        public bool TryMoveToPreviousFragment()
        {
            return tryMoveToPreviousFragment(new MoveToPreviousFragmentCommand(
                this, getAlertPositionSearchStrategyForMoveCommand()),
                getSelectedOrFirstTrackId());
        }

        /// <summary>
        /// Also refuses to move at or before ArchiveParams.MinDate.
        /// </summary>
        private bool tryMoveToPreviousFragment(IUncompletedCommand command, Guid trackId)
        {
            if (!isStarted || ArchiveParams.Position <= ArchiveParams.MinDate)
                return false;

            Log.Debug(string.Format("TryMoveToPreviousFragment enter - viewport {0}, currentPosition - {1}", trackId,
                ArchivePosition.ToShortString()));

            DateTime newPosition;
            bool isFragmentFoundInCache = _uncompletedCommandStrategy.Move(command, trackId, out newPosition);

            Log.Debug(string.Format("TryMoveToPreviousFragment exit - viewport {0}, newPosition - {1}, isFragmentFoundInCache - {2}",
                trackId, newPosition.ToShortString(), isFragmentFoundInCache));
            if (isFragmentFoundInCache)
                _skipUpdateArchivePositionRequired = true;
            return isFragmentFoundInCache;
        }

        /// <summary>
        /// == on the interface compares references, so passing the same filter object again does
        /// nothing. After the change, track data over Eternity is raised again and the metadata
        /// strategy is told to redo its work.
        /// </summary>
        public void SetSearchFilter(ITrackDataFilter searchFilter)
        {
            if (!isStarted || _trackDataFilter.SearchFilter == searchFilter)
                return;

            _trackDataFilter.SearchFilter = searchFilter;
            raiseTrackCollectionChanged(TimeRange.Eternity);
            _updateTrackMetadataStrategy.TrackDataFilterWasUpdated();
        }

        /// <summary>
        /// Same flow as SetSearchFilter, using the EventFilter's own equality.
        /// </summary>
        public void SetEventFilter(EventFilter eventFilter)
        {
            if (!isStarted || _trackDataFilter.UserEventFilter == eventFilter)
                return;

            _trackDataFilter.UserEventFilter = eventFilter;
            raiseTrackCollectionChanged(TimeRange.Eternity);
            _updateTrackMetadataStrategy.TrackDataFilterWasUpdated();
        }

        /// <summary>
        /// Runs only when at least one given viewport has a track. Metadata is refreshed first,
        /// then the archive position and record status; unmapped ids in the list are skipped
        /// inside.
        /// </summary>
        public void UpdateContent(IEnumerable<int> viewportIdCollection)
        {
            if (!isStarted || _trackCollection.Count == 0)
                return;

            if (ViewportIdCollection.Intersect(viewportIdCollection).Any())
            {
                updateTracksMetadata(viewportIdCollection);
                updateTracksPosition(viewportIdCollection);
            }
        }

        /// <summary>
        /// Has no isStarted check, so call it only after the first track is added.
        /// </summary>
        public void CheckForCurrentRangeDataLoaded()
        {
            _trackCollectionUpdater.CheckForCurrentRangeDataLoaded();
        }

        /// <summary>
        /// Извлечь данные трека
        ///</summary>
        /// <param name="trackId">Id трека для извлечения данных</param>
        /// <param name="range">Диапазон дат</param>
        public ITimelineTrackData ExtractTrackData(Guid trackId, TimeRange range)
        {
            Track track;
            if (!_trackCollection.TryGetValue(trackId, out track))
            {
                return null;
            }

            return track.GetTrackData(range, _trackDataFilter, false);
        }

        /// <summary>
        /// Извлечь данные трека
        ///</summary>
        /// <param name="trackId">Id трека для извлечения данных</param>
        /// <param name="range">Диапазон дат</param>
        /// <param name="predicate">Функция предиката</param>
        public IEnumerable<ITimelineTrackAlertEventData> ExtractExtendedTrackData(Guid trackId, TimeRange range, Func<ITimelineTrackAlertEventData, bool> predicate = null)
        {
            Track track;
            if (!_trackCollection.TryGetValue(trackId, out track))
            {
                return null;
            }

            return track.GetExtendedTrackData(range, _trackDataFilter, predicate);
        }

        /// <summary>
        /// Извлечь данные из трека с фильтром по детекторам
        /// </summary>
        /// <param name="trackId">Id трека для извлечения данных</param>
        /// <param name="range">Диапазон дат</param>
        public IEnumerable<ITimelineTrackDetectorTriggeringData> ExtractDetectorsTrackData(Guid trackId, TimeRange range)
        {
            // Uses the model's own filter.
            return ExtractDetectorsTrackData(trackId, range, _trackDataFilter);
        }

        /// <summary>
        /// Извлечь данные из трека с фильтром по детекторам
        /// </summary>
        /// <param name="trackId">Id трека для извлечения данных</param>
        /// <param name="range">Диапазон дат</param>
        /// <param name="trackDataFilter">Фильтр</param>
        public IEnumerable<ITimelineTrackDetectorTriggeringData> ExtractDetectorsTrackData(Guid trackId, TimeRange range, ITrackDataFilter trackDataFilter)
        {
            Track track;
            if (!_trackCollection.TryGetValue(trackId, out track))
            {
                return null;
            }

            return track.GetDetectorsTrackData(range, trackDataFilter);
        }

        /// <summary>
        /// Runs everything registered in _cleanup; afterwards isStarted is false for good.
        /// </summary>
        public void Dispose()
        {
            _cleanup.Dispose();
        }

        /// <summary>
        /// Builds a new ArchiveParams at now with the last two hours as range and a zero-length
        /// selection at now: at 14:00 the range is 12:00–14:00 and the selection 14:00–14:00. The
        /// command strategy and ArchiveParams exist before the updater, which takes both. The
        /// updater's handlers are attached before Start, so its first events reach this class.
        /// </summary>
        private void startIfNecessary()
        {
            if (_isStarted || !_isInitialized || _cleanup.IsDisposed)
                return;

            var now = DateTime.Now;
            var defaultRange = new TimeRange(now.AddHours(-2), now);
            ArchiveParams = new ArchiveParams(now, defaultRange, new TimeRange(now, now), PlaySpeed.DefaultPositivePlaySpeed.ToPause(), DEFAULT_LIMIT,
                _defaultPrecision);
            ArchiveParams.CantMoveFeather += archiveParams_CantMoveFeather;

            _uncompletedCommandStrategy = new UncompletedCommandStrategy();
            _uncompletedCommandStrategy.TrackUpdateRequired += uncompletedCommandStrategy_TrackUpdateRequired;

            _updateTrackMetadataStrategy = new UpdateTrackMetadataStrategy(_videoModel, _trackDataFilter);
            _trackCollectionUpdater = new TrackCollectionUpdater(_trackCollection, ArchiveParams, _uncompletedCommandStrategy);

            _trackCollectionUpdater.UpdateTimerTick += trackDataUpdater_UpdateTimerTick;
            _trackCollectionUpdater.DataLoadStarted += trackDataUpdater_DataLoadStarted;
            _trackCollectionUpdater.DataLoadFinished += trackDataUpdater_DataLoadFinished;
            _trackCollectionUpdater.TrackCollectionChanged += trackDataUpdater_TrackCollectionChanged;
            _trackCollectionUpdater.TrackCollectionUpdaterProgressChanged +=
                trackDataUpdater_OnTrackCollectionUpdaterProgressChanged;
            _trackCollectionUpdater.Start(_trackUpdaterPartBuilders);

            // Reverses the subscriptions above and stops the updater when _cleanup is disposed.
            _cleanup.Add(Disposable.Create(() =>
            {
                ArchiveParams.CantMoveFeather -= archiveParams_CantMoveFeather;
                _uncompletedCommandStrategy.TrackUpdateRequired -= uncompletedCommandStrategy_TrackUpdateRequired;

                _trackCollectionUpdater.UpdateTimerTick -= trackDataUpdater_UpdateTimerTick;
                _trackCollectionUpdater.DataLoadStarted -= trackDataUpdater_DataLoadStarted;
                _trackCollectionUpdater.DataLoadFinished -= trackDataUpdater_DataLoadFinished;
                _trackCollectionUpdater.TrackCollectionChanged -= trackDataUpdater_TrackCollectionChanged;
                _trackCollectionUpdater.TrackCollectionUpdaterProgressChanged -=
                    trackDataUpdater_OnTrackCollectionUpdaterProgressChanged;
                _trackCollectionUpdater.Stop();

                disposeMultiArchiveGroupParams();
            }));
            _cleanup.Add(ArchiveParams);
            _cleanup.Add(_updateTrackMetadataStrategy);

            // Set last, so isStarted stays false while the parts are being built.
            _isStarted = true;
        }

        /// <summary>
        /// Guid.Empty when there are no tracks; otherwise the selected track if it still exists,
        /// else the first one the collection enumerates.
        /// </summary>
        private Guid getSelectedOrFirstTrackId()
        {
            if (_trackCollection.Count <= 0)
            {
                return Guid.Empty;
            }
            return _trackCollection.ContainsKey(SelectedTrackId) ? SelectedTrackId : _trackCollection.First().Key;
        }

        /// <summary>
        /// Returns the mapping's keys, that is viewport ids, as a copy.
        /// </summary>
        private List<int> getTrackIds()
        {
            return _viewportToTrackMapping.Keys.ToList();
        }

        /// <summary>
        /// Does nothing before start. With tracks present it resets the pending command and, unless
        /// this is a drag while an IEmbeddedStorage archive is in use, arms the three-frame jitter
        /// skip and sends the position. Example: byDrag false always sends; byDrag true sends only
        /// when no track uses an IEmbeddedStorage archive.
        /// </summary>
        private void changeArchivePosition(DateTime cursorPosition, SeekPosition seekPosition, bool byDrag = false)
        {
            if (!isStarted)
                return;

            setArchivePosition(cursorPosition, false, true);
            if (_trackCollection.Count > 0)
            {
                _uncompletedCommandStrategy.ResetUncompletedCommand();
                if (!byDrag || !_trackCollection.Values.SelectMany(track => track.Archives).Any(archive => archive is IEmbeddedStorage))
                {
                    // The counter and flag make updateArchivePositionIfRequired ignore up to
                    // SKIP_FRAME_COUNT passes whose frames are still close to the old position.
                    _skipFramesCounter = SKIP_FRAME_COUNT;
                    _skipUpdateArchivePositionIfTooCloseToPrevious = true;
                    changeArchivePositionInVideoModel(seekPosition);
                }
            }
        }

        /// <summary>
        /// Built with the model's own filter for the fragment move commands.
        /// </summary>
        private AlertsPositionSearchStrategy getAlertPositionSearchStrategyForMoveCommand()
        {
            return new AlertsPositionSearchStrategy(this, _trackCollection, _trackDataFilter, false);
        }

        private void trackDataUpdater_OnTrackCollectionUpdaterProgressChanged(object sender, DataEventArgs<ProgressInfo> dataEventArgs)
        {
            CallHelper.Call(UpdaterProgressChanged, this, dataEventArgs.Data);
        }

        /// <summary>
        /// Forces a metadata update for all mapped viewports, but only when the strategy says one
        /// is needed.
        /// </summary>
        private void trackDataUpdater_UpdateTimerTick(object sender, EventArgs e)
        {
            if (!_updateTrackMetadataStrategy.IsUpdateRequired)
                return;

            updateTracksMetadata(_viewportToTrackMapping.Keys, true);
        }

        /// <summary>
        /// Per viewport, metadata updates when forced, when UPDATE_METADATA_INTERVAL has passed
        /// since the last update, or when the rendered frame moved at least 500 ms from the last
        /// metadata position: 10:00:00.000 to 10:00:00.700 is 700 ms, so it updates. A failure is
        /// logged and the position is still recorded, so the viewport is not retried at once.
        /// Afterwards every mapped viewport outside the list hides bookmarks made obsolete relative
        /// to the last rendered position read.
        /// </summary>
        private void updateTracksMetadata(IEnumerable<int> viewportIdCollection, bool forceUpdate = false)
        {
            var now = DateTime.Now;
            // Computed once before the loop, so every viewport in this pass shares it even after
            // the first update resets _lastUpdateMetadataCall.
            var needUpdateTracksMetadataByTime = (now - _lastUpdateMetadataCall).TotalMilliseconds >= UPDATE_METADATA_INTERVAL;

            var viewportIds = viewportIdCollection.ToList();

            DateTime renderedPosition = DateTime.MinValue;
            viewportIds.ForEach((viewportId) =>
            {
                Guid trackId;
                Track track;
                if (_viewportToTrackMapping.TryGetValue(viewportId, out trackId)
                    && _trackCollection.TryGetValue(trackId, out track))
                {
                    renderedPosition = _videoModel.Model.GetLastRenderedFrameTimeForViewport(viewportId);

                    DateTime lastDateTime;
                    var lastPosition = track.LastGetMetadataPositionByViewport.TryGetValue(viewportId, out lastDateTime) ? lastDateTime : DateTime.MinValue;
                    // Обновляем время от времени НЕ зависимо от времени renderedPosition. Не будет обновлены метаданные если nvr ресивер не даст нам
                    // обновленного времени в VideoData
                    bool needUpdateByTime = forceUpdate || needUpdateTracksMetadataByTime;
                    bool needUpdateByPosition = Math.Abs((lastPosition - renderedPosition).TotalMilliseconds) >= 500;

                    if (needUpdateByTime || needUpdateByPosition)
                    {
                        try
                        {
                            _updateTrackMetadataStrategy.UpdateTrackMetadata(track, viewportId, renderedPosition);
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "UpdateTracksMetadata for track " + track.Camera.Name);
                        }
                        track.LastGetMetadataPositionByViewport[viewportId] = renderedPosition;
                        _lastUpdateMetadataCall = now;
                    }
                }
            });

            if (renderedPosition.IsEmpty())
                return;

            // renderedPosition is the frame time of the last listed viewport that had a track, and
            // it is the reference for every viewport outside the list.
            _viewportToTrackMapping.Keys.Except(viewportIds).ForEach(viewportId =>
            {
                Guid trackId;
                Track track;
                if (!_viewportToTrackMapping.TryGetValue(viewportId, out trackId) || !_trackCollection.TryGetValue(trackId, out track))
                    return;

                try
                {
                    _updateTrackMetadataStrategy.HideObsoleteBookmarks(track, viewportId, renderedPosition);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "ClearBookmarks for track " + track.Camera.Name);
                }
            });
        }

        /// <summary>
        /// The Guid passed in is looked up in the track collection; only tracks whose parameters
        /// include alerts or detector events notify the metadata strategy.
        /// </summary>
        private void updateTracksMetadataByTrackUpdated(Guid viewportId, TimeRange range, ITrackParams trackParams)
        {
            Track track;
            if (trackParams == null || (!trackParams.HasAlerts && !trackParams.HasDetectorEvents) || !_trackCollection.TryGetValue(viewportId, out track))
                return;

            _updateTrackMetadataStrategy.RangeWasUpdated(track, range);
        }

        /// <summary>
        /// Goes straight to the video model, so Initialize must have run.
        /// </summary>
        public IVideoData GetVideoData(int viewportId)
        {
            return _videoModel.Model.GetVideoData(viewportId);
        }

        /// <summary>
        /// The collection event goes out before the metadata strategy hears about the updated
        /// range.
        /// </summary>
        private void trackDataUpdater_TrackCollectionChanged(object sender, KeyValueDataEventArgs<TimeRange, Pair<Guid, ITrackParams>> e)
        {
            raiseTrackCollectionChanged(e.Key, e.Value.Second, e.Value.First);

            updateTracksMetadataByTrackUpdated(e.Value.First, e.Key, e.Value.Second);
        }

        private void trackDataUpdater_DataLoadFinished(object sender, EventArgs e)
        {
            CallHelper.Call(DataLoadFinished, this);
        }

        private void trackDataUpdater_DataLoadStarted(object sender, EventArgs e)
        {
            CallHelper.Call(DataLoadStarted, this);
        }

        /// <summary>
        /// Errors are logged and swallowed, so adding or reassigning tracks continues.
        /// </summary>
        private void tryConnectViewportToArchive(int viewportId, IEnumerable<IArchiveDataSource> archives)
        {
            try
            {
                doConnectViewportToArchive(viewportId, archives);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error occurred while connecting viewport to archive.");
            }
        }

        /// <summary>
        /// Sends the current ArchiveParams.Position, already set by the caller, to every mapped
        /// viewport.
        /// </summary>
        private void changeArchivePositionInVideoModel(SeekPosition seekPosition)
        {
            var adapter = getAdapter();
            if (adapter == null)
                return;

            var viewportIds = getTrackIds();
            adapter.ChangeArchivePosition(viewportIds, ArchiveParams.Position, seekPosition, false);
        }

        /// <summary>
        /// Reads the field under _lock, which is also held while it is created and cleared.
        /// </summary>
        private ArchiveIteratorAdapter getAdapter()
        {
            lock (_lock)
            {
                return _archiveIteratorAdapter;
            }
        }

        /// <summary>
        /// The viewport is disconnected before being joined to the shared connection. The adapter
        /// and connection are created under the lock only if missing, so the first viewport's
        /// archives define the connection and later viewports reuse it.
        /// </summary>
        private void doConnectViewportToArchive(int viewportId, IEnumerable<IArchiveDataSource> archives)
        {
            var videoData = GetVideoData(viewportId);
            if (videoData == null)
                return;

            _videoModel.Model.DisconnectViewport(viewportId, false);

            lock (_lock)
            {
                if (_archiveIteratorAdapter == null)
                {
                    _archiveIteratorAdapter = new ArchiveIteratorAdapter(_videoModel.Model);
                }
                if (_multiArchiveConnection == null)
                {
                    _multiArchiveConnection = new ArchiveConnection(_videoModel.Model.NgpContainer, archives);
                }
            }
            videoData.ArchiveConnection = _multiArchiveConnection;
            _archiveIteratorAdapter.ConnectViewportToMultiArchive(viewportId, archives, videoData.CameraAdapter.GetVideoChannelFor(archives));
        }

        /// <summary>
        /// Clears both under the lock, so the next connect builds new ones; viewports connected
        /// earlier have to be connected again, as ReassignTrackToViewport does.
        /// </summary>
        private void disposeMultiArchiveGroupParams()
        {
            lock (_lock)
            {
                _multiArchiveConnection?.Dispose();
                _multiArchiveConnection = null;
                _archiveIteratorAdapter = null;
            }
        }

        /// <summary>
        /// Does nothing with no mapped viewports; otherwise one status per mapped viewport is sent,
        /// even when every record is present.
        /// </summary>
        private void updateArchiveRecordAbsence()
        {
            if (_viewportToTrackMapping.Count == 0)
                return;
            var archiveRecordStatus = new List<ArchiveRecordStatus>();
            _viewportToTrackMapping.Keys.ToList().ForEach(viewportId =>
            {
                var videoData = _videoModel.Model.GetVideoData(viewportId) as VideoData;

                archiveRecordStatus.Add(new ArchiveRecordStatus(viewportId, isRecordAbsent(videoData), isAccessToRecordRestricted(videoData)));
            });

            CallHelper.Call(ArchiveRecordUpdateStatusRequested, this, new ArchiveRecordStatusChangedEventArgs(archiveRecordStatus));
        }

        /// <summary>
        /// Missing video data or end of stream counts as absent. Frame times are compared in UTC:
        /// with a delta of 2000 ms, a frame at 10:00:00 and a position of 10:00:03 differ by 3000
        /// ms, so the record counts as absent.
        /// </summary>
        private bool isRecordAbsent(VideoData videoData)
        {
            if (videoData == null || videoData.EOS)
                return true;
            var span = videoData.LastRenderedFrameTime - ArchivePosition.ToUniversalTime();
            return Math.Abs(span.TotalMilliseconds) > _deltaToDetectAbsenceOfArchiveRecord;
        }

        /// <summary>
        /// Applies only with a known frame time and a positive depth. Example: with a 24-hour
        /// depth, a frame rendered 25 hours ago is restricted.
        /// </summary>
        private bool isAccessToRecordRestricted(VideoData videoData)
        {
            if (videoData != null && videoData.LastRenderedFrameTime > DateTime.MinValue && videoData.CameraAdapter.ArchiveViewRestrictionsDepthHours > 0)
            {
                return DateTime.UtcNow.AddHours(-(double)videoData.CameraAdapter.ArchiveViewRestrictionsDepthHours) > videoData.LastRenderedFrameTime;
            }

            return false;
        }

        /// <summary>
        /// Копирует время последнего отрисованного кадра каждого viewport'а в трек и возвращает позицию, ближайшую к текущей позиции архива
        /// (изменившиеся позиции в приоритете).
        /// </summary>
        private DateTime tryGetNewArchivePositionFromTracks(DateTime currentArchivePosition, out bool lastRequestReceived)
        {
            DateTime bestChangedFound = DateTime.MinValue;
            DateTime bestJustFoundPosition = DateTime.MinValue;
            lastRequestReceived = false;
            foreach (var trackWithId in _viewportToTrackMapping.ToList())
            {
                int viewportId = trackWithId.Key;
                Track track;
                if (_trackCollection.TryGetValue(trackWithId.Value, out track))
                {
                    var videoData = _videoModel.Model.GetVideoData(viewportId) as VideoData;
                    if (videoData != null)
                    {
                        lastRequestReceived |= videoData.HasRequestedFrame && !(videoData.PendingArchiveRequestCount > 0);

                        int ngpViewportId = _videoModel.Model.GetNgpViewportId(trackWithId.Key);
                        // Frame can be reloaded so timestamp always can be different
                        // Position is byte accurate while lastTimeSetManually can be with ms accuracy and timestamp is with µs accuracy
                        DateTime lastTimeSetManually = _videoModel.Model.GetLastRenderedFrameTimeForViewport(viewportId);
                        // A track whose stored position is still MinValue counts as unchanged.
                        if (lastTimeSetManually != track.Position && track.Position != DateTime.MinValue)
                        {
                            if (isPositionBetter(lastTimeSetManually, bestChangedFound, currentArchivePosition))
                            {
                                bestChangedFound = lastTimeSetManually;
                                Log.Trace(string.Format("Find better position bestChangedFound={0}, ngpViewport=#{1}, camera={2}, currentPosition={3}",
                                    bestChangedFound.ToShortString(), ngpViewportId, track.Camera.DisplayId,
                                    currentArchivePosition.ToShortString()));
                            }
                        }
                        else if (isPositionBetter(lastTimeSetManually, bestJustFoundPosition, currentArchivePosition))
                        {
                            bestJustFoundPosition = lastTimeSetManually;
                            Log.Trace(string.Format("Find better position bestJustFoundPosition={0}, ngpViewport=#{1}, camera={2}, currentPosition= {3}",
                                bestJustFoundPosition.ToShortString(), ngpViewportId, track.Camera.DisplayId,
                                currentArchivePosition.ToShortString()));
                        }

                        // Position now can be not unique therefore the comparison is done above
                        if (track.Position != lastTimeSetManually)
                        {
                            track.Position = lastTimeSetManually;
                            Log.Trace(string.Format("Set to track position={0}, ngpViewport=#{1}, camera={2}, EOS={3}", lastTimeSetManually.ToShortString(),
                                ngpViewportId, track.Camera.DisplayId, videoData.EOS));
                        }
                    }
                }
            }

            return bestChangedFound != DateTime.MinValue ? bestChangedFound : bestJustFoundPosition;
        }

        /// <summary>
        /// Strictly smaller distance wins, so a tie keeps the earlier candidate, and any real time
        /// beats the initial MinValue.
        /// </summary>
        private static bool isPositionBetter(DateTime firstPosition, DateTime secondPosition, DateTime currentArchivePosition)
        {
            long firstOffset = Math.Abs((firstPosition - currentArchivePosition).Ticks);
            long secondOffset = Math.Abs((secondPosition - currentArchivePosition).Ticks);
            return firstOffset < secondOffset;
        }

        /// <summary>
        /// Does nothing while ArchiveParams.Range has no length. The data always covers the whole
        /// range, and changedRange only tells listeners what changed.
        /// </summary>
        private void raiseTrackCollectionChanged(TimeRange changedRange, ITrackParams trackParam = null, Guid? changedTrackId = null)
        {
            if (ArchiveParams.Range.Span.TotalMilliseconds <= 0)
                return;

            var trackCollection = _trackCollection.GetTrackData(ArchiveParams.Range, _trackDataFilter);

            CallHelper.Call(TrackCollectionChanged, this, new TrackCollectionChangedEventArgs(trackCollection, changedRange, trackParam, changedTrackId));
        }

        /// <summary>
        /// True when the updater actually sent a request for the current range.
        /// </summary>
        private bool prepareTrack(Guid trackId)
        {
            return _trackCollectionUpdater.SendTrackDataUpdateRequest(trackId, ArchiveParams.Range, false, false);
        }

        /// <summary>
        /// The range is stored first so the requests use it; |= on bool does not short-circuit, so
        /// every track is prepared even after one returns true.
        /// </summary>
        private bool changeArchiveRange(TimeRange timeRange)
        {
            ArchiveParams.Range = timeRange;

            bool any = false;
            _trackCollection.Keys.ForEach(o =>
            {
                any |= prepareTrack(o);
            });
            return any;
        }

        /// <summary>
        /// Routes the strategy's request through SendTrackDataUpdateRequest, so cached ranges go
        /// straight back to the strategy.
        /// </summary>
        private void uncompletedCommandStrategy_TrackUpdateRequired(object sender, DataEventArgs<KeyValuePair<Guid, TimeRange>> eventArgs)
        {
            SendTrackDataUpdateRequest(eventArgs.Data.Key, eventArgs.Data.Value);
        }

        /// <summary>
        /// Отправляет запрос об обновлении данных трека за указанный период.
        /// Если диапазон для запроса был полностью получен из кэша, то обновление текущих позиций для всех видеопроигрывателей.
        ///</summary>
        /// <param name="trackId">ID обновляемого трека</param>
        /// <param name="range">Диапазон</param>
        /// <param name="anyway">Отправлять запрос, не смотря ни на что</param>
        public void SendTrackDataUpdateRequest(Guid trackId, TimeRange range, bool anyway = false)
        {
            if (!isStarted)
                return;

            bool wasAnyRequests = _trackCollectionUpdater.SendTrackDataUpdateRequest(trackId, range, false, anyway);
            if (!wasAnyRequests)
            {
                _uncompletedCommandStrategy.ProcessDownloadedRange(trackId, range);
            }
        }

        /// <summary>
        /// Отменяет все незавершенные запросы на обновление данных
        /// </summary>
        public void CancelAllRequests()
        {
            if (!isStarted)
                return;

            _trackCollection.Keys.ForEach(_trackCollectionUpdater.CancelAllRequests);
            DependencyInjector.ServiceLocator.GetInstanceOrDefault<IBusinessLayerProvider>()
                ?.SystemEventsHistoryManager?.CancelQueuedRequests();
        }

        /// <summary>
        /// Обновляет информацию о грацицах архива для каждого трека
        /// </summary>
        public void UpdateArchiveBorders()
        {
            if (!isStarted)
                return;

            _trackCollection.Keys.ForEach(_trackCollectionUpdater.UpdateTrackBordersAsync);
        }

        private void onArchivePlaySpeedChanged(PlaySpeed playSpeed)
        {
            CallHelper.Call(ArchivePlaySpeedChanged, this, playSpeed);
        }

        /// <summary>
        /// When ArchiveParams reports it cannot move, playback pauses keeping the current
        /// direction.
        /// </summary>
        private void archiveParams_CantMoveFeather(object sender, EventArgs e)
        {
            ChangeArchivePlaySpeed(CurrentPlaySpeed.ToPause());
        }

        /// <summary>
        /// One-shot flag set by a fragment move found in cache; the next
        /// updateArchivePositionIfRequired clears it and returns.
        /// </summary>
        private bool _skipUpdateArchivePositionRequired;
        /// <summary>
        /// Set by changeArchivePosition; while set, joint positions within 500 ms of
        /// _newArchivePosition are ignored for up to SKIP_FRAME_COUNT passes.
        /// </summary>
        private bool _skipUpdateArchivePositionIfTooCloseToPrevious;
        private const int SKIP_FRAME_COUNT = 3;
        private int _skipFramesCounter = SKIP_FRAME_COUNT;

        /// <summary>
        /// False for a null sequence; null archives inside it are skipped.
        /// </summary>
        private bool hasEmbeddedArchive(IEnumerable<IArchiveDataSource> archives)
        {
            if (archives == null)
                return false;

            return archives.Any(arch => arch != null && arch.IsEmbedded);
        }
        /// <summary>
        /// Reads the joint rendered position and applies it as final. After a seek from 10:00:00 to
        /// 10:05:00, _newArchivePosition is still 10:00:00, so frames rendered at 10:00:00.200 are
        /// ignored while the counter drops from 3 to 0. A frame at 10:05:00 is applied at once and
        /// ends the skip.
        /// </summary>
        private void updateArchivePositionIfRequired()
        {
            if (_skipUpdateArchivePositionRequired)
            {
                _skipUpdateArchivePositionRequired = false;
                return;
            }

            bool lastRequestReceived = false;

            var jointPosition = tryGetNewArchivePositionFromTracks(ArchivePosition, out lastRequestReceived);

            if (jointPosition != DateTime.MinValue)
            {
                // Если архивный трек был запрошен из кэша, то могут появляться многочисленные скакающие данные несогласованного полученного архивного трека и
                // запрошенной позиции. Ситуация исправляется выжиданием SKIP_FRAME_COUNT фреймов
                if (_skipUpdateArchivePositionIfTooCloseToPrevious)
                {
                    var diff = Math.Abs((jointPosition - _newArchivePosition).TotalMilliseconds);
                    if (diff < 500)
                    {
                        _skipFramesCounter--;
                        if (_skipFramesCounter == 0)
                            _skipUpdateArchivePositionIfTooCloseToPrevious = false;
                        return;
                    }
                    _skipUpdateArchivePositionIfTooCloseToPrevious = false;
                }

                _newArchivePosition = jointPosition;
                setArchivePosition(jointPosition, true, lastRequestReceived);
            }
        }

        /// <summary>
        /// The updated viewports' frames move the archive position (the tracks' last rendered times
        /// are read for every viewport), and each viewport's record status (absent at an end of
        /// stream or far from the position) goes to the channels.
        /// </summary>
        private void updateTracksPosition(IEnumerable<int> viewportIdCollection)
        {
            // The position is updated first, so the record status compares frames against the new
            // position.
            updateArchivePositionIfRequired();
            updateArchiveRecordAbsence();
        }

        /// <summary>
        /// Stored by Initialize and handed to the updater's Start each time startIfNecessary runs.
        /// </summary>
        private ITrackDataUpdaterPartBuilder[] _trackUpdaterPartBuilders;
    }
}
