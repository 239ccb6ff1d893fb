/*
 * Drives the device configuration dialog when a telemetry device is selected, and adds an optional
 * tag-n-track setup. The setup is built from SetCamera, and only when the license allows it and
 * the camera's first telemetry reports capabilities. It creates an overview camera preview, a view
 * for linking cameras and a calibration-point view. Each linked camera maps to a tracker on the
 * telemetry unit. Calibration points take the telemetry's current absolute PTZ position and are
 * written back to that tracker's CalibrationInfo. The _isTagNTrackStart flag gates the event
 * handlers. Stop undoes the setup before calling base.Stop, and Dispose releases the views it
 * created.
 */
using Norvivio.Bl.Primitive;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TagNTrack;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Factories.Contracts;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Norvivio.Bl.Security;
using DRAREREX.Framework.UI.Controllers;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Model;

#nullable enable

namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
    public class SelectedTelemetryController : TestObjectController
    {
        private readonly IBusinessLayerProvider _blProvider;
        private readonly ITelemetryUnitTypeDescriptor _telemetryUnit;
        private readonly IVideoControlsFactory _videoControlsFactory;
        private ITelemetry? _telemetry;
        private IDevicePreview? _overviewCameraPreview;
        private PreviewController? _overviewCameraController;
        private readonly ITelemetryControl _telemetryControl;
        private ITelemetryToCameraLink? _cameraLinkView;
        private ITagNTrackCalibrationView? _calibrationView;
        /// <summary>
        /// Non-null only while a calibration point's PTZ position is being fetched. Disposing it
        /// cancels that fetch.
        /// </summary>
        private CancellationDisposable? _pointAddTokenSource;
        /// <summary>
        /// Set only after startTagNTrack has wired every view and handler, and cleared in Stop.
        /// SetCamera and the handlers check it before touching the tag-n-track views.
        /// </summary>
        private bool _isTagNTrackStart;
        /// <summary>
        /// Holds the subscription to the Updated stream of the tracker currently shown. Assigning a
        /// new disposable disposes the previous one, so only one tracker is watched at a time.
        /// </summary>
        private readonly SerialDisposable _trackerDescriptorSubscription = new();
        /// <summary>
        /// Binding of the linked-camera list to the latest telemetry descriptor. It is replaced on
        /// every descriptor update and disposed in Stop.
        /// </summary>
        private IDisposable? _telemetryDescriptorSubscription;

        public SelectedTelemetryController(IRootConfigurableObject rootConfigurableObject,
            IDeviceConfigurationDialog view, IDisplayableObject selectedObject, PreviewController previewController,
            IVideoControlsFactory videoControlsFactory,
            IBusinessLayerProvider businessLayerProvider, IVideoMonitorModelProxy model)
            : base(rootConfigurableObject, view, selectedObject, previewController, view.TelemetryControl, model)
        {
            _telemetryControl = view.TelemetryControl;
            _videoControlsFactory = videoControlsFactory;

            CheckSelectedObject(DisplayableObjectType.Telemetry);

            _blProvider = businessLayerProvider;

            // The selected object's business object must be a telemetry unit descriptor. Any other
            // type makes construction fail here.
            _telemetryUnit = SelectedConfigurableObject.BusinessObject as ITelemetryUnitTypeDescriptor ?? throw new InvalidOperationException();

            Cleanup.Add(_trackerDescriptorSubscription);
        }

        public override void Start()
        {
            base.Start();

            _telemetryControl.SetCaptionAndTooltipForTestButton(StringResources.DeviceConfiguration_TestRelayOrTelemetryButton_Text,
                StringResources.DeviceConfiguration_TestRelayOrTelemetryButton_ToolTip);
        }

        /// <summary>
        /// Forwards the camera to the base class and then decides whether tag-n-track applies. Once
        /// tag-n-track is running, a new camera does not rebuild it; a null camera tears it down
        /// through Stop.
        /// </summary>
        protected override void SetCamera(ICameraAdapter? camera)
        {
            base.SetCamera(camera);

            if (_isTagNTrackStart)
            {
                if (camera == null)
                {
                    Stop();
                }

                return;
            }

            // Only the first telemetry of the camera is used. With no camera, or a camera without
            // telemetries, this is null and tag-n-track is not started.
            _telemetry = camera?.Telemetries.FirstOrDefault();

            if (Framework.Utility.DependencyInjector.ServiceLocator.GetInstanceOrDefault<ILicenseTypeService>().IsTagNTrackAvailable &&
                _telemetry?.TelemetryCapabilities != null)
            {
                startTagNTrack();
            }
        }

        /// <summary>
        /// Builds the tag-n-track part of the dialog. It creates the overview preview, the
        /// camera-link view and the calibration view, hooks up their events, places them on the
        /// telemetry control and subscribes to descriptor updates. The views and handlers must all
        /// exist before _isTagNTrackStart is set, because Stop unwinds every one of them without
        /// further checks.
        /// </summary>
        private void startTagNTrack()
        {
            // This second preview, with its own PreviewController, is separate from the main one
            // and shows the overview camera with its tracking parameters.
            _overviewCameraPreview =
                _videoControlsFactory.ControlsFactory.CreateDevicePreview(
                    VideoMonitorModel.FrameTimer, true);
            _overviewCameraPreview.ShowTrackingParams = true;
            _overviewCameraController = new PreviewController(VideoMonitorModel, _overviewCameraPreview, _videoControlsFactory, false);
            _overviewCameraController.Start();
            
            var domain = _blProvider.RootCollection.GetRoot(_telemetryUnit.Domain);

            // Cameras offered for linking exclude the device's own camera and keep only those with
            // VMDA. Camera is non-null here, because SetCamera only gets this far with a telemetry
            // taken from a non-null camera.
            var dataSourceParams = new CameraDataSourceFilterParams
            {
                ExcludeCamera = Camera!.Name,
                WithVmdaOnly = true,
            };

            var cameraDataSource = new CameraDataSource(domain, dataSourceParams, true);
            Cleanup.Add(cameraDataSource);

            _cameraLinkView = new TelemetryToCameraLink();
            _cameraLinkView.BindAvailableCameras(cameraDataSource);
            _cameraLinkView.CameraSelected += cameraLinkView_CameraSelected;
            _cameraLinkView.LinkedCameraAdded += cameraLinkView_LinkedCameraAdded;
            _cameraLinkView.LinkedCameraRemoved += cameraLinkView_LinkedCameraRemoved;

            _calibrationView = _videoControlsFactory.ControlsFactory.CreateTagNTrackCalibrationView();
            // The calibration view starts in the control's current editing mode, and
            // telemetryControl_CalibrationEditingChanged keeps the two in sync afterwards.
            _calibrationView.CalibrationEditing = _telemetryControl.CalibrationEditing;
            _calibrationView.PointCreated += calibrationView_PointCreated;
            _calibrationView.PointSelected += calibrationView_PointSelected;
            _calibrationView.PointRemoved += calibrationView_PointRemoved;
            _calibrationView.TrackPointRequested += calibrationView_TrackPointRequested;

            _overviewCameraPreview.SetTopControl(_calibrationView);

            _telemetryUnit.EditingStatusChanged += telemetryUnit_EditingStatusChanged;

            _telemetryControl.AddTagNTrackControls(_overviewCameraPreview, _cameraLinkView);
            // Shows the initial calibration warning, if any. telemetryUnit_EditingStatusChanged
            // refreshes it later.
            _telemetryControl.SetTagNTrackParamsValidationStatus(getTagNTrackValidationStatus());
            _telemetryControl.CalibrationEditingChanged += telemetryControl_CalibrationEditingChanged;

            // Each updated telemetry descriptor rebinds the linked-camera list on the UI thread.
            // The previous binding is disposed first, so only one binding is live.
            Cleanup.Add(SelectedConfigurableObject.DescriptorUpdated
                .Select(d => d as ITelemetryUnitTypeDescriptor)
                .Where(d => d != null)
                .ObserveOnMain()
                .Subscribe(descriptor =>
                {
                    _telemetryDescriptorSubscription?.Dispose();
                    _telemetryDescriptorSubscription = _cameraLinkView.BindLinkedCameras(descriptor!.LinkedCameras);
                })
            );

            _isTagNTrackStart = true;
        }

        private void telemetryUnit_EditingStatusChanged(object sender, EventArgs e)
        {
            // The status change may be raised off the UI thread, so the control update is
            // marshalled to the UI when needed.
            CallHelper.AsyncMarshalToUiIfRequired(() =>
            {
                _telemetryControl.SetTagNTrackParamsValidationStatus(getTagNTrackValidationStatus());
            });
        }

        /// <summary>
        /// Returns a warning while the telemetry unit's tag-n-track calibration is not completed,
        /// and null once it is.
        /// </summary>
        private ValidationSummaryMessage? getTagNTrackValidationStatus()
        {
            if (!_telemetryUnit.IsTagNTrackCalibrationCompleted)
            {
                return new ValidationSummaryMessage
            {
                Message = StringResources.TagNTrackParamsValidationStatus,
                MessageType = ValidationSummaryPanelMessageType.Warning
            };
            }

            return null;
        }

        private void telemetryControl_CalibrationEditingChanged(object sender, EventArgs e)
        {
            _calibrationView!.CalibrationEditing = _telemetryControl.CalibrationEditing;
        }

        /// <summary>
        /// Undoes startTagNTrack before the base Stop runs. It unsubscribes the handlers, drops
        /// VMDA tracking on the overview viewport, stops the overview preview, detaches the
        /// calibration view and removes the tag-n-track controls. The views themselves are disposed
        /// only in Dispose, so they stay reusable until then.
        /// </summary>
        public override void Stop()
        {
            if (_isTagNTrackStart)
            {
                _telemetryDescriptorSubscription?.Dispose();

                _telemetryUnit.EditingStatusChanged -= telemetryUnit_EditingStatusChanged;

                _cameraLinkView!.CameraSelected -= cameraLinkView_CameraSelected;
                _cameraLinkView.LinkedCameraAdded -= cameraLinkView_LinkedCameraAdded;
                _cameraLinkView.LinkedCameraRemoved -= cameraLinkView_LinkedCameraRemoved;

                disconnectOverviewCameraVmdaSource();
                _overviewCameraController!.Stop();
                _overviewCameraPreview!.SetTopControl(null);

                _telemetryControl.RemoveTagNTrackControls();

                _calibrationView!.PointCreated -= calibrationView_PointCreated;
                _calibrationView.PointSelected -= calibrationView_PointSelected;
                _calibrationView.PointRemoved -= calibrationView_PointRemoved;
                _calibrationView.TrackPointRequested -= calibrationView_TrackPointRequested;

                _isTagNTrackStart = false;
            }

            base.Stop();
        }

        /// <summary>
        /// The remove button is enabled only when storage allows removing IP-server channels and
        /// this device belongs to an IP server. Otherwise it is left as it is.
        /// </summary>
        protected override void ProcessDeviceSelection()
        {
            setTestButtonAvailability();

            if (ConfigurationStorage.AllowIpServerChannelRemove && CheckBelongsToIpServer())
            {
                View.SetObjectRemoveEnabled(true);
            }
        }

        /// <summary>
        /// Exceptions from the test are logged and swallowed, so a failed test does not propagate
        /// out of the test action.
        /// </summary>
        protected override async Task TestObjectAsync()
        {
            try
            {
                await PreviewController.TestTelemetryAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Can't test telemetry");
            }
        }

        protected override void OnDescriptorUpdated(IBaseObjectDescriptor descriptor)
        {
            base.OnDescriptorUpdated(descriptor);

            setTestButtonAvailability();
        }

        /// <summary>
        /// Disposes the views created in startTagNTrack after the base cleanup. Both are
        /// null-checked because tag-n-track may never have started.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            _overviewCameraPreview?.Control.Dispose();
            _calibrationView?.Dispose();
        }

        private void setTestButtonAvailability()
        {
            // The test button is usable only while the component is activated. This is
            // re-evaluated on device selection and on every descriptor update.
            _telemetryControl.TestComponentEnabled = IsComponentActivated();
        }

        /// <summary>
        /// Ignores selections while tag-n-track is off, and ignores reselecting the camera already
        /// shown in the overview preview.
        /// </summary>
        private void cameraLinkView_CameraSelected(object sender, EventArgs e)
        {
            if (!_isTagNTrackStart || _cameraLinkView!.SelectedCamera == _overviewCameraController!.CameraAdapter?.Name)
            {
                return;
            }

            updateOverViewCamera(getTrackerForSelectedCamera());
        }

        /// <summary>
        /// Maps the camera chosen in the link view to its tracker. An empty selection yields null,
        /// which makes updateOverViewCamera clear the preview.
        /// </summary>
        private ITrackerUnitTypeDescriptor? getTrackerForSelectedCamera()
        {
            if (!_cameraLinkView!.SelectedCamera.IsNullOrEmpty())
            {
                return _telemetryUnit.GetTrackerByCamera(_cameraLinkView.SelectedCamera);
            }

            return null;
        }

        /// <summary>
        /// Shows the tracker's camera and its calibration points in the overview preview, or clears
        /// both when there is no camera. A pending point capture is cancelled first, because its
        /// point was meant for the previous selection. Afterwards the method subscribes to the
        /// tracker's updates so that changes re-run it.
        /// </summary>
        private void updateOverViewCamera(ITrackerUnitTypeDescriptor? tracker)
        {
            // Drops the previous tracker's update subscription before anything else, so that
            // tracker's updates cannot re-enter this method.
            _trackerDescriptorSubscription.Disposable = null;

            // A capture still in flight is cancelled, and the calibration view is told that the
            // load failed.
            if (_pointAddTokenSource != null)
            {
                _pointAddTokenSource.Dispose();
                _pointAddTokenSource = null;

                _calibrationView!.PointCoordsLoadCompleted(false);
            }

            var camera = tracker?.Camera?.Value;

            // Reached when the tracker is null, when it has no camera, or when the camera name is
            // empty.
            if (camera.IsNullOrEmpty())
            {
                _overviewCameraController!.RemoveCamera();

                _telemetryControl.PreviewForOverviewCameraVisible = false;

                _calibrationView!.SetPoints(new List<CalibrationPoint>());

                return;
            }

            _telemetryControl.PreviewForOverviewCameraVisible = true;

            _overviewCameraController!.SetCamera(camera!, CameraStreamResolution.Main);

            // Shows tracking objects without their lifetime and turns panomorph mode off. Privacy
            // video is shown without drawing when the user has privacy-zone access, and hidden
            // otherwise.
            if (_overviewCameraController.VideoFrame != null)
            {
                _overviewCameraController.VideoFrame!.ShowTrackingObjects = true;
                _overviewCameraController.VideoFrame!.VideoData.ShowTrackLifeTime = false;
                _overviewCameraController.VideoFrame!.Panomorph.IsPanomorphModeAllowed = false;
                _overviewCameraController.VideoFrame!.AllowShowPrivacyVideo =
                    SecurityPermissionChecker.CheckFeatureAccessForMainDomain(EFeatureAccess.EFA_OutPrivacyZone)
                        ? PrivacyVideoShowing.WithoutDrawing
                        : PrivacyVideoShowing.Hidden;
            }

            // The tracker is non-null here, because a null tracker gives a null camera and
            // returned above.
            _calibrationView!.SetPoints(tracker!.CalibrationInfo.CalibrationPoints);

            // An uncalibrated tracker switches the control into calibration editing. A calibrated
            // one leaves the current mode unchanged.
            if (!tracker.IsCalibrationCompleted)
            {
                _telemetryControl.CalibrationEditing = true;
            }

            updateOverviewCameraVmdaSource();

            // Re-runs this method when this tracker reports an update and is still the selected
            // one. The re-run first replaces this subscription with a fresh one.
            _trackerDescriptorSubscription.Disposable = tracker.Updated
                .ObserveOnMain()
                .Subscribe(_ =>
                {
                    if (!_isTagNTrackStart)
                    {
                        return;
                    }

                    var trackerForSelectedCamera = getTrackerForSelectedCamera();

                    if (trackerForSelectedCamera == tracker)
                    {
                        updateOverViewCamera(trackerForSelectedCamera);
                    }
                });
        }

        private void disconnectOverviewCameraVmdaSource()
        {
            // Nothing is disconnected while the viewport id is -1.
            if (_overviewCameraController!.CameraPreviewViewportId == -1)
            {
                return;
            }

            VideoMonitorModel.Model.DisconnectVmdaTracking(_overviewCameraController!.CameraPreviewViewportId);
        }

        /// <summary>
        /// Always drops the old connection first. It then connects only the overview camera's
        /// tracker-type VMDA sources that pass FilterForConnection; when none pass, the viewport
        /// stays disconnected.
        /// </summary>
        private void updateOverviewCameraVmdaSource()
        {
            disconnectOverviewCameraVmdaSource();

            if (_overviewCameraController!.CameraAdapter == null)
            {
                return;
            }

            var sources = _overviewCameraController.CameraAdapter.GetAvailableVmdaSources()
                .Where(source => source.Type == VmdaSourceType.Tracker)
                .FilterForConnection(true)
                .ToArray();

            if (sources.Any())
            {
                VideoMonitorModel.Model.ConnectVmdaTracking(_overviewCameraController!.CameraPreviewViewportId, sources);
            }
        }

        /// <summary>
        /// A tracker still being created is removed from configuration outright. An existing
        /// tracker is only flagged IsRemoving, so adding the camera again can clear the flag.
        /// Cameras without a tracker are ignored.
        /// </summary>
        private void cameraLinkView_LinkedCameraRemoved(object? sender, DataEventArgs<string> e)
        {
            var trackerForRemovedCamera = _telemetryUnit.GetTrackerByCamera(e.Data);

            if (trackerForRemovedCamera == null)
            {
                return;
            }

            if (trackerForRemovedCamera.IsCreating)
            {
                var configService = Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>()
                    .RootCollection.GetRoot(_telemetryUnit.Domain)?.ConfigurationService;

                if (configService != null)
                {
                    configService.RemoveUnit(trackerForRemovedCamera);
                }
            }
            else
            {
                trackerForRemovedCamera.IsRemoving = true;
            }

            Update();
        }

        /// <summary>
        /// This is an async void handler, so every failure is caught and logged here. A tracker
        /// flagged for removal is kept by clearing the flag. Otherwise the camera is looked up in
        /// the telemetry's domain and a tracker is created for it. An unknown camera name returns
        /// without selecting anything.
        /// </summary>
        private async void cameraLinkView_LinkedCameraAdded(object? sender, DataEventArgs<string> e)
        {
            try
            {
                var cameraName = e.Data;

                var existingTrackerForCamera = _telemetryUnit.GetTrackerByCamera(cameraName);

                if (existingTrackerForCamera != null)
                {
                    existingTrackerForCamera.IsRemoving = false;
                }
                else
                {
                    var camera = await Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>()
                        .RootCollection.GetRoot(_telemetryUnit.Domain)
                        .DomainComponentCollections
                        .GetCameraAdapterAsync(cameraName);

                    if (camera == null)
                    {
                        return;
                    }

                    await _telemetryUnit.CreateTrackerAsync(camera);
                }

                // The added camera then becomes the selection in the link view.
                _cameraLinkView!.SelectedCamera = cameraName;

                Update();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Moves the telemetry to the stored absolute pan, tilt, zoom and mask of the chosen
        /// calibration point. Failures are logged because nothing awaits this handler.
        /// </summary>
        private async void calibrationView_PointSelected(object? sender, DataEventArgs<CalibrationPoint> e)
        {
            try
            {
                Log.Info("calibrationView_PointSelected: Telemetry zoom to point called to absolute pan = {0}, tilt = {1}, zoom = {2}, mask = {3}",
                    e.Data.PtzPoint.Pan, e.Data.PtzPoint.Tilt, e.Data.PtzPoint.Zoom, e.Data.PtzPoint.Mask);

                var p = e.Data.PtzPoint;
                var position = new AbsolutePositionInformation(p.Pan, p.Tilt, p.Zoom, p.Mask);

                await PreviewController.ZoomToPointAsync(position).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Can't move telemetry");
            }
        }

        private void calibrationView_TrackPointRequested(object? sender, DataEventArgs<Norvivio.Bl.Primitive.Point> e)
        {
            try
            {
                Log.Info($"{nameof(calibrationView_TrackPointRequested)}: Telemetry track point called: {e.Data}");

                // The tracker is found by the overview camera's name rather than by the link-view
                // selection. A point requested on a camera without a tracker is dropped.
                var tracker = _telemetryUnit.GetTrackerByCamera(_overviewCameraController!.CameraAdapter!.Name);

                if (tracker != null)
                {
                    PreviewController.TrackPoint(tracker.DataSource, (PointF)e.Data);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Can't move telemetry");
            }
        }

        /// <summary>
        /// Captures the telemetry's current absolute PTZ position as the new point's coordinates. A
        /// newer request disposes the previous token source, which cancels the older fetch. The
        /// tracker's CalibrationInfo is cloned, extended and assigned back instead of being edited
        /// in place, so the tracker's setter receives a new object.
        /// </summary>
        private async void calibrationView_PointCreated(object? sender, DataEventArgs<CalibrationPoint> e)
        {
            _pointAddTokenSource?.Dispose();
            _pointAddTokenSource = new CancellationDisposable();
            _calibrationView!.PointCoordsLoadStarted();

            var tagNTrackPoint = e.Data;
            var token = _pointAddTokenSource.Token;

            var success = true;

            try
            {
                tagNTrackPoint.PtzPoint = await _telemetry!.GetAbsolutePositionAsync(token);

                // The tracker is looked up after the await, so it follows whatever camera is
                // selected when the position arrives.
                var tracker = _telemetryUnit.GetTrackerByCamera(_cameraLinkView!.SelectedCamera);

                if (tracker != null)
                {
                    var newCalibrationInfo = tracker.CalibrationInfo.Clone();
                    newCalibrationInfo.CalibrationPoints.Add(tagNTrackPoint);

                    tracker.CalibrationInfo = newCalibrationInfo;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Tracker calibration point cannot be created.");
                success = false;
            }
            finally
            {
                // Runs on success, on failure and on cancellation, so the calibration view always
                // leaves its loading state.
                _calibrationView.PointCoordsLoadCompleted(success);
                _pointAddTokenSource = null;
            }
        }

        /// <summary>
        /// Removes the point with the same clone-and-assign pattern as
        /// calibrationView_PointCreated, so the tracker's CalibrationInfo setter is always called.
        /// Nothing happens when the selected camera has no tracker.
        /// </summary>
        private void calibrationView_PointRemoved(object? sender, DataEventArgs<CalibrationPoint> e)
        {
            var tracker = _telemetryUnit.GetTrackerByCamera(_cameraLinkView!.SelectedCamera);

            if (tracker == null)
            {
                return;
            }

            var newCalibrationInfo = tracker.CalibrationInfo.Clone();
            newCalibrationInfo.CalibrationPoints.Remove(e.Data);

            tracker.CalibrationInfo = newCalibrationInfo;
        }
    }
}
