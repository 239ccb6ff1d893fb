/*
 * Shared base for camera adapters. It derives the component state and the activation and
 * connection flags from the wrapped camera. It supplies neutral defaults (null, false, empty
 * sequences, an already completed task) that derived adapters override. It resolves which video
 * channel serves archive data, through GetVideoChannelFor overloads that narrow archives, bindings
 * or data sources down to channel names, all ending in the camera's own bound-channel lookup.
 * Camera, Root, Zone and Host are assigned by derived classes, and several members dereference
 * Camera. Protected raiser helpers fire related events together so subscribers see matching
 * changes.
 */
using System;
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
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;
using ICamera = garvito.ngp.BusinessLayer.ICamera;

namespace DRAREREX.BusinessLayer.LogicalObjects
{
    public abstract partial class BaseCameraAdapter : ICameraAdapter, IDisposable
    {
        /// <summary>
        /// A new context logger tagged with this adapter instance is built on every access rather
        /// than cached.
        /// </summary>
        protected ILogger Log { get { return Framework.BaseUtils.Logging.Log.WithContext(this); } }

        protected BaseCameraAdapter( bool isEmpty )
        {
            IsEmpty = isEmpty;

            // -1 is the "no tracked object selected" value; DeselectTagAndTrackObject writes the
            // same value back.
            TagAndTrackObjectId = -1;
        }

        #region ICameraAdapter members

        /// <summary>
        /// Derived only from IsActivated, so a missing, inactive or disabled camera reports
        /// CS_Disabled; no other state is produced here.
        /// </summary>
        public ComponentState State
        {
            get { return IsActivated ? ComponentState.CS_Activated : ComponentState.CS_Disabled; }
        }

        public abstract ComponentType Type { get; }

        public abstract bool IsDisposed { get; }

        public abstract string NodeName { get; }

        public abstract string Name { get; }

        public abstract string DisplayName { get; }

        public abstract void SetCamera( ICamera camera );

        public abstract IEnumerable<ISpeaker> Speakers { get; }

        public abstract IEnumerable<IMicrophone> Microphones { get; }

        public abstract IEnumerable<IRelay> Relays { get; }

        public abstract IEnumerable<IRay> Rays { get; }

        public abstract IEnumerable<ITelemetry> Telemetries { get; }

        public abstract bool CanAccessToMomentQuest { get; }

        public abstract IEnumerable<IArchiveDataSource> GetAvailableArchiveDataSources( bool excludeStoryBoards = false );

        public abstract IImmervisionPanomorphSettings PanomorphSettings { get; }
        public abstract IPrivacyMaskSettings PrivacyMaskSettings { get; }

        public abstract IOverlayTextSettings OverlayTextSettings { get; set; }

        public abstract bool IsVideoSourceLinked { get; }

        public abstract bool IsArmed { get; }
        public abstract string Watermark { get; }

        public abstract IEnumerable<IMicrophone> GetAvailableMicrophones(EMicrophoneAccess microphoneAccess, bool requireEnabled = true );

        public abstract Task<(GetHistory2Response.Types.EResult, IEnumerable<TimeRange>)> QueryArchive2Async(
            IEnumerable<IArchiveDataSource> archives, GetHistory2Request.Types.EScanMode scanMode, TimeRange range,
            int limit, TimeSpan minGap, CancellationToken token );

        public abstract bool TryGetLastArchiveBorder( IEnumerable<IArchiveDataSource> archives, out TimeRange archiveBorder );

        public abstract Task<TimeRange> QueryArchiveBorderAsync( IEnumerable<IArchiveDataSource> archives, CancellationToken token, bool forceRefresh = false );

        public abstract Task<IEnumerable<DateTime>> QueryCalendarAsync( IEnumerable<IArchiveDataSource> archives, TimeRange range, CancellationToken token );

        public virtual IComponentIdentity Identity
        {
            get;
        }

        public event EventHandler ComponentChanged;
        public event EventHandler DisplayNameChanged;

        public IRootContainer Root
        {
            get;
            protected set;
        }

        public string Domain
        {
            // Null until a derived class assigns Root.
            get { return Root?.DomainName; }
        }

        public virtual bool IsVirtual
        {
            get { return false; }
        }

        public virtual ISecuredZoneProxy Zone
        {
            get;
            protected set;
        }

