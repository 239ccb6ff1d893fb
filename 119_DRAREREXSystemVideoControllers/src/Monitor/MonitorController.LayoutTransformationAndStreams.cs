/*
 * Reacts to monitor events on a partial MonitorController. It handles channel state changes,
 * layout transformation, cell fixing and camera assignment to cells, and a cleared cell can shrink
 * the layout. When a layout is transformed, the current cell parameters are saved, the layout is
 * transformed, and rearrangeChannels reuses or creates channel controls by their old index.
 * Visibility changes connect or drop a channel's live or archive stream through VideoModel.Model,
 * and selectCameraStream picks the stream parameters. The zoom handlers share the _layoutZoomed
 * flag with anyChannelZoomed. view_MonitoringModeChanged consumes _needApplyLayout once.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SideToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.Zoom;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.System.MomentQuest.Contract;
using DRAREREX.System.Video.Contracts;
using DRAREREX.System.Video.Contracts.Controllers;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using IGraphicControl = DRAREREX.Framework.UI.Contracts.GraphicControls.IGraphicControl;
using DRAREREX.System.Map.Contracts;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.System.Video.OpenGL;
using DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Collections;
using System.Windows.Forms.VisualStyles;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using ISelectableControl = DRAREREX.Framework.UI.Contracts.GraphicControls.ISelectableControl;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils.Extensions;
using System.Threading;
using Grpc.Core;
using DynamicData;
using DRAREREX.BusinessLayer.Model;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.System.Video.Controllers.Monitor
{
    public partial class MonitorController : LayoutMonitorController, IMonitorController
    {
        /// <summary>
        /// When a channel's state changes, this closes open dialogs and refreshes microphone
        /// availability for that channel. If it is the selected channel, it forwards the change by
        /// inner viewport id. It then manages the archive side panel. The panel opens when a
        /// channel enters Archive, the archive panel was last visible, and neither the archive nor
        /// the user info panel is showing. Otherwise, an open archive panel is hidden once no
        /// channel is in Archive or Alarm state.
        /// </summary>
        private void view_ChannelStateChanged(object sender, DRAREREX.Framework.Utility.KeyValueDataEventArgs<int, VideoChannelStateType> e)
        {
            View.GetRootPane()?.CloseDialogs();

            var videoChannel = View.ChannelCollection.GetVideoChannel(e.Key);
            updateAvailableMicrophonesForVideoChannelsAsync(new List<IVideoChannel> { videoChannel });

            // kostil: video panel manager mast react no NotifySelectionChanged of the channel
            if (View.ChannelCollection.SelectedChannelId == e.Key)
            {
                CallHelper.Call(SelectedViewportStateChanged, this, GetInnerViewportId(e.Key), e.Value);
            }

            if (_lastArchivePanelVisible && e.Value == VideoChannelStateType.Archive
                && !View.MonitorZoomController.SideToolbarManager.IsRightPanelVisible(SidePanelsType.Archive)
                && !View.MonitorZoomController.SideToolbarManager.IsRightPanelVisible(SidePanelsType.UserInfoPanel))
            {
                View.MonitorZoomController.SideToolbarManager.Show(SidePanelsType.Archive);
            }
            else if (View.MonitorZoomController.SideToolbarManager.IsRightPanelVisible(SidePanelsType.Archive))
            {
                // Alarm counts like Archive here, so the open archive panel stays while any
                // channel shows an alarm.
                var isVisibleChannel = View.ChannelCollection.Channels.Any(o =>
                    o != null &&
                   (o.State == VideoChannelStateType.Archive ||
                    o.State == VideoChannelStateType.Alarm));

                if (!isVisibleChannel)
                {
                    View.MonitorZoomController.SideToolbarManager.HideRight();
                }
            }
        }

        /// <summary>
        /// Puts every non-null channel except the selected one back into Monitoring, unless it is
        /// already there. It then makes the archive panel the right-side panel, hiding the user
        /// info panel first if that one is showing.
        /// </summary>
        private void substrate_SearchModeRequested(object o, EventArgs e)
        {
            View.ChannelCollection.Channels.Where(channel => channel != null &&
                                                             channel != View.ChannelCollection.SelectedChannel &&
                                                             channel.State != VideoChannelStateType.Monitoring)
                                           .ForEach(channel => channel.SetState(VideoChannelStateType.Monitoring));

            if (View.MonitorZoomController.SideToolbarManager.IsRightPanelVisible(SidePanelsType.UserInfoPanel))
            {
                View.MonitorZoomController.SideToolbarManager.HideRight();
            }

            if (!View.MonitorZoomController.SideToolbarManager.IsRightPanelVisible(SidePanelsType.Archive))
            {
                View.MonitorZoomController.SideToolbarManager.Show(SidePanelsType.Archive);
            }
        }

        /// <summary>
        /// Both collections are copied before being cleared because the two helpers below read the
        /// copies, not the cleared views. oldControlIndexes[i] holds the old index of the control
        /// that should sit at new position i, or -1 when the cell is new.
        /// </summary>
        private void rearrangeChannels(IList<int> oldControlIndexes)
        {
            var oldChannelCollection = new List<ISelectableControl>(View.ChannelContainer.SelectableControls);
            var oldChannels = new List<IVideoChannel>(View.ChannelCollection.Channels);
            View.ChannelCollection.Clear();
            View.ChannelContainer.Clear();

            changeChannelPositionOrCreateAfterLayoutTransformation(oldControlIndexes, oldChannelCollection, oldChannels);
            removeUnusedChannelsAfterLayoutTransformation(oldControlIndexes, oldChannelCollection, oldChannels);
        }

        /// <summary>
        /// Example: indexes [2, -1, 0] with three old controls put old control 2 at position 0, a
        /// newly created channel at position 1, and old control 0 at position 2. An index at or
        /// beyond the old control count is treated like -1.
        /// </summary>
        private void changeChannelPositionOrCreateAfterLayoutTransformation(IList<int> oldChannelIndexes, IList<ISelectableControl> oldChannelCollection, IList<IVideoChannel> oldChannels)
        {
            for (var i = 0; i < oldChannelIndexes.Count; ++i)
            {
                var channelIndex = oldChannelIndexes[i];
                if (channelIndex != -1 && channelIndex < oldChannelCollection.Count)
                {
                    var control = oldChannelCollection[channelIndex];
                    View.ChannelContainer.InsertControl(control, i);

                    if (control is IVideoChannelView)
                    {
                        // Only controls that are video channel views have a matching channel to
                        // re-register; other controls are just reinserted.
                        var channel = oldChannels.FirstOrDefault(ch => ch.View == control);

                        if (channel != null)
                        {
                            View.ChannelCollection.AddChannel(channel);
                            View.UpdateSideButtonsVisibility(false);
                        }
                    }
                }
                else
                {
                    // Cells with board settings get a board channel, and every other position gets
                    // a video channel sized from its layout cell.
                    var cellToCreateVideoChannelFor = CurrentLayout.GetCellAtPosition(i);
                    if (cellToCreateVideoChannelFor != null && cellToCreateVideoChannelFor.BoardSettings != null)
                    {
                        CreateBoardChannel(cellToCreateVideoChannelFor.BoardSettings);
                    }
                    else
                    {
                        CreateVideoChannel(cellToCreateVideoChannelFor, GetCellSize(cellToCreateVideoChannelFor));
                    }
                }
            }
        }

        /// <summary>
        /// Drops each old control whose index appears nowhere in oldChannelIndexes. For example,
        /// with [2, -1, 0], control 1 is removed. For video channel views, the channel is removed
        /// from the view before the control leaves the container.
        /// </summary>
        private void removeUnusedChannelsAfterLayoutTransformation(ICollection<int> oldChannelIndexes, IEnumerable<ISelectableControl> oldControlCollection, IList<IVideoChannel> oldChannels)
        {
            foreach (var control in oldControlCollection.Where((t, i) => !oldChannelIndexes.Contains(i)).ToList())
            {
                if (control is IVideoChannelView)
                {
                    var channel = oldChannels.FirstOrDefault(ch => ch.View == control);

                    if (channel != null)
                    {
                        View.RemoveChannel(channel);
                    }
                }

                View.ChannelContainer.RemoveControl(control);
            }
        }

        /// <summary>
        /// The order matters. Cell parameters are saved first so the transformation works on
        /// current values, and the selection is read before the controls are reshuffled. The linked
        /// controls and the transformer then rewrite CurrentLayout, and rearrangeChannels rebuilds
        /// the controls. After that, audio ownership is revoked if its channel was removed.
        /// </summary>
        private void view_LayoutTransformed(object sender, LayoutTransformedEventArgs e)
        {
            SaveCellParametersToCurrentLayout();
            var selectedControl = View.ChannelContainer.SelectedControl;
            var selectedIndex = View.ChannelContainer.GetSelectedControlIndex();
            _layoutLinkedControls.ApplyLayoutTransformation(CurrentLayout, e.OldCellIndexCollection, e.NewCellBoundsCollection);
            _layoutTransformer.TransformLayout(CurrentLayout, e.OldCellIndexCollection, e.NewCellBoundsCollection, View.ChannelContainer.SelectableControls, out var newIndexes);
            SetXKratorLayout(CurrentLayout);
            rearrangeChannels(e.OldCellIndexCollection);
            _audioSwitcher.RevokeAudioPlaybackOwnershipIfChannelRemoved();

            // If a side cell was transformed, the whole layout is reapplied. The old selection is
            // then mapped through newIndexes and sideCellToTransformMap to the side cell's
            // position; otherwise the previously selected control is reselected directly.
            if (_layoutTransformer.GetLayoutIfSideCellTransformed(CurrentLayout, out var sideCellToTransformMap))
            {
                applyLayoutWithoutTransformation(CurrentLayout);
                // When the old index has no entry, TryGetValue sets selectedIndex to 0, so the
                // side-cell lookup below then uses position 0.
                newIndexes.TryGetValue(selectedIndex, out selectedIndex);
                if (sideCellToTransformMap.TryGetValue(selectedIndex, out ICell sideCell))
                {
                    View.ChannelContainer.SelectControlBy(sideCell.Position);
                }
            }
            else
            {
                View.ChannelContainer.SelectControl(selectedControl);
                _layoutLinkedControls.RefreshLayoutData();
            }
        }

        /// <summary>
        /// Finds the cell at the selected position and asks the transformer to add side cells
        /// around it. Only if it does is the layout reapplied and, when XKrator exists, the
        /// selection moved to the returned side cell position.
        /// </summary>
        private void substrate_CellFixingRequest(object sender, DRAREREX.Framework.Utility.DataEventArgs<CellFixingDirection> e)
        {
            SaveCellParametersToCurrentLayout();
            var selectedIndex = View.ChannelContainer.GetSelectedControlIndex();
            ICell selectedCell = CurrentLayout.Cells.Where(cell => cell.Position == selectedIndex).FirstOrDefault();
            if (_layoutTransformer.GetLayoutWithAddedSideCellsIfSideCellSelected(CurrentLayout, selectedCell, out int sideCellPosition))
            {
                applyLayoutWithoutTransformation(CurrentLayout);
                if (XKrator != null)
                {
                    View.MonitorZoomController.SetSelectedControlIndex(sideCellPosition, true);
                }
            }
        }

        /// <summary>
        /// Assigns a camera adapter to the layout cell at a position. If the adapter differs from
        /// the current one, the channel's equipment link positions are cleared first. A null
        /// adapter means the cell is being cleared: it gets an adapter without a camera and may
        /// then shrink the layout.
        /// </summary>
        private void applyVideoSourceToCellByPosition(int position, ICameraAdapter cameraAdapter)
        {
            if (CurrentLayout.TryGetCellAtPosition(position, out ICell positionCell))
            {
                if (positionCell.CameraAdapter != cameraAdapter)
                {
                    IVideoChannel channelByView = View.ChannelCollection.GetChannelBy(View.ChannelContainer.GetControlBy(position) as IVideoChannelView);
                    if (channelByView != null)
                    {
                        EquipmentInfo equipmentInfo = channelByView.EquipmentMonitorController.GetEquipmentInfo();
                        equipmentInfo.LinksPositions.Clear();
                        channelByView.EquipmentMonitorController.SetEquipmentInfo(equipmentInfo);
                    }
                }

                var newCameraAdapter = cameraAdapter ?? BusinessLayerProvider.CreateCameraAdapterWithoutCamera();

                setNewParametersToCell(positionCell, newCameraAdapter, null);
                positionCell.UpdateCameraAdapterNameForResolve();

                AssignCameraAdapterToPosition(positionCell.CameraAdapter, position);
                var videoChannel = View.ChannelContainer.GetControlBy(position) as IVideoChannelView;

                tryChangeLayoutAndSelectControl(videoChannel);

                if (cameraAdapter == null)//camera is clear
                {
                    // Passing IsDynamic as force lets dynamic layouts shrink even outside layout
                    // editing mode.
                    shrinkLayout(positionCell, CurrentLayout.IsDynamic);
                }
            }
        }

        #region DeleteVideoContentOnLayoutShrinking

        /// <summary>
        /// Shrinking happens only when forced or while layout editing. The positions to remove are
        /// computed before tryRemoveCell changes CurrentLayout, since they depend on the empty
        /// cell's current position. The returned layout is CurrentLayout itself.
        /// </summary>
        private void shrinkLayout(ICell emptyCell, bool force = false)
        {
            if (force || View.MonitoringMode.IsLayoutEditing)
            {
                var cellsToRemove = LayoutTransformer.CellPositionToRemove(CurrentLayout, emptyCell.Position);
                var layout = tryRemoveCell(emptyCell);
                _layoutTransformer.TryRemoveRowAndColumnFromLayout(layout, cellsToRemove);
                applyLayoutWithoutTransformation(layout);
            }
        }

        #endregion DeleteVideoContentOnLayoutShrinking

        /// <summary>
        /// The event key is a channel id, converted to a layout position. Dynamic layouts are then
        /// handed back to the layout manager with the new source.
        /// </summary>
        private void view_VideoSourceSelected(object sender, DRAREREX.Framework.Utility.KeyValueDataEventArgs<int, ICameraAdapter> e)
        {
            applyVideoSourceToCellByPosition(View.GetChannelPosition(e.Key), e.Value);
            if (CurrentLayout.IsDynamic)
            {
                _layoutManager.ReplaceLayout(CurrentLayout);
            }
        }

        /// <summary>
        /// The archive controller always gets the new mode. A pending layout is applied only once,
        /// because the flag is cleared even when CurrentLayout is null.
        /// </summary>
        private void view_MonitoringModeChanged(object sender, EventArgs e)
        {
            _archiveController.UpdateMonitoringMode(View.MonitoringMode);

            if (!_needApplyLayout)
                return;

            _needApplyLayout = false;

            if (CurrentLayout != null)
                ApplyLayout(CurrentLayout);
        }

        private ILayout tryRemoveCell(ICell cell)
        {
            SaveCellParametersToCurrentLayout();
            // The transformer edits CurrentLayout in place for the given cell; its return value is
            // not used.
            _layoutTransformer.GetLayoutIfCompositeCellCameraAdapterChanged(CurrentLayout, cell);
            return CurrentLayout;
        }

        /// <summary>
        /// Connects or drops streams as a channel is shown or hidden. Nothing happens when
        /// visibility events are ignored, when the channel has no camera, or when another channel
        /// is zoomed. It also does nothing unless the camera breaks unused connections, and a null
        /// camera counts as not breaking them.
        /// </summary>
        private void view_ChannelVisibilityChanged(object sender, KeyValueDataEventArgs<int, bool> e)
        {
            if (IgnoreChannelVisibilityChanged)
                return;

            var channelId = e.Key;
            var channel = this.View.ChannelCollection.GetVideoChannel(channelId);

            if (channel.Camera == null || anyChannelZoomed(channelId))
                return;

            if (channel.Camera.Camera?.BreaksUnusedConnections != true)
                return;

            var state = channel.State;
            if (e.Value)
            {
                // A visible channel in a monitoring state just reconnects its live stream.
                if (channel.IsMonitoringState())
                {
                    connectToVideoStream(channelId);
                    return;
                }

                switch (state)
                {
                    case VideoChannelStateType.Alarm:
                        // An alert processed by the current user is reviewed again instead of
                        // being reset.
                        var alert = channel.Camera?.Zone?.ProcessedByCurrentUserAlert;
                        if (alert != null)
                        {
                            reviewAlertAsync(channel, channel.Camera, alert);
                            return;
                        }

                        // anti-weird behavior mecanism otherwise alert would have stuck in a latest state
                        channel.SetState(VideoChannelStateType.Monitoring);
                        break;
                    case VideoChannelStateType.Archive:

                        // With ShouldConnectToArchive set, DateTime.MinValue is passed as the
                        // archive position; otherwise null is passed.
                        reconnectToArchive(channelId, channel.SelectedArchives, OpenGL.Archive.UncompletedCommand.TrackDataUpdater.TrackParams.TrackParamsCommonState(),
                                archivePosition: channel.ShouldConnectToArchive ? DateTime.MinValue : (DateTime?)null);
                        break;
                }
            }
            else
            {
                // When the channel is hidden, its archive and viewport connections are dropped and
                // its audio playback cancelled. Viewport disconnect and content reset are skipped
                // when no video model exists.
                disconnectChannelIdFromArchives(channelId);
                int internalViewportId = GetInnerViewportId(channelId);
                if (VideoModel.Model != null)
                {
                    VideoModel.Model.DisconnectViewport(internalViewportId);
                    channel.ResetVideoContent();
                }

                _audioSwitcher.CancelAudioPlayback(channelId);
            }
        }

        /// <summary>
        /// True only while the layout is zoomed to SplitScreen2 and a different channel is
        /// selected. In that case, visibility changes of the non-selected channels leave their
        /// connections untouched.
        /// </summary>
        private bool anyChannelZoomed(int currentChannelId)
        {
            var selectedChannel = View.ChannelCollection.SelectedChannel;
            return selectedChannel != null && _layoutZoomed && selectedChannel.ChannelId != currentChannelId;
        }

        private void onZoomProcessStarted(object sender, EventArgs e)
        {
            // _layoutZoomed becomes true only when a SplitScreen2 zoom starts, and
            // onZoomProcessFinished clears it at any other step.
            if (View.MonitorZoomController.Step == ZoomStep.SplitScreen2)
            {
                _layoutZoomed = true;
            }

            // hides all channels except of selected one (views)
            var selectedChannel = View.ChannelCollection.SelectedChannel;
            var monitoringMode = View.MonitorZoomController.Step == ZoomStep.PreviewMonitoring
                || View.MonitorZoomController.Step == ZoomStep.Monitoring
                || selectedChannel == null;

            // With no selected control in the container, the id stays -1 outside monitoring steps,
            // so the loop below hides every channel.
            var selectedChannelId = !monitoringMode && View.ChannelContainer.SelectedControl != null
                ? selectedChannel.ChannelId
                : -1;

            foreach (var channel in View.ChannelCollection.Channels)
            {
                channel.IsVisible = monitoringMode || channel.ChannelId == selectedChannelId;
            }
        }

        private void onZoomProcessFinished(object sender, EventArgs e)
        {
            if (View.MonitorZoomController.Step != ZoomStep.SplitScreen2)
            {
                _layoutZoomed = false;
            }
        }

        private void channelCollection_MicrophoneChanged(object sender, KeyValueDataEventArgs<int, IMicrophone> e)
        {
            // The switcher learns of the new microphone first, so the mute state applied next
            // reflects it.
            _audioSwitcher.ProcessMicrophoneChanged(e.Key, e.Value);

            setMuteStateToCurrentPlayback(View.ChannelCollection.GetVideoChannel(e.Key));
        }

        private void channelCollection_AudioMutedStateChanged(object sender, KeyValueDataEventArgs<int, bool> e)
        {
            var channel = View.ChannelCollection.GetVideoChannel(e.Key);

            // Audio playback ownership goes to this channel's last used microphone before its mute
            // state is applied.
            _audioSwitcher.SetAudioPlaybackOwnership(e.Key, channel.SoundController.LastMicrophone);

            setMuteStateToCurrentPlayback(channel);
        }

        /// <summary>
        /// Ignored while immersion is on. Only the channel id and the optional archive position are
        /// taken from the tuple.
        /// </summary>
        private void channelCollection_ConnectToArchiveByDefaultRequested(object sender, DataEventArgs<(int, PlaySpeed, DateTime?)> e)
        {
            if (View.IsImmersionOn)
                return;

            var channel = View.ChannelCollection.GetVideoChannel(e.Data.Item1);
            if (channel != null)
            {
                connectChannelToArchive(channel, e.Data.Item3);
            }
        }

        /// <summary>
        /// Connects a channel's viewport to a live camera stream or resizes it. It is skipped while
        /// updating, without a camera, or for a hidden channel unless immersion is on. The required
        /// size prefers VideoSourceSize and falls back to ViewportSize; for example, a 0x480 source
        /// with a 640x480 viewport uses 640x480, and the call aborts if both are empty.
        /// </summary>
        private void selectCameraStream(int internalViewportId, IVideoChannel channel)
        {
            var layoutStr = CurrentLayout?.DisplayIdWithName ?? "EMPTY";
            var camera = channel?.Camera?.Camera == null ? "EMPTY" : channel.Camera.Name;
            if (isUpdating || channel?.Camera?.Camera == null || (!channel.IsVisible && !View.IsImmersionOn))
            {
                Log.Trace($"SelectCameraStream skipped, layout={layoutStr}, channelId={channel?.ChannelId ?? -1}, camera={camera}, channel.IsVisible={channel?.IsVisible ?? false}, IsImmersionOn={View.IsImmersionOn}, isUpdating={isUpdating}");
                return;// не подключит поток если происходит обновления изображения
            }

            Size viewportSize = channel.VideoSourceSize;
            if (viewportSize.Width <= 0 || viewportSize.Height <= 0)
            {
                viewportSize = channel.ViewportSize;
            }

            if (viewportSize.Width <= 0 || viewportSize.Height <= 0)
            {
                return;
            }

            if (channel.Camera.IsSeparateStreamSupported && IsEditingMode == false)
            {
                // force manual stream resolution (causes delayed image appearance second time)
                channel.StreamResolution = channel.ManualStreamResolution;
            }

            CameraStreamResolution previousConnectionStreamResolution;
            // previousConnectionStreamResolution is the resolution of the viewport's existing
            // connection, compared below with the channel's wanted one.
            IGrabberChannel grabberChannel = VideoModel.Model.GetGrabberChannelByViewportId(internalViewportId, out previousConnectionStreamResolution);

            // A manual resolution always reconnects. Otherwise a reconnect happens only when the
            // resolution changed or no grabber channel exists.
            bool isManualResolutionSet = channel.StreamResolution == CameraStreamResolution.Manual;
            // NOTE: Use connection to particular stream, based on "previousConnectionStreamResolution".
            if ((previousConnectionStreamResolution != channel.StreamResolution || grabberChannel == null) || isManualResolutionSet)
            {
                var videoStreamParams = new VideoStreamParams()
                {
                    AccessPoint = isManualResolutionSet && channel.ManualStreamAccessPoint.IsNullOrEmpty() == false
                        ? channel.ManualStreamAccessPoint
                        : channel.Camera?.DefaultVideoChannel?.ChannelAccessPoint ?? string.Empty,
                    Resolution = channel.StreamResolution,
                    ViewPortSize = viewportSize,
                    ScreenSize = ScreenResolution, // it should guarantee that the resulting image size will never exceed the monitor resolution

                    GreenStreamRatio = _scaleRatio
                };

                Log.Trace($"SelectCameraStream connect to display stream, layout={layoutStr}, channelId={channel.ChannelId}, camera={camera}, " +
                    $"resolution={channel.StreamResolution}, requiredSize={viewportSize}, viewportSize={channel.ViewportSize}");

                // Audio is restored only when the model returns a connection.
                bool wasConnected = VideoModel.Model.ConnectToDisplayStream(internalViewportId, videoStreamParams) != null;
                if (wasConnected)
                {
                    _audioSwitcher.RestoreAudioPlayback(channel.ChannelId);
                }
            }
            else if (viewportSize != channel.ViewportSize) // CameraStreamResolution doesn't change, but the viewport size does -> change viewport size accordingly
            {
                ChangeViewportSize(internalViewportId, channel.ChannelId, viewportSize);
            }
            // Text event sources and VMDA tracking are refreshed after either branch, even when
            // neither a reconnect nor a resize happened.
            updateTextEventSourcesConnection(channel);
            updateVmdaTrackingConnection(internalViewportId, channel.VmdaSources);
        }

        private void connectToVideoStream(int channelId)
        {
            var videoChannel = View.ChannelCollection.GetVideoChannel(channelId);
            if (videoChannel == null)
            {
                return;
            }

            var internalViewportId = GetInnerViewportId(channelId);

            // Only monitoring channels without received content connect, so a channel that is
            // already showing video is not reconnected.
            if (videoChannel.IsMonitoringState() && !videoChannel.IsContentReceived)
            {
                selectCameraStream(internalViewportId, videoChannel);
            }
        }

        private void updateTextEventSourcesConnection(IVideoChannel videoChannel)
        {
            videoChannel.ConnectTextEventSources();
        }

        /// <summary>
        /// Tracking is always disconnected first and reconnected only with a non-empty source list,
        /// so an empty list leaves tracking off. The sources are materialized once so they are not
        /// enumerated twice.
        /// </summary>
        private void updateVmdaTrackingConnection(int internalViewportId, IEnumerable<IVmdaSource> vmdaSources)
        {
            var model = VideoModel.Model;
            model.DisconnectVmdaTracking(internalViewportId);
            IList<IVmdaSource> list = vmdaSources as IList<IVmdaSource> ?? vmdaSources.ToList();
            if (list.Any())
            {
                model.ConnectVmdaTracking(internalViewportId, list);
            }
        }
    }
}
