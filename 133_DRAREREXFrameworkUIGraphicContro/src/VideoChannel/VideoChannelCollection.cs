using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.Monitor;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel
{
    /// <summary>
    /// The monitor's video channels: it keeps the selected one (the channel whose view is selected) and
    /// raises its channels' events once for the whole monitor, with the channel or its id; a channel's export button
    /// asks for the export of its camera (live: the channel's moment; else its archives), the dialog shown at the button.
    /// A channel's bookmark controller (absent in layout editing) asks for the bookmark list and a bookmark's export.
    /// </summary>
    public class VideoChannelCollection : IVideoChannelCollection
    {
        private readonly List<IVideoChannel> _channels = new List<IVideoChannel>();
        private readonly Dictionary<IVideoChannel, Action> _unsubscribers = new Dictionary<IVideoChannel, Action>();
        private IEnumerable<string> _allocatedOnMapCameraAdapterList = Enumerable.Empty<string>();

        public IEnumerable<IVideoChannel> Channels => _channels.ToArray();

        public IVideoChannel SelectedChannel { get; private set; }

        public int SelectedChannelId => SelectedChannel?.ChannelId ?? -1;

        public IVideoChannelView SelectedView => SelectedChannel?.View;

        public bool IsAutoZoomWorking { get; set; }

        public event DataEventHandler<ICameraAdapter> FavoriteButtonClicked;
        public event EventHandler TimePickerActivated;
        public event DataEventHandler<int> SelectedChannelChanged;
        public event DataEventHandler<int> SelectedChannelChanging;
        public event DataEventHandler<ExportSingleChannelEventArgs> ExportSingleChannelRequested;
        public event DataEventHandler<Norvivio.Bl.Bookmarks.Bookmark> BookmarkExportRequested;
        public event EventHandler OpenBookmarkListRequested;
        public event EventHandler ExportCancel;
        public event DataEventHandler<int> LiveVideoRequested;
        public event DataEventHandler<int> RollbackVideoRequested;
        public event DataEventHandler<int> ChannelStateChanged;
        public event EventHandler<ArchiveRequestedEventArgs> ArchiveVideoRequested;
        public event DataEventHandler<IVideoChannel> AlertRaiseRequested;
        public event DataEventHandler<IVideoChannel> ZoneStatusAppearanceChanged;
        public event KeyValueDataEventHandler<int, DateTime> ArchivePositionChangeRequested;
        public event EventHandler StopArchivePlaybackRequested;
        public event DataEventHandler<ArmStateChangeRequest> ArmedChangeRequested;
        public event EventHandler<VideoFrozenChangedEventArgs> VideoFrozenChanged;
        public event KeyValueDataEventHandler<int, IMicrophone> MicrophoneChanged;
        public event KeyValueDataEventHandler<int, bool> AudioMutedStateChanged;
        public event KeyValueDataEventHandler<int, IEnumerable<IVmdaSource>> VmdaSourcesConnectRequested;
        public event DataEventHandler<int> AutoTrackingEnableRequested;
        public event KeyValueDataEventHandler<int, IEnumerable<IArchiveDataSource>> SelectedArchiveChanged;
        public event KeyValueDataEventHandler<int, bool> ChannelVisibilityChanged;
        public event DataEventHandler<IVideoChannel> ChannelVideoSourceChanged;
        public event DataEventHandler<IVideoChannel> ChannelArmedChanged;
        public event DataEventHandler<IVideoChannel> ChannelAdded;
        public event DataEventHandler<IVideoChannel> ChannelRemoved;
        public event DataEventHandler<IVideoChannel> ChannelZoneStatusChanged;
        public event KeyValueDataEventHandler<IVideoChannel, IDetectorTrackingObject> TrackingObjectSelected;
        public event EventHandler<QueryDropAcceptanceEventArgs> QueryDropAcceptance;
        public event DataEventHandler<ICameraAdapter> AddCameraAdapterToMapRequest;
        public event EventHandler SelectedChannelMouseClick;
        public event DataEventHandler<int> CanSpecifyImmersionVideoPointChanged;
        public event DataEventHandler<int> DigitalZoomChanged;
        public event DataEventHandler<ValueTuple<int, PlaySpeed, DateTime?>> ConnectToArchiveByDefaultRequested;
        public event EventHandler AllocatedOnMapCameraAdapterListChanged;

        public void AddChannel(IVideoChannel channel)
        {
            _channels.Add(channel);
            _unsubscribers[channel] = subscribe(channel);
            channel.AllocatedOnMapCameraAdapterList = _allocatedOnMapCameraAdapterList;
            ChannelAdded.Call(this, channel);
            if (channel.View.IsSelected)
            {
                select(channel);
            }
        }

        public void RemoveChannel(IVideoChannel channel)
        {
            if (!_channels.Remove(channel))
            {
                return;
            }
            _unsubscribers[channel]();
            _unsubscribers.Remove(channel);
            if (SelectedChannel == channel)
            {
                select(null);
            }
            ChannelRemoved.Call(this, channel);
        }

        public void Clear()
        {
            foreach (var channel in Channels)
            {
                RemoveChannel(channel);
            }
        }

        public void Dispose()
        {
            Clear();
        }

        public IVideoChannel GetChannelBy(IVideoChannelView view) => _channels.FirstOrDefault(c => c.View == view);

        public IVideoChannel GetChannelBy(ICameraAdapter adapter) => _channels.FirstOrDefault(c => c.Camera == adapter);

        public IVideoChannel GetChannelBy(string cameraName) => _channels.FirstOrDefault(c => c.Camera?.Name == cameraName);

        public IVideoChannel GetVideoChannel(int channelId) => _channels.FirstOrDefault(c => c.ChannelId == channelId);

        public IEnumerable<IVideoChannel> GetVideoChannelsByCameraName(string cameraName) =>
            _channels.Where(c => c.Camera?.Name == cameraName).ToArray();

        public void SetMonitoringModeType(MonitoringModeType monitoringModeType) =>
            _channels.ForEach(c => c.MonitoringModeType = monitoringModeType);

        public void SetSelectedRange(TimeRange range) => _channels.ForEach(c => c.SelectedRange = range);

        public void RefreshChannels(IDictionary<int, DateTime> channelIdWithTimeCollection)
        {
            foreach (var pair in channelIdWithTimeCollection)
            {
                GetVideoChannel(pair.Key)?.ProcessContentUpdate(pair.Value);
            }
        }

        public void RefreshAlertPreview(IEnumerable<int> viewportIdCollection) =>
            _channels.ForEach(c => c.View.Elements.AlertButtonController.ProcessContentUpdate(viewportIdCollection));

        public void SetChannelArmedState(int channelId, bool isArmed)
        {
            var channel = GetVideoChannel(channelId);
            if (channel != null)
            {
                channel.IsArmed = isArmed;
            }
        }

        public void SetMetaDataVisibility(int channelId, bool isVisible)
        {
            var channel = GetVideoChannel(channelId);
            if (channel != null)
            {
                channel.ShowVideoMetadata = isVisible;
            }
        }

        public void UpdateZoneStatusAppearanceFor(int channelId) => GetVideoChannel(channelId)?.UpdateVideoChannelAppearance();

        public void SetAvailableMicrophoneListFor(int channelId, IEnumerable<IMicrophone> availableMicrophones)
        {
            var channel = GetVideoChannel(channelId);
            if (channel != null)
            {
                channel.SoundController.AvailableMicrophoneList = availableMicrophones;
            }
        }

        public void SetAllocatedOnMapCameraAdapterList(IEnumerable<string> allocatedCameraAdapterList)
        {
            _allocatedOnMapCameraAdapterList = allocatedCameraAdapterList;
            _channels.ForEach(c => c.AllocatedOnMapCameraAdapterList = allocatedCameraAdapterList);
            AllocatedOnMapCameraAdapterListChanged.Call(this);
        }

        public void SetMapVisibility(bool isMapVisible) => _channels.ForEach(c => c.IsMapVisible = isMapVisible);

        public void CallFavoriteButtonClicked(ICameraAdapter cameraAdapter) => FavoriteButtonClicked.Call(this, cameraAdapter);

        /// <summary>
        /// SelectedChannelChanging comes while the old channel is still the selected one.
        /// </summary>
        private void select(IVideoChannel channel)
        {
            if (SelectedChannel == channel)
            {
                return;
            }
            SelectedChannelChanging.Call(this, channel?.ChannelId ?? -1);
            SelectedChannel = channel;
            SelectedChannelChanged.Call(this, SelectedChannelId);
        }

        /// <summary>
        /// Hooks the channel's events and returns what unhooks them.
        /// </summary>
        private Action subscribe(IVideoChannel channel)
        {
            EventHandler selectedChanged = (s, e) =>
            {
                if (channel.View.IsSelected)
                {
                    select(channel);
                }
                else if (SelectedChannel == channel)
                {
                    select(null);
                }
            };
            EventHandler favorite = (s, e) => FavoriteButtonClicked.Call(this, channel.Camera);
            EventHandler timePicker = (s, e) => TimePickerActivated.Call(this);
            EventHandler live = (s, e) => LiveVideoRequested.Call(this, channel.ChannelId);
            EventHandler rollback = (s, e) => RollbackVideoRequested.Call(this, channel.ChannelId);
            EventHandler state = (s, e) => ChannelStateChanged.Call(this, channel.ChannelId);
            DataEventHandler<(IEnumerable<IArchiveDataSource>, ITrackParams, DateTime?)> archive = (s, e) =>
                ArchiveVideoRequested?.Invoke(this, new ArchiveRequestedEventArgs(channel.ChannelId, e.Data.Item1, e.Data.Item2, e.Data.Item3));
            EventHandler alert = (s, e) => AlertRaiseRequested.Call(this, channel);
            EventHandler zoneStatus = (s, e) =>
            {
                ZoneStatusAppearanceChanged.Call(this, channel);
                ChannelZoneStatusChanged.Call(this, channel);
            };
            DataEventHandler<Pair<IVideoChannel, DateTime>> position = (s, e) =>
                ArchivePositionChangeRequested.Call(this, e.Data.First.ChannelId, e.Data.Second);
            EventHandler stopArchive = (s, e) => StopArchivePlaybackRequested.Call(this);
            DataEventHandler<ArmStateChangeRequest> armRequest = (s, e) => ArmedChangeRequested.Call(this, e.Data);
            EventHandler frozen = (s, e) => VideoFrozenChanged?.Invoke(this, new VideoFrozenChangedEventArgs(channel.ChannelId, channel.IsVideoFrozen));
            DataEventHandler<IMicrophone> microphone = (s, e) => MicrophoneChanged.Call(this, channel.ChannelId, e.Data);
            DataEventHandler<bool> muted = (s, e) => AudioMutedStateChanged.Call(this, channel.ChannelId, e.Data);
            EventHandler vmda = (s, e) => VmdaSourcesConnectRequested.Call(this, channel.ChannelId, channel.VmdaSources);
            EventHandler autoTracking = (s, e) => AutoTrackingEnableRequested.Call(this, channel.ChannelId);
            DataEventHandler<IEnumerable<IArchiveDataSource>> archives = (s, e) => SelectedArchiveChanged.Call(this, channel.ChannelId, e.Data);
            EventHandler visible = (s, e) => ChannelVisibilityChanged.Call(this, channel.ChannelId, channel.View.IsVisible);
            EventHandler source = (s, e) => ChannelVideoSourceChanged.Call(this, channel);
            EventHandler armed = (s, e) => ChannelArmedChanged.Call(this, channel);
            DataEventHandler<IDetectorTrackingObject> tracking = (s, e) => TrackingObjectSelected.Call(this, channel, e.Data);
            EventHandler<QueryDropAcceptanceEventArgs> drop = (s, e) => QueryDropAcceptance?.Invoke(this, e);
            EventHandler toMap = (s, e) => AddCameraAdapterToMapRequest.Call(this, channel.Camera);
            EventHandler<ChainedMouseEventArgs> click = (s, e) =>
            {
                if (channel == SelectedChannel)
                {
                    SelectedChannelMouseClick.Call(this);
                }
            };
            EventHandler immersion = (s, e) => CanSpecifyImmersionVideoPointChanged.Call(this, channel.ChannelId);
            EventHandler zoom = (s, e) => DigitalZoomChanged.Call(this, channel.ChannelId);
            DataEventHandler<DateTime?> byDefault = (s, e) =>
                ConnectToArchiveByDefaultRequested?.Invoke(this, new DataEventArgs<ValueTuple<int, PlaySpeed, DateTime?>>((channel.ChannelId, channel.DefaultPlaySpeed, e.Data)));
            EventHandler export = (s, e) => ExportSingleChannelRequested.Call(this, new ExportSingleChannelEventArgs(channel.State == VideoChannelStateType.Live,
                channel.Camera, channel.SelectedArchives?.ToArray(), channel.SoundController.CurrentMicrophone, channel.ChannelTime, true, channel.View.ExportDialogLocation));

            channel.View.SelectedChanged += selectedChanged;
            channel.FavoriteButtonClicked += favorite;
            channel.TimePickerController.TimePickerActivated += timePicker;
            channel.StateController.LiveVideoRequested += live;
            channel.StateController.RollbackVideoRequested += rollback;
            channel.StateController.StateChanged += state;
            channel.StateController.ArchiveVideoRequested += archive;
            channel.AlertRaiseRequested += alert;
            channel.ZoneStatusAppearanceChanged += zoneStatus;
            channel.ArchiveWatcher.ArchivePositionChangeRequested += position;
            channel.ArchiveWatcher.StopArchivePlaybackRequested += stopArchive;
            channel.ArmedChangeRequested += armRequest;
            channel.VideoFrozenChanged += frozen;
            channel.SoundController.MicrophoneChanged += microphone;
            channel.SoundController.AudioMutedStateChanged += muted;
            channel.VmdaSourcesConnectRequested += vmda;
            channel.AutoTrackingEnableRequested += autoTracking;
            channel.SelectedArchiveChanged += archives;
            channel.ViewVisibleChanged += visible;
            channel.VideoSourceChanged += source;
            channel.ArmedChanged += armed;
            channel.TrackingObjectSelected += tracking;
            channel.View.QueryDropAcceptance += drop;
            channel.AddToMapRequest += toMap;
            channel.ElementsViewMouseClick += click;
            channel.CanSpecifyImmersionVideoPointChanged += immersion;
            channel.DigitalZoomChanged += zoom;
            channel.ConnectToArchiveByDefaultRequested += byDefault;
            channel.View.Elements.View.ExportStart.Click += export;
            EventHandler bookmarkList = (s, e) => OpenBookmarkListRequested.Call(this);
            DataEventHandler<Norvivio.Bl.Bookmarks.Bookmark> bookmarkExport = (s, e) => BookmarkExportRequested.Call(this, e.Data);
            if (channel.BookmarkController != null)
            {
                channel.BookmarkController.OpenListRequested += bookmarkList;
                channel.BookmarkController.ExportRequested += bookmarkExport;
            }

            return () =>
            {
                channel.View.SelectedChanged -= selectedChanged;
                channel.FavoriteButtonClicked -= favorite;
                channel.TimePickerController.TimePickerActivated -= timePicker;
                channel.StateController.LiveVideoRequested -= live;
                channel.StateController.RollbackVideoRequested -= rollback;
                channel.StateController.StateChanged -= state;
                channel.StateController.ArchiveVideoRequested -= archive;
                channel.AlertRaiseRequested -= alert;
                channel.ZoneStatusAppearanceChanged -= zoneStatus;
                channel.ArchiveWatcher.ArchivePositionChangeRequested -= position;
                channel.ArchiveWatcher.StopArchivePlaybackRequested -= stopArchive;
                channel.ArmedChangeRequested -= armRequest;
                channel.VideoFrozenChanged -= frozen;
                channel.SoundController.MicrophoneChanged -= microphone;
                channel.SoundController.AudioMutedStateChanged -= muted;
                channel.VmdaSourcesConnectRequested -= vmda;
                channel.AutoTrackingEnableRequested -= autoTracking;
                channel.SelectedArchiveChanged -= archives;
                channel.ViewVisibleChanged -= visible;
                channel.VideoSourceChanged -= source;
                channel.ArmedChanged -= armed;
                channel.TrackingObjectSelected -= tracking;
                channel.View.QueryDropAcceptance -= drop;
                channel.AddToMapRequest -= toMap;
                channel.ElementsViewMouseClick -= click;
                channel.CanSpecifyImmersionVideoPointChanged -= immersion;
                channel.DigitalZoomChanged -= zoom;
                channel.ConnectToArchiveByDefaultRequested -= byDefault;
                channel.View.Elements.View.ExportStart.Click -= export;
                if (channel.BookmarkController != null)
                {
                    channel.BookmarkController.OpenListRequested -= bookmarkList;
                    channel.BookmarkController.ExportRequested -= bookmarkExport;
                }
            };
        }
    }
}