        public ICamera Camera
        {
            get;
            protected set;
        }

        public virtual int BufferSize
        {
            get;
        }

        public virtual bool BufferEnabled
        {
            get;
        }

        public virtual AlternativeView AlternativeCameras
        {
            get;
        }

        public IEquipmentHolder Equipment
        {
            // Forwards to Camera without a null check, so it can only be read once Camera has been
            // set.
            get { return Camera.Equipment; }
        }

        public virtual IQueryManager QueryManager
        {
            // Base default is null; callers must cope with there being no query manager.
            get { return null; }
        }

        public bool IsEmpty
        {
            get;
        }

        public virtual bool IsTelemetrySupported
        {
            get { return false; }
        }

        public virtual bool IsSpeakerSupported
        {
            get { return false; }
        }

        /// <summary>
        /// Первый по приоритету видео канал <br/>
        /// <see cref="GrabberChannelPriority.StreamAccessPriorityAscComparer"/>
        /// </summary>
        public virtual IGrabberChannel DefaultVideoChannel
        {
            get { return null; }
        }

        /// <summary>
        /// Получение видео канала по пути в медиалоге
        /// </summary>
        /// <param name="streamAccessPoint">Путь канала доступа</param>
        public virtual IGrabberChannel GetVideoChannel(string streamAccessPoint)
        {
            return null;
        }

        public virtual bool IsSeparateStreamSupported
        {
            get;
        }

        public bool IsConnectionBroken
        {
            // True only when a camera is attached but not fully active. For example, Camera set
            // with IsActivated true but Enabled false makes IsActivated false, so this is true;
            // with Camera null it is false.
            get { return Camera != null && !IsActivated; }
        }

        public bool IsActivated
        {
            get
            {
                // Reading Camera once into a local makes all three checks test the same instance,
                // even if the property is reassigned meanwhile.
                var camera = Camera;
                return camera != null && camera.IsActivated && camera.Enabled;
            }
        }

        public virtual bool Enabled
        {
            get;
            protected set;
        }

        public virtual DisplayId DisplayId
        {
            get
            {
                // The empty string becomes a DisplayId through a conversion defined on that type.
                return string.Empty;
            }
        }

        public virtual string DisplayIdWithName
        {
            get
            {
                return string.Empty;
            }
        }

        public virtual bool IsRecordingActive
        {
            get;
            protected set;
        }

        public virtual bool HasAccessToArchiveBindings
        {
            get;
        }

        public virtual bool HasActivatedArchive
        {
            get;
        }

        /// <summary>
        /// Наличие хотя бы одного архива
        /// </summary>
        public virtual bool HasArchive
        {
            get;
        }

        public event EventHandler ArchiveChanged;

        public event EventHandler IsConnectionBrokenChanged;

        public event EventHandler IsActivatedChanged;

        public virtual event EventHandler ArchiveRecordingStatusChanged;

        public event EventHandler OverlayTextSettingsChanged;

        public event EventHandler MomentQuestAvailabilityChanged;

        public virtual event EventHandler ArmStateChanged;

        public virtual IHost Host
        {
            get;
            protected set;
        }

        public virtual IArchiveDataSource DefaultOrFirstArchive
        {
            get { return null; }
        }

        public ICameraAdapter TagAndTrackManagedCamera { get; protected set; }

        public int TagAndTrackObjectId { get; protected set; }

        /// <summary>
        /// Максимальная архивная глубина просмотра
        /// в часах (0 - неограниченно)
        /// </summary>
        public virtual ulong ArchiveViewRestrictionsDepthHours
        {
            get { return 0; }
        }

        public DateTime JustAlarmedTime
        {
            get;
            set;
        }

        public DateTime AddedOnAlarmLayoutTime
        {
            get;
            set;
        }

        public virtual IAudioSourceAdapter AudioSourceAdapter
        {
            get { return null; }
        }

        /// <summary>
        /// Detector capability checks all default to false in the base; each must be overridden for
        /// an adapter to report support.
        /// </summary>
        public virtual bool HasAnyAvailableDetectorTrackingSource()
        {
            return false;
        }

        public virtual bool HasAnyAvailableDetectorMaskingSource()
        {
            return false;
        }

        public virtual bool HasSensorDetector()
        {
            return false;
        }

