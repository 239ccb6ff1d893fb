/*
 * Shows the export dialog for a set of export requests or for a bookmark, and turns how it closes
 * into DoExport or CancelRequested events. Both ShowExportDialog overloads build the dialog
 * through createDialog. Each fills the shared _selectedCameras collection that the dialog is bound
 * to, marks the archive controller's export dialog as open and reports the initial masking state.
 * For a bookmark, the cameras load asynchronously under _loadCamerasToken and are added after the
 * dialog is already visible. When the dialog closes, dialog_Closed saves settings, checks
 * supervisor credentials where a role demands them, raises the export or cancel event, cancels any
 * pending camera load and disposes the dialog.
 */
using Norvivio.Bl.Auth;
using Norvivio.Bl.Bookmarks;
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.BusinessLayer.Contracts.Configuration.Dialog;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.Dialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Export;
using DRAREREX.System.Video.Contracts.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using System.Windows.Forms;
using IExportUserSettings = DRAREREX.BusinessLayer.Contracts.Configuration.Settings.IExportUserSettings;

namespace DRAREREX.System.Video.Controllers
{
    /// <summary>
    /// One instance serves repeated dialogs. Per-dialog state lives in _selectedCameras, _bookmark
    /// and _loadCamerasToken, and each ShowExportDialog call or dialog_Closed resets it.
    /// </summary>
    public class ExportNotesDialogController : IExportParamsController, IDropDownPanelController, IDisposable
    {
        #region Private Fields

        private readonly IVideoMonitorView _view;
        private readonly IUIControlsFactory _factory;
        private readonly IArchiveController _archiveController;
        private readonly IBusinessLayerProvider _businessProvider;
        /// <summary>
        /// Created once and reused. Each ShowExportDialog clears and refills it, the dialog is
        /// bound to it, and doExport hands this same instance to DoExport listeners rather than a
        /// copy.
        /// </summary>
        private readonly ObservableCollection<ICameraAdapter> _selectedCameras = new ObservableCollection<ICameraAdapter>();
        /// <summary>
        /// Set only by the bookmark overload and reset to null in dialog_Closed. doExport passes it
        /// through as ExportParams.Bookmark.
        /// </summary>
        private Bookmark _bookmark;
        /// <summary>
        /// Controls the bookmark camera load. Disposing it cancels its token, which
        /// getBookmarkCamerasAsync checks after its await.
        /// </summary>
        private CancellationDisposable _loadCamerasToken;

        #endregion

        #region .ctor

        public ExportNotesDialogController(IBusinessLayerProvider businessProvider, IVideoMonitorView view, IUIControlsFactory factory, IArchiveController controller)
        {
            // view, factory and controller are required. businessProvider is stored as given.
            _view = Guard.ArgumentNotNull(view, "view");
            _factory = Guard.ArgumentNotNull(factory, "factory");
            _archiveController = Guard.ArgumentNotNull(controller, "controller");
            _businessProvider = businessProvider;
        }

        #endregion

        #region IExportParamsController Implementation

        #region Events

        #region DoExport

        /// <summary>
        /// Raised by doExport for both print and file export, after the credentials pass where a
        /// supervisor role applies.
        /// </summary>
        public event DataEventHandler<ExportParams> DoExport;

        #endregion DoExport

        #region CancelRequested

        /// <summary>
        /// Raised only when the dialog closes with a result other than OK. A failed supervisor
        /// check raises neither event.
        /// </summary>
        public event EventHandler CancelRequested;

        #endregion CancelRequested

        #region ApplyMaskChanged

        /// <summary>
        /// Carries true only while the dialog's masking mode is MaskingPrivacy.Apply.
        /// </summary>
        public event DataEventHandler<bool> ApplyMaskChanged;

        #endregion ApplyMaskChanged

        #region DropDownPanelVisibleChanged

        /// <summary>
        /// Forwards the dialog's IsVisible value from its VisibleChanged event.
        /// </summary>
        public event DataEventHandler<bool> DropDownPanelVisibleChanged;

        #endregion DropDownPanelVisibleChanged

        #endregion Events

