using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.System.Video.Contracts.Model;

namespace DRAREREX.System.Video.Contracts.Controllers.Monitor
{
    /// <summary>
    /// The controller of a layout of cells in which videos are played and general-purpose controller for the module.
    /// </summary>
    public interface IMonitorController : ILayoutMonitorController, IDisposable
    {
        /// <summary>
        /// Occurs when editing mode is changed.
        /// </summary>
        event DataEventHandler<bool> EditingModeChanged;

        /// <summary>
        /// Raised befor layout will change
        /// </summary>
        event EventHandler BeforeLayoutChange;

        /// <summary>
        /// Occurs when archive connection/restore connection is requested.
        /// </summary>
        event EventHandler<ArchiveConnectRequestedEventArg> ArchiveConnectRequested;

        /// <summary>
        /// Occurs when archive connection is finished.
        /// </summary>
        event DataEventHandler<(int, DateTime?, PlaySpeed)> ArchiveConnectFinished;

        /// <summary>
        /// Occurs when archive disconnect requested.
        /// </summary>
        event KeyValueDataEventHandler<int, PlaySpeed> ArchiveDisconnectRequested;
        
        /// <summary>
        /// Occurs when selected viewport changed.
        /// </summary>
        event DataEventHandler<int> SelectedViewportChanged;
        
        /// <summary>
        /// Occurs when selected control contains channel or not contains.
        /// </summary>
        event DataEventHandler<bool> SelectedControlChanged;

        /// <summary>
        /// Occurs when selected viewport state changed.
        /// </summary>
        event KeyValueDataEventHandler<int, VideoChannelStateType> SelectedViewportStateChanged;

        /// <summary>
        /// Occurs when selected channel archive changed.
        /// </summary>
        event KeyValueDataEventHandler<int, IEnumerable<IArchiveDataSource>> SelectedArchiveChanged;

        /// <summary>
        /// Request to save timeline settings changed
        /// </summary>
        event EventHandler SaveTimelineSettingsRequest;

        /// <summary>
        /// Request to restore timeline settings changed
        /// </summary>
        event EventHandler RestoreTimelineSettingsRequest;

        /// <summary>
        /// Request to switch all cameras to archive
        /// </summary>
        event EventHandler SwitchAllCamerasToArchiveRequested;

        /// <summary>
        /// Gets the video monitor view.
        /// </summary>
        IVideoMonitorView VideoMonitorView { get; }

        /// <summary>
        /// Tells whether a layout is currently being edited.
        /// </summary>
        bool IsLayoutEditing { get; }
        /// <summary>
        /// Turns automatic zoom on or off for the monitor.
        /// </summary>
        bool IsAutoZoomWorking { get; set; }

        IAlertController AlertController { get; }

        ISearchFragmentsController SearchFragmentsController { get; set; }

        /// <summary>
        /// Exposes the same view as VideoMonitorView under a shorter name.
        /// </summary>
        IVideoMonitorView View { get; }
        /// <summary>
        /// While true, channel visibility changes are ignored so that bulk updates do not trigger
        /// per-channel handling.
        /// </summary>
        bool IgnoreChannelVisibilityChanged { get; set; }

        /// <summary>
        /// Moves the given channel to its current alert.
        /// </summary>
        void GotoCurrentAlertRequested(int channelId);
        /// <summary>
        /// Assigns a new camera adapter to the selected cell.
        /// </summary>
        /// <param name="newCameraAdapter">The new played camera bound to the selected cell.</param>
        /// <param name="editingMode">Enabled editing mode</param>
        void AssignCameraAdapterToSelectedCell(ICameraAdapter newCameraAdapter, bool editingMode);

        /// <summary>
        /// Assigns a new camera adapter to the cell at posiotion specified
        /// </summary>
        /// <param name="newCameraAdapter">New camera adapter</param>
        /// <param name="position">position to which need to change camera</param>
        /// <param name="videoParameters">video settings for channel being updated</param>
        /// <param name="tryToSelect">Property for selectivity of replaceable cell</param>
        /// <param name="playSpeed">Firste time play speed</param>
        /// <param name="theSameLayout">Need to versionUpdate layout</param>
        /// <param name="archivePosition">Position</param>
        void AssignCameraAdapterToPosition(ICameraAdapter newCameraAdapter, int position, CellVideoParameters videoParameters = null, bool tryToSelect = true,
            PlaySpeed playSpeed = default(PlaySpeed), bool theSameLayout = true, DateTime? archivePosition = null);

        /// <summary>
        /// Assigns a new board to the selected cell.
        /// </summary>
        void AssignBoardToSelectedCell(BoardType type);

        /// <summary>
        /// Tries to set snapshot exporting availability for passed channel
        /// availability equal to false means that monitor is simultaneously exporting from this channel
        /// and exporting could become unavailable while exporting one frame
        /// since it is ImageSnapshotBasedExporter
        ///</summary>
        void TryToSetSnapshotExportAvailabilityToChannel(int channelId, bool isAvailable);

        /// <summary>
        /// Keyed by viewport id, unlike the snapshot variant, which takes a channel id.
        /// </summary>
        void TryToSetAviExportAvailabilityToChannel(int viewportId, bool isAvailable);

        /// <summary>
        /// Updates archive record statuses on channels
        ///</summary>
        void UpdateArchiveRecordStatus(IEnumerable<ArchiveRecordStatus> statuses);