        public virtual bool HasAnyAvailableFaceDetectorSource()
        {
            return false;
        }

        public virtual bool HasAnyAvailableLPRDetectorSource()
        {
            return false;
        }
        public virtual bool HasAnyAvailableVehicleDetectorSource()
        {
            return false;
        }

        public virtual bool IsSituationDetectorEnabled()
        {
            return false;
        }

        #region IVmdaDispatcher
        /// <summary>
        /// VMDA members default to no sources, no tracks, no match and a null access point.
        /// </summary>
        public virtual IEnumerable<IVmdaSource> GetAvailableVmdaSources()
        {
            return Enumerable.Empty<IVmdaSource>();
        }

        public virtual bool ContainsVmdaSource( string sourceName )
        {
            return false;
        }

        public virtual IEnumerable<string> GetExportVmdaTracks(IReadOnlyCollection<string> trackDetectors)
        {
            return Enumerable.Empty<string>();
        }

        public virtual string ResolveVmdaAccessPoint( string detectorName )
        {
            return null;
        }
        #endregion

        #region ITelemetryProvider
        public virtual ITelemetry GetAvailableTelemetry()
        {
            return null;
        }
        #endregion

        /// <summary>
        /// No-op by default.
        /// </summary>
        public virtual void ProcessContentUpdate() { }

        protected virtual IGrabberChannel GetVideoChannelFor( IArchive archive )
        {
            // The storage binding for this adapter's Name is preferred, and the replication
            // binding is consulted only when none exists. If neither exists, the helper receives
            // null and the result is null.
            IArchiveBinding archiveBinding = archive.GetBinding<IStorageArchiveBinding>( Name );
            if (archiveBinding != null)
            {
                return getFirstVideoChannelFromBinding( archiveBinding );
            }

            archiveBinding = archive.GetBinding<IReplicationArchiveBinding>( Name );
            return getFirstVideoChannelFromBinding( archiveBinding );
        }
        /// <summary>
        /// Получение медиапоинта для доступа к видеоданным архива
        /// </summary>
        /// <param name="archiveDataSources">Архив для получения канала</param>
        /// <param name="detector">Детектор</param>
        public string GetVideoChannelFor( IEnumerable<IArchiveDataSource> archiveDataSources, string detector )
        {
            // The storyboard route is taken only when a detector name is given, the camera has a
            // detector with exactly that name, and that detector has a non-empty storyboard held
            // by at least one storyboard storage among the sources. In that case the storyboard
            // name itself is returned as the media point.
            if (!detector.IsNullOrEmpty())
            {
                var foundDetector = Camera.Detectors.FirstOrDefault( d => d.Name == detector );
                if (foundDetector != null &&
                    !foundDetector.Storyboard.IsNullOrEmpty() &&
                    archiveDataSources.Any( s => s is IStoryBoardStorage sBoard && sBoard.HasSourceFor( foundDetector.Storyboard ) ))
                {
                    return foundDetector.Storyboard;
                }
            }

            // Otherwise the resolved channel's access point is returned, falling back to the
            // camera name. Example: detector "D1" with an empty storyboard skips to here, and when
            // no bound channel is found the result is Camera.Name.
            var channel = GetVideoChannelFor( archiveDataSources );
            return channel == null ? Camera.Name : channel.ChannelAccessPoint;
        }

        /// <summary>
        /// Получение грабера для доступа к видеоданным архива
        /// </summary>
        public IGrabberChannel GetVideoChannelFor( IArchiveDataSource archiveDataSource )
        {
            // Archives are resolved through their bindings; any other source contributes all of
            // its channel names for the camera to match.
            if (archiveDataSource is IArchive archive)
            {
                return GetVideoChannelFor( archive );
            }

            var channels = archiveDataSource.GetAllChannels().ToList();
            return GetVideoChannelFor( channels );
        }

        /// <summary>
        /// Получение грабера для доступа к данным хранилища
        /// </summary>
        public IGrabberChannel GetVideoChannelFor( IEnumerable<IArchiveDataSource> archiveDataSources )
        {
            // The first IArchive in the sequence decides the result and every other source is
            // ignored, even one whose channels would match.
            var storageArchive = archiveDataSources.OfType<IArchive>().FirstOrDefault();
            if (storageArchive != null)
            {
                return GetVideoChannelFor( storageArchive );
            }

            // With no archive present, channel names from all sources are merged, and Distinct
            // drops names that repeat across sources before matching.
            var channels = archiveDataSources
                .SelectMany( o => o.GetAllChannels().ToList() )
                .Distinct();
            return GetVideoChannelFor( channels );
        }