        #region Methods

        #region ShowExportDialog

        /// <summary>
        /// A camera that appears in several requests is added to _selectedCameras once per request,
        /// while the privacy-video detector lookup uses distinct cameras. Nothing is shown when the
        /// view has no root pane.
        /// </summary>
        public void ShowExportDialog(List<IExportToFileRequest> requests, bool videoOnly, bool forManyPeriods)
        {
            IBaseRootPane rootPane;
            if (!tryGetRootPane(out rootPane))
                return;

            // Live export settings are used if any one request is a live channel, even when the
            // others are archive requests.
            var dialog = createDialog(requests.Any(r => r.IsLiveChannel), videoOnly);

            var cameras = requests.Select(r => r.CameraAdapter).ToList();
            setPrivacyVideo(dialog, cameras);
            setArchives(dialog, requests, forManyPeriods);

            // Cleared before AddRange because the collection is reused across dialogs. The dialog
            // is bound only after the collection is filled.
            _selectedCameras.Clear();
            _selectedCameras.AddRange(cameras);
            dialog.BindSelectedCameras(_selectedCameras);

            dialog.ShowMiddleCenter(rootPane);

            // Reset to false in dialog_Closed, whatever the dialog result.
            _archiveController.IsExportDialogOpened = true;

            // Listeners receive the initial masking state, because MaskingPrivacyChanged fires
            // only on later changes. Only plain masking (Apply) leaves masked objects to unmask:
            // NotApply masks nothing, ApplyAndInvert already unmasks all but the marked regions.
            this.Call(ApplyMaskChanged, dialog.MaskingPrivacy == MaskingPrivacy.Apply);
        }

        /// <summary>
        /// The dialog opens with no cameras and with the bookmark's local time range.
        /// getBookmarkCamerasAsync adds the cameras later and sets the privacy-video options once
        /// they load.
        /// </summary>
        public void ShowExportDialog(Bookmark bookmark)
        {
            IBaseRootPane rootPane;
            if (!tryGetRootPane(out rootPane))
                return;

            _bookmark = bookmark;

            var dialog = createDialog(isLive: false, videoOnly: false);

            _selectedCameras.Clear();
            dialog.BindSelectedCameras(_selectedCameras);
            dialog.TimeRange = bookmark.LocalTimeRange;

            dialog.ShowMiddleCenter(rootPane);

            _archiveController.IsExportDialogOpened = true;

            // Same initial masking report as in the request overload.
            this.Call(ApplyMaskChanged, dialog.MaskingPrivacy == MaskingPrivacy.Apply);

            // Cancels a load still running for an earlier bookmark dialog, so its cameras cannot
            // land in the reused _selectedCameras.
            _loadCamerasToken?.Dispose();
            _loadCamerasToken = new CancellationDisposable();
            // Fire-and-forget. The task catches its own exceptions, so nothing awaits it here.
            _ = getBookmarkCamerasAsync(dialog, bookmark, _loadCamerasToken.Token);
        }

        /// <summary>
        /// Resolves the bookmark's camera access points within the root for the bookmark's domain,
        /// then updates the open dialog.
        /// </summary>
        private async Task getBookmarkCamerasAsync(ExportNotesDialog dialog, Bookmark bookmark, global::System.Threading.CancellationToken token)
        {
            try
            {
                var camerasId = bookmark.CameraDescriptions.Descriptions.Select(d => d.CameraAccessPoint);
                var root = _businessProvider.RootCollection.GetRoot(bookmark.Domain);
                var cameras = await _businessProvider.GetCameraAdaptersAsync(camerasId, root, token);

                // The dialog may have closed during the await, and closing disposes the token.
                // Without this check, the cameras would still be added to _selectedCameras and set
                // on a disposed dialog.
                if (token.IsCancellationRequested)
                    return;

                // The privacy options need the cameras, so they are set here rather than when the
                // dialog opened.
                setPrivacyVideo(dialog, cameras);

                // The dialog is bound to this collection, so the cameras appear in it as soon as
                // they are added.
                _selectedCameras.AddRange(cameras);
            }
            catch (TaskCanceledException)
            {
            }
            catch (Exception e)
            {
                // Any other failure is only logged, and the dialog stays open with no cameras.
                Log.Error(e, "Loading cameras for bookmark failed");
            }
        }