        /// <summary>
        /// Function required remove all channel data, for example clear preselected channel id data.
        /// Need when preselected channel stops monitoring and we need to delete apparent data.
        /// Also this removes pin on channel.
        /// When IdChannel is zero - data of the selected channel will be cleared.
        /// </summary>
        void RemoveChannelData(int channelId);

        /// <summary>
        /// Takes the given channels off the monitor, releasing their sources.
        /// </summary>
        void RemoveVideoChannels(IEnumerable<IVideoChannel> channels);

        /// <summary>
        /// Stops monitoring on this monitor.
        /// </summary>
        void StopMonitoring();

        /// <summary>
        /// Switches the off editing mode.
        /// </summary>
        void SwitchOffEditingMode(bool apply);

        /// <summary>
        /// Switches the on editing mode if need.
        /// </summary>
        /// <param name="lastSavedLayout">A last saved layout.</param>
        /// <param name="newLayout">if set to <c>true</c> [new layout].</param>
        /// <param name="isEditingOn">if set to <c>true</c> [editing on].</param>
        /// <param name="copyVideoParams">if set to <c>true</c> [copy video params].</param>
        void SwitchOnEditingModeIfNeed(ILayout lastSavedLayout, bool newLayout, bool isEditingOn, bool copyVideoParams);

        /// <summary>
        /// Swtiches off immersion modes
        /// </summary>
        void SwitchOffImmersion();

        /// <summary>
        /// Swtiches on immersion mode
        /// </summary>
        /// <param name="selectedCameraName">camera to immersion</param>
        void SwitchOnImmersion(string selectedCameraName);

        /// <summary>
        /// Replaces the current session
        /// </summary>
        /// <param name="camera">camera to be connected</param>
        int ReassignCameraToChannel(IVideoChannel channel, ICameraAdapter camera);

        /// <summary>
        /// Reviews the alert.
        /// </summary>
        /// <param name="channel">The channel.</param>
        /// <param name="alertCamera">The alert camera.</param>
        /// <param name="alertId">The alert identifier.</param>
        Task ReviewAlertAsync(IVideoChannel channel, ICameraAdapter alertCamera, Guid alertId);

        /// <summary>
        /// Assigns the archive to channel if camera bound to channel.
        /// </summary>
        /// <param name="position">The position.</param>
        void SetSelectedChannelArchiveStateWithPosition(DateTime? position);

        /// <summary>
        /// Sets the state of archive for selected channel to search mode.
        /// </summary>
        /// <param name="selectedQuery">The selected query.</param>
        void SetSelectedChannelArchiveSearchMode(string selectedQuery);
        /// <summary>
        /// This overload searches across the given cameras. When performSearch is false, search
        /// mode is only prepared and no search is run.
        /// </summary>
        void SetSelectedChannelArchiveSearchMode(IQuery reqQuery, IEnumerable<ICameraAdapter> cameras, bool performSearch, ArchiveSearchPeriod searchPeriod = default(ArchiveSearchPeriod));

        /// <summary>
        /// Changes the archive range of the currently playing archive.
        /// </summary>
        /// <param name="range">The range.</param> 
        void ChangeArchiveRange(TimeRange range);

        /// <summary>
        /// Opens the layout with selected video channel for special camera.
        /// </summary>
        /// <param name="layout">The layout.</param>
        /// <param name="cameraAdapter">The camera adapter.</param>
        void OpenLayoutWithSelectedVideoChannelForCamera(ILayout layout, ICameraAdapter cameraAdapter);

        /// <summary>
        /// Sets the publisher through which archive position and stop requests are forwarded.
        /// </summary>
        void SetArchiveEventsPublisher(IArchiveEventsPublisher archiveEventsPublisher);

        /// <summary>
        /// Returns a copy of the last applied layout converted into a monitoring layout.
        /// </summary>
        ILayout ConvertLastAppliedLayoutToMonitoringLayout();

        /// <summary>
        /// Sets the side toolbar manager.
        /// </summary>
        /// <param name="sideToolbarManager">The side toolbar manager.</param>
        void SetSideToolbarManager(ISideToolbarManager sideToolbarManager);

        /// <summary>
        /// Writes each cell's current video parameters into the current layout.
        /// </summary>
        void SaveCellParametersToCurrentLayout();

        void SwitchAllCamerasToLive();

        /// <summary>
        /// When restoreLayout is true, the previous layout is brought back after the bookmark list
        /// view is shown.
        /// </summary>
        void ShowBookmarkListView(bool restoreLayout = true);

        void UpdateFavoriteLayout();
        void UpdateDynamicLayout();
        /// <summary>
        /// Number and id are separate lookups and should not be mixed up.
        /// </summary>
        void SelectLayoutByNumber(int number);
        void SelectLayoutById(int id);
        /// <summary>
        /// Selects the camera with given id
        /// </summary>
        /// <param name="replace">Forces to replace current camera with camera with given id</param>
        /// <param name="displayId"></param>
        /// <param name="currentFolder"></param>
        /// <param name="token"></param>
        Task SelectCameraByDisplayIdAsync(bool replace, DisplayId displayId, IFolder currentFolder, CancellationToken token = default);

        /// <summary>
        /// Switches to the camera with the given number.
        /// </summary>
        void SwitchCamera(int number);

        void SwitchAllCamerasToSearch();

        void CallFavoriteButtonClicked(ICameraAdapter cameraAdapter);

        /// <summary>
        /// When archivePosition is null, each camera switches to archive without an explicit
        /// position.
        /// </summary>
        Task SwitchAllCamerasToArchiveAsync(DateTime? archivePosition = null);
    }
}
