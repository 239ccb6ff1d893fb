/*
 * Adapts a single camera object to the business layer's camera adapter contract, forwarding most
 * members to the wrapped camera. SetCamera must run first: it swaps the wrapped camera, rewires
 * its events and the configuration repository subscription, and rebuilds the lazily started
 * archive state observer. Archive queries fan out to each archive's video channel in parallel,
 * merge the returned intervals, and cache the last border per set of archive names. Moment-search
 * availability, overlay text settings and archive view depth are computed on demand, with the
 * overlay settings and view depth cached after their first load.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Archive;
using Norvivio.Bl.Domain;
using Norvivio.Bl.Events;
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using garvito.ngp.BusinessLayer;
using ICamera = garvito.ngp.BusinessLayer.ICamera;

namespace DRAREREX.BusinessLayer.LogicalObjects
{
  public class CameraAdapter : BaseCameraAdapter
  {
    /// <summary>
    /// Last border returned by QueryArchiveBorderAsync, keyed by the sorted archive names from
    /// getArchivesKey; cleared whenever the camera is replaced.
    /// </summary>
    private readonly ConcurrentDictionary<string, TimeRange> _archiveBorders = new ConcurrentDictionary<string, TimeRange>();
    /// <summary>
    /// The observer starts only when Value is first read, which IsRecordingActive does; SetCamera
    /// replaces this with a fresh, not yet created instance.
    /// </summary>
    private Lazy<CameraArchivesStateObserver> _archiveStateObserver;
    private IOverlayTextSettings _overlayTextSettings;
    private ICameraConfigurationRepository _cameraConfigurationRepository;
    private bool _canAccessToMomentQuest;
    private IQueryManager _queryManager;
    private IAudioSourceAdapter _audioSourceAdapter;
    private readonly Lazy<ISecuredZoneProxy> _zone;
    private EventHandler _archiveRecordingStatusChanged;
    private EventHandler _armStateChanged;
    /// <summary>
    /// Filled on the first read of ArchiveViewRestrictionsDepthHours and reused afterwards, so
    /// later permission changes are not picked up.
    /// </summary>
    private ulong? _archiveViewRestrictionsDepthHours;

    public CameraAdapter(ICamera camera, IRootContainer root)
      : base(false)
    {
      // Root is assigned before SetCamera, which reaches the configuration repository and raises
      // component-changed notifications.
      Root = root;
      SetCamera(camera);
      // The zone is requested from the alert manager only on first access, and Dispose removes it
      // only if it was created.
      _zone = new Lazy<ISecuredZoneProxy>(() => ServiceLocator.GetInstance<IBusinessLayerProvider>().AlertManager.GetZone(this));
    }

    /// <summary>
    /// An adapter with no camera counts as disposed.
    /// </summary>
    public override bool IsDisposed => Camera?.IsDisposed ?? true;

    public override ComponentType Type => Camera.Type;

    public override string NodeName => Camera?.NodeName;

    public override IEnumerable<string> GroupIds => Camera?.GroupIds ?? Array.Empty<string>();

    public override event EventHandler ArchiveRecordingStatusChanged
    {
      add => _archiveRecordingStatusChanged += value;
      remove => _archiveRecordingStatusChanged -= value;
    }

    public override event EventHandler ArmStateChanged
    {
      add => _armStateChanged += value;
      remove => _armStateChanged -= value;
    }

    protected override void OnArchiveRecordingStatusChanged()
    {
      CallHelper.Call(this, _archiveRecordingStatusChanged);
    }

    public override void SetCamera(ICamera camera)
    {
      // Detaches from the previous camera and disposes it, so the adapter owns every camera passed
      // to it.
      unsubscribeFromCamera();
      Camera = Guard.ArgumentNotNull(camera, nameof (camera));
      Camera.IsActivatedChanged += camera_IsActivatedChanged;
      Camera.ArchiveChanged += camera_ArchiveChanged;
      Camera.ArmStateChanged += camera_ArmStateChanged;
      _canAccessToMomentQuest = false;
      // Remember whether the old observer was running, so status listeners can be told about the
      // new camera below.
      bool wasObserverStarted = _archiveStateObserver != null && _archiveStateObserver.IsValueCreated;
      if (wasObserverStarted)
        stopArchiveStateObserver();
      _archiveStateObserver = new Lazy<CameraArchivesStateObserver>(createArchiveStateObserver);
      setupCameraConfigurationRepository();
      OnComponentChanged();
      if (!wasObserverStarted)
        return;
      // Listeners that saw the old camera's recording status are notified so they read the new
      // camera's status, which lazily starts the new observer.
      OnArchiveRecordingStatusChanged();
    }

    private void camera_ArchiveChanged(object sender, EventArgs e) => OnArchiveChanged();

    /// <summary>
    /// Forwards the camera's own sender and arguments instead of this adapter.
    /// </summary>
    private void camera_ArmStateChanged(object sender, EventArgs e) => _armStateChanged?.Invoke(sender, e);

    private void unsubscribeFromCamera()
    {
      if (Camera == null)
        return;
      Camera.IsActivatedChanged -= camera_IsActivatedChanged;
      Camera.ArmStateChanged -= camera_ArmStateChanged;
      _archiveBorders.Clear();
      Camera.Dispose();
    }

    private bool isTelemetryAvailable()
    {
      return Camera.NblPtzs.Any(ptz => ptz.Enabled);
    }

    private void setupCameraConfigurationRepository()
    {
      // Dropping the previous subscription first keeps repeated SetCamera calls from attaching the
      // handler twice.
      unsubscribeFromConfigurationRepository();
      _cameraConfigurationRepository = ServiceLocator.GetInstance<ICameraConfigurationRepository>();
      _cameraConfigurationRepository.OverlayTextSettingsChanged += cameraConfigurationRepository_OverlayTextSettingsChanged;
    }

    private void unsubscribeFromConfigurationRepository()
    {
      if (_cameraConfigurationRepository == null)
        return;
      _cameraConfigurationRepository.OverlayTextSettingsChanged -= cameraConfigurationRepository_OverlayTextSettingsChanged;
      _cameraConfigurationRepository = null;
    }

    private CameraArchivesStateObserver createArchiveStateObserver()
    {
      stopArchiveStateObserver();
      CameraArchivesStateObserver observer = new CameraArchivesStateObserver(Camera);
      observer.ArchiveRecordingStatusChanged += archiveStateObserver_ArchiveRecordingStatusChanged;
      observer.Start();
      return observer;
    }

    private void stopArchiveStateObserver()
    {
      if (!_archiveStateObserver.IsValueCreated)
        return;
      CameraArchivesStateObserver observer = _archiveStateObserver.Value;
      observer.ArchiveRecordingStatusChanged -= archiveStateObserver_ArchiveRecordingStatusChanged;
      observer.Dispose();
      _archiveStateObserver = null;
    }

    public override int BufferSize => Camera.VideoBufferSize;

    public override bool BufferEnabled => Camera.VideoBufferEnabled;

    public override AlternativeView AlternativeCameras => Camera.AlternativeCameras;

    /// <summary>
    /// Created on first access and kept until Dispose.
    /// </summary>
    public override IAudioSourceAdapter AudioSourceAdapter => _audioSourceAdapter ?? (_audioSourceAdapter = (IAudioSourceAdapter) new AudioSourceAdapter(this));

    public override IQueryManager QueryManager => _queryManager ?? (_queryManager = (IQueryManager) new QueryManager(this));

    public override string Name => Identity.Name;

    /// <summary>
    /// Asks the device catalog whether the camera's vendor is virtual; without a catalog the camera
    /// is treated as real.
    /// </summary>
    public override bool IsVirtual => Root.DeviceCatalog?.IsVirtualVendor(((IBaseComponent) Camera).Identity.As<IDeviceIdentity>().Vendor) ?? false;

    public override ISecuredZoneProxy Zone => _zone.Value;

    public override string DisplayName => Identity.DisplayName;

    public override IComponentIdentity Identity => ((IBaseComponent) Camera).Identity;

    public override IGrabberChannel DefaultVideoChannel => Camera.DefaultVideoChannel;

    public override IGrabberChannel GetVideoChannel(string streamAccessPoint) => Camera.GetVideoChannelByStreamAccessPoint(streamAccessPoint);

    public override bool CanAccessToMomentQuest
    {
      get
      {
        // Recomputed on every read with the event suppressed, so reading the property never raises
        // MomentQuestAvailabilityChanged.
        setMomentQuestAvailability(true);
        return _canAccessToMomentQuest;
      }
    }

    public override IEnumerable<ISpeaker> Speakers => Camera.Equipment.Speakers;

    public override IEnumerable<IMicrophone> Microphones => Camera.Equipment.Microphones;

    public override IEnumerable<IRelay> Relays => Camera.Equipment.Relays;

    public override IEnumerable<IRay> Rays => Camera.Equipment.Rays;

    public override IEnumerable<ITelemetry> Telemetries => Camera.Equipment.PTZs;

    public override DisplayId DisplayId => Identity.DisplayId;

    public override string DisplayIdWithName => Identity.DisplayIdWithName;

    public override bool IsRecordingActive => _archiveStateObserver?.Value.IsRecordingActive ?? false;

    public override IHost Host => Camera.Host;

    /// <summary>
    /// Uses the camera's default archive when it is an archive data source, otherwise the first
    /// available archive, storyboards included.
    /// </summary>
    public override IArchiveDataSource DefaultOrFirstArchive => Camera.DefaultArchive is IArchiveDataSource defaultArchive ? defaultArchive : GetAvailableArchiveDataSources(false).FirstOrDefault();

    public override ulong ArchiveViewRestrictionsDepthHours
    {
      get
      {
        ulong valueOrDefault = this._archiveViewRestrictionsDepthHours.GetValueOrDefault();
        if (_archiveViewRestrictionsDepthHours.HasValue)
          return valueOrDefault;
        ulong restrictionsDepthHours = SecurityPermissionChecker.GetArchiveViewRestrictionsDepthHours();
        _archiveViewRestrictionsDepthHours = new ulong?(restrictionsDepthHours);
        return restrictionsDepthHours;
      }
    }

    /// <summary>
    /// Users allowed to view unwatermarked video get an empty watermark; otherwise the current
    /// user's name, or empty when no user is known.
    /// </summary>
    public override string Watermark => SecurityPermissionChecker.CheckAccessToVideoWithoutWatermarks() ? string.Empty : Root.SecurityManager?.CurrentUser?.Name ?? string.Empty;

    public override bool HasActivatedArchive => Camera.HasActivatedArchive;

    public override bool HasArchive => Camera.HasArchive;

    /// <summary>
    /// Access is granted when the camera has no archive bindings at all, or when at least one of
    /// its archives is activated.
    /// </summary>
    public override bool HasAccessToArchiveBindings => !Camera.HasArchiveBindings || Camera.HasActivatedArchive;

    public override IImmervisionPanomorphSettings PanomorphSettings => Camera.PanomorphSettings;

    public override IPrivacyMaskSettings PrivacyMaskSettings => Camera.PrivacyMaskSettings;

    public override IOverlayTextSettings OverlayTextSettings
    {
      get
      {
        // Loaded from the repository only once, for this camera's name and domain; after disposal
        // the cached value, possibly null, is returned.
        if (!IsDisposed && _overlayTextSettings == null)
          _overlayTextSettings = _cameraConfigurationRepository.GetOverlayTextSettings(Name, Domain);
        return _overlayTextSettings;
      }
      set
      {
        // Null and equal values are ignored, so the change notification fires only on a real
        // change; a clone is stored so callers can't alter it afterwards.
        if (value == null || value.Equals(_overlayTextSettings))
          return;
        _overlayTextSettings = value.Clone();
        OnOverlayTextSettingsChanged();
      }
    }

    /// <summary>
    /// Ranks detectors for analytics: a tracker starts at 3, then motion subtracts 1 and LPR or
    /// face recognition subtracts 2. A tracker that is also a motion detector rates 2, a plain
    /// motion detector -1, a plain LPR detector -2.
    /// </summary>
    private int getDetectorRating(IDetector detector)
    {
      int detectorRating = detector.IsTrackerDetector() ? 3 : 0;
      if (detector.IsMotionDetector())
        --detectorRating;
      else if (detector.IsLPRDetector() || detector.IsFaceRecognitionDetector())
        detectorRating -= 2;
      return detectorRating;
    }

    public override IList<Tuple<IVmdaSource, IDetector>> GetVmdaSourcesForAnalytics()
    {
      List<Tuple<IVmdaSource, IDetector>> sourcesForAnalytics = new List<Tuple<IVmdaSource, IDetector>>();
      IEnumerable<IVmdaSource> vmdaSources = GetAvailableVmdaSources().Where(source => source.Type == VmdaSourceType.VmdAndStreamingServices);
      // Highest rating first; LINQ ordering is stable, so equal ratings keep the traversal order.
      IDetector[] detectorsByRating = Camera.Detectors.Traverse().OrderByDescending(getDetectorRating).ToArray();
      for (int index = 0; index < detectorsByRating.Length; ++index)
      {
        IDetector detector = detectorsByRating[index];
        // Each detector is paired with the first streaming-capable source that serves it;
        // detectors without such a source are left out.
        IVmdaSource vmdaSource = vmdaSources.FirstOrDefault(src => src.IsSourceFor(detector));
        if (vmdaSource != null)
          sourcesForAnalytics.Add(Tuple.Create(vmdaSource, detector));
      }
      return sourcesForAnalytics;
    }

    public override void SetTagAndTrackManagedCamera(ICameraAdapter cameraAdapter)
    {
      TagAndTrackManagedCamera = cameraAdapter;
    }

    public override bool IsVideoSourceLinked => true;

    public override bool IsArmed => Camera.IsArmed;

    /// <summary>
    /// Separate streams need more than one video stream on the camera.
    /// </summary>
    public override bool IsSeparateStreamSupported => Camera.VideoStreams.Count() > 1;

    public override bool Enabled => Camera.Enabled;

    public override bool HasAnyAvailableDetectorTrackingSource()
    {
      return GetAvailableVmdaSources().Any();
    }

    public override bool HasAnyAvailableDetectorMaskingSource()
    {
      return GetAvailableVmdaSources().Any(source => source.Type == VmdaSourceType.MDSDK);
    }

    public override bool HasSensorDetector()
    {
      if (Camera == null)
        return false;
      // Only activated sensor detectors count.
      return Camera.Detectors.Traverse().Any(detector => detector.IsActivated && detector.IsSensorDetector());
    }

    public override bool HasAnyAvailableFaceDetectorSource()
    {
      return Camera.NblDetectors.Any(dt => dt.IsFaceDetector());
    }

    public override bool HasAnyAvailableLPRDetectorSource()
    {
      return Camera.NblDetectors.Any(dt => dt.IsLPRDetector());
    }

    public override bool HasAnyAvailableVehicleDetectorSource()
    {
      return Camera.NblDetectors.Any(dt => dt.IsVehicleDetector());
    }

    public override bool IsSituationDetectorEnabled()
    {
      return Camera.NblDetectors.Any(detector =>
      {
        if (detector.Enabled)
          return detector.IsSituationDetector();
        return false;
      });
    }

    public override IEnumerable<IVmdaSource> GetAvailableVmdaSources() => Camera.VmdaSources;

    public override bool ContainsVmdaSource(string sourceName) => Camera.VmdaSources.Any(source => source.Name == sourceName);

    public override IEnumerable<string> GetExportVmdaTracks(IReadOnlyCollection<string> trackDetectors)
    {
      // An empty detector list returns an empty result without touching the camera.
      if (!trackDetectors.Any())
        return Enumerable.Empty<string>();
      HashSet<string> tracks = new HashSet<string>();
      IEnumerable<IVmdaSource> vmdaSources = GetAvailableVmdaSources().Where(source => source.Type == VmdaSourceType.VmdAndStreamingServices);
      // Only activated detectors named in the list are used; the HashSet drops duplicate source
      // names, and with no camera the result is empty.
      Camera?.Detectors.Traverse().Where(dt => dt.IsActivated && trackDetectors.Contains(dt.Name))
             .ForEach(detector =>
      {
        IVmdaSource vmdaSource = vmdaSources.FirstOrDefault(src => src.IsSourceFor(detector));
        if (vmdaSource == null)
          return;
        tracks.Add(vmdaSource.UnqualifyName);
      });
      return tracks;
    }

    public override string ResolveVmdaAccessPoint(string detectorName)
    {
      // Only streaming-capable or MDSDK sources can serve as access points; returns null when none
      // serves the detector.
      return GetAvailableVmdaSources().Where(s =>
      {
        if (s.Type != VmdaSourceType.VmdAndStreamingServices)
          return s.Type == VmdaSourceType.MDSDK;
        return true;
      }).FirstOrDefault(s => s.IsSourceFor(detectorName))?.UnqualifyName;
    }

    public override IEnumerable<IMicrophone> GetAvailableMicrophones(EMicrophoneAccess microphoneAccess, bool requireEnabled = true)
    {
      // Reading after disposal is logged and asserted, then answered with an empty list rather
      // than touching the camera.
      Guard.LogAndAssert(!IsDisposed, "Accessing disposed camera adapter object.");
      return !IsDisposed ? SecurityPermissionChecker.CheckMicrophonesAccess(requireEnabled ? Microphones.Where(m => m.Enabled) : Microphones, microphoneAccess) : Enumerable.Empty<IMicrophone>();
    }

    public override async Task<(GetHistory2Response.Types.EResult, IEnumerable<TimeRange>)> QueryArchive2Async(
      IEnumerable<IArchiveDataSource> archives,
      GetHistory2Request.Types.EScanMode scanMode,
      TimeRange range,
      int limit,
      TimeSpan minGap,
      CancellationToken token)
    {
      // Archives are queried in UTC; the merged result is converted back to local time in
      // toDrarerexIntervals.
      TimeRange archiveRange = range.ToUniversalTime();
      (GetHistory2Response.Types.EResult Result, IEnumerable<TimeRange> TimeRanges)[] result = await Task.WhenAll(archives.Select(archive => GetVideoChannelFor(archive)?.QueryArchive2Async(archive, archiveRange, scanMode, limit, minGap, token)).Where(t => t != null)).ConfigureAwait(false);
      // A cancelled query returns the default result and no ranges, discarding whatever the
      // channels returned.
      if (token.IsCancellationRequested)
        return (default(GetHistory2Response.Types.EResult), Enumerable.Empty<TimeRange>());
      // The highest result value across archives is reported, and the ranges from all archives are
      // merged into one list.
      return ((from r in result
         select r.Result).Max(), toDrarerexIntervals(result.SelectMany(r => r.TimeRanges)));
    }

    /// <summary>
    /// Drops empty ranges and folds each remaining range into every merged range it intersects, so
    /// overlaps across archives become single ranges. Inputs where the first two overlap and the
    /// third stands apart end as two ranges. The result is sorted by begin, restricted to ranges
    /// with End not before Begin, and converted to local time.
    /// </summary>
    private IList<TimeRange> toDrarerexIntervals(IEnumerable<TimeRange> intervals)
    {
      List<TimeRange> merged = new List<TimeRange>();
      foreach (TimeRange interval in intervals.Where(i => !i.IsEmpty()))
      {
        TimeRange range = interval;
        List<TimeRange> nextMerged = new List<TimeRange>();
        foreach (TimeRange timeRange in merged)
        {
          if (range.Intersects(timeRange))
            range = TimeRange.Merge(range, timeRange);
          else
            nextMerged.Add(timeRange);
        }
        // The input range, possibly grown by merging, replaces every range it absorbed.
        nextMerged.Add(range);
        merged = nextMerged;
      }
      merged.Sort((lhs, rhs) => lhs.Begin.Ticks < rhs.Begin.Ticks ? -1 : (lhs.Begin.Ticks > rhs.Begin.Ticks ? 1 : 0));
      return merged.Where(r => r.End >= r.Begin).Select(r => r.ToLocalTime()).ToList();
    }

    public override bool TryGetLastArchiveBorder(IEnumerable<IArchiveDataSource> archives, out TimeRange archiveBorder)
    {
      if (archives == null)
      {
        archiveBorder = TimeRange.Empty;
        return false;
      }
      // Only a border cached by an earlier QueryArchiveBorderAsync for the same archive names is
      // found; nothing is queried here.
      return this._archiveBorders.TryGetValue(getArchivesKey(archives), out archiveBorder);
    }

    public override async Task<TimeRange> QueryArchiveBorderAsync(IEnumerable<IArchiveDataSource> archives, CancellationToken token, bool forceRefresh = false)
    {
      if (archives == null)
        return TimeRange.Empty;
      // Each archive's border is fetched in parallel, then overlapping borders are merged and
      // converted to local time.
      IList<TimeRange> intervals = toDrarerexIntervals(await Task.WhenAll(archives.Select(archive => GetVideoChannelFor(archive)?.QueryArchiveBorderAsync(archive, token, forceRefresh)).Where(t => t != null)).ConfigureAwait(false));
      if (!intervals.Any())
        return TimeRange.Empty;
      // The border spans the earliest begin to the latest end, so gaps between archives are
      // covered. Merged ranges 1–5 and 7–8 give a border of 1–8.
      TimeRange newArchiveBorder = new TimeRange(intervals.Min(border => border.Begin), intervals.Max(border => border.End));
      _archiveBorders[getArchivesKey(archives)] = newArchiveBorder;
      return newArchiveBorder;
    }

    private string getArchivesKey(IEnumerable<IArchiveDataSource> archives)
    {
      // Names are sorted, so the same archives in any order share a key; archives B and A give
      // A;B.
      return archives.Select(archive => archive.Name).OrderBy(name => name).JoinToString(";", false);
    }

    public override async Task<IEnumerable<DateTime>> QueryCalendarAsync(IEnumerable<IArchiveDataSource> archives, TimeRange range, CancellationToken token)
    {
      TimeRange archiveRange = range.ToUniversalTime();
      // Dates from all archives are concatenated and converted to local time; dates reported by
      // more than one archive appear more than once.
      return (await Task.WhenAll(archives.Select(archive => GetVideoChannelFor(archive)?.QueryCalendarAsync(archive, archiveRange, token)).Where(t => t != null)).ConfigureAwait(false)).SelectMany(d => d).Select(d => d.ToLocalTime());
    }

    public override ITelemetry GetAvailableTelemetry()
    {
      // Requires an enabled PTZ, then returns the first activated PTZ from the equipment list,
      // which is null when none is activated.
      return isTelemetryAvailable() ? Camera.Equipment.PTZs.FirstOrDefault(o => o.IsActivated) : null;
    }

    public override bool IsTelemetrySupported => isTelemetryAvailable();

    public override bool IsSpeakerSupported => Camera.NblSpeakers.Any(s => s.Enabled);

    public override bool CheckVmdaRecordingAvailable()
    {
      return GetAvailableVmdaSources().Any(source => source.Type == VmdaSourceType.VmdAndStreamingServices);
    }

    public override bool CheckTelemetryCapabilities(Func<ITelemetryCapabilities, bool> predicate)
    {
      ITelemetry availableTelemetry = GetAvailableTelemetry();
      // Without telemetry or capabilities the predicate is never called and the answer is false.
      if (availableTelemetry == null || availableTelemetry.TelemetryCapabilities == null)
        return false;
      return predicate.Invoke(availableTelemetry.TelemetryCapabilities);
    }

    public override Task SetArmedStateAsync(CameraArmStateEvent.Types.ECameraArmState value, int timeoutMinutes = 0)
    {
      // Access levels are compared by enum order; a level below armdisarm logs a warning and
      // completes without changing anything.
      if (Camera?.Access < ECameraAccess.armdisarm)
      {
        Log.Warn($"Insufficient privileges to change ArmState for camera '{this.Camera?.Name}'. Required: {ECameraAccess.armdisarm}, Current: {this.Camera?.Access}");
        return Task.CompletedTask;
      }
      // The requested state is recorded in the arm state service before the camera is asked to
      // change it.
      Root.CameraArmStateService.SetState(this, value);
      return Camera.SetArmedStateAsync(value, timeoutMinutes);
    }

    public override IEnumerable<IArchiveDataSource> GetAvailableArchiveDataSources(bool excludeStoryBoards = false) => Camera.GetAvailableArchiveDataSources(excludeStoryBoards);

    public override void Dispose()
    {
      if (IsDisposed)
        return;
      if (_audioSourceAdapter != null)
      {
        // Errors from the audio adapter are swallowed so the remaining teardown still runs.
        try
        {
          _audioSourceAdapter.Dispose();
        }
        catch (Exception)
        {
        }
        _audioSourceAdapter = null;
      }
      unsubscribeFromCamera();
      stopArchiveStateObserver();
      unsubscribeFromConfigurationRepository();
      // The zone is removed only if it was created, which avoids asking the alert manager for a
      // zone just to remove it.
      if (_zone.IsValueCreated)
        ServiceLocator.GetInstanceOrDefault<IBusinessLayerProvider>()?.AlertManager?.RemoveZone(_zone.Value);
      Camera.Dispose();
    }

    private void camera_IsActivatedChanged(object o, EventArgs e) => OnActivatedChanged();

    private void loadOverlayTextSettings()
    {
      if (IsDisposed)
        return;
      OverlayTextSettings = _cameraConfigurationRepository.GetOverlayTextSettings(Name, Domain);
    }

    private void cameraConfigurationRepository_OverlayTextSettingsChanged(object sender, DataEventArgs<string> e)
    {
      // The repository reports changes by camera name; changes for other cameras are ignored.
      if (!(e.Data == Name))
        return;
      loadOverlayTextSettings();
    }

    private void setMomentQuestAvailability(bool suppressEvent)
    {
      bool wasAvailable = _canAccessToMomentQuest;
      // Moment search needs an enabled situation detector, object tracking recording on the
      // camera, and a streaming-capable VMDA source.
      this._canAccessToMomentQuest = IsSituationDetectorEnabled() && Camera.IsRecordingObjectsTrackingEnabled() && CheckVmdaRecordingAvailable();
      // The event fires only when not suppressed and the availability actually changed.
      if (suppressEvent || wasAvailable == _canAccessToMomentQuest)
        return;
      OnMomentQuestAvailabilityChanged();
    }

    private void archiveStateObserver_ArchiveRecordingStatusChanged(object sender, EventArgs e) => OnArchiveRecordingStatusChanged();
  }
}