        /// <summary>
        /// Резолв видеоканала из источника хранения
        /// </summary>
        public IGrabberChannel GetVideoChannelFor( IEnumerable<string> channels )
        {
            // Every overload ends here: the camera picks the channel bound to an archive from the
            // given names, and a null result passes back up unchanged.
            return Camera.GetBoundToArchiveVideoChannel( channels );
        }

        public IEnumerable<IReplicationArchiveBinding> GetOnDemandReplications( string[] sourceArchives = null )
        {
            return Camera.GetOnDemandReplications( sourceArchives );
        }

        public virtual bool CheckVmdaRecordingAvailable()
        {
            return false;
        }

        public virtual bool CheckTelemetryCapabilities( Func<ITelemetryCapabilities, bool> predicate )
        {
            return false;
        }

        public IVmdaSource GetVmdaSourceForAnalytics()
        {
            // Null when the list is empty, which is always the case with the base implementation.
            return GetVmdaSourcesForAnalytics().FirstOrDefault()?.Item1;
        }

        public virtual IList<Tuple<IVmdaSource, IDetector>> GetVmdaSourcesForAnalytics()
        {
            return new List<Tuple<IVmdaSource, IDetector>>();
        }

        public virtual void SetTagAndTrackManagedCamera( ICameraAdapter cameraAdapter )
        {
        }

        public virtual void SelectTagAndTrackObject( int objectId )
        {
            // The id is logged and then stored with no range check, so passing -1 has the same
            // effect as deselecting.
            Log.Info( $"TagTrack - select tracking object {objectId}" );
            TagAndTrackObjectId = objectId;
        }

        public virtual void DeselectTagAndTrackObject()
        {
            Log.Info( $"TagTrack - deselect tracking object {TagAndTrackObjectId}" );
            TagAndTrackObjectId = -1;
        }

        public virtual Task SetArmedStateAsync( CameraArmStateEvent.Types.ECameraArmState value, int timeoutMinutes = 0 )
        {
            // The base does nothing and returns an already completed task, so awaiting callers
            // continue at once.
            return Task.CompletedTask;
        }

        #endregion

        public override string ToString()
        {
            // Makes logs and debug views show the adapter's Name.
            return Name;
        }

        public virtual void Dispose()
        {
        }

        #region private helpers

        /// <summary>
        /// A missing binding yields null silently. A binding whose access points match no channel
        /// also yields null, but logs an error naming the archive.
        /// </summary>
        private IGrabberChannel getFirstVideoChannelFromBinding( IArchiveBinding binding )
        {
            if (binding == null)
            {
                return null;
            }

            var channel = GetVideoChannelFor( binding.AccessPoints );
            if ( channel == null)
            {
                Log.Error( "Channel for archive<" + binding.Archive.Name + "> not found in binding" );
                return null;
            }

            return channel;
        }
        #endregion

        #region Utility methods

        /// <summary>
        /// Component, activation and archive notifications are raised together, in that order, so
        /// subscribers to each re-read state after a component change.
        /// </summary>
        protected void OnComponentChanged()
        {
            this.Call( ComponentChanged );
            this.Call( IsActivatedChanged );
            OnArchiveChanged();
        }

        protected void OnActivatedChanged()
        {
            // Both events are raised together because IsConnectionBroken is computed from Camera
            // and IsActivated.
            this.Call( IsConnectionBrokenChanged );
            this.Call( IsActivatedChanged );
        }

        protected void OnArchiveChanged()
        {
            this.AsyncCall( ArchiveChanged );
        }

        protected virtual void OnArchiveRecordingStatusChanged()
        {
            this.Call( ArchiveRecordingStatusChanged );
        }

        protected void OnOverlayTextSettingsChanged()
        {
            this.Call( OverlayTextSettingsChanged );
        }

        protected void OnMomentQuestAvailabilityChanged()
        {
            this.Call( MomentQuestAvailabilityChanged );
        }

        #endregion

        public virtual IEnumerable<string> GroupIds { get; }
    }
}
