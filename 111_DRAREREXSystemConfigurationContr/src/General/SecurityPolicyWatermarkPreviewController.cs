/*
 * Runs a live camera preview with a watermark beside the password policy editor, so the chosen
 * watermark preset can be seen on real video. The constructor attaches the editor and panel
 * handlers and subscribes to the domain camera collection. Start creates the device preview once,
 * and the toggle flips _previewActive, which gates most handlers. Connecting a camera removes the
 * previous source and asks the video factory for a frame drawn through one shared watermark
 * renderer, whose text is the current user's name and whose parameters come from the editor.
 * _viewportId, _videoFrame and _connectedCameraName describe the live stream and are cleared
 * together by removeSource. Dispose stops the preview before releasing every subscription.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Windows.Forms;
using Norvivio.Bl.Security;
using DynamicData;
using DRAREREX.BusinessLayer.Configuration;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Common;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Factories.Contracts;
using StringResources = DRAREREX.Framework.UI.LocalizableResources.StringResources;

namespace DRAREREX.System.Configuration.Controllers.General
{
    public sealed class SecurityPolicyWatermarkPreviewController : IDisposable
    {
        private readonly PasswordPolicySettingsEditor _editor;
        private readonly SecurityPolicyWatermarkPreviewPanel _previewPanel;
        private readonly IGeneralConfigurationDialog _dialog;
        private readonly IRootContainer _root;
        private readonly IUIControlsFactory _controlsFactory;
        private readonly IVideoMonitorModelProxy _videoMonitorModel;
        private readonly IVideoControlsFactory _videoControlsFactory;
        private readonly IConfigurableWatermarkRenderer _watermarkRenderer;

        private readonly CompositeDisposable _cleanup = new CompositeDisposable();

        private IDevicePreview _devicePreview;
        private IVideoFrame _videoFrame;
        /// <summary>
        /// -1 means no viewport is allocated in the monitor model. Every stream path checks it.
        /// </summary>
        private int _viewportId = -1;
        /// <summary>
        /// Name of the camera now streaming, or empty. It is set only after a successful connect
        /// and lets a repeat request for the same camera be skipped.
        /// </summary>
        private string _connectedCameraName = string.Empty;
        /// <summary>
        /// True from the toggle-on until stopPreview. Hiding the editor removes the stream but
        /// leaves this true, so showing the editor again reconnects.
        /// </summary>
        private bool _previewActive;

        public SecurityPolicyWatermarkPreviewController(
            PasswordPolicySettingsEditor editor,
            SecurityPolicyWatermarkPreviewPanel previewPanel,
            IGeneralConfigurationDialog dialog,
            IRootContainer root,
            IUIControlsFactory controlsFactory,
            IVideoControlsFactory videoControlsFactory,
            IVideoMonitorModelProxy videoMonitorModel)
        {
            _editor = Guard.ArgumentNotNull(editor, nameof(editor));
            _previewPanel = Guard.ArgumentNotNull(previewPanel, nameof(previewPanel));
            _dialog = Guard.ArgumentNotNull(dialog, nameof(dialog));
            _root = Guard.ArgumentNotNull(root, nameof(root));
            _videoMonitorModel = Guard.ArgumentNotNull(videoMonitorModel, nameof(videoMonitorModel));
            _videoControlsFactory = Guard.ArgumentNotNull(videoControlsFactory, nameof(videoControlsFactory));
            _controlsFactory = Guard.ArgumentNotNull(controlsFactory, nameof(controlsFactory));
            // One renderer is created here and passed to every frame. Preset changes update its
            // text and parameters in place rather than replacing it.
            _watermarkRenderer = _controlsFactory.CreateConfigurableWatermarkRenderer();

            _editor.WatermarkPreviewToggleRequested += editor_WatermarkPreviewToggleRequested;
            _editor.WatermarkPresetSelectionChanged += editor_WatermarkPresetSelectionChanged;
            _editor.VisibleChanged += editor_VisibleChanged;
            _previewPanel.CameraChanged += previewPanel_CameraChanged;
            _previewPanel.LayoutBoundsChanged += previewPanel_LayoutBoundsChanged;
            _cleanup.Add(Disposable.Create(() =>
            {
                _editor.WatermarkPreviewToggleRequested -= editor_WatermarkPreviewToggleRequested;
                _editor.WatermarkPresetSelectionChanged -= editor_WatermarkPresetSelectionChanged;
                _editor.VisibleChanged -= editor_VisibleChanged;
                _previewPanel.CameraChanged -= previewPanel_CameraChanged;
                _previewPanel.LayoutBoundsChanged -= previewPanel_LayoutBoundsChanged;
            }));

            // The camera subscription starts in the constructor, before Start. Refreshes that
            // happen while the preview is inactive only repopulate the list; they return before
            // connecting.
            subscribeCameraChanges();
        }

        public void Start()
        {
            // Start is idempotent. showPreviewPanel calls it every time the panel is shown, but
            // the device preview and its handlers are created only once.
            if (_devicePreview != null)
                return;

            _devicePreview = _controlsFactory.CreateDevicePreview(_videoMonitorModel.FrameTimer);
            _devicePreview.PreviewSizeChanged += devicePreview_PreviewSizeChanged;
            _previewPanel.SetDevicePreview(_devicePreview);
            _videoMonitorModel.Model.ViewportUpdated += videoMonitorModel_ViewportUpdated;
            // These handlers go into the same _cleanup, so stopping the preview keeps them; they
            // are released only by Dispose.
            _cleanup.Add(Disposable.Create(() =>
            {
                _devicePreview.PreviewSizeChanged -= devicePreview_PreviewSizeChanged;
                _videoMonitorModel.Model.ViewportUpdated -= videoMonitorModel_ViewportUpdated;
            }));

            populatePreviewCameras();
        }

        public void Dispose()
        {
            // The preview is stopped first, while the device preview and model handlers are still
            // attached, so the viewport is removed and the side panel hidden before the
            // subscriptions are released.
            stopPreview();
            _cleanup.Dispose();
        }

        public void OnPolicyRestored(ISecurityPolicySettings settings)
        {
            _editor.RefreshWatermarkPresets(settings);
            updateWatermarkRenderParams();
            // With the same camera still connected, connectSelectedPreview returns at once, so
            // only the renderer parameters change.
            if (_previewActive)
                connectSelectedPreview();
        }

        private void editor_WatermarkPreviewToggleRequested(object sender, EventArgs e)
        {
            if (_previewActive)
                stopPreview();
            else
                startPreview();
        }

        private void editor_WatermarkPresetSelectionChanged(object sender, EventArgs e)
        {
            if (!_previewActive)
                return;

            updateWatermarkRenderParams();
            // Redraws the current frame so the new preset shows without waiting for the next
            // viewport update.
            _videoFrame?.ProcessContentUpdate();
        }

        private void editor_VisibleChanged(object sender, EventArgs e)
        {
            if (!_previewActive)
                return;

            if (_editor.Visible)
                restorePreviewPanel();
            else
                removeSource();
        }

        private void previewPanel_CameraChanged(object sender, EventArgs e)
        {
            if (!_previewActive)
                return;

            connectSelectedPreview();
        }

        private void previewPanel_LayoutBoundsChanged(object sender, EventArgs e)
        {
            if (_previewActive)
                _dialog.RelayoutSidePanel();
        }

        private void videoMonitorModel_ViewportUpdated(object sender, DataEventArgs<IEnumerable<int>> e)
        {
            // e.Data holds the ids of viewports that changed. Only an update for this controller's
            // viewport triggers a redraw.
            if (_viewportId == -1 || !e.Data.Contains(_viewportId))
                return;

            _videoFrame?.ProcessContentUpdate();
        }

        private void devicePreview_PreviewSizeChanged(object sender, EventArgs e)
        {
            if (!_previewActive || _viewportId == -1)
                return;

            // Keeps the model's viewport matched to the size of the preview control.
            var previewSize = getPreviewSize();
            if (!previewSize.IsEmpty)
                _videoMonitorModel.Model?.ChangeViewportSize(_viewportId, previewSize);
        }

        private void startPreview()
        {
            _previewActive = true;
            showPreviewPanel();
        }

        private void restorePreviewPanel()
        {
            // A non-null Parent means the panel is still docked in the dialog, so only the stream
            // needs reconnecting. Otherwise the full show path runs again.
            if (_previewPanel.Parent != null)
            {
                connectSelectedPreview();
                return;
            }

            showPreviewPanel();
        }

        private void showPreviewPanel()
        {
            // Start must run before the camera refresh below, because connecting reads
            // _devicePreview for its size and hands it the frame.
            Start();
            _dialog.ShowSidePanel(_previewPanel);
            _editor.UpdatePreviewToggleState(true);
            refreshPreviewCameras();
        }

        private void stopPreview()
        {
            _previewActive = false;
            _editor.UpdatePreviewToggleState(false);
            removeSource();
            _dialog.HideSidePanel();
            // Clears any error text so it is not shown the next time the panel opens.
            _previewPanel.SetMessage(string.Empty);
        }

        private void connectSelectedPreview()
        {
            var selectedCameraName = _previewPanel.SelectedCameraName;
            // Reconnecting the same camera would drop and re-allocate the viewport for no gain.
            if (isSameCameraAlreadyConnected(selectedCameraName))
                return;

            var camera = getCameraByName(selectedCameraName);
            // The old source is removed even when the new camera fails. For example, switching to
            // a camera with no usable access point leaves the panel showing only the
            // StreamUnavailable message.
            var connectionError = getPreviewConnectionError(camera, out var accessPoint);
            removeSource();

            if (connectionError != null)
            {
                _previewPanel.SetMessage(connectionError);
                return;
            }

            // Parameters are refreshed before the frame is built, so the first frames already
            // carry the current preset.
            updateWatermarkRenderParams();

            var previewSize = getPreviewSize();
            var streamParams = new VideoStreamParams
            {
                AccessPoint = accessPoint,
                Resolution = CameraStreamResolution.Auto,
                ViewPortSize = previewSize
            };

            _videoFrame = _videoControlsFactory.PreparePreviewForCamera(
                camera,
                _videoMonitorModel,
                previewSize,
                streamParams,
                false,
                _watermarkRenderer,
                out _viewportId);

            // Both outputs are required. On failure _connectedCameraName stays empty, so the next
            // request tries again.
            if (_videoFrame == null || _viewportId == -1)
            {
                _previewPanel.SetMessage(StringResources.PasswordPolicyEditor_WatermarkPreview_StreamUnavailable);
                return;
            }

            _previewPanel.SetMessage(string.Empty);
            _devicePreview.SetPreviewSource(_videoFrame);
            // The broken-connection flag is copied only from adapters that carry a Camera object.
            if (camera.Camera != null)
                _videoFrame.IsConnectionBroken = camera.IsConnectionBroken;

            // Recorded last, so only a fully set-up stream counts as connected.
            _connectedCameraName = selectedCameraName;
        }

        private bool isSameCameraAlreadyConnected(string selectedCameraName)
        {
            // An empty selection never counts as already connected, even if a frame is live.
            return !selectedCameraName.IsNullOrEmpty()
                   && string.Equals(_connectedCameraName, selectedCameraName, StringComparison.Ordinal)
                   && _videoFrame != null
                   && _viewportId != -1;
        }

        private void removeSource()
        {
            // RemoveSource is called only when a viewport was allocated. Resetting to -1 makes
            // repeated calls harmless for the model.
            if (_viewportId != -1)
            {
                _videoMonitorModel.Model?.RemoveSource(_viewportId);
                _viewportId = -1;
            }

            _devicePreview?.RemovePreviewSource();
            _videoFrame = null;
            _connectedCameraName = string.Empty;
        }

        private void subscribeCameraChanges()
        {
            if (_root.DomainComponentCollections?.Cameras == null)
                return;

            // A DynamicData Connect stream first emits the current items as Add changes, so
            // existing cameras trigger one refresh when the subscription starts.
            _cleanup.Add(_root.DomainComponentCollections.Cameras.Connect()
                .ObserveOnMain()
                .Subscribe(onCamerasCollectionChanged));
        }

        private void onCamerasCollectionChanged(IChangeSet<ICameraAdapter, string> changes)
        {
            // Only Add, Remove and Update changes matter here; other reasons, such as Refresh, are
            // ignored.
            var cameraChanged = changes.Any(c => c.Reason.In(
                ChangeReason.Add,
                ChangeReason.Remove,
                ChangeReason.Update));

            if (!cameraChanged)
                return;

            refreshPreviewCameras();
        }

        private void refreshPreviewCameras()
        {
            var selectedCameraName = _previewPanel.SelectedCameraName;
            // When the panel has no selection, the connected camera's name is reused, so
            // repopulating the list keeps the camera that is streaming.
            if (selectedCameraName.IsNullOrEmpty())
                selectedCameraName = _connectedCameraName;

            populatePreviewCameras(selectedCameraName);
            if (!_previewActive)
                return;

            // While active with no listed cameras, the stream is dropped and the NoCamera message
            // is shown instead.
            if (!getAvailableCameras().Any())
            {
                removeSource();
                _previewPanel.SetMessage(StringResources.PasswordPolicyEditor_WatermarkPreview_NoCamera);
                return;
            }

            _previewPanel.SetMessage(string.Empty);
            connectSelectedPreview();
        }

        private void populatePreviewCameras(string selectedCameraName = null)
        {
            var cameras = getAvailableCameras()
                .Select(c => new Pair<string, string>(c.DisplayIdWithName, c.Name))
                .ToList();

            _previewPanel.SetCameras(cameras, selectedCameraName);
        }

        private IEnumerable<ICameraAdapter> getAvailableCameras()
        {
            // Lazy and evaluated again on every call, so each caller sees the collection as it is
            // at that moment.
            var allCameras = _root.DomainComponentCollections?.Cameras?.Items;
            if (allCameras == null)
                yield break;

            foreach (var camera in allCameras)
            {
                // A camera with a Camera object is listed even without live view rights;
                // getPreviewConnectionError reports no access for it later. A camera without one
                // is listed only if CheckCameraAccess allows live monitoring.
                if (camera?.Camera != null ||
                    SecurityPermissionChecker.CheckCameraAccess(camera, ECameraAccess.CameraAccessMonitoring))
                {
                    yield return camera;
                }
            }
        }

        /// <summary>
        /// Exact, case-sensitive match on Name. An empty or null name returns null without
        /// searching.
        /// </summary>
        private ICameraAdapter getCameraByName(string cameraName)
        {
            return !cameraName.IsNullOrEmpty()
                ? _root.DomainComponentCollections?.Cameras?.Items
                    ?.FirstOrDefault(c => c.Name == cameraName)
                : null;
        }

        /// <summary>
        /// Returns null when the camera can stream and sets accessPoint. Otherwise it returns the
        /// message to show, and accessPoint stays empty unless a lookup below ran and found
        /// nothing.
        /// </summary>
        private static string getPreviewConnectionError(ICameraAdapter camera, out string accessPoint)
        {
            accessPoint = string.Empty;
            if (camera == null)
                return StringResources.PasswordPolicyEditor_WatermarkPreview_NoCamera;

            // Adapters without a Camera object skip this check; they are listed only when the same
            // access check already passed in getAvailableCameras.
            if (camera.Camera != null &&
                !SecurityPermissionChecker.CheckCameraAccess(camera, ECameraAccess.CameraAccessMonitoring))
            {
                return StringResources.PasswordPolicyEditor_WatermarkPreview_NoAccess;
            }

            // Prefers the default channel's access point and falls back to the first non-empty
            // stream access point of the camera.
            accessPoint = camera.DefaultVideoChannel?.ChannelAccessPoint;
            if (accessPoint.IsNullOrEmpty() && camera.Camera != null)
            {
                accessPoint = camera.Camera.VideoStreamAccessPoints
                    .FirstOrDefault(ap => !ap.IsNullOrEmpty());
            }

            return !accessPoint.IsNullOrEmpty()
                ? null
                : StringResources.PasswordPolicyEditor_WatermarkPreview_StreamUnavailable;
        }

        private Size getPreviewSize()
        {
            var previewSize = _devicePreview.PreviewSize;
            // Before the preview control has a real size, for example 0×0 before the side panel is
            // laid out, the default watermark preview size is used instead. Requires Start to have
            // created _devicePreview.
            return !previewSize.IsEmpty && previewSize.Width > 0 && previewSize.Height > 0
                ? previewSize
                : GlobalConsts.DEFAULT_WATERMARK_PREVIEW_SIZE;
        }

        private void updateWatermarkRenderParams()
        {
            if (_watermarkRenderer == null)
                return;

            _watermarkRenderer.SetDisplayText(getPreviewWatermarkText());
            _watermarkRenderer.SetRenderParams(_editor.GetActiveWatermarkRenderParams());
        }

        private string getPreviewWatermarkText()
        {
            // The watermark shows the signed-in user's name, or nothing when there is no current
            // user.
            return _root.SecurityManager?.CurrentUser?.Name ?? string.Empty;
        }
    }
}
