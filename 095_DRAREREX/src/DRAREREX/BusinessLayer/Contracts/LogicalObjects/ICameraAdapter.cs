using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using Norvivio.Bl.Domain;
using Norvivio.Bl.Events;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAREREX.Framework.Utility;
using Norvivio.Bl.Security;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects;

/// <summary>
/// The camera as seen by the client. It gathers equipment, archives, analytics, Tag&amp;Track and
/// arming.
/// </summary>
public partial interface ICameraAdapter : IComponentAdapter, IFriendlyNamedComponent
{
  /// <summary>
  /// Gets a value indicating whether the camera is virtual.
  /// </summary>
  bool IsVirtual { get; }

  /// <summary>
  /// Gets the plain enumeration camera.
  /// </summary>
  ICamera Camera { get; }

  /// <summary>
  /// Replaces the camera this adapter wraps.
  /// </summary>
  void SetCamera(ICamera camera);

  /// <summary>
  /// Gets the query manager supported by the camera.
  /// </summary>
  IQueryManager QueryManager { get; }

  /// <summary>
  /// Gets enumeration's speakers.
  /// </summary>
  IEnumerable<ISpeaker> Speakers { get; }

  /// <summary>
  /// Gets enumeration's microphones.
  /// </summary>
  IEnumerable<IMicrophone> Microphones { get; }

  /// <summary>
  /// Gets enumeration's relays.
  /// </summary>
  IEnumerable<IRelay> Relays { get; }

  /// <summary>
  /// Gets enumeration's rays.
  /// </summary>
  IEnumerable<IRay> Rays { get; }

  /// <summary>
  /// Gets enumeration's telemetries.
  /// </summary>
  IEnumerable<ITelemetry> Telemetries { get; }

  /// <summary>
  /// Gets the enumeration's zone.
  /// </summary>
  ISecuredZoneProxy Zone { get; }

  /// <summary>
  /// Gets the default video channel.
  /// </summary>
  IGrabberChannel DefaultVideoChannel { get; }

  /// <summary>
  /// Gets the video channel by its stream access point.
  /// </summary>
  /// <param name="streamAccessPoint"></param>
  /// <returns></returns>
  IGrabberChannel GetVideoChannel(string streamAccessPoint);

  /// <summary>
  /// Gets value indicating whether telemetry is supported.
  /// </summary>
  bool IsTelemetrySupported { get; }

  /// <summary>
  /// The camera's telemetry capabilities, loaded on demand (the older zoom controller, 133 VideoZoomController).
  /// </summary>
  ITelemetryCapabilityCachingService TelemetryCapability { get; }

  /// <summary>
  /// Gets value indicating whether speaker is supported.
  /// </summary>
  bool IsSpeakerSupported { get; }

  /// <summary>
  /// Gets value indicating whether the moment quest opening is enabled.
  /// </summary>
  bool CanAccessToMomentQuest { get; }

  /// <summary>
  /// Gets value indicating whether the enumeration supports the separate video stream.
  /// </summary>
  bool IsSeparateStreamSupported { get; }

  /// <summary>
  /// Gets value indicating whether the camera connection is broken.
  /// </summary>
  bool IsConnectionBroken { get; }

  /// <summary>
  /// Gets value indicating whether the enumeration is recording.
  /// </summary>
  bool IsRecordingActive { get; }

  /// <summary>
  /// True when at least one archive bound to the camera is activated.
  /// </summary>
  bool HasActivatedArchive { get; }

  /// <summary>
  /// True when the user may see the archive bindings.
  /// </summary>
  bool HasAccessToArchiveBindings { get; }

  /// <summary>
  /// Gets value indicating whether the camera has any archive available.
  /// </summary>
  bool HasArchive { get; }

  /// <summary>
  /// Returns default archive or just first one.
  /// </summary>
  IArchiveDataSource DefaultOrFirstArchive { get; }

  /// <summary>
  /// Gets archive restrictions depth in hours
  /// </summary>
  ulong ArchiveViewRestrictionsDepthHours { get; }

  /// <summary>
  /// Holder of the camera.
  /// </summary>
  IHost Host { get; }

  /// <summary>
  /// Returns true when camera instance is empty.
  /// </summary>
  bool IsEmpty { get; }

  /// <summary>
  /// Time of the last alarm.
  /// </summary>
  DateTime JustAlarmedTime { get; set; }
  /// <summary>
  /// Time the camera was put on the alarm layout.
  /// </summary>
  DateTime AddedOnAlarmLayoutTime { get; set; }

