/*
 * Handles an object dropped onto a monitor cell. A single camera either adds a link at the drop
 * point or is assigned to the cell. The link case needs editing mode, the Ctrl key and a target
 * cell showing a different camera. When the camera is assigned to an empty cell, that cell's play
 * speed and last archive frame time are carried over. A board type is assigned to the position. A
 * host, root container, folder or list of cameras is turned into a camera list. That list is
 * merged with the cameras already shown, sorted, capped at MAX_LAYOUT_SIZE, and replaces the
 * current layout when it differs. Whatever was dropped, a dynamic layout then becomes user-defined
 * and editing mode is switched off.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using IHost = garvito.ngp.BusinessLayer.IHost;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Model;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.System;
using DRAREREX.System.Video.Contracts.Controllers;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Controllers.Monitor.BoardController;
using DRAREREX.System.Video.Factories.Contracts;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace DRAREREX.System.Video.Controllers.Monitor
{
    /// <summary>
    /// Класс контроллера экрана мониторинга
    /// </summary>
    public partial class MonitorController
    {

        #region event handlers

        /// <summary>
        /// Обработчик события ПЕРЕКЛЮЧЕНИЯ КАМЕРЫ В ЯЧЕЙКУ
        /// </summary>
        private async void EquipmentSwitch(DataEventArgs<Pair<int, object>> e)
        {
            // e.Data.First is the cell position and Second the drag arguments; anything other than
            // DragEventArgs, or a drag with no data, ends the handler.
            var data = e.Data.Second as DragEventArgs;
            var droppedObject = data?.Data;

            if (droppedObject == null)
            {
                return;
            }

            var selectedCamera = droppedObject as ICameraAdapter;
            int position = e.Data.First;
            List<ICameraAdapter> cameraList = null;

            if (selectedCamera != null)
            {
                bool isCellLinkCoordsValid = false;
                // Null when no video channel view sits at the drop position, which then rules out
                // the link branch.
                IVideoChannel positionChannel = View.ChannelCollection.GetChannelBy(View.ChannelContainer.GetControlBy(position) as IVideoChannelView);
                if (IsEditingMode && KeyboardHelper.IsControlKeyPressed && positionChannel != null &&
                    !positionChannel.Camera.IsEmpty &&
                    selectedCamera.Name != positionChannel.Camera.Name)
                {
                    var videoFrameDrawingArea = positionChannel.View.VideoFrame.DrawingArea;
                    // The drop point is converted into coordinates relative to the drawing area;
                    // if the conversion fails, nothing is added.
                    var pointF = videoFrameDrawingArea.GetInputRelativeCoord(data.Location.X, data.Location.Y, out isCellLinkCoordsValid);
                    if (isCellLinkCoordsValid)
                    {
                        positionChannel.EquipmentMonitorController.AddLink(selectedCamera.Name, pointF);
                    }
                }
                else
                {
                    // The reference comparison means that dropping the same adapter back keeps its
                    // link positions; a different camera clears them.
                    if (positionChannel != null && positionChannel.Camera != selectedCamera)
                    {
                        var equipmentInfo = positionChannel.EquipmentMonitorController.GetEquipmentInfo();
                        equipmentInfo.LinksPositions.Clear();
                        positionChannel.EquipmentMonitorController.SetEquipmentInfo(equipmentInfo);
                    }
                    DateTime? historyDate = null;
                    // playerSettings is non-null only for an empty cell, so the block below runs
                    // only in that case.
                    var playerSettings =
                        positionChannel != null && positionChannel.State == VideoChannelStateType.Empty
                                            ? CellVideoParameters.Empty
                                            : null;
                    // By default the camera starts paused at the default positive speed.
                    PlaySpeed playSpeed = PlaySpeed.DefaultPositivePlaySpeed.ToPause();
                    if (playerSettings != null
                        && positionChannel != null && positionChannel.State == VideoChannelStateType.Empty)
                    {
                        // If the archive controller holds a track for this viewport, the last
                        // rendered frame time is passed as the history date for the new camera.
                        int viewportId = GetInnerViewportId(positionChannel.ChannelId);
                        if (_archiveController.ContainsTrack(viewportId))
                        {
                            historyDate = VideoModel.Model.GetLastRenderedFrameTimeForViewport(viewportId);
                        }
                        positionChannel.ShouldConnectToArchive = true;
                        positionChannel.DefaultPlaySpeed = positionChannel.CurrentPlaySpeed;
                        playSpeed = positionChannel.CurrentPlaySpeed;
                        // The cell's current speed is packed as (multiplier, divider, pause) into
                        // the player settings.
                        playerSettings.PlaySpeed =
                            new Tuple<int, uint, bool>(positionChannel.CurrentPlaySpeed.VelocityMultiplier,
                                                       positionChannel.CurrentPlaySpeed.VelocityDivider,
                                                       positionChannel.CurrentPlaySpeed.IsPause);
                    }

                    // endUpdate sits in finally, so the bracket is closed even if the assignment
                    // throws.
                    beginUpdate();
                    try
                    {
                        AssignCameraAdapterToPosition(selectedCamera, position, playerSettings, true, playSpeed, true, historyDate);
                        // The cell is saved under the name of the camera put into it, an empty one (a freed cell)
                        // too, as a cleared cell is (applyVideoSourceToCellByPosition).
                        if (CurrentLayout.TryGetCellAtPosition(position, out ICell cell))
                        {
                            cell.UpdateCameraAdapterNameForResolve();
                        }
                    }
                    finally
                    {
                        endUpdate();
                    }
                }
            }
            else if (droppedObject is BoardType boardType)
            {
                assignBoardToPosition(boardType, position);
            }
            else
            {
                var host = droppedObject as IHost;

                // For a host, the cameras of its domain are searched and kept only where the
                // camera's host name equals the host name exactly (ordinal, case-sensitive
                // Equals).
                cameraList = host != null ?
                               (await BusinessLayerProvider.RootCollection.GetRoot(host.DomainName).DomainComponentCollections
                                   .SearchForCameraAdaptersAsync(null))
                                   .Where(c => c.Host != null && c.Host.Name.Equals(host.Name))
                                   .ToList()
                               : null;

                // Null here means the drop was not a host.
                if (cameraList == null)
                {
                    var root = droppedObject as IRootContainer;
                    if (root != null)
                    {
                        cameraList = (await root.DomainComponentCollections.SearchForCameraAdaptersAsync(null)).ToList();
                    }
                    else
                    {
                        var folder = droppedObject as IFolder;
                        if (folder != null)
                        {
                            // The search is limited to the ids of the folder and its traversal;
                            // because the result is cast with as, any result that is not a
                            // List<ICameraAdapter> leaves cameraList null and the layout
                            // unchanged.
                            cameraList =
                                (await BusinessLayerProvider.RootCollection.GetRoot(folder.Domain).DomainComponentCollections
                                    .SearchForCameraAdaptersAsync(
                                        folder.Traverse().Select(f => f.Id))) as List<ICameraAdapter>;
                        }
                        else
                        {
                            // Any other object counts only if it is itself a List<ICameraAdapter>;
                            // otherwise no layout is rebuilt.
                            cameraList = droppedObject as List<ICameraAdapter>;
                        }
                    }
                }
            }
            // Null for single-camera and board drops, so only the collection paths reach the
            // layout rebuild.
            var cameras = cameraList?.ToList();
            if (cameras != null)
            {
                // Lazy query over the current layout, read again by Union and by SequenceEqual.
                var currentCameras = CurrentLayout.Cells
                    .Where(c => !c.CameraAdapter.IsEmpty)
                    .Select(c => c.CameraAdapter);
                // Cameras already shown are merged into the dropped cameras without duplicates.
                cameras = cameras.Union(currentCameras).ToList();
                // Sorting and then taking MAX_LAYOUT_SIZE caps the result: 10 dropped plus 6
                // shown, 2 of them shared, gives 14 cameras, trimmed only if the limit is lower.
                cameras.Sort(new CameraAdapterComparer());
                cameras = cameras.Take(PredefinedLayoutBuilder.MAX_LAYOUT_SIZE).ToList();

                // A new layout is built only when the sorted list differs in order or content from
                // the cells shown; copying name, guid and etag lets it stand in place of the
                // current one.
                if (!cameras.SequenceEqual(currentCameras))
                {
                    var layout = BusinessLayerProvider.LayoutManager.CreateLayout(cameras);
                    layout.DisplayName = CurrentLayout.DisplayName;
                    layout.LayoutGuid = CurrentLayout.LayoutGuid;
                    layout.Etag = CurrentLayout.Etag;
                    layout.IsUserDefined = true;
                    _layoutManager.CurrentLayout = layout;
                    // Only dynamic layouts are stored through AddOrUpdateLayout.
                    if (layout.IsDynamic)
                        _layoutManager.AddOrUpdateLayout(layout);
                }
            }

            // Runs after every branch, including a link add or a drop that was ignored, as long as
            // the drag carried data.
            if (CurrentLayout.IsDynamic)
            {
                CurrentLayout.IsUserDefined = true;

                _layoutManager.SwitchToOffEditingMode(CurrentLayout);
            }
        }

        #endregion
    }
}
