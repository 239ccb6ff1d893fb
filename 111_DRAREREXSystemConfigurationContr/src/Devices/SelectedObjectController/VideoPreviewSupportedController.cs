/*
 * Base for selected-object controllers that show a live camera preview next to their grid. Start
 * finds the camera that is the selected object or one of its ancestors and follows its camera
 * adapter on the main thread. The first adapter adds the preview and hooks the stream-type event,
 * and each adapter goes to SetCamera. SetCamera feeds the preview controller and reconnects
 * motion-detection tracking for the preview viewport. Stop undoes these steps and clears Camera so
 * the next Start adds the preview again.
 */
namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
    using global::System;
    using global::System.Linq;
    using global::System.Reactive.Disposables;
    using global::System.Reactive.Linq;
    using global::System.Threading.Tasks;
    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.System.Configuration.Contracts.Devices.ConfigurableObject;
    using DRAREREX.BusinessLayer.Utility;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
    using DRAREREX.Framework.UI.GraphicControls;
    using DRAREREX.Framework.UI.Utility;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.Utility.Logging;
    using DRAREREX.System.Video.Contracts.Model;
    using DRAREREX.BusinessLayer.Contracts;
    using Configuration;
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
    using DRAREREX.BusinessLayer.Contracts.MediaSource;

    public abstract class VideoPreviewSupportedController : GridSupportedController
    {
        /// <summary>
        /// Set only by the first adapter after Start and cleared in Stop; it marks that the preview
        /// was added, and later adapters leave it unchanged.
        /// </summary>
        protected ICameraAdapter Camera;
        private IDisposable _cameraSubscription;

        private readonly IGridWithPreview _control;
        protected readonly IVideoMonitorModelProxy VideoMonitorModel;

        protected PreviewController PreviewController { get; }

        protected VideoPreviewSupportedController(IRootConfigurableObject rootConfigurableObject, IDeviceConfigurationDialog view, IDisplayableObject selectedObject,
            PreviewController previewController, IGridWithPreview control, IVideoMonitorModelProxy model) :
            base(rootConfigurableObject, view, selectedObject, control)
        {
            // control and previewController must not be null, while model is stored without a
            // check.
            _control = control.ArgumentNotNull(nameof(control));
            PreviewController = previewController.ArgumentNotNull(nameof(previewController));
            VideoMonitorModel = model;
        }

        protected new IDeviceConfigurationDialog View => (IDeviceConfigurationDialog)base.View;

        public override void Start()
        {
            if (IsStarted)
            {
                return;
            }

            // With no camera among the selected object and its ancestors, no preview is added and
            // only the base start runs.
            var cameraConfigurableObject = getCameraFromSelectedObjectParents();
            if (cameraConfigurableObject != null)
            {
                _cameraSubscription = cameraConfigurableObject.Camera.ObserveOnMain().Subscribe((camera) =>
                {
                    if (Camera == null)
                    {
                        Camera = camera;
                        View.VideoPreview.VideoStreamTypeChangeRequested += view_VideoStreamTypeChangeRequested;
                        _control.AddPreview(View.VideoPreview);
                    }

                    SetCamera(camera);
                });
            }
            base.Start();
        }

        public override void Stop()
        {
            if (!IsStarted)
            {
                return;
            }

            _cameraSubscription?.Dispose();
            // Tracking is disconnected while the preview controller still holds the viewport id,
            // before the preview and camera are removed.
            View.VideoPreview.VideoStreamTypeChangeRequested -= view_VideoStreamTypeChangeRequested;
            disconnectVmdaSource();

            _control.RemovePreview();
            PreviewController.RemoveCamera();
            Camera = null;
            base.Stop();
        }

        private ICameraConfigurableObject getCameraFromSelectedObjectParents()
        {
            return RootConfigurableObject.GetItemOrParentOfType(SelectedObject.Guid, DisplayableObjectType.Camera) as ICameraConfigurableObject;
        }

        private void view_VideoStreamTypeChangeRequested(object sender, global::System.EventArgs e)
        {
            // Passing null makes SetCamera reuse the preview controller's current adapter, so only
            // the stream access point is chosen again.
            SetCamera(null);
        }

        protected virtual void SetCamera(ICameraAdapter camera)
        {
            // Old tracking is dropped first, so a camera change or denied access never leaves it
            // attached to the viewport.
            disconnectVmdaSource();

            var adapter = camera ?? PreviewController.CameraAdapter;

            // Without any camera access the preview is cleared and tracking stays disconnected.
            if (!SecurityPermissionChecker.HasAnyCameraAccess(adapter))
            {
                PreviewController.SetCamera(null, null);
                return;
            }

            // Prefers the stream chosen in the preview, else the camera's first access point;
            // either can be null.
            var normalizedUri = View.VideoPreview?.VideoStreamAccessPoint
                ?? adapter?.Camera?.VideoStreamAccessPoints.FirstOrDefault();
            PreviewController.SetCamera(adapter,normalizedUri,CameraStreamResolution.Main);
            connectVmdaSource();
        }

        private void connectVmdaSource()
        {
            // -1 is treated as no preview viewport, so there is nothing to attach tracking to.
            if (PreviewController.CameraPreviewViewportId == -1)
            {
                return;
            }

            var vmdaSources = getVmdaSources();
            if (vmdaSources.Any() && VideoMonitorModel.Model != null)
            {
                VideoMonitorModel.Model.ConnectVmdaTracking(PreviewController.CameraPreviewViewportId, vmdaSources);
            }
        }

        private void disconnectVmdaSource()
        {
            if (PreviewController.CameraPreviewViewportId == -1 || VideoMonitorModel.Model == null)
            {
                return;
            }

            VideoMonitorModel.Model.DisconnectVmdaTracking(PreviewController.CameraPreviewViewportId);
        }

        private IVmdaSource[] getVmdaSources()
        {
            // Returns only motion-detection sources, or an empty array when no adapter is set,
            // which connectVmdaSource treats as nothing to connect.
            return PreviewController.CameraAdapter == null
                ? Array.Empty<IVmdaSource>()
                : PreviewController.CameraAdapter.GetAvailableVmdaSources().Where(source => source.Type == VmdaSourceType.MotionDetection).ToArray();
        }
    }
}