  /// <summary>
  /// Gets immervision setting when this camera is in preview mode.
  /// </summary>
  IImmervisionPanomorphSettings PanomorphSettings { get; }

  /// <summary>
  /// Gets alternative camera associated with this camera.
  /// </summary>
  AlternativeView AlternativeCameras { get; }

  /// <summary>
  /// Gets enumeration's privacy mask settings
  /// </summary>
  IPrivacyMaskSettings PrivacyMaskSettings { get; }

  /// <summary>
  /// Camera overlay (watermark) settings.
  /// </summary>
  IOverlayTextSettings OverlayTextSettings { get; set; }

  /// <summary>
  /// Audio source of camera output in LiveView
  /// </summary>
  IAudioSourceAdapter AudioSourceAdapter { get; }

  /// <summary>
  /// Raised when archive set changes.
  /// </summary>
  event EventHandler ArchiveChanged;

  /// <summary>
  /// Raised when connection has been broken.
  /// </summary>
  event EventHandler IsConnectionBrokenChanged;

  /// <summary>
  /// Raised when a record status is changed.
  /// </summary>
  event EventHandler ArchiveRecordingStatusChanged;

  /// <summary>
  /// Raised when OverlayText settings are changed.
  /// </summary>
  event EventHandler OverlayTextSettingsChanged;

  /// <summary>
  /// Raises when moment quest availability is changed.
  /// </summary>
  event EventHandler MomentQuestAvailabilityChanged;

  /// <summary>
  /// Raised when IsArmed changes.
  /// </summary>
  event EventHandler ArmStateChanged;

  /// <summary>
  /// Checks whether video buffer source has been linked to the component.
  /// </summary>
  bool IsVideoSourceLinked { get; }

  /// <summary>
  /// Gets whether armed or not
  /// </summary>
  bool IsArmed { get; }

  /// <summary>
  /// Checks whether the camera has at least one available detector tracking function.
  /// </summary>
  /// <returns></returns>
  bool HasAnyAvailableDetectorTrackingSource();

  /// <summary>
  /// Checks whether the camera has at least one available detector masking function.
  /// </summary>
  /// <returns></returns>
  bool HasAnyAvailableDetectorMaskingSource();

  /// <summary>
  /// Checks whether is has any sensor detector or not
  /// </summary>
  /// <returns></returns>
  bool HasSensorDetector();

  /// <summary>
  /// Checks whether the camera has at least one available face detector.
  /// </summary>
  /// <returns></returns>
  bool HasAnyAvailableFaceDetectorSource();

  /// <summary>
  /// Checks whether the camera has at least one available license plate recognition detector.
  /// </summary>
  /// <returns></returns>
  bool HasAnyAvailableLPRDetectorSource();

  /// <summary>
  /// Checks whether the camera has at least one available vehicle detector.
  /// </summary>
  /// <returns></returns>
  bool HasAnyAvailableVehicleDetectorSource();

  /// <summary>
  /// Whether situation detection is on.
  /// </summary>
  bool IsSituationDetectorEnabled();

  /// <summary>
  /// Sources of object tracks (VMDA) that are available on this camera.
  /// </summary>
  IEnumerable<IVmdaSource> GetAvailableVmdaSources();

  bool ContainsVmdaSource(string sourceName);

  /// <summary>
  /// From the given detectors, returns the tracks to export.
  /// </summary>
  IEnumerable<string> GetExportVmdaTracks(IReadOnlyCollection<string> trackDetectors);

  /// <summary>
  /// Returns the access point of the named detector.
  /// </summary>
  string ResolveVmdaAccessPoint(string detectorName);

  /// <summary>
  /// Gets enumeration's microphones, which are not busy.
  /// </summary>
  /// <returns></returns>
  IEnumerable<IMicrophone> GetAvailableMicrophones(EMicrophoneAccess microphoneAccess, bool requireEnabled = true);

  /// <summary>
  /// Gets first telemetry, which in the idle state.
  /// </summary>
  ITelemetry GetAvailableTelemetry();

