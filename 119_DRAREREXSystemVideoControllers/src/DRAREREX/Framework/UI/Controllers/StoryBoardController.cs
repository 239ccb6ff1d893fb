/*
 * Links the archive's time selection to a story board panel that collects per-camera fragments,
 * and turns the collected fragments into export or bookmark requests. When the selection or the
 * selected track changes, the current range is validated. For the selected channel, detector
 * metadata is then built from its export area and masks and passed to the panel together with the
 * camera, archives, microphone, range and frame texture. Edits to that channel's export area
 * rebuild the metadata, and the edit handler moves to whichever channel is selected at each valid
 * selection. Thumbnail clicks take the layout, archive and selection to a stored fragment. The two
 * buttons send one request per collected camera to ControllerManager, and Dispose detaches every
 * handler attached here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SearchToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.OpenGL.Archive;
using DRAREREX.System.Video.Controllers;

namespace DRAREREX.Framework.UI.Controllers
{
    public class StoryBoardController : IDisposable
    {
        /// <summary>
        /// The concrete story board type; its ThumbnailClick and ResultCamerasChanged events and
        /// its ResultCameras map are used directly.
        /// </summary>
        private readonly GraphicControls.SearchToolbar.StoryBoard _panel;
        /// <summary>
        /// Only its IsEnabled is set here, following whether the panel holds any result cameras.
        /// </summary>
        private readonly ISimpleButton _storyMoreActionButton;
        private readonly ISimpleButton _exportButton;
        private readonly ISimpleButton _createBookmarkButton;
        /// <summary>
        /// The last range that passed the checks in updateSelection; it is not cleared when the
        /// selection is removed.
        /// </summary>
        private TimeRange _selectedTimeRange;
        private readonly IBusinessLayerProvider _businessLayerProvider;
        private readonly ControllerManager _controllerManager;
        private readonly IArchiveModel _archiveModel;
        private readonly IArchiveController _archiveController;

        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<StoryBoardController>();
        /// <summary>
        /// The one channel whose export area editor currently has exportAreaEditor_PrimitiveChanged
        /// attached; it stays null until a valid selection finds a selected channel.
        /// </summary>
        private IVideoChannel _selectedChannel;

        public StoryBoardController(ControllerManager manager, IArchiveController archiveController, IBusinessLayerProvider businessProvider, IStoryBoard panel, ISimpleButton storyMoreActionButton, ISimpleButton exportButton, ISimpleButton createBookmarkButton)
        {
            _controllerManager = manager;
            // Both the model and the selection manager are subscribed, so a new selected track or
            // a new time range each re-run updateSelection.
            _archiveModel = archiveController.ArchiveModel;
            _archiveModel.SelectedTrackChanged += archiveModel_SelectedTrackChanged;

            _archiveController = archiveController;
            _archiveController.SelectionManager.SelectionChanged += archiveController_SelectionManager_SelectionChanged;

            _storyMoreActionButton = storyMoreActionButton;

            _exportButton = exportButton;
            _exportButton.Click += exportButton_Click;

            _createBookmarkButton = createBookmarkButton;
            _createBookmarkButton.Click += createBookmarkButton_Click;

            // Guard rejects a null panel before the cast to the concrete StoryBoard type, whose
            // events are hooked on the next lines.
            _panel = Guard.ArgumentNotNull(panel, nameof(panel)) as GraphicControls.SearchToolbar.StoryBoard;
            _panel.ThumbnailClick += searchExtendedPanel_ThumbnailClick;
            _panel.ResultCamerasChanged += panel_ResultCamerasChanged;

            _businessLayerProvider = Guard.ArgumentNotNull(businessProvider, nameof(businessProvider));
        }

        public void Dispose()
        {
            _exportButton.Click -= exportButton_Click;
            _createBookmarkButton.Click -= createBookmarkButton_Click;

            _archiveController.SelectionManager.SelectionChanged -= archiveController_SelectionManager_SelectionChanged;
            _archiveModel.SelectedTrackChanged -= archiveModel_SelectedTrackChanged;
            _panel.ThumbnailClick -= searchExtendedPanel_ThumbnailClick;
            _panel.ResultCamerasChanged -= panel_ResultCamerasChanged;

            // The export area handler exists only on the last selected channel, so it is detached
            // there alone.
            if (_selectedChannel != null)
            {
                _selectedChannel.View.Elements.View.ExportAreaEditor.PrimitiveChanged -= exportAreaEditor_PrimitiveChanged;
            }
        }

        private void panel_ResultCamerasChanged(object o, EventArgs e)
        {
            _storyMoreActionButton.IsEnabled = _panel.ResultCameras.Any();
        }

        private void updateSelection(TimeRange selection)
        {
            // A selection counts only when a track viewport is selected (id not -1), neither bound
            // is the DateTime.MinValue/MaxValue sentinel and the range is non-empty; for example,
            // Begin equal to End falls through to RemoveSelection.
            if (_archiveController.SelectedTrackViewportId != -1 &&
                selection.Begin != DateTime.MinValue &&
                selection.End != DateTime.MaxValue &&
                selection.Begin != selection.End)
            {
                _selectedTimeRange = selection;

                // The editor handler moves from the previous channel to the current one, so edits
                // in a channel that is no longer selected stop reaching the panel.
                if (_selectedChannel != null)
                {
                    _selectedChannel.View.Elements.View.ExportAreaEditor.PrimitiveChanged -= exportAreaEditor_PrimitiveChanged;
                }

                _selectedChannel = _controllerManager.SelectedChannel;
                // With no selected channel the range is still stored, but the panel is left
                // unchanged.
                if (_selectedChannel != null)
                {
                    _selectedChannel.View.Elements.View.ExportAreaEditor.PrimitiveChanged += exportAreaEditor_PrimitiveChanged;

                    // The metadata comes from the channel's camera, export area and masks, and the
                    // builder's result is passed on without being awaited here.
                    var dataMetadata = DetectorMetadataBuilder.CreateVideoDataMetadataAsync(_selectedChannel.Camera,
                                                              _selectedChannel.View.Elements.View.ExportAreaEditor.ExportArea,
                                                              _selectedChannel.View.Elements.View.ExportAreaEditor.MaskCollection);

                    _panel.UpdateSelection(_selectedChannel.Camera, _selectedChannel.SelectedArchives, _selectedChannel.SoundController.CurrentMicrophone, _selectedTimeRange, _selectedChannel.View.VideoFrame.VideoData.Texture, dataMetadata);
                }
            }
            else
            {
                _panel.RemoveSelection();
            }
        }

        private void archiveController_SelectionManager_SelectionChanged(object o, EventArgs e)
        {
            updateSelection(_archiveController.SelectionManager.Selection);
        }

        private void archiveModel_SelectedTrackChanged(object o, EventArgs e)
        {
            // Both handlers re-read the selection manager's current range, so a track change
            // checks the same range again against the new viewport.
            updateSelection(_archiveController.SelectionManager.Selection);
        }

        private async void searchExtendedPanel_ThumbnailClick(object o, KeyValueDataEventArgs<GraphicControls.SearchToolbar.StoryBoard.CameraForExport, TimeRange> e)
        {
            try
            {
                // The layout switch is awaited before the archive is switched to the stored
                // camera, archives and range and the selection is set to that range; a failure
                // skips the remaining steps and is logged rather than escaping this async void
                // handler.
                await _controllerManager.SwitchLayoutForAsync(e.Key.Camera);
                _controllerManager.SwitchArchiveFor(e.Key.Camera, e.Key.Archives, e.Value);
                _archiveController.SelectionManager.SetSelection(e.Value);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Can`t process thumbnail click");
            }
        }

        private void exportAreaEditor_PrimitiveChanged(object o, EventArgs e)
        {
            // Runs on export area or mask edits in the selected channel and refreshes only the
            // panel's export area, not the whole selection.
            var dataMetadata = DetectorMetadataBuilder.CreateVideoDataMetadataAsync(_selectedChannel.Camera,
                                              _selectedChannel.View.Elements.View.ExportAreaEditor.ExportArea,
                                              _selectedChannel.View.Elements.View.ExportAreaEditor.MaskCollection);
            _panel.UpdateExportArea(dataMetadata);
        }

        private void exportButton_Click(object o, EventArgs e)
        {
            var exportItems = new List<IExportToFileRequest>();
            foreach (var pair in _panel.ResultCameras)
            {
                // The key supplies the fragment range, converted to UTC, plus the area and mask
                // stored in its content image's metadata; the value supplies camera, archives and
                // microphone. An empty panel yields an empty list, which is still sent.
                exportItems.Add(
                    new ExportToFileRequest(_businessLayerProvider.ArchiveExportSettings,
                                            pair.Value.Camera.Root.ConfigurationManager.CommonExportSettings,
                                            pair.Value.Camera,
                                            pair.Value.Archives,
                                            pair.Value.Microphone,
                                            pair.Key.FragmentRange.ToUniversalTime())
                    {
                        ExportMask = pair.Key.ContentImage.DetectorMetadata.ExportMaskCollection,
                        ExportArea = pair.Key.ContentImage.DetectorMetadata.ExportArea,
                    });
            }
            // All requests go out as one multi-export, with the dialog shown and not limited to
            // video.
            _controllerManager.ExportRequest(exportItems, videoOnly: false, showDialog: true, isMultiExport: true);
        }

        private void createBookmarkButton_Click(object o, EventArgs e)
        {
            var exportItems = new List<IExportToFileRequest>();
            foreach (var pair in _panel.ResultCameras)
            {
                // Bookmarks reuse the export request type with no archives, microphone, area or
                // mask, and the fragment range is passed as stored, without the UTC conversion
                // used for export.
                exportItems.Add(
                    new ExportToFileRequest(_businessLayerProvider.ArchiveExportSettings,
                                            pair.Value.Camera.Root.ConfigurationManager.CommonExportSettings,
                                            pair.Value.Camera,
                                            null,
                                            null,
                                            pair.Key.FragmentRange));
            }
            // The list goes to ControllerManager as a single bookmark request, even when it is
            // empty.
            _controllerManager.CreateBookmarkRequest(exportItems);
        }
    }
}
