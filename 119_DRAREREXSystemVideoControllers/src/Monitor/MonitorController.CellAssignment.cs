/*
 * Handles what goes into the monitor's layout cells: it puts camera adapters or boards at a
 * position, builds and sets up channels in the view, and reapplies layouts. Cell assignment finds
 * the control at a position through View.ChannelContainer. It then either gives an existing video
 * channel a new adapter or swaps a board container with a video channel, updates the matching
 * ICell in CurrentLayout and selects the result through tryChangeLayoutAndSelectControl. Board
 * controllers live in BoardControllers and leave that list together with their container. A single
 * _replicateDialog instance is shared by the archive replicate request handler, its close handler
 * and disposeReplicateDialog.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.GraphicControls.VideoFrame;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controllers.Monitor.BoardController;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.System.Video.Contracts.Model;
using DialogResult = System.Windows.Forms.DialogResult;

namespace DRAREREX.System.Video.Controllers.Monitor
{
    public partial class MonitorController : LayoutMonitorController, IMonitorController
    {
        public event EventHandler<ArchiveConnectRequestedEventArg> 
            ArchiveConnectRequested;
        public event DRAREREX.Framework.Utility.DataEventHandler<(int, DateTime?, PlaySpeed)>
            ArchiveConnectFinished;

        public event KeyValueDataEventHandler<int, PlaySpeed> ArchiveDisconnectRequested;
        public event DataEventHandler<int> SelectedViewportChanged;
        public event DataEventHandler<bool> SelectedControlChanged;
        public event KeyValueDataEventHandler<int, VideoChannelStateType> SelectedViewportStateChanged;
        public event KeyValueDataEventHandler<int, IEnumerable<IArchiveDataSource>> SelectedArchiveChanged;
        public event DataEventHandler<bool> EditingModeChanged;

        public bool IsLayoutEditing { get; private set; }

        /// <summary>
        /// Has no backing field of its own; reads and writes go straight to the view's channel
        /// collection.
        /// </summary>
        public bool IsAutoZoomWorking
        {
            get
            {
                return View.ChannelCollection.IsAutoZoomWorking;
            }
            set
            {
                View.ChannelCollection.IsAutoZoomWorking = value;
            }
        }

        /// <summary>
        /// Builds the replica list, works out a default time range and shows the dialog at the
        /// point in e.Data, aligned to the top right of the root pane. It returns without showing
        /// anything if there are no archives, no on-demand replications or no usable range.
        /// </summary>
        private void archiveController_ReplicateRequest(object sender, DataEventArgs<Point> e)
        {
            var archives = _archiveController.ArchiveModel.GetArchives();
            if (archives.IsNullOrEmpty())
            {
                return;
            }

            // Each archive entry's key is asked for on-demand replications of its archives by
            // name, and each replica is paired with that key so the dialog gets both the replica
            // and its source.
            var actualArchiveBindings = archives
                .SelectMany(item =>
                            item.Key.GetOnDemandReplications(item.Value.Select(ar => ar.Name).ToArray())
                                            .Select(replica => (replica, item.Key))
                            ).ToList();
            if (!actualArchiveBindings.Any())
            {
                return;
            }
            var defaultSelection = getDefaultSelection();
            if (defaultSelection == TimeRange.Empty)
            {
                return;
            }
            // Any earlier dialog is detached and disposed first, so at most one dialog exists and
            // a stale Closed handler cannot fire.
            disposeReplicateDialog();

            _replicateDialog = _controlsFactory.CreateReplicateDialog("{E05F7A44-C423-4770-B77B-A437D5A2E9AB}");
            // The factory may return null, in which case no dialog is shown and _replicateDialog
            // stays null.
            if (_replicateDialog == null)
            {
                return;
            }

            // The handler is attached before Show so that closing the dialog always goes through
            // replicateDialog_Close.
            _replicateDialog.Closed += replicateDialog_Close;
            _replicateDialog.TimeRange = defaultSelection;
            _replicateDialog.SetArchives(actualArchiveBindings);
            _replicateDialog.Show(_view.GetRootPane(), ContentAlignment.TopRight, e.Data);
        }

        /// <summary>
        /// Fills in a missing selection end with the archive's current position. A zero-length
        /// selection is widened to DefaultDurationMin minutes starting at the current position.
        /// Example: no selection, position 10:00, default 5 minutes gives 10:00–10:05. Returns
        /// TimeRange.Empty for any range that cannot be used, and the caller treats that as "don't
        /// open the dialog".
        /// </summary>
        private TimeRange getDefaultSelection()
        {
            var selection = _archiveController.CurrentSelection;
            if (selection.Begin == DateTime.MinValue)
            {
                selection.Begin = _archiveController.CurrentPosition;
            }
            if (selection.End == DateTime.MinValue)
            {
                selection.End = _archiveController.CurrentPosition;
            }
            // Reached when both ends were unset (both now equal the current position) or were set
            // to the same instant.
            if (selection.Begin == selection.End)
            {
                selection.Begin = _archiveController.CurrentPosition;
                selection.End = _archiveController.CurrentPosition.AddMinutes(_archiveController.DefaultDurationMin);
            }

            // Empty, VoidRange, Eternity and ranges whose begin is not before their end are all
            // turned into Empty.
            return selection == TimeRange.Empty ||
                   selection == TimeRange.VoidRange ||
                   selection == TimeRange.Eternity ||
                   selection.Begin >= selection.End
                       ? TimeRange.Empty
                       : selection;
        }

        /// <summary>
        /// Only an OK result with a non-null replica list queues work. Every other outcome just
        /// disposes the dialog, and that disposal happens in every path once a dialog exists.
        /// </summary>
        private void replicateDialog_Close(object sender, EventArgs e)
        {
            if (_replicateDialog == null)
            {
                return;
            }
            if (_replicateDialog.DialogResult == DialogResult.OK && _replicateDialog.Replicas != null)
            {
                var archiveSelectionManager = ServiceLocator.GetInstanceOrDefault<IArchiveSelectionManager>();
                // The timeline selection is cleared only when a selection manager is registered
                // and the UI option to keep the range after actions is off.
                if (archiveSelectionManager != null &&
                    !ServiceLocator.GetInstanceOrDefault<IBusinessLayerProvider>().MainConfigurationManager.
                        UIOptions.PreserveTimelineRangeAfterActions)
                {
                    archiveSelectionManager.ClearSelection();
                }

                // If no replication panel controller is registered, the null-conditional call
                // skips every request without error.
                var replicationController = ServiceLocator.GetInstanceOrDefault<IReplicationPanelController>();
                _replicateDialog.Replicas.ForEach((DRAREREX.BusinessLayer.Contracts.Domain.Archive.IReplicationArchiveBinding replica) =>
                {
                    // Each chosen replica gets its own request. All of them use the dialog's range
                    // converted to UTC.
                    replicationController?.AddRequestAsync(new ReplicationRequest(replica, _replicateDialog.TimeRange.ToUniversalTime()));
                });
            }
            disposeReplicateDialog();
        }

        /// <summary>
        /// Unsubscribes before Dispose so disposal cannot call back into the close handler. It then
        /// nulls the field so later calls and the handler's null check see no dialog.
        /// </summary>
        private void disposeReplicateDialog()
        {
            if (_replicateDialog == null)
            {
                return;
            }
            _replicateDialog.Closed -= replicateDialog_Close;
            _replicateDialog.Dispose();
            _replicateDialog = null;
        }

        /// <summary>
        /// Finds the channel showing the event's origin; unknown origins are ignored. The channel
        /// is selected unless the view is in searching mode. If the first detail is an
        /// auto-recognition result with hypotheses, the last hypothesis replaces the channel's
        /// plate metadata with a single entry and sets the timeline flag to its best time.
        /// </summary>
        private void archiveController_ShowDetectorEventArgs(object sender, DataEventArgs<DetectorEventArgs> e)
        {
            var channel = View.ChannelCollection.GetChannelBy(e.Data.Origin);
            if (channel == null)
            {
                return;
            }
            if (View.MonitoringMode != MonitorViewMode.Searching)
            {
                View.SelectVideoChannel(channel);
            }
            var ev = e.Data.Details.FirstOrDefault() as EAutoRecognition;
            if (ev != null && ev.Hypotheses.Any())
            {
                var hypothesis = ev.Hypotheses.Last();
                channel.VideoData.Metadata.LprCollection = new List<LprMetadata> { new LprMetadata((RectangleF)hypothesis.PlateRectangle, hypothesis.PlateFull, e.Data)};
                channel.VideoData.TimelineTrackFlagTime = hypothesis.TimeBest;
            }
        }

        /// <summary>
        /// Camera adapter collection events are switched off while the layout changes and switched
        /// back on in finally, even when an exception is logged. Audio state is saved only when the
        /// same layout (by guid) is being reapplied, before playback ownership is revoked.
        /// </summary>
        private void applyLayoutWithoutTransformation(ILayout layout)
        {
            unsubscribeFromCameraAdapterCollection();
            try
            {
                _layoutZoomed = false;
                CallHelper.Call(BeforeLayoutChange, this);
                // Handlers on adapters tracked as disconnected under the old layout are removed
                // before the tracking dictionary is cleared.
                foreach (var cameraAdapter in _disconnectedAdapters.Values)
                {
                    cameraAdapter.IsConnectionBrokenChanged -= disconnectedCameraAdapter_IsConnectionBrokenChanged;
                }
                _disconnectedAdapters.Clear();
                if (_audioSwitcher != null)
                {
                    if (CurrentLayout?.LayoutGuid == layout.LayoutGuid)
                    {
                        saveAudioState();
                    }
                    _audioSwitcher.RevokeCurrentAudioPlaybackOwnership();
                }
                base.ApplyLayout(layout);
                // The async lambdas are not awaited: replacing a broken camera with an alternative
                // can finish after this method returns and after resubscription. Exceptions raised
                // after their first await do not reach the catch below.
                View.ChannelCollection.Channels
                    .Where(channel => channel.Camera != null && channel.IsConnectionBroken)
                    .ForEach(async channel =>
                    {
                        var disconnectedCamera = channel.Camera;
                        var alternativeCamera = await getAlternativeCameraIfNeeded(disconnectedCamera, channel);
                        if (alternativeCamera != null)
                            replaceDisconnectedCamera(channel, disconnectedCamera, alternativeCamera);
                    });
            }
            catch (Exception e)
            {
                Log.Error(e, "Error occurred while applying layout without transformation");
            }
            finally
            {
                subscribeOnCameraAdapterCollection();
            }
        }

        /// <summary>
        /// Lets the view create the channel with the favorite layout, the alarm mode flag and the
        /// selected archives, then sets up the new channel. Setup stops if the channel is missing
        /// or its archive watcher is not an ArchiveEventsWatcher. A non-empty adapter gets
        /// parameters, alarm visibility, stitching and a state. A cell without a camera is hidden
        /// unless the layout is being edited.
        /// </summary>
        protected override void CreateChannelInView(int channelId, 
            ICameraAdapter cameraAdapter, 
            IVideoData videoData, 
            VideoChannelStateType newState, 
            IEnumerable<IVideoFilter> filterList,
            CellVideoParameters videoParameters,
            VideoStitchingParameters stitchingParameters, bool isContentReceived, int index)
        {
            View.CreateChannelInView(
                channelId,
                cameraAdapter,
                videoData,
                filterList,
                isContentReceived,
                BusinessLayerProvider.LayoutManager.FavoriteLayout,
                CurrentLayout.IsAlarmMode,
                _layoutManager.SelectedArchives,
                BusinessLayerProvider.LayoutManager,
                index);

            var groupedChannel = View.ChannelCollection.GetVideoChannel(channelId);
            if (!(groupedChannel?.ArchiveWatcher is ArchiveEventsWatcher archiveEventsWatcher))
            {
                return;
            }
            archiveEventsWatcher.SelectionManager = _archiveController.SelectionManager;
            // Drag and drop is enabled only while the current layout is the favorite layout,
            // compared by guid; it is disabled if either layout is null.
            groupedChannel.IsDragDropEnabled =
                BusinessLayerProvider.LayoutManager.CurrentLayout != null
                && BusinessLayerProvider.LayoutManager.FavoriteLayout != null
                && BusinessLayerProvider.LayoutManager.CurrentLayout.LayoutGuid ==
                BusinessLayerProvider.LayoutManager.FavoriteLayout.LayoutGuid;
            showExportControls(groupedChannel);

            if (!cameraAdapter.IsEmpty)
            {
                // Stored video parameters are applied only when a camera exists and the parameters
                // are non-empty; DateTime.MinValue is passed as the position.
                if (cameraAdapter.Camera != null && !videoParameters.IsEmpty)
                {
                    groupedChannel.SetParameters(videoParameters, DateTime.MinValue);
                }
                updateAlarmModeVisibility(groupedChannel);
                groupedChannel.View.VideoFrame.StitchingModel.SetParameters(stitchingParameters);
                // The state is left for the archive connection to set when the channel will
                // connect to an archive, and ArchiveDisconnected is never set here.
                if (!groupedChannel.ShouldConnectToArchive &&
                    newState != VideoChannelStateType.ArchiveDisconnected)
                {
                    groupedChannel.SetState(newState);
                }
            }
            else if (!View.MonitoringMode.IsLayoutEditing)
            {
                groupedChannel.View.IsVisible = false;
            }
            updateAvailableMicrophonesForVideoChannelsAsync(new List<IVideoChannel>() { groupedChannel });
        }

        /// <summary>
        /// Export controls depend on two checks: the main-domain permission for exporting archive
        /// fragments and the archive controller's own export flag.
        /// </summary>
        private void showExportControls(IVideoChannel channel)
        {
            var isFeatureAvailable =
                SecurityPermissionChecker.CheckFeatureAccessForMainDomain(EFeatureAccess.FaVideoArchiveFragmentsExport);
            channel.View.Elements.ShowExportControls(isFeatureAvailable, _archiveController.IsExportAllowed);
        }

        protected override int RequestVideoDataFor(ICameraAdapter cameraAdapter, Size viewportSize, out IVideoData videoData)
        {
            return RequestVideoDataWithoutPreselectedFor(cameraAdapter, viewportSize, out videoData);
        }

        /// <summary>
        /// Metadata is hidden first, so every early return leaves it hidden. It is shown again only
        /// for a channel in Normal state whose viewport plays a single or multi archive. The
        /// processed alert must also match the adapter by camera name, the adapter must have a
        /// zone, and the rendered frame must lie within TIME_GAP_FOR_METADATA_DRAWING ms of the
        /// alert position. Example: alert at 12:00:00.000 and frame at 12:00:00.200 give 200 ms.
        /// </summary>
        protected override void ProcessContentForChannel(int viewportId, int channelId, DateTime lastRenderedFrameTime)
        {
            var groupedChannel = View.ChannelCollection.GetVideoChannel(channelId);
            if (groupedChannel == null || 
                groupedChannel.State != VideoChannelStateType.Normal)
            {
                return;
            }
            View.ChannelCollection.SetMetaDataVisibility(channelId, false);

            var videoController = VideoModel.Model;
            var adapter = videoController.GetSource(viewportId);
            if (!videoController.IsSingleArchive(viewportId) && 
                !videoController.IsMultiArchive(viewportId))
            {
                return;
            }
            var alert = BusinessLayerProvider.AlertWorkflowProcessor.ProcessedAlert;
            if (alert != null && adapter?.Zone != null && alert.CameraName == adapter.Name &&
                Math.Abs(lastRenderedFrameTime.Subtract(alert.GetAlertPosition()).TotalMilliseconds) < TIME_GAP_FOR_METADATA_DRAWING)
            {
                View.ChannelCollection.SetMetaDataVisibility(channelId, true);
            }
        }

        /// <summary>
        /// When no cell is selected, the adapter is placed only in editing mode on a nine-cell
        /// layout, falling back to index 4, the middle of positions 0 to 8. Nothing happens if the
        /// layout has no cell at the chosen position.
        /// </summary>
        public void AssignCameraAdapterToSelectedCell(ICameraAdapter newCameraAdapter, bool editingMode)
        {
            Log.Debug("AssignCameraAdapterToSelectedCell enter");
            int selectedCellPosition = getSelectedCellPosition();
            if (selectedCellPosition == -1)
            {
                if (!editingMode || CurrentLayout.Cells.Count != 9)
                {
                    return;
                }
                selectedCellPosition = 4;
            }
            ICell cell;
            if (CurrentLayout.TryGetCellAtPosition(selectedCellPosition, out cell))
            {
                applyVideoSourceToCellByPosition(selectedCellPosition, newCameraAdapter);
                Log.Debug("AssignCameraAdapterToSelectedCell exit");
            }
        }

        /// <summary>
        /// Returns -1 when no control is selected, which callers test for.
        /// </summary>
        private int getSelectedCellPosition()
        {
            return View.ChannelContainer.GetSelectedControlIndex();
        }

        /// <summary>
        /// Does nothing when no cell is selected.
        /// </summary>
        public void AssignBoardToSelectedCell(BoardType type)
        {
            var selectedCellPosition = getSelectedCellPosition();
            if (selectedCellPosition == -1)
            {
                return;
            }
            assignBoardToPosition(type, selectedCellPosition);
        }

        /// <summary>
        /// Nothing happens while immersion is on or when the layout has no cell at the position.
        /// Otherwise a new board controller is created and registered. An existing video channel
        /// loses its adapter and is swapped for the board container. An existing board is removed
        /// and the new container is inserted at the same index. The cell then gets an empty camera
        /// adapter plus the board's settings.
        /// </summary>
        private void assignBoardToPosition(BoardType type, int position)
        {
            ICell cell;
            if (View.IsImmersionOn || !CurrentLayout.TryGetCellAtPosition(position, out cell))
            {
                return;
            }

            var boardController = createBoardController(type);
            BoardControllers.Add(boardController);

            var currentControl = View.ChannelContainer.GetControlBy(position);
            if (currentControl is IVideoChannelView view)
            {
                var groupedChannel = View.ChannelCollection.GetChannelBy(view);
                removeCameraAdapterFromPosition(groupedChannel);
                View.ChangeChannelOnBoard(groupedChannel, boardController.BoardContainer);
                setNewParametersToCell(cell, BusinessLayerProvider.CreateCameraAdapterWithoutCamera(), boardController.BoardSettings);
                cell.CameraAdapterNameForResolve = string.Empty;
                // Links that pointed at the camera in this cell are dropped now that the cell
                // holds a board.
                removeInvalidLinksFor(cell.Position);
            }
            else if (currentControl is IBoardContainer container)
            {
                // The index is read before removeBoard takes the old container out of the channel
                // container, so the new board lands in the same slot.
                var index = View.ChannelContainer.GetIndex(container);
                removeBoard(container);
                View.ChannelContainer.InsertControl(boardController.BoardContainer, index);
                setNewParametersToCell(cell, BusinessLayerProvider.CreateCameraAdapterWithoutCamera(), boardController.BoardSettings);
            }

            tryChangeLayoutAndSelectControl(boardController.BoardContainer);
        }

        /// <summary>
        /// Camera cells are written with null board settings and board cells with a camera-less
        /// adapter, so each cell carries only one kind of content.
        /// </summary>
        private void setNewParametersToCell(ICell cell, ICameraAdapter cameraAdapter, IFullBoardSettings boardSettings)
        {
            cell.CameraAdapter = cameraAdapter;
            cell.BoardSettings = boardSettings;
        }

        /// <summary>
        /// Positions with no cell in the current layout are ignored without error.
        /// </summary>
        private void setNewParametersToCell(int cellPosition, ICameraAdapter cameraAdapter, IFullBoardSettings boardSettings)
        {
            ICell cell;
            if (CurrentLayout.TryGetCellAtPosition(cellPosition, out cell))
            {
                setNewParametersToCell(cell, cameraAdapter, boardSettings);
            }
        }

        /// <summary>
        /// The guard requires a position from 0 to the number of selectable controls minus one. A
        /// video channel gets the new adapter between StartAssigning and FinishAssigning calls; the
        /// cell is updated only when theSameLayout is true. A board is first removed, then a new
        /// video channel is created at the position and the cell is pointed at the new adapter.
        /// </summary>
        public override void AssignCameraAdapterToPosition(ICameraAdapter newCameraAdapter, 
            int position, 
            CellVideoParameters videoParameters = null,
            bool tryToSelect = true,
            PlaySpeed playSpeed = new PlaySpeed(),
            bool theSameLayout = true,
            DateTime? archivePosition = null)
        {
            Guard.ArgumentInRangeInclusive(position, "position", 0, View.ChannelContainer.SelectableControls.Count() - 1);

            var currentControl = View.ChannelContainer.GetControlBy(position);
            var view = currentControl as IVideoChannelView;
            if (view != null)
            {
                var channel = View.ChannelCollection.GetChannelBy(view);
                // Alert processing for the outgoing camera is stopped unless the layout is the
                // alarm layout and an alert review is running.
                if (CurrentLayout.LayoutGuid != StandardLayoutId.ALARM_GUID || 
                    !CurrentLayout.OnAlertReview)
                {
                    stopCurrentAlertProcessing(channel.Camera);
                }
                View.StartAssigningCameraAdapterTo(channel);
                assignCameraAdapterToPosition(newCameraAdapter, channel);
                // Explicit video parameters, with the archive position, take precedence; otherwise
                // a play speed is applied only if it differs from the default PlaySpeed value.
                if (videoParameters != null)
                {
                    channel.SetParameters(videoParameters, archivePosition);
                }
                else if (playSpeed != new PlaySpeed())
                {
                    channel.CurrentPlaySpeed = playSpeed;
                }
                View.FinishAssigningCameraAdapterTo(channel);
                if (theSameLayout)
                {
                    setNewParametersToCell(position, newCameraAdapter, null);
                }
            }
            else if (currentControl is IBoardContainer container)
            {
                setNewParametersToCell(position, BusinessLayerProvider.CreateCameraAdapterWithoutCamera(), getBoardControllerBy(container).BoardSettings);
                removeBoard(container);
                CreateVideoChannel(newCameraAdapter, GlobalConsts.DEFAULT_VIEW_PORT_SIZE, CellVideoParameters.Empty, VideoStitchingParameters.Empty, position);
                setNewParametersToCell(position, newCameraAdapter, null);
                removeInvalidLinksFor(position);
            }

            if (tryToSelect)
            {
                tryChangeLayoutAndSelectControl(view);
            }
        }

        /// <summary>
        /// A negative result from tryChangeLayoutIfSideCellChanged means the layout kept its cells,
        /// so the given control is selected directly; otherwise the control at the returned
        /// position is selected.
        /// </summary>
        private void tryChangeLayoutAndSelectControl(ISelectableControl control)
        {
            var newPosition = tryChangeLayoutIfSideCellChanged();
            if (newPosition < 0)
            {
                View.ChannelContainer.SelectControl(control);
                return;
            }

            View.ChannelContainer.SelectControlBy(newPosition);
        }

        private void removeInvalidLinksFor(int cellPosition)
        {
            _layoutLinkedControls.RemoveInvalidLinksFor(cellPosition);
        }

        /// <summary>
        /// Containers with no registered controller are ignored. A found controller leaves
        /// BoardControllers before its container is removed from the view.
        /// </summary>
        private void removeBoard(IBoardContainer container)
        {
            var controller = getBoardControllerBy(container);
            if (controller != null)
            {
                BoardControllers.Remove(controller);
                RemoveBoardController(controller);
            }
        }

        /// <summary>
        /// The container is removed from the channel container before the base class cleans up the
        /// controller.
        /// </summary>
        protected override void RemoveBoardController(IBoardController boardController)
        {
            View.ChannelContainer.RemoveControl(boardController.BoardContainer);
            base.RemoveBoardController(boardController);
        }

        /// <summary>
        /// Matches by reference and returns null when no registered controller owns the container.
        /// </summary>
        private IBoardController getBoardControllerBy(IBoardContainer container)
        {
            return BoardControllers.FirstOrDefault(controller => controller.BoardContainer == container);
        }
    }
}
