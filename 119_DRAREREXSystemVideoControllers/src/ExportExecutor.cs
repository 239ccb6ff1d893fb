/*
 * Turns export requests raised by the video monitor into per-camera export jobs and hands them to
 * the export panel controller. There are three entry points: the archive timeline (every channel
 * showing an archive), a single channel (live or archive), and a bookmark. Each path builds
 * IExportToFileRequest objects and stores them in the shared _exportToFileRequests list. It then
 * either exports at once with quick-export defaults or shows the parameters dialog. When the
 * dialog raises DoExport, the stored list is reconciled with the cameras the user picked. Each
 * request then gets its format, masks, time range and a unique file path, and the requests are
 * queued grouped by domain. Cancel, or a new request, clears the list.
 */
using Norvivio.Bl.Bookmarks;
using DRAREREX.BusinessLayer.Configuration.Settings;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Export;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts;
using DRAREREX.System.Video.Contracts.Controllers;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Controls;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Export;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Controllers;
using System.Drawing;
using System.Linq;
using System.Reactive.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using Norvivio.Bl.Mmexport;
using Norvivio.Bl.Security;
using DynamicData.Kernel;
using FisheyeInfo = DRAREREX.BusinessLayer.Contracts.Export.FisheyeInfo;

namespace DRAREREX.System.Video.Controllers
{
    public partial class ExportExecutor : IDisposable
    {
        /// <summary>
        /// Shared logger tagged with this type; used only to record directory-creation and
        /// player-copy failures.
        /// </summary>
        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<ExportExecutor>();

        /// <summary>
        /// Written as the lens name in fisheye info when the dewarper reports the generic
        /// "FISH_EYE_LENS" lens name.
        /// </summary>
        private const string AUTO_CALIBRATED = "AutoCalibrated";
        private const string PLAYER_FILE_NAME = "player";

        /// <summary>
        /// Pending requests between showing the export dialog and its DoExport or Cancel event. It
        /// is cleared by every new export request, a bookmark export and cancel, and it is also
        /// consulted when checking that generated file names are unique.
        /// </summary>
        private readonly IList<IExportToFileRequest> _exportToFileRequests;
        private readonly IArchiveController _archiveController;
        private readonly IBusinessLayerProvider _businessLayerProvider;
        private readonly IExportPanelController _exportPanelController;
        private readonly IExportParamsController _exportParamsController;
        private readonly IVideoMonitorView _videoMonitorView;

        /// <summary>
        /// Every dependency must be non-null. The constructor attaches to the params dialog, the
        /// single-channel and bookmark export events, and the timeline export event; Dispose
        /// detaches the same handlers.
        /// </summary>
        public ExportExecutor(IArchiveController archiveController, IBusinessLayerProvider businessLayerProvider,
            IExportPanelController exportPanelController, IExportParamsController exportNotesDialogController, IVideoMonitorView videoMonitorView)
        {
            _businessLayerProvider = businessLayerProvider.ArgumentNotNull(nameof(businessLayerProvider));
            _archiveController = archiveController.ArgumentNotNull(nameof(archiveController));
            _exportPanelController = exportPanelController.ArgumentNotNull(nameof(exportPanelController));
            _exportParamsController = exportNotesDialogController.ArgumentNotNull(nameof(exportNotesDialogController));
            _videoMonitorView = videoMonitorView.ArgumentNotNull(nameof(videoMonitorView));

            subscribeFromExportNotes();
            _exportToFileRequests = new List<IExportToFileRequest>();
            _videoMonitorView.ChannelCollection.ExportSingleChannelRequested += channelCollection_ExportSingleCameraRequested;
            _videoMonitorView.BookmarkExportRequested += videoMonitorView_BookmarkExportRequested;
            _archiveController.ArchivePanel.Timeline.ExportToFileRequest += archiveTimeline_ExportToFileRequest;
        }

        public void Dispose()
        {
            unsubscribeFromExportNotes();
            _archiveController.ArchivePanel.Timeline.ExportToFileRequest -= archiveTimeline_ExportToFileRequest;
            _videoMonitorView.ChannelCollection.ExportSingleChannelRequested -= channelCollection_ExportSingleCameraRequested;
            _videoMonitorView.BookmarkExportRequested -= videoMonitorView_BookmarkExportRequested;
            // The params controller is disposed here, so this executor owns it even though it is
            // passed in.
            _exportParamsController.Dispose();
        }

        #region Handler events