        /// <summary>
        /// For each distinct camera, keeps the active detectors that some source of type
        /// VmdaSourceType.Vmda reports as its source, and drops cameras left with none. For
        /// example, a camera with three active detectors, of which one has a Vmda source, yields
        /// one entry holding that single detector; a camera with no such detector is omitted.
        /// </summary>
        public IReadOnlyCollection<(ICameraAdapter CameraAdapter, IList<IDetector> Detectors)> GetVmdaTrackingDetectors(IEnumerable<ICameraAdapter> cameras)
        {
            return getRequestDetectors(cameras)
                .Select(item =>
                {
                    // Other source types are excluded, so detectors served only by them are not
                    // returned.
                    var vmdaSources = item.CameraAdapter.GetAvailableVmdaSources()
                        .Where(source => source.Type == VmdaSourceType.Vmda);

                    var detectors = item.Detectors
                        .Where(detector => vmdaSources.Any(src => src.IsSourceFor(detector)))
                        .ToList();
                    return (item.CameraAdapter, (IList<IDetector>)detectors);
                })
                .Where(item => item.Item2.Any())
                .ToList();
        }

        #endregion ShowExportDialog

        /// <summary>
        /// Distinct collapses a camera requested several times into one entry. From what Traverse
        /// yields, only detectors with IsActivated set are kept.
        /// </summary>
        private IEnumerable<(ICameraAdapter CameraAdapter, List<IDetector> Detectors)>
            getRequestDetectors(IEnumerable<ICameraAdapter> cameras)
        {
            return cameras.Distinct().Select(cameraAdapter =>
            {
                var detectorsApiImplExport = cameraAdapter.Camera.Detectors.Traverse()
                    .Where(detector => detector.IsActivated).ToList();

                return (cameraAdapter, detectorsApiImplExport);
            }).ToList();
        }

        /// <summary>
        /// Reports visibility only when the sender is an IDialog; any other sender is ignored.
        /// </summary>
        private void onVisibleChanged(object o, EventArgs e)
        {
            var dialog = o as IDialog;
            if (dialog != null)
                DropDownPanelVisibleChanged.Call(this, dialog.IsVisible);
        }

        /// <summary>
        /// Does nothing; each dialog's handlers, token and resources are released in dialog_Closed
        /// instead.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Unsubscribes Closed and VisibleChanged before disposal, so neither handler runs for this
        /// dialog again.
        /// </summary>
        private void disposeDialog(ExportNotesDialog dialog)
        {
            if (dialog == null)
                return;

            dialog.Closed -= dialog_Closed;
            dialog.VisibleChanged -= onVisibleChanged;
            dialog.Dispose();
        }

        /// <summary>
        /// The order matters. Settings are saved before export, so they persist even when the
        /// supervisor check then fails, and the cleanup at the end runs for every result.
        /// </summary>
        private void dialog_Closed(object sender, EventArgs e)
        {
            var dialog = sender as ExportNotesDialog;
            if (dialog == null)
                return;

            _archiveController.IsExportDialogOpened = false;

            if (dialog.DialogResult == DialogResult.OK)
            {
                saveExportSettings(dialog);

                // Printing skips the supervisor check and exports with print set to true.
                if (dialog.IsPrintRequested)
                    doExport(dialog, true);
                else
                {
                    bool isAuthenticated = true;
                    // If none of the user's roles has a supervisor, isAuthenticated stays true and
                    // the export proceeds without extra credentials.
                    IRole role = getSupervisorForExport();
                    if (role != null)
                    {
                        // Checks the supervisor login and password typed into the dialog against
                        // that role; only AccessAllowed counts as success.
                        AuthenticationResult result = _businessProvider.MainSecurityManager.VerifySupervisorCredentials(role, dialog.SupervisorLogin, dialog.SupervisorPassword);
                        isAuthenticated = result.AuthenticateCode == AuthenticateResponseEx.Types.EAuthenticateCode.AccessAllowed;

                        if (!isAuthenticated)
                        {
                            Log.Warn("Export error: incorrect user login or password!");
                            // The notification manager is resolved here and may be absent, in
                            // which case only the log entry remains.
                            DRAREREX.Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<INotificationPanelManager>()?.AddMessage(StringResources.ExportPanel_ExportError + ": " + StringResources.ConnectionForm_InvalidUserNameOrPassword, false, false, false);
                        }
                    }

                    if (isAuthenticated)
                        doExport(dialog, false);
                }
            }
            else
                onCancel();

            // The last secondary dialog is stored for every outcome, OK or not, and createDialog
            // reads it back when opening the next dialog.
            var dialogSettings = _businessProvider.DialogSettings;
            dialogSettings.ExportNotesSettings.SelectedSecondaryDialog = dialog.LastSecondaryDialog;
            dialogSettings.Save();

            _bookmark = null;

            // Cancels a bookmark camera load that may still be running, so it stops touching the
            // dialog disposed below.
            _loadCamerasToken?.Dispose();

            disposeDialog(dialog);
        }