  /// <summary>
  /// limit caps how many ranges come back. Gaps shorter than minGap are merged, so a smaller gap
  /// gives more ranges.
  /// </summary>
  Task<(Norvivio.Bl.Archive.GetHistory2Response.Types.EResult, IEnumerable<TimeRange>)> QueryArchive2Async(IEnumerable<IArchiveDataSource> archives, Norvivio.Bl.Archive.GetHistory2Request.Types.EScanMode scanMode, TimeRange range, int limit, TimeSpan minGap, System.Threading.CancellationToken token);
  /// <summary>
  /// Returns the border from cache without waiting. False means nothing is cached, so call
  /// QueryArchiveBorderAsync.
  /// </summary>
  bool TryGetLastArchiveBorder(IEnumerable<IArchiveDataSource> archives, out TimeRange archiveBorder);
  /// <summary>
  /// forceRefresh asks again even when a cached border exists.
  /// </summary>
  Task<TimeRange> QueryArchiveBorderAsync(IEnumerable<IArchiveDataSource> archives, System.Threading.CancellationToken token, bool forceRefresh = false);
  /// <summary>
  /// Returns the days in the range that have records.
  /// </summary>
  Task<IEnumerable<DateTime>> QueryCalendarAsync(IEnumerable<IArchiveDataSource> archives, TimeRange range, System.Threading.CancellationToken token);

  bool CheckVmdaRecordingAvailable();
  /// <summary>
  /// True when a telemetry's capabilities satisfy the predicate.
  /// </summary>
  bool CheckTelemetryCapabilities(Func<ITelemetryCapabilities, bool> predicate);

  /// <summary>
  /// Gets vmda-source for analytics. Because of a simple logic, the method is available on CameraAdapter itself.
  /// </summary>
  /// <returns></returns>
  IVmdaSource GetVmdaSourceForAnalytics();

  /// <summary>
  /// Each VMDA source is paired with its detector.
  /// </summary>
  IList<Tuple<IVmdaSource, IDetector>> GetVmdaSourcesForAnalytics();

  /// <summary>
  /// Sets the camera that runs Tag&amp;Track for this one.
  /// </summary>
  void SetTagAndTrackManagedCamera(ICameraAdapter cameraAdapter);

  /// <summary>
  /// Gets the camera that are managing Tag&Track detector networking.
  /// </summary>
  ICameraAdapter TagAndTrackManagedCamera { get; }

  /// <summary>
  /// Gets object id that accessing for Tag&Track function.
  /// </summary>
  int TagAndTrackObjectId { get; }

  /// <summary>
  /// Chooses the Tag&amp;Track object with this id, and DeselectTagAndTrackObject clears it.
  /// </summary>
  void SelectTagAndTrackObject(int objectId);

  void DeselectTagAndTrackObject();

  /// <summary>
  /// Handles an update to the camera's content.
  /// </summary>
  void ProcessContentUpdate();

  /// <summary>
  /// Returns the name of the channel the detector uses.
  /// </summary>
  string GetVideoChannelFor(IEnumerable<IArchiveDataSource> archiveDataSources, string detector);

  IGrabberChannel GetVideoChannelFor(IArchiveDataSource archiveDataSource);


  /// <summary>
  /// Gets the grabber by the archive source - video streams from other accessPoints (SHARED for different Camera)
  /// </summary>
  /// <param name="archiveDataSource"></param>
  /// <returns></returns>
  IGrabberChannel GetVideoChannelFor(IEnumerable<IArchiveDataSource> archiveDataSource);

  /// <summary>
  /// Get the grabbers by the archive sources - video streams from own accessPoints
  /// </summary>
  /// <param name="channels"></param>
  /// <returns></returns>
  IGrabberChannel GetVideoChannelFor(IEnumerable<string> channels);


  /// <summary>
  /// With null, all on-demand replications are returned. Otherwise only those for the given source
  /// archives.
  /// </summary>
  IEnumerable<IReplicationArchiveBinding> GetOnDemandReplications(string[] sourceArchives = null);

  /// <summary>
  /// timeoutMinutes 0 means the arm state is set with no timeout.
  /// </summary>
  Task SetArmedStateAsync(CameraArmStateEvent.Types.ECameraArmState value, int timeoutMinutes = 0);
  /// <summary>
  /// excludeStoryBoards leaves out storyboard storages.
  /// </summary>
  IEnumerable<IArchiveDataSource> GetAvailableArchiveDataSources(bool excludeStoryBoards = false);

  /// <summary>
  /// Gets watermark content for export. Content is moved in X-axis.
  /// </summary>
  string Watermark { get; }
}