        /// <summary>
        /// Builds one request per camera from channels that are showing an archive. It always opens
        /// the export dialog.
        /// </summary>
        private void archiveTimeline_ExportToFileRequest(object sender, EventArgs e)
        {
            // by default, when there is no archives to select from (e.g. self created) archive,
            // ChannelCollectionController.SelectionController.Selection will be set to
            // the default one; if there was at least archive to select from then SelectedArchives
            // in every channel corresponded to the selection: depending on the archives sets,
            // selection could be cut differently for every camera. On the other hand,
            // all cameras have to start from the same point in time.

            var requestsData = new Dictionary<ICameraAdapter, ExportChannelRequestData>();

            // Live-only or empty channels are skipped; only channels in an active or passive
            // archive state can contribute.
            foreach (var channel in _videoMonitorView.ChannelCollection.Channels.Where(
                ch => ch.State == VideoChannelStateType.WithActiveArchive ||
                      ch.State == VideoChannelStateType.WithPassiveArchive))
            {
                var cameraAdapter = channel.Camera;
                if (cameraAdapter.Camera == null)
                    continue;

                var selectedArchives = channel.SelectedArchives;
                // A camera can appear in several channels; the first channel with a non-empty
                // archive selection wins and later duplicates are ignored.
                if (selectedArchives == null || !selectedArchives.Any() || requestsData.ContainsKey(cameraAdapter))
                    continue;

                requestsData.Add(cameraAdapter, new ExportChannelRequestData
                {
                    Camera = cameraAdapter,
                    Archives = selectedArchives.ToArray(),
                    Microphone = channel.SoundController?.CurrentMicrophone
                });
            }

            // Nothing is exported, and no dialog is shown, if no channel qualified.
            if (requestsData.Any())
                exportArchiveToFileRequested(requestsData.Values, true);
        }

        /// <summary>
        /// Wraps the single channel's data into one request. Whether a dialog is shown comes from
        /// the event's IsShowDialog flag rather than being forced.
        /// </summary>
        void channelCollection_ExportSingleCameraRequested(object sender, DataEventArgs<ExportSingleChannelEventArgs> e)
        {
            var requestsData = new List<ExportChannelRequestData>
            {
                new()
                {
                    Camera = e.Data.CameraAdapter,
                    Archives = e.Data.Archives,
                    Microphone = e.Data.Microphone,
                    IsLiveChannel = e.Data.IsLive,
                    SnapshotImage = e.Data.SnapshotImage,
                    IsInstantExport = e.Data.IsInstantExport
                }
            };

            // A live export has no archive selection, so it uses a zero-length range at the
            // selected moment; later, prepareExportRequest treats begin == end specially.
            if (e.Data.IsLive)
            {
                var begin = e.Data.SelectedTime;

                exportToFileRequested(requestsData, new TimeRange(begin, begin), e.Data.IsShowDialog);
            }
            else
            {
                exportArchiveToFileRequested(requestsData, e.Data.IsShowDialog);
            }
        }

        private void videoMonitorView_BookmarkExportRequested(object sender, DataEventArgs<Bookmark> e)
        {
            _exportToFileRequests.Clear();
            _exportParamsController.ShowExportDialog(e.Data);
        }

        #endregion

        /// <summary>
        /// Normalises the archive selection before exporting: a missing begin or end becomes the
        /// playback position, and a zero-length result becomes a default-length window. For
        /// example, with DefaultDurationMin = 5 and nothing selected, the range becomes [position,
        /// position + 5 min].
        /// </summary>
        private void exportArchiveToFileRequested(IEnumerable<ExportChannelRequestData> requestsData, bool showDialog)
        {
            var selection = _archiveController.CurrentSelection;
            if (selection.Begin == DateTime.MinValue) // selection is empty
                selection.Begin = _archiveController.CurrentPosition;
            if (selection.End == DateTime.MinValue)
                selection.End = _archiveController.CurrentPosition;
            if (selection.Begin == selection.End)
            {
                selection.Begin = _archiveController.CurrentPosition;
                selection.End = _archiveController.CurrentPosition.AddMinutes(_archiveController.DefaultDurationMin);
            }

            // The selection manager is only updated when normalisation changed something, so the
            // timeline shows the range that will actually be exported.
            if (selection != _archiveController.CurrentSelection)
                _archiveController.SelectionManager.SetSelection(selection);

            exportToFileRequested(requestsData, _archiveController.CurrentSelection, showDialog);
        }

