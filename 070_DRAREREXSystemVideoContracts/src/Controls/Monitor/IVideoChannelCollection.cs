/*
 * Declares a disposable collection of video channels with one selected channel, exposed as an
 * IVideoChannel, an integer id and an IVideoChannelView. Callers add, remove, refresh and clear
 * channels, and look channels up by view, camera adapter, camera name or id. Many events are keyed
 * by an int and report per-channel actions such as live, rollback and archive requests, export and
 * bookmark requests, audio, arming and visibility changes. Setter methods push per-channel state
 * in, such as armed state, metadata visibility and microphone lists, plus collection-wide map
 * visibility and monitoring mode.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.Zoom;
using DRAREREX.Framework.Utility;

using Norvivio.Bl.Bookmarks;

using System;
using System.Collections.Generic;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor {
    public interface IVideoChannelCollection : IDisposable {
        IEnumerable<IVideoChannel> Channels { get; }

        IVideoChannel SelectedChannel { get; }

        int SelectedChannelId { get; }

        IVideoChannelView SelectedView { get; }

        bool IsAutoZoomWorking { set; get; }

        event DataEventHandler<ICameraAdapter> FavoriteButtonClicked;

        event EventHandler TimePickerActivated;

        event DataEventHandler<int> SelectedChannelChanged;
        /// <summary>
        /// This event pairs with SelectedChannelChanged, and both carry the same int payload type.
        /// </summary>
        event DataEventHandler<int> SelectedChannelChanging;

        event DataEventHandler<ExportSingleChannelEventArgs> ExportSingleChannelRequested;
        event DataEventHandler<Bookmark> BookmarkExportRequested;
        event EventHandler OpenBookmarkListRequested;
        event EventHandler ExportCancel;

        event DataEventHandler<int> LiveVideoRequested;

        event DataEventHandler<int> RollbackVideoRequested;

        event DataEventHandler<int> ChannelStateChanged;

        event EventHandler<ArchiveRequestedEventArgs> ArchiveVideoRequested;

        event DataEventHandler<IVideoChannel> AlertRaiseRequested;

        event DataEventHandler<IVideoChannel> ZoneStatusAppearanceChanged;

        /// <summary>
        /// Handlers get an int key and a DateTime value together in one argument.
        /// </summary>
        event KeyValueDataEventHandler<int, DateTime> ArchivePositionChangeRequested;

        event EventHandler StopArchivePlaybackRequested;

        event DataEventHandler<ArmStateChangeRequest> ArmedChangeRequested;

        event EventHandler<VideoFrozenChangedEventArgs> VideoFrozenChanged;

        event KeyValueDataEventHandler<int, IMicrophone> MicrophoneChanged;

        event KeyValueDataEventHandler<int, bool> AudioMutedStateChanged;

        event KeyValueDataEventHandler<int, IEnumerable<IVmdaSource>> VmdaSourcesConnectRequested;

        event DataEventHandler<int> AutoTrackingEnableRequested;

        event KeyValueDataEventHandler<int, IEnumerable<IArchiveDataSource>> SelectedArchiveChanged;

        event KeyValueDataEventHandler<int, bool> ChannelVisibilityChanged;

        event DataEventHandler<IVideoChannel> ChannelVideoSourceChanged;

        event DataEventHandler<IVideoChannel> ChannelArmedChanged;

        event DataEventHandler<IVideoChannel> ChannelAdded;

        event DataEventHandler<IVideoChannel> ChannelRemoved;

        event DataEventHandler<IVideoChannel> ChannelZoneStatusChanged;

        event KeyValueDataEventHandler<IVideoChannel, IDetectorTrackingObject> TrackingObjectSelected;

        event EventHandler<QueryDropAcceptanceEventArgs> QueryDropAcceptance;

        event DataEventHandler<ICameraAdapter> AddCameraAdapterToMapRequest;

        event EventHandler SelectedChannelMouseClick;

        event DataEventHandler<int> CanSpecifyImmersionVideoPointChanged;

        event DataEventHandler<int> DigitalZoomChanged;

        /// <summary>
        /// The tuple carries an int, a PlaySpeed and a nullable DateTime. The third item can be
        /// null, so handlers must check it before use.
        /// </summary>
        event DataEventHandler<ValueTuple<int, PlaySpeed, DateTime?>> ConnectToArchiveByDefaultRequested;

        /// <summary>
        /// Takes one MonitoringModeType with no channel id, so the setting is not tied to a single
        /// channel.
        /// </summary>
        void SetMonitoringModeType(MonitoringModeType monitoringModeType);

        event EventHandler AllocatedOnMapCameraAdapterListChanged;

        /// <summary>
        /// Takes a single TimeRange with no channel id, unlike the per-channel setters below.
        /// </summary>
        void SetSelectedRange(TimeRange range);

        void AddChannel(IVideoChannel channel);

        void RemoveChannel(IVideoChannel channel);

        /// <summary>
        /// Each int key is paired with its own DateTime, and dictionary keys are unique, so no id
        /// can appear twice in one call.
        /// </summary>
        void RefreshChannels(IDictionary<int, DateTime> channelIdWithTimeCollection);

        void RefreshAlertPreview(IEnumerable<int> viewportIdCollection);

        IVideoChannel GetChannelBy(IVideoChannelView view);

        IVideoChannel GetChannelBy(ICameraAdapter adapter);

        /// <summary>
        /// Lookup by camera name returns one IVideoChannel, while GetVideoChannelsByCameraName
        /// returns a sequence, so several channels can share one camera name.
        /// </summary>
        IVideoChannel GetChannelBy(string cameraName);

        IVideoChannel GetVideoChannel(int channelId);

        IEnumerable<IVideoChannel> GetVideoChannelsByCameraName(string cameraName);

        void SetChannelArmedState(int channelId, bool isArmed);

        void SetMetaDataVisibility(int channelId, bool isVisible);

        void UpdateZoneStatusAppearanceFor(int channelId);

        void SetAvailableMicrophoneListFor(int channelId, IEnumerable<IMicrophone> availableMicrophones);

        /// <summary>
        /// Takes strings rather than ICameraAdapter instances.
        /// AllocatedOnMapCameraAdapterListChanged is declared in this interface as the matching
        /// change event.
        /// </summary>
        void SetAllocatedOnMapCameraAdapterList(IEnumerable<string> allocatedCameraAdapterList);

        void SetMapVisibility(bool isMapVisible);

        void Clear();

        /// <summary>
        /// Takes an ICameraAdapter, the same payload type that FavoriteButtonClicked carries.
        /// </summary>
        void CallFavoriteButtonClicked(ICameraAdapter cameraAdapter);
    }
}
