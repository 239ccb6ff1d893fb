/*
 * Declares the video monitor widget that groups a channel collection, a channel container, a map
 * view, a bookmark list and a zoom controller behind one surface. Callers create, update, select
 * and remove channels, switch editing, immersion and searching modes, toggle the map, and place
 * markers and select cameras on it. The view reports camera selection, layout changes, alert
 * reactions and channel state back through events. Several members pair a method with an event,
 * such as ToggleMap with ToggleMapRequest and EnterImmersionForCamera with
 * EnterImmersionForCameraRequested. IsMouseIdle and BeforeSetIdleMode have the same shapes as the
 * members of IVideoMonitorIdleController.
 */
using Norvivio.Bl.Bookmarks;
using static Norvivio.Bl.Events.AlertState.Types;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.SlideButtonContainer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.MapToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.Zoom;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor {

    public interface IVideoMonitorView : IWidget {
        event DataEventHandler<ICameraAdapter> SelectCamera;

        event DataEventHandler<ICameraAdapter> SearchFragmentSelected;

        event EventHandler ViewModeChanged;

        event DataEventHandler<Size> ChannelViewportSizeChanged;

        event EventHandler ToggleMapRequest;

        event EventHandler ChannelsCountChanged;

        event EventHandler ChannelsCleared;

        event EventHandler MapViewSizeChanged;

        void RemoveChannel(IVideoChannel channel);

        IVideoChannel GetChannelByCellIndex(int index);

        void ToggleMap();

        event EventHandler ToggleMapTo2DRequest;
        event DataEventHandler<Bookmark> BookmarkExportRequested;
        event EventHandler OpenBookmarkListRequested;

        void ToggleMapTo2D();

        /// <summary>
        /// Map camera selection shows up in three forms: this method takes a camera name,
        /// CameraSelectedOnMap carries a string, and CameraSelected exposes a string as an
        /// observable value.
        /// </summary>
        void OnCameraSelectedOnMap(string camera);
        event DataEventHandler<string> CameraSelectedOnMap;
        IObservableValue<string> CameraSelected { get; }

        /// <summary>
        /// Both marker methods take a component name string, and ShowMarkerOnMapRequested carries
        /// the same kind of string.
        /// </summary>
        void ShowMarkerOnMap(string componentName);

        void AddMarkerOnMap(string componentName);

        event DataEventHandler<string> ShowMarkerOnMapRequested;

        void EnterImmersionForCamera(string cameraName);

        event DataEventHandler<string> EnterImmersionForCameraRequested;

        event EventHandler XkratorProjectionChanged;

        IVideoChannelCollection ChannelCollection { get; }

        IChannelContainer ChannelContainer { get; }

        IMapView MapView { get; }

        IBookmarkListView BookmarkListView { get; }

        ISlideButtonContainer MapButton { set; get; }

        IMapToolbar MapToolbar { set; get; }

        IXKratorLayout XKratorLayout { get; }

        bool IsDynamic { get; }

        bool IsMouseIdle { get; }

        bool IsVideoRenderingStatisticsDisplayEnabled { set; get; }

        IVideoChannelAppearanceTuner VideoChannelAppearanceTuner { get; set; }

        IMonitorZoomController MonitorZoomController { get; }

        bool IsImmersionOn { get; }

        bool IsSearchingOn { get; }

        bool IsLayoutOrImmersionEditingMode { get; }

        IAlertPreviewFillerBuilder AlertPreviewFillerBuilder { get; set; }

        /// <summary>
        /// BusinessLayer.Contracts resolves by walking up from the enclosing DRAREREX namespace, so
        /// it binds to DRAREREX.BusinessLayer.Contracts.ModifierType.
        /// </summary>
        BusinessLayer.Contracts.ModifierType ModifierType { get; set; }

        bool IsSmoothMotionAllowed { get; set; }

        bool VideoChannelsVisible { get; set; }

        event EventHandler<ChainedMouseEventArgs> BeforeSetIdleMode;

        event DataEventHandler<IVideoChannel> AfterChannelCameraAdapterChange;

        event DataEventHandler<IVideoChannel> BeforeChannelCameraAdapterChange;

        event DataEventHandler<int> ChannelCameraStreamPropertiesChanged;

        /// <summary>
        /// The payload pairs an ESeverity from the alert-state types with a string.
        /// </summary>
        event DataEventHandler<Pair<Norvivio.Bl.Events.AlertState.Types.ESeverity, string>> AlertReactionRequested;

        event DataEventHandler<IAlertEscalate> AlertEscalated;

        event EventHandler GotoCurrentAlertRequested;

        event EventHandler<LayoutTransformedEventArgs> LayoutTransformed;

        event KeyValueDataEventHandler<int, ICameraAdapter> VideoSourceSelected;

        event KeyValueDataEventHandler<int, VideoChannelStateType> ChannelStateChanged;

        event EventHandler<ChainedMouseEventArgs> BeforeMouseClick;

        event EventHandler MonitoringModeChanged;

        event DataEventHandler<RectangleF> DigitalZoomBoundsChanged;

        event DataEventHandler<bool> RequestToReturnFromImmersionMode;

        event EventHandler LayoutChanged;

        void SwitchEditing(bool isEditingOn);

        void SwitchImmersion(bool isImmersionOn);

        /// <summary>
        /// The modifier type defaults to NAN when searching is switched without one.
        /// </summary>
        void SwitchSearching(bool isSearchingOn, BusinessLayer.Contracts.ModifierType modifierType = ModifierType.NAN);

        /// <summary>
        /// open defaults to false, so a call without arguments passes false.
        /// </summary>
        void UpdateSideButtonsVisibility(bool open = false);

        MonitorViewMode MonitoringMode { get; }

        Padding MapPadding { get; set; }

        int GetChannelPosition(int channelId);

        ViewModeAndTransition ViewMode { get; set; }

        void ReassignCameraAdapterToChannel(ICameraAdapter camera, IVideoChannel channel, IVideoData videoData);

        void StartAssigningCameraAdapterTo(IVideoChannel channel);

        void FinishAssigningCameraAdapterTo(IVideoChannel channel);

        void SetAlertParameters(int channelId, IAlert alert, ISecuredZoneProxy securedZone);

        /// <summary>
        /// Takes the same arguments as CreateChannel plus an int position and returns nothing.
        /// CreateChannel omits the position and returns the new IVideoChannel.
        /// </summary>
        void CreateChannelInView(int channelId, ICameraAdapter cameraAdapter, IVideoData videoData, IEnumerable<IVideoFilter> videoFilters, bool isContentReceived, ILayout favoriteLayout, bool isAlarmMode, ISelectedArchivesCollection selectedArchives, ILayoutManager layoutManager, int position);

        IVideoChannel CreateChannel(int channelId, ICameraAdapter cameraAdapter, IVideoData videoData, IEnumerable<IVideoFilter> videoFilters, bool isContentReceived, ILayout favoriteLayout, bool isAlarmMode, ISelectedArchivesCollection selectedArchives, ILayoutManager layoutManager);

        void SetChannelsPlaySpeed(PlaySpeed playSpeed, IEnumerable<int> channelIdCollection);

        /// <summary>
        /// Inside DRAREREX.System.Video, a bare System binds to DRAREREX.System, so this path names
        /// that namespace and not the framework's System.
        /// </summary>
        void ChangeChannelOnBoard(IVideoChannel channel, System.Video.Contracts.Controls.Monitor.Board.IBoardContainer boardContainer);

        void UpdateChannel(int channelId, ICameraAdapter camera, IVideoData videoData);

        void ClearChannels();

        /// <summary>
        /// This is the overload taking an IVideoChannel, and it returns nothing. The ICameraAdapter
        /// overload returns a bool that the caller can check.
        /// </summary>
        void SelectVideoChannel(IVideoChannel videoChannel);

        void DeselectVideoChannel();

        bool SelectVideoChannel(ICameraAdapter camera);

        bool SelectSearchFragmentWithCamera(ICameraAdapter camera);

        DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog.IBookmarkListView ShowBookmarkListView();

        /// <summary>
        /// hideOnly defaults to false.
        /// </summary>
        void HideBookmarkListView(bool hideOnly = false);

        /// <summary>
        /// global:: is needed here because inside DRAREREX.System a bare System would bind to
        /// DRAREREX.System rather than to System.Drawing.
        /// </summary>
        global::System.Drawing.Rectangle ProjectedBounds { get; }

        Point GetLinkPointOfChannel(IVideoChannel channel);

        /// <summary>
        /// A settable RectangleF, unlike the read-only integer Rectangle of ProjectedBounds.
        /// XkratorProjectionChanged is the matching event declared in this interface.
        /// </summary>
        RectangleF XkratorProjection { set; get; }

        /// <summary>
        /// withAnimation defaults to true, so callers must pass false to return without animation.
        /// </summary>
        void ReturnFromImmersionMode(bool withAnimation = true);

        void UpdateChannelsVisibility(IEnumerable<IVideoChannel> channels);

        ISubstrate Substrate { get; }

        IObservableValue<bool> BookmarkListVisible { get; }
    }
}