        /// <summary>
        /// Creates one request per channel entry. The export settings profile depends on the dialog
        /// and live flags: dialog plus archive uses ArchiveExportSettings, dialog plus live uses
        /// LiveExportSettings, and no dialog uses QuickExportSettings. All requests share the one
        /// time range.
        /// </summary>
        private void exportToFileRequested(IEnumerable<ExportChannelRequestData> requestsData, TimeRange currentSelection, bool showDialog)
        {
            var requests = new List<IExportToFileRequest>();
            foreach (var data in requestsData)
            {
                IBaseExportSettings settings;
                if (showDialog)
                {
                    if (!data.IsLiveChannel)
                    {
                        settings = _businessLayerProvider.ArchiveExportSettings;
                    }
                    else
                    {
                        settings = _businessLayerProvider.LiveExportSettings;
                    }
                }
                else
                {
                    settings = _businessLayerProvider.QuickExportSettings;
                }

                var request = new ExportToFileRequest(settings, data.Camera.Root.ConfigurationManager.CommonExportSettings, data.Camera, data.Archives, data.Microphone, currentSelection)
                {
                    IsLiveChannel = data.IsLiveChannel,
                    IsInstantExport = data.IsInstantExport,
                    SnapshotImage = data.SnapshotImage
                };

                // The channel view's current privacy mask, export area, unmask choice, fisheye
                // dewarp state and stitching state are captured on the request at this point.
                // prepareExportRequest refreshes the mask-related values again at export time.
                var view = _videoMonitorView.ChannelCollection.GetChannelBy(request.CameraAdapter).View;
                request.ExportMask = view.ExportAreaController.PrivacyMask;
                request.ExportArea = view.ExportAreaController.ExportArea;
                request.UnmaskObjects = view.ExportAreaController.UnmaskObjects;

                populateMaskFilter(request, view.ExportAreaController);
                request.FisheyeZoomInfo = getFisheyeZoomInfo(view);
                request.StitchingInfo = getStitchingInfo(view);

                requests.Add(request);
            }

            // Not video-only and not a multi-period export; the showDialog flag decides between
            // quick export and the dialog.
            ExportRequest(requests, false, showDialog, false);
        }

        /// <summary>
        /// Returns null while the stitching model is not initialised. Otherwise it snapshots the
        /// current stitching transform for the export.
        /// </summary>
        private StitchingInfo? getStitchingInfo(IVideoChannelView view)
        {
            var model = view.VideoFrame.StitchingModel;
            if (!model.IsInitialized)
                return null;

            var transform = model.Transform;
            var intrinsic = new double[transform.IntrinsicMatrix.Length];
            var rotation = new double[transform.RotationMatrix.Length];

            // The matrices are copied into new arrays so the request does not hold the arrays of
            // the live transform.
            Array.Copy(transform.IntrinsicMatrix, intrinsic, intrinsic.Length);
            Array.Copy(transform.RotationMatrix, rotation, rotation.Length);

            return new StitchingInfo
            {
                StitchingId = view.VideoFrame.StitchingModel.VideoStitching.StitchingId,
                Ratio = transform.Ratio,
                IntrinsicCameraMatrix = intrinsic,
                RotationMatrix = rotation,
                WarpType = (int)transform.WarpType,
                CropArea = view.VideoFrame.StitchingModel.VideoStitching.CropRect,
                ImageSize = transform.TextureSize
            };
        }