        /// <summary>
        /// Copies the dialog's choices into its ExportSettings object and saves them. Format, path
        /// and text styling are always written, but the video-specific fields are written only when
        /// that object implements IExportUserSettings.
        /// </summary>
        private void saveExportSettings(ExportNotesDialog dialog)
        {
            var settings = dialog.ExportSettings;
            settings.OutputFormat = dialog.OutputFormat;
            settings.OutputPath = dialog.OutputPath;

            if (settings is IExportUserSettings userSettings)
            {
                userSettings.Fps = dialog.Fps;
                userSettings.Speed = dialog.Speed;
                userSettings.FrameFrequency = dialog.FrameFrequency;
                userSettings.MaxFileSizeInMb = dialog.MaxFileSizeInMb;
                userSettings.VideoCodec = dialog.VideoCodec;
                userSettings.VideoCodecQuality = dialog.VideoCodecQuality;
                userSettings.VideoResolution = dialog.VideoResolution;
                userSettings.MaskingPrivacy = dialog.MaskingPrivacy;
                userSettings.AddPlayer = dialog.AddPlayer;
                userSettings.IncludeAudio = dialog.IncludeAudio;
                userSettings.AddBookmarkMarkers = dialog.AddBookmarkMarkers;
            }

            settings.TextColor = dialog.TextColor;
            settings.TextFont = dialog.TextFont;
            settings.SubtitleCast = dialog.SubtitleCast;
            settings.TextBackgroundColor = dialog.TextBackgroundColor;
            settings.Save();
        }

        private void onCancel()
        {
            this.Call(CancelRequested);
        }

        /// <summary>
        /// Builds one ExportParams from the dialog's current values. Cameras is the reused
        /// _selectedCameras instance, so the next ShowExportDialog clears and refills what
        /// listeners received.
        /// </summary>
        private void doExport(ExportNotesDialog dialog, bool print)
        {
            var exportParams = new ExportParams
            {
                Print = print,
                Notes = dialog.Notes,
                Path = dialog.OutputPath,
                TimeRange = dialog.TimeRange,
                AllInOne = dialog.AllInOne,
                ApplyMask = dialog.ApplyMask,
                InvertMask = dialog.InvertMask,
                AddPlayer = dialog.AddPlayer,
                Password = dialog.Password,
                Format = dialog.OutputFormat,
                TrackDetectors = dialog.TrackDetectors,
                Cameras = _selectedCameras,
                Bookmark = _bookmark
            };

            this.Call(DoExport, exportParams);
        }

        /// <summary>
        /// Takes the SupervisorForExport of the first role that has one; null means no supervisor
        /// check is needed.
        /// </summary>
        private IRole getSupervisorForExport()
        {
            return _businessProvider.MainSecurityManager.CurrentUser.Roles
                .Select(r => r.SupervisorForExport).FirstOrDefault(s => s != null);
        }