        /// <summary>
        /// Returns null without an initialised dewarper. Otherwise it converts the dewarper's view
        /// state into the export's fisheye description.
        /// </summary>
        private FisheyeInfo? getFisheyeZoomInfo(IVideoChannelView view)
        {
            var dewarp = view.VideoFrame.Panomorph.PanomorphWrapper.Dewarp;
            if (dewarp == null || !dewarp.IsInitialized)
                return null;

            var fisheyeInfo = new FisheyeInfo();

            // Positions other than these three leave CameraPlace at its default value.
            switch (dewarp.CameraPosition)
            {
                case PanomorphCameraPosition.Wall:
                    fisheyeInfo.CameraPlace = FisheyeInfo.ECameraPlace.Wall;
                    break;

                case PanomorphCameraPosition.Ceiling:
                    fisheyeInfo.CameraPlace = FisheyeInfo.ECameraPlace.Ceiling;
                    break;

                case PanomorphCameraPosition.Desktop:
                    fisheyeInfo.CameraPlace = FisheyeInfo.ECameraPlace.Desktop;
                    break;
            }

            // The field of view is a fixed constant, and ViewAngle below is capped at it.
            fisheyeInfo.FOV = 3.106686f;
            // On a desktop mount the pan is mirrored around π; on the other mounts it is only
            // negated. For example, PanTilt.X = 1 gives about 2.14 on a desktop and -1 otherwise.
            fisheyeInfo.Pan = dewarp.CameraPosition == PanomorphCameraPosition.Desktop
                ? (float)(Math.PI - dewarp.PanTilt.X)
                : -dewarp.PanTilt.X;

            // A ceiling mount passes the tilt through unchanged. For the other mounts the tilt is
            // measured from the other axis and its sign is flipped: Y = 0.5 gives (π/2 −
            // 0.5)·sign(−0.5) ≈ −1.07, and Y = 0 gives 0 because Math.Sign(0) is 0.
            fisheyeInfo.Tilt = dewarp.CameraPosition == PanomorphCameraPosition.Ceiling
                ? dewarp.PanTilt.Y
                : (float)(Math.PI / 2 - Math.Abs(dewarp.PanTilt.Y)) * Math.Sign(-dewarp.PanTilt.Y);

            fisheyeInfo.FisheyePlace = dewarp.GetBoundingRectangle();
            fisheyeInfo.ViewAngle = Math.Min(fisheyeInfo.FOV, dewarp.ZoomValue);
            fisheyeInfo.Width = dewarp.OutputVideoSize.Width;
            fisheyeInfo.Height = dewarp.OutputVideoSize.Height;
            fisheyeInfo.CameraLens = dewarp.CameraLens.RPLName != "FISH_EYE_LENS"
                ? dewarp.CameraLens.RPLName
                : AUTO_CALIBRATED;

            return fisheyeInfo;
        }

        /// <summary>
        /// Public entry point that replaces the pending requests with the given list. Without a
        /// dialog it exports immediately using QuickExportSettings. With a dialog the export is
        /// deferred until the params controller raises DoExport, or until CancelRequested discards
        /// the requests.
        /// </summary>
        public void ExportRequest(List<IExportToFileRequest> requests, bool videoOnly, bool showDialog, bool forManyPeriods)
        {
            _exportToFileRequests.Clear();

            _exportToFileRequests.AddRange(requests);

            if (!showDialog)
            {
                var defaultExportSettings = _businessLayerProvider.QuickExportSettings;

                var requestsCameras = requests.Select(r => r.CameraAdapter);
                // Analytics track detector names are gathered from all requested cameras only when
                // the quick settings ask for tracks; otherwise the list is empty.
                var trackingDetectors = defaultExportSettings.AddVideoAnaliticsTracks
                    ? _exportParamsController.GetVmdaTrackingDetectors(requestsCameras)
                        .SelectMany(item => item.Item2).Select(det => det.Name).ToArray()
                    : Array.Empty<string>();

                // Users without AsvsDataManage feature access on the main domain get masks applied
                // in quick export.
                var isVideoOnly = !SecurityPermissionChecker.CheckFeatureAccessForMainDomain(EFeatureAccess.AsvsDataManage);

                // An empty TimeRange here means each request keeps its own selection (see
                // prepareExportRequest).
                var defaultParams = new ExportParams
                {
                    Notes = string.Empty,
                    Path = defaultExportSettings.OutputPath,
                    TimeRange = TimeRange.Empty,
                    ApplyMask = isVideoOnly,
                    TrackDetectors = trackingDetectors,
                    Format = defaultExportSettings.OutputFormat,
                    Password = string.Empty
                };

                doExport(defaultParams);
            }
            else
            {
                _exportParamsController.ShowExportDialog(requests, videoOnly, forManyPeriods);
            }
        }