        /// <summary>
        /// Subscribes Closed, VisibleChanged and MaskingPrivacyChanged, then loads the live or
        /// archive export settings into the new dialog.
        /// </summary>
        private ExportNotesDialog createDialog(bool isLive, bool videoOnly)
        {
            IRole supervisor = getSupervisorForExport();
            // The last argument tells the dialog whether a supervisor role applies. The stored
            // secondary dialog selection restores the previous choice.
            var dialog = new ExportNotesDialog(_archiveController, _factory, _factory.CreateGraphicControlRenderer(), _businessProvider.DialogSettings.ExportNotesSettings.SelectedSecondaryDialog, supervisor != null);
            dialog.Closed += dialog_Closed;
            dialog.VisibleChanged += onVisibleChanged;
            // Later masking changes are forwarded with the same rule as the initial report in
            // ShowExportDialog.
            dialog.MaskingPrivacyChanged += (s, e) => this.Call(ApplyMaskChanged, dialog.MaskingPrivacy == MaskingPrivacy.Apply);
            onVisibleChanged(this, EventArgs.Empty);

            // isLive selects the live export settings; otherwise the archive export settings are
            // used.
            var exportSettings = (isLive ? _businessProvider.LiveExportSettings : (IBaseExportSettings)_businessProvider.ArchiveExportSettings);
            dialog.SetExportSettings(exportSettings, isLive, videoOnly);
            return dialog;
        }

        /// <summary>
        /// Fails when the view has no root pane, and both ShowExportDialog overloads then return
        /// without creating a dialog.
        /// </summary>
        private bool tryGetRootPane(out IBaseRootPane rootPane)
        {
            rootPane = _view.GetRootPane();
            return rootPane != null;
        }

        /// <summary>
        /// Passes the dialog two things: the main-domain permission to show privacy video in the
        /// archive, and the VMDA tracking detectors per camera.
        /// </summary>
        private void setPrivacyVideo(ExportNotesDialog dialog, IReadOnlyCollection<ICameraAdapter> cameras)
        {
            var privacyVideoExportIsPermitted = SecurityPermissionChecker.CheckFeatureAccessForMainDomain(EFeatureAccess.FeatureAccessAllowShowPrivacyVideoInArchive);
            var requestDetectorsVmda = GetVmdaTrackingDetectors(cameras);
            dialog.SetShowPrivacyVideo(privacyVideoExportIsPermitted, requestDetectorsVmda);
        }

        private void setArchives(ExportNotesDialog dialog, List<IExportToFileRequest> requests, bool forManyPeriods)
        {
            // With a single request, the time range and sources are set only if that request has
            // archives. With two or more requests they are always set, which also keeps First
            // below from running on an empty list.
            bool exportLiveArchive = requests.Count > 1;
            if (requests.Count(o => o.Archives != null) != 1 && !exportLiveArchive)
                return;

            TimeRange requestTimeRange = requests.First().CurrentSelection;

            // A range is preset only for a single shared period. Two requests with the same
            // selection give the dialog that range in local time, while differing selections, or
            // forManyPeriods, give TimeRange.Empty.
            dialog.TimeRange = !forManyPeriods && (requests.Count == 1 || requests.All(request => request.CurrentSelection == requestTimeRange))
                ? requestTimeRange.ToLocalTime()
                : TimeRange.Empty;

            var archiveSources = new Dictionary<ICameraAdapter, IEnumerable<IArchiveDataSource>>();
            foreach (var request in requests)
            {
                // Requests without archives contribute no time picker source.
                if (request.Archives == null)
                    continue;

                // Requests for the same camera merge their archives: archives A and then B for one
                // camera become a single list A, B.
                if (!archiveSources.ContainsKey(request.CameraAdapter))
                    archiveSources.Add(request.CameraAdapter, request.Archives);
                else
                {
                    var oldArchives = archiveSources[request.CameraAdapter].ToList();
                    oldArchives.AddRange(request.Archives);
                    archiveSources[request.CameraAdapter] = oldArchives;
                }
            }

            dialog.SetTimePickerSource(archiveSources);
        }

        #endregion

        #endregion
    }
}