        /// <summary>
        /// Builds the export file path without extension. If exportDirectoryPath has an extension,
        /// its directory is used and its file name becomes a format string that receives the same
        /// arguments as the default pattern. The result is made unique against disk and against
        /// queued or pending requests.
        /// </summary>
        private string getExportFilePath(ICameraAdapter cameraAdapter, TimeRange timeRange, string exportDirectoryPath, bool includeRange, bool allInOne, bool isMultiDomain, TimeSpan timeSpan, string exportFileExtension)
        {
            var filePath = exportDirectoryPath;
            var baseName = string.Empty;
            
            if (Path.HasExtension(exportDirectoryPath))
            {
                filePath = Path.GetDirectoryName(exportDirectoryPath);
                baseName = Path.GetFileNameWithoutExtension(exportDirectoryPath);
            }

            var tz = cameraAdapter.Host.TimeZone;
            // The begin time is converted to UTC and shifted by the host's time zone to give the
            // camera's wall-clock time; for example, 12:00 UTC with a +3h zone is named
            // "15-00-00_000".
            var cameraBeginTime = timeRange.Begin.ToUniversalTime().Add(tz);
            var date = cameraBeginTime.ToString("yyyy-MM-dd");
            var time = cameraBeginTime.ToString("HH-mm-ss_fff");
            // Sign-aware zone suffix: +3h30 gives "+0330" and -5h gives "-0500".
            var tzStr = tz.Hours.ToString("+0#;-0#") + tz.Minutes.ToString("0#");
            // Durations grow from the smallest unit upwards: 45 s gives "0m45s", 1 h 5 min 30 s
            // gives "1h5m30s", and 2 days 3 min gives "2d0h3m0s", because hours are always written
            // once days are present.
            var duration = timeSpan.Minutes + "m" + timeSpan.Seconds + "s";

            if (timeSpan.Hours > 0 || timeSpan.Days > 0)
                duration = timeSpan.Hours + "h" + duration;

            if (timeSpan.Days > 0)
                duration = timeSpan.Days + "d" + duration;

            string pathWithoutDomain;
            // Without a range (live snapshots, or the 10-minute default window) the name has no
            // bracketed duration. In all-in-one mode the id and display name are replaced by "All"
            // and "InOne".
            if (!includeRange || timeRange.Begin == timeRange.End)
            {
                pathWithoutDomain = string.Format(baseName == string.Empty ? "{0}.{1} {2} {3}" : baseName, cameraAdapter.Identity.DisplayId, cameraAdapter.Identity.DisplayName, date, time + tzStr);
            }
            else
            {
                pathWithoutDomain = string.Format(baseName == string.Empty ? "{0}.{1} {2} {3} [{4}]" : baseName, allInOne ? "All" : cameraAdapter.Identity.DisplayId, allInOne ? "InOne" : cameraAdapter.Identity.DisplayName, date, time + tzStr, duration);
            }

            // Only when requests span more than one domain is the domain's display name prefixed,
            // so same-named cameras from different domains stay distinct.
            if (isMultiDomain)
            {
                pathWithoutDomain = cameraAdapter.Root.DomainDisplayName + "_" + pathWithoutDomain;
            }

            pathWithoutDomain = pathWithoutDomain.ReplaceInvalidFileNameChars().Trim('_');
            pathWithoutDomain = pathWithoutDomain.GetShortenFileName();

            // Generate the file name with the default suffix.
            pathWithoutDomain = PathUtility.GetUniqueFileName(
                filePath,
                pathWithoutDomain + "." + exportFileExtension,
                candidatePath => isFilePathUnique(candidatePath, exportFileExtension),
                "({0})");

            // The extension is stripped again; requests store the path without extension, and
            // isFilePathUnique adds it back when comparing.
            return Path.Combine(filePath, Path.GetFileNameWithoutExtension(pathWithoutDomain));
        }

        /// <summary>
        /// A name counts as free only if no file with that name exists and no queued or pending
        /// request already targets it. The comparison ignores case.
        /// </summary>
        private bool isFilePathUnique(string filePath, string ext)
        {
            return !File.Exists(filePath) &&
                   !_exportPanelController.Requests.Union(_exportToFileRequests).Any(request =>
                       request.ExportFilePath != null &&
                       string.Equals(request.ExportFilePath + "." + ext, filePath, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Runs when the dialog confirms. It first reconciles the pending requests with the cameras
        /// and time chosen in the dialog, then exports.
        /// </summary>
        private void exportNotesDialogController_DoExport(object sender, DataEventArgs<ExportParams> e)
        {
            var exportParams = e.Data;
            updateExportRequests(e.Data.Cameras, e.Data.TimeRange);
            doExport(exportParams);
        }

        /// <summary>
        /// Drops requests for cameras the user deselected. It adds requests for newly selected
        /// cameras only when none of the pending requests is live, so a live export never gains
        /// archive cameras. Removals are computed before the additions, so new requests cannot be
        /// removed by mistake.
        /// </summary>
        private void updateExportRequests(IReadOnlyCollection<ICameraAdapter> selectedCameras, TimeRange selectedTime)
        {
            var hasLiveChannelRequest = _exportToFileRequests.Any(r => r.IsLiveChannel);
            var requestsToRemove = _exportToFileRequests.Where(r => !selectedCameras.Contains(r.CameraAdapter)).ToList();
            if (!hasLiveChannelRequest)
            {
                var addedCameras = selectedCameras.Except(_exportToFileRequests.Select(r => r.CameraAdapter)).ToList();
                addExportToFileRequests(addedCameras, selectedTime);
            }

            requestsToRemove.ForEach(x => _exportToFileRequests.Remove(x));
        }

        private void addExportToFileRequests(List<ICameraAdapter> addedCameras, TimeRange selectedTime)
        {
            // New cameras reuse the first pending request's range so all outputs cover the same
            // period; the dialog's range is used only when nothing is pending.
            var timeRange = _exportToFileRequests.FirstOrDefault()?.CurrentSelection ?? selectedTime;
            foreach (var camera in addedCameras)
            {
                // Cameras without any archive source cannot be exported and are skipped silently.
                var archiveDataSource = camera.DefaultOrFirstArchive;
                if (archiveDataSource == null) 
                    continue;

                // The request starts with the camera's default archive and first microphone. If
                // the camera is shown in a channel, the channel's masks, dewarp state, archive
                // selection and current microphone replace these defaults.
                var request = new ExportToFileRequest(_businessLayerProvider.ArchiveExportSettings, 
                    camera.Root.ConfigurationManager.CommonExportSettings, camera,
                    new[] { archiveDataSource },
                    camera.Microphones.FirstOrDefault(),
                    timeRange);

                var channel = _videoMonitorView.ChannelCollection.GetChannelBy(camera);
                var view = channel?.View;
                if (view != null)
                {
                    request.ExportMask = view.ExportAreaController.PrivacyMask;
                    request.ExportArea = view.ExportAreaController.ExportArea;
                    request.UnmaskObjects = view.ExportAreaController.UnmaskObjects;

                    populateMaskFilter(request, view.ExportAreaController);
                    request.FisheyeZoomInfo = getFisheyeZoomInfo(view);
                    request.StitchingInfo = getStitchingInfo(view);

                    var selectedArchives = channel.SelectedArchives;
                    if (selectedArchives != null && selectedArchives.Any())
                        request.Archives = selectedArchives.AsArray();
                    request.Microphone = channel.SoundController?.CurrentMicrophone;
                }

                _exportToFileRequests.Add(request);
            }
        }

        /// <summary>
        /// Returns false only when creating the directory throws. Missing directories are created.
        /// </summary>
        private bool createExportDirectoryIfNotExists(string pathToExportDirectory)
        {
            // Treats a final path segment containing '{' as a file-name format (see
            // getExportFilePath) rather than a directory, provided its parent exists; such paths
            // are not created.
            bool pathTransforms(string pathToDir)
            {
                var parent = Path.GetDirectoryName(pathToDir);
                return Path.GetFileNameWithoutExtension(pathToDir).Contains('{') && Directory.Exists(parent);
            }

            try
            {
                if (!Directory.Exists(pathToExportDirectory) && !pathTransforms(pathToExportDirectory))
                    Directory.CreateDirectory(pathToExportDirectory);
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"Cannot create export directory '{pathToExportDirectory}'.");
                return false;
            }
        }

        /// <summary>
        /// Prepares every pending request and hands them to the export panel grouped by domain. If
        /// the directory cannot be created, a notification is shown and nothing is queued.
        /// </summary>
        private void doExport(ExportParams exportParams)
        {
            if (!createExportDirectoryIfNotExists(exportParams.Path))
            {
                ServiceLocator.GetInstanceOrDefault<INotificationPanelManager>()
                    .AddMessage( StringResources.ExportExecutor_TryCreateExportDirectory + " "  + exportParams.Path, true, false, false);
                return;
            }

            // Start inverted (MaxValue, MinValue) so the first prepared request sets both bounds;
            // prepareExportRequest widens them to span all requests.
            var begin = DateTime.MaxValue;
            var end = DateTime.MinValue;
            var requestsLists = _exportToFileRequests.GroupBy(item => item.CameraAdapter.Domain);

            // More than one domain switches every file name to the domain-prefixed form.
            var isMultiDomain = requestsLists.Count() > 1;
            requestsLists.ForEach(async requestsByDomain =>
            {
                var requests = requestsByDomain.ToList();
                requests.ForEach(request => prepareExportRequest(request, exportParams, isMultiDomain, ref begin, ref end));

                if (exportParams.AllInOne)
                {
                    // The total length is the sum of per-request durations, not the combined span:
                    // two 10-minute requests give 20m0s even if they overlap.
                    double totalExportLengthInSeconds = 0;
                    requests.ForEach(r => totalExportLengthInSeconds +=
                        (r.CurrentSelection.End.ToLocalTime() - r.CurrentSelection.Begin.ToLocalTime()).TotalSeconds);

                    // In all-in-one mode only the first request gets a file path, and it is named
                    // for the whole combined range with "All"/"InOne".
                    var first = requests.First();

                    first.ExportFilePath = getExportFilePath(first.CameraAdapter, new TimeRange(begin, end), exportParams.Path, true, true, isMultiDomain, TimeSpan.FromSeconds(totalExportLengthInSeconds), first.ExportFileExtension);
                }

                await _exportPanelController.AddRequestAsync(requests, exportParams.AllInOne);
            });
            addPlayerIfRequired(exportParams.Path, exportParams.AddPlayer, exportParams.Format);
        }

        /// <summary>
        /// Video formats can take the player that comes with the client (its "Player" folder) into the export folder.
        /// </summary>
        private static void addPlayerIfRequired(string exportPath, bool addPlayer, EOutputFormat format)
        {
            // Only when the user asked for the player and the format is AVI, MP4 or
            // SNAPSHOTS_AND_VIDEO.
            if (!addPlayer || !format.In(EOutputFormat.AVI, EOutputFormat.MP4, EOutputFormat.SNAPSHOTS_AND_VIDEO))
                return;

            var playerDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Player");
            // If the export path includes a file name, the player goes into its directory.
            var targetDirectory = Path.HasExtension(exportPath) ? Path.GetDirectoryName(exportPath) : exportPath;
            try
            {
                // Only the top-level files of the Player folder are copied, overwriting existing
                // copies. Failures are logged and do not stop the export.
                foreach (var file in Directory.GetFiles(playerDirectory))
                    File.Copy(file, Path.Combine(targetDirectory, Path.GetFileName(file)), true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"Cannot add the player to '{targetDirectory}'.");
            }
        }

        /// <summary>
        /// Applies the dialog parameters to one request and fixes its final time range and file
        /// path. It also widens begin/end, which doExport needs for the all-in-one file name.
        /// </summary>
        private void prepareExportRequest(IExportToFileRequest request, ExportParams exportParams, bool isMultiDomain, ref DateTime begin, ref DateTime end)
        {
            // Printing overrides the chosen output format.
            request.FileFormat = exportParams.Print ? EOutputFormat.Print : exportParams.Format;
            request.Password = exportParams.Password;
            request.IsPrintNeeded = exportParams.Print;
            request.ApplyMask = exportParams.ApplyMask;
            request.InvertMask = exportParams.InvertMask;
            request.TrackDetectors = exportParams.TrackDetectors;
            
            // The channel's current mask settings replace those captured when the request was
            // made, because the user may have edited them while the dialog was open. Cameras
            // without a channel keep their earlier values.
            var exportAreaController = _videoMonitorView.ChannelCollection.GetChannelBy(request.CameraAdapter)?.View?.ExportAreaController;
            if (exportAreaController != null)
            {
                request.ExportMask = exportAreaController.PrivacyMask;
                request.ExportArea = exportAreaController.ExportArea;
                request.UnmaskObjects = exportAreaController.UnmaskObjects;

                populateMaskFilter(request, exportAreaController);
            }

            if (request.ApplyMask || request.InvertMask)
            {
                // When masking or inverted masking is on, each privacy mask polygon configured on
                // the camera is appended to the view's export mask.
                if ((request.CameraAdapter.PrivacyMaskSettings?.Masks.Count ?? 0) > 0)
                {
                    var maskList = new List<PointF[]>(request.ExportMask);
                    request.CameraAdapter.PrivacyMaskSettings.Masks.Values.ForEach(m => maskList.Add(m.ToArray()));
                    request.ExportMask = maskList;
                }
            }

            // A range chosen in the dialog overrides each request's own range, except in
            // all-in-one mode.
            if (exportParams.TimeRange != TimeRange.Empty && !exportParams.AllInOne)
                request.CurrentSelection = exportParams.TimeRange.ToUniversalTime();

            // Default and Print are treated as the live/snapshot formats. Any other format cancels
            // instant export and disposes the snapshot image.
            var isLiveVideo = request.FileFormat.In(EOutputFormat.Default, EOutputFormat.Print);
            if (!isLiveVideo)
            {
                request.IsInstantExport = false;
                request.SnapshotImage?.Dispose();
                request.SnapshotImage = null;
            }

            // For a snapshot-style format, an archive request with a real range is collapsed to a
            // single instant at the current playback position.
            if (request.Archives != null && request.CurrentSelection.Begin != request.CurrentSelection.End && isLiveVideo)
            {
                var currentPosition = _archiveController.CurrentPosition;
                var currentPositionUtc = currentPosition.ToUniversalTime();
                request.CurrentSelection = new TimeRange(currentPositionUtc);
            }

            var isTimeRangeSourcedFromSelection = true;

            // A zero-length range with a video format becomes a 10-minute window from its begin.
            // The file name then omits the duration, because the window was not chosen by the
            // user.
            if (request.CurrentSelection.Begin == request.CurrentSelection.End && !isLiveVideo)
            {
                request.CurrentSelection = new TimeRange(request.CurrentSelection.Begin, request.CurrentSelection.Begin + new TimeSpan(0, 10, 0));
                isTimeRangeSourcedFromSelection = false;
            }

            begin = MathHelper.Min(begin, request.CurrentSelection.Begin);
            end = MathHelper.Max(end, request.CurrentSelection.End);
            request.Notes = exportParams.Notes;
            request.Bookmark = exportParams.Bookmark;

            if (!exportParams.AllInOne)
            {
                // The duration is measured on local times and passed in for the bracketed part of
                // the name.
                var timeSpan = request.CurrentSelection.End.ToLocalTime().Subtract(request.CurrentSelection.Begin.ToLocalTime());
                request.ExportFilePath = getExportFilePath(request.CameraAdapter, request.CurrentSelection, exportParams.Path, isTimeRangeSourcedFromSelection, exportParams.AllInOne, isMultiDomain, timeSpan, request.ExportFileExtension);
            }
        }

        /// <summary>
        /// Rebuilds the per-key track filter from scratch. When unmasking is on, each entry lists
        /// that key's unmasked tracks with Allow = false.
        /// </summary>
        private static void populateMaskFilter(IExportToFileRequest request, IExportAreaController controller)
        {
            request.ExportMaskFilter.Clear();
            if (!controller.UnmaskObjects)
                return;

            foreach (var pair in controller.UnmaskedTracks)
            {
                var filter = new TrackFilter { Allow = false };
                foreach (var item in pair.Value)
                    filter.Tracks.Add(item);

                request.ExportMaskFilter[pair.Key] = filter;
            }
        }

        private void subscribeFromExportNotes()
        {
            _exportParamsController.CancelRequested += exportNotesDialogController_CancelRequested;
            _exportParamsController.DoExport += exportNotesDialogController_DoExport;
            _exportParamsController.ApplyMaskChanged += exportParamsController_ApplyMaskChanged;
        }

        private void unsubscribeFromExportNotes()
        {
            _exportParamsController.CancelRequested -= exportNotesDialogController_CancelRequested;
            _exportParamsController.DoExport -= exportNotesDialogController_DoExport;
            _exportParamsController.ApplyMaskChanged -= exportParamsController_ApplyMaskChanged;
        }

        /// <summary>
        /// Shows or hides each channel's export overlay. It is shown only when masking is enabled
        /// and the user has AsvsDataManage access; channels without a view are skipped.
        /// </summary>
        private void exportParamsController_ApplyMaskChanged(object sender, DataEventArgs<bool> e)
        {
            var enabled = e.Data && SecurityPermissionChecker.CheckFeatureAccessForMainDomain(EFeatureAccess.AsvsDataManage);
            foreach (var channel in _videoMonitorView.ChannelCollection.Channels)
            {
                var channelView = channel.View;
                if (channelView == null)
                    continue;

                channelView.Elements.View.ExportVisibly.IsVisible = enabled;
            }
        }

        /// <summary>
        /// Discards the pending requests so that a later DoExport or uniqueness check does not see
        /// them.
        /// </summary>
        private void exportNotesDialogController_CancelRequested(object sender, EventArgs e)
        {
            _exportToFileRequests.Clear();
        }
    }
}
