/*
 * Drives the camera page of a device configuration dialog. It ties the camera control's pause,
 * privacy-mask and overlay-text toggles and the video preview to the camera's configurable object.
 * The constructor hooks control and preview events and builds one primitive view that both the
 * privacy-mask and overlay-text sub-controllers draw into. Start restores which of the two modes
 * was active, Stop writes it back, and Dispose detaches everything. Stream lists are filled on the
 * first descriptor update and then refreshed on throttled change notifications. With a fisheye
 * lens, a separate view of editable circles is built from the current frame, and edits to those
 * circles flow back into the video source unit's calibration list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Forms;
using DynamicData.Binding;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using Drarerex.Ngp.BusinessLayer.Configuration.Domain;
using DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.System.Configuration.Contracts.Devices.ConfigurableObject;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Controllers;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.FishEye;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Geometry;
using DRAREREX.System.Configuration.Contracts.Devices;
using DRAREREX.System.Video.Contracts.Model;
using ConfigurationDialogShowMode = DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.ConfigurationDialogShowMode;

namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
    public class CameraController : VideoPreviewSupportedController
    {
        /// <summary>
        /// Skin id passed to CreatePrimitiveView for the shared overlay view that privacy masks and
        /// overlay text are drawn on.
        /// </summary>
        public const string PRIMITIVE_VIEW_SKIN_ID = "{FC02BBB1-A9BB-4548-81F1-0A5D072B89D9}";
        /// <summary>
        /// Throttle window for stream refreshes. Five notifications arriving 100 ms apart produce
        /// one updateStreams call, made 500 ms after the last of them.
        /// </summary>
        private const int UPDATE_STREAM_DELAY_MS = 500;
        private readonly ICameraControl _cameraControl;
        private readonly ICameraConfigurableObject _cameraConfigurableObject;
        private readonly IPrimitiveFactory _primitiveFactory;
        /// <summary>
        /// Non-null only while fisheye calibration circles are on screen.
        /// removeFisheyeCalibrationView clears it together with _circles.
        /// </summary>
        private IPrimitiveView _fisheyeCalibrationView;
        /// <summary>
        /// Holds the circles in the same order as the FisheyeCircleCalibration list they were built
        /// from, so writing them back in circle_PrimitiveChanged keeps that order.
        /// </summary>
        private ICirclePrimitive[] _circles;

        /// <summary>
        /// Resolved once at construction and read only for AllowIpServerChannelRemove in
        /// updateCommandsAvailability.
        /// </summary>
        private readonly IConfigurationStorage _configuration =
            ServiceLocator.GetInstance<IConfigurationStorage>();

        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<CameraController>();

        /// <summary>
        /// Created once and shared by both sub-controllers. The toggle handlers stop one controller
        /// before starting the other.
        /// </summary>
        private readonly IPrimitiveView _primitiveView;
        /// <summary>
        /// Created in Start and disposed in both Stop and Dispose, so a Start/Stop cycle can repeat
        /// without piling up subscriptions.
        /// </summary>
        private IDisposable _cameraConfigurableObjectPropertyChanged;
        /// <summary>
        /// Replaced on every OnDescriptorUpdated call. The previous subscription is disposed before
        /// the new one is made.
        /// </summary>
        private IDisposable _streamUnitsChanged;
        /// <summary>
        /// Each assignment to its Disposable disposes the previous camera subscription, so only the
        /// latest one is live.
        /// </summary>
        private readonly SerialDisposable _cameraOverlayTextSubscription;

        private readonly PrivacyMaskController _privacyMaskController;
        private readonly OverlayTextController _overlayTextController;
        /// <summary>
        /// Makes the first descriptor update fill the stream list at once, even without camera
        /// access. Later refreshes come only through the throttled subscription.
        /// </summary>
        private bool _isStreamsInitialized;

        /// <summary>
        /// Re-read on every use. It is false while panomorph is on, and then the mask and overlay
        /// drawing is kept off the preview.
        /// </summary>
        private bool isPrimitivesAvailable => !_cameraConfigurableObject.VideoSourceUnit.IsPanomorphOn;

        public CameraController(IRootConfigurableObject rootConfigurableObject, IDeviceConfigurationDialog view,
                                IDisplayableObject selectedObject, PreviewController previewController,
                                IUIControlsFactory factory, IVideoMonitorModelProxy videoMonitorModel)
            : base(rootConfigurableObject, view, selectedObject, previewController, view.CameraControl, videoMonitorModel)
        {
            // Validates that the selection is a camera before the cast to
            // ICameraConfigurableObject below.
            CheckSelectedObject(DisplayableObjectType.Camera);

            _cameraControl = view.CameraControl;
            _cameraControl.PauseButtonCheckedChanged += cameraControl_PauseButtonCheckedChanged;
            _cameraControl.PrivacyMaskButtonCheckedChanged += cameraControl_MaskButtonCheckedChanged;
            _cameraControl.OverlayTextButtonCheckedChanged += cameraControl_OverlayTextCheckedChanged;

            _cameraConfigurableObject = (ICameraConfigurableObject)SelectedConfigurableObject;

            // Passing false means no value is emitted on subscribe. The initial edit state is
            // applied in Start instead.
            IDisposable isEditAllowedSubscription = _cameraConfigurableObject
                .WhenPropertyChanged(cam => cam.IsEditAllowed, false)
                .ObserveOnMain()
                .Subscribe(_ =>
                {
                    updateCommandsAvailability();
                    setDeviceConfigurationStatusAndStreamSettingsCheckBox();
                });
            _cameraConfigurableObject.SettingsUpdated += cameraConfigurableObject_SettingsUpdated;
            // Registered with the base class's Cleanup collection rather than held in a field.
            Cleanup.Add(isEditAllowedSubscription);

            _primitiveFactory = factory.PrimitiveFactory;
            PreviewController.SourceCameraSet += PreviewController_SourceCameraSet;
            PreviewController.SourceCameraRemoving += PreviewController_SourceCameraRemoving;

            _primitiveView = _primitiveFactory.CreatePrimitiveView(PRIMITIVE_VIEW_SKIN_ID);

            IVideoSourceUnitTypeDescriptor videoSourceUnit = _cameraConfigurableObject.VideoSourceUnit;
            // The privacy-mask and overlay-text controllers both draw into _primitiveView. The
            // mask controller also receives the video source unit whose mask units it edits.
            _privacyMaskController = new PrivacyMaskController(_primitiveView, factory, videoSourceUnit);
            _privacyMaskController.ConfigurationChanged += privacyMaskController_ConfigurationChanged;
            _overlayTextController = new OverlayTextController(_primitiveView, factory, selectedObject.FullDisplayName);
            _overlayTextController.ConfigurationChanged += overlayTextController_ConfigurationChanged;

            // Nothing is assigned here. The first subscription is made by
            // subscribeCameraOverlayTextChanged.
            _cameraOverlayTextSubscription = new SerialDisposable();
        }

        /// <summary>
        /// Restores the page from the configurable object: the stream-settings checkbox, the toggle
        /// states, the active sub-controller and the overlay drawing.
        /// </summary>
        public override void Start()
        {
            base.Start();

            IBlockingConfiguration? blockingConfiguration = _cameraConfigurableObject.BusinessObject as IBlockingConfiguration;
            // The checkbox is shown only when the business object implements
            // IBlockingConfiguration and reports that blocking configuration is supported.
            SetStreamSettingsCheckBoxVisible(blockingConfiguration != null && blockingConfiguration.BlockingConfigurationSupported);

            setDeviceConfigurationStatusAndStreamSettingsCheckBox();

            _cameraConfigurableObjectPropertyChanged = _cameraConfigurableObject.ObjectPropertyChanged.Subscribe(cameraConfigurableObjectPropertyChanged);
            _cameraConfigurableObject.OverlayTextSettingsChanged += cameraConfigurableObject_OverlayTextSettingsChanged;
            
            // The saved flags come from the previous Stop, which writes the control's state back
            // to the configurable object.
            _cameraControl.IsPrivacyMaskActive = _cameraConfigurableObject.IsPrivacyMaskActive;
            _cameraControl.IsOverlayTextActive = _cameraConfigurableObject.IsOverlayTextActive;

            // Privacy masks take precedence. If both flags are true, only the mask controller is
            // started.
            if (_cameraControl.IsPrivacyMaskActive)
            {
                _privacyMaskController.Start();
            }
            else if (_cameraControl.IsOverlayTextActive)
            {
                _overlayTextController.Start();
            }

            // With panomorph on, the shared view is not placed over the preview and neither masks
            // nor overlay text are loaded into it.
            if (isPrimitivesAvailable)
            {
                View.VideoPreview.DevicePreview.SetTopControl(_primitiveView);
                if (_cameraControl.IsPrivacyMaskActive)
                {
                    updatePrivacyMaskInView();
                }
                else if (_cameraControl.IsOverlayTextActive)
                {
                    updateOverlayTextInView();
                }
            }
        }

        /// <summary>
        /// Fills the stream list on the first call. For users with camera access it also sets up
        /// the throttled stream refresh.
        /// </summary>
        protected override void OnDescriptorUpdated(IBaseObjectDescriptor descriptor)
        {
            base.OnDescriptorUpdated(descriptor);

            ICameraStreamTypeDescriptor cameraStreamTypeDescriptor = descriptor.As<ICameraTypeDescriptor>().StreamDescriptor;

            if (!_isStreamsInitialized)
            {
                updateStreams(cameraStreamTypeDescriptor);
                _isStreamsInitialized = true;
            }

            // Without camera access there is no live refresh subscription, and the video source
            // children are not loaded.
            if (! SecurityPermissionChecker.HasAnyCameraAccess(Camera))
            {
                return;
            }

            // Drops the subscription from an earlier descriptor update so that updateStreams does
            // not run once per accumulated subscription.
            _streamUnitsChanged?.Dispose();
            // Streaming-unit changes are mapped to Unit so they can merge with descriptor updates.
            // The burst is throttled and then moved to the main thread before the UI is touched.
            _streamUnitsChanged = cameraStreamTypeDescriptor.VideoSource
                                                            .WhenUnitsChanged(child => child.Type == UnitType.VideoStreaming)
                                                            .Select(_ => Unit.Default)
                                                            .Merge(cameraStreamTypeDescriptor.Updated)
                                                            .Throttle(TimeSpan.FromMilliseconds(UPDATE_STREAM_DELAY_MS))
                                                            .ObserveOnMain()
                                                            .Subscribe(_ => updateStreams(cameraStreamTypeDescriptor));
            Cleanup.Add(_streamUnitsChanged);

            // The subscription above is made before this call, so unit changes produced by loading
            // the children reach updateStreams.
            cameraStreamTypeDescriptor.VideoSource.EnsureChildrenLoaded();
        }

        /// <summary>
        /// Sends the streaming units to the preview as an array and refreshes the stream property
        /// grid from the same descriptor.
        /// </summary>
        private void updateStreams(ICameraStreamTypeDescriptor streamDescriptor)
        {
            View.VideoPreview.SetStreams(streamDescriptor.VideoSource.GetUnitsOfType(UnitType.VideoStreaming).Cast<IVideoStreamingUnitTypeDescriptor>().ToArray());
            _cameraControl.UpdateStreamGrid(streamDescriptor, true);
        }

        /// <summary>
        /// Reapplies edit permission to the grids and syncs the stream-settings checkbox. It runs
        /// on IsEditAllowed changes, on settings updates and in Start.
        /// </summary>
        private void setDeviceConfigurationStatusAndStreamSettingsCheckBox()
        {
            _cameraControl.GridEnabled = _cameraControl.StreamPropertyGrid.Enabled = _cameraConfigurableObject.IsEditAllowed;
            // The checkbox can be changed only when the camera's IP device is not an IP server.
            _cameraControl.StreamSettingsCheckBox.Enabled =  _cameraConfigurableObject.IpDeviceUnit.IsIpServer == false;
            // The handler is detached while Checked is set from code, so this programmatic change
            // does not run StreamSettingsCheckBox_CheckedChanged as if the user had clicked.
            _cameraControl.StreamSettingsCheckBox.CheckedChanged -= StreamSettingsCheckBox_CheckedChanged;
            // Checked means the configuration is not a blocking configuration.
            _cameraControl.StreamSettingsCheckBox.Checked = !IsBlockingConfiguration();
            _cameraControl.StreamSettingsCheckBox.CheckedChanged += StreamSettingsCheckBox_CheckedChanged;
        }

        /// <summary>
        /// Clears the preview and stream grid and disposes both sub-controllers before unhooking
        /// events. base.Dispose runs last.
        /// </summary>
        public override void Dispose()
        {
            View.VideoPreview.Clear();
            _cameraControl.ClearStreamGrid();
            _overlayTextController.Dispose();
            _privacyMaskController.Dispose();
            _cameraOverlayTextSubscription.Dispose();

            _cameraConfigurableObject.SettingsUpdated -= cameraConfigurableObject_SettingsUpdated;
            _cameraConfigurableObjectPropertyChanged?.Dispose();
            _cameraConfigurableObject.OverlayTextSettingsChanged -= cameraConfigurableObject_OverlayTextSettingsChanged;
            _cameraControl.PauseButtonCheckedChanged -= cameraControl_PauseButtonCheckedChanged;
            _cameraControl.PrivacyMaskButtonCheckedChanged -= cameraControl_MaskButtonCheckedChanged;
            _cameraControl.OverlayTextButtonCheckedChanged -= cameraControl_OverlayTextCheckedChanged;
            PreviewController.SourceCameraSet -= PreviewController_SourceCameraSet;
            PreviewController.SourceCameraRemoving -= PreviewController_SourceCameraRemoving;

            _privacyMaskController.ConfigurationChanged -= privacyMaskController_ConfigurationChanged;
            _overlayTextController.ConfigurationChanged -= overlayTextController_ConfigurationChanged;
            base.Dispose();
        }

        private void cameraConfigurableObject_SettingsUpdated(object? sender, EventArgs e)
        {
            setDeviceConfigurationStatusAndStreamSettingsCheckBox();
        }

        /// <summary>
        /// When the preview gets a new frame, this hooks its content and panomorph events. It then
        /// unfreezes both the frame and the pause button so the camera starts playing.
        /// </summary>
        private void PreviewController_SourceCameraSet(object? sender, EventArgs e)
        {
            if (PreviewController.VideoFrame != null)
            {
                PreviewController.VideoFrame.ContentReceivedChanged += videoFrame_IsContentReceivedChanged;
                PreviewController.VideoFrame.Panomorph.PanomorphSettingsChanged += videoFrame_PanomorphSettingsChanged;
                PreviewController.VideoFrame.IsVideoFrozen = false;
                _cameraControl.IsVideoFrozen = false;
            }
        }

        private void videoFrame_PanomorphSettingsChanged(object? sender, EventArgs e)
        {
            updateFisheyeCalibration();
        }

        /// <summary>
        /// The calibration view is removed before the frame's handlers are detached.
        /// </summary>
        private void PreviewController_SourceCameraRemoving(object? sender, EventArgs e)
        {
            removeFisheyeCalibrationView();

            if (PreviewController.VideoFrame != null)
            {
                PreviewController.VideoFrame.ContentReceivedChanged -= videoFrame_IsContentReceivedChanged;
                PreviewController.VideoFrame.Panomorph.PanomorphSettingsChanged -= videoFrame_PanomorphSettingsChanged;
            }
        }

        /// <summary>
        /// Takes the calibration view off the preview, disposes it, and unhooks the circles so that
        /// disposed circles no longer write to the calibration list.
        /// </summary>
        private void removeFisheyeCalibrationView()
        {
            if (_fisheyeCalibrationView != null)
            {
                View.VideoPreview.DevicePreview.SetTopControl(null);
                _fisheyeCalibrationView.Dispose();
                _fisheyeCalibrationView = null;
                _circles.ForEach(c => c.PrimitiveChanged -= circle_PrimitiveChanged);
                _circles = null;
            }
        }

        /// <summary>
        /// Calibration needs an image, so it is attempted only once the frame reports received
        /// content.
        /// </summary>
        private void videoFrame_IsContentReceivedChanged(object? sender, EventArgs e)
        {
            if (PreviewController.VideoFrame.IsContentReceived)
            {
                updateFisheyeCalibration();
            }
        }

        /// <summary>
        /// Discards the calibration overlay and asks the current frame, if any, to reinitialise its
        /// panomorph settings. Masks are reloaded only in privacy-mask mode; overlay text is not
        /// redrawn here.
        /// </summary>
        public override void Update()
        {
            base.Update();

            removeFisheyeCalibrationView();
            PreviewController.VideoFrame?.ReinitPanomorphSettings();

            if (_cameraControl.IsPrivacyMaskActive)
            {
                updatePrivacyMaskInView();
            }
        }

        /// <summary>
        /// Saves the toggle states to the configurable object for the next Start, then removes the
        /// overlay and stops both sub-controllers.
        /// </summary>
        public override void Stop()
        {
            base.Stop();

            View.VideoPreview.DevicePreview.SetTopControl(null);

            _cameraConfigurableObject.IsPrivacyMaskActive = _cameraControl.IsPrivacyMaskActive;
            _cameraConfigurableObject.IsOverlayTextActive = _cameraControl.IsOverlayTextActive;

            _cameraConfigurableObjectPropertyChanged?.Dispose();
            _cameraConfigurableObject.OverlayTextSettingsChanged -= cameraConfigurableObject_OverlayTextSettingsChanged;
            _privacyMaskController.Stop();
            _overlayTextController.Stop();
        }

        /// <summary>
        /// Changing panomorph activation, lens or fit-to-frame clears the stored calibration. An
        /// empty list has count 0, so unless SphereCount is 0, updateFisheyeCalibration then
        /// recomputes the circles from the image.
        /// </summary>
        private void cameraConfigurableObjectPropertyChanged(ObjectPropertyChangedEventArgs e)
        {
            if ((PropertyName)e.PropertyName == PropertyName.PanomorphActivate ||
                (PropertyName)e.PropertyName == PropertyName.PanomorphCameraLens ||
                (PropertyName)e.PropertyName == PropertyName.PanomorphFitToFrame)
            {
                _cameraConfigurableObject.VideoSourceUnit.FisheyeCircleCalibration = new List<FisheyeCircle>();

                updateFisheyeCalibration();
            }
        }

        /// <summary>
        /// The event may arrive off the UI thread, so the redraw is marshalled asynchronously and
        /// the overlay state is checked only when it runs.
        /// </summary>
        private void cameraConfigurableObject_OverlayTextSettingsChanged(object? sender, EventArgs e)
        {
            CallHelper.AsyncMarshalToUiIfRequired(() =>
            {
                if (_cameraControl.IsOverlayTextActive)
                {
                    updateOverlayTextInView();
                }
            });
        }

        private void updatePrivacyMaskInView()
        {
            _privacyMaskController.LoadPrivacyMasks();
        }

        /// <summary>
        /// Builds one OverlayText per rectangle key. Each key in Rectangles must also be present in
        /// Colors and Texts. When the settings are null, an empty list is passed and the overlay
        /// shows nothing.
        /// </summary>
        private void updateOverlayTextInView()
        {
            var overlayTextElements = new List<IVisualElement>();

            if (_cameraConfigurableObject.OverlayTextSettings != null)
            {
                foreach (KeyValuePair<string, RectangleF> pair in _cameraConfigurableObject.OverlayTextSettings.Rectangles)
                {
                    Color color = _cameraConfigurableObject.OverlayTextSettings.Colors[pair.Key];
                    string text = _cameraConfigurableObject.OverlayTextSettings.Texts[pair.Key];

                    overlayTextElements.Add(new OverlayText(pair.Key, pair.Value, color, text));
                }
            }

            _overlayTextController.SelectCamera(overlayTextElements);
            // The camera subscription is renewed after every reload so the latest settings are
            // copied to the camera.
            subscribeCameraOverlayTextChanged();
        }

        /// <summary>
        /// Shows editable calibration circles only when panomorph is on, the lens is fisheye, the
        /// frame has content and panomorph mode is not active on the frame. Otherwise it restores
        /// the normal overlay state.
        /// </summary>
        private void updateFisheyeCalibration()
        {
            if (_cameraConfigurableObject.VideoSourceUnit.IsPanomorphOn &&
                _cameraConfigurableObject.VideoSourceUnit.IsFisheyeLens &&
                PreviewController.VideoFrame.IsContentReceived &&
                !PreviewController.VideoFrame.Panomorph.IsPanomorphModeActive)
            {
                int sphereCount = _cameraConfigurableObject.VideoSourceUnit.SphereCount;
                IList<FisheyeCircle> fisheyeCircleCalibration = _cameraConfigurableObject.VideoSourceUnit.FisheyeCircleCalibration;
                using (Bitmap bmp = PreviewController.VideoFrame.GetCurrentImage())
                {
                    // The frame is converted to 24-bit RGB for the calibrator. Empty data leaves
                    // the preview unchanged.
                    byte[] bitmapData = bmp.GetBitmapData(out int bytesPerPixel, PixelFormat.Format24bppRgb);
                    if (bitmapData.Length > 0)
                    {
                        // Recalibrates when the stored circle count differs from SphereCount or
                        // any circle is all zero. For example, SphereCount 2 with one stored
                        // circle triggers a new calibration.
                        if (fisheyeCircleCalibration.Count != sphereCount ||
                            fisheyeCircleCalibration.Any(c => c.Radius == 0 && c.Center.X == 0 && c.Center.Y == 0))
                        {
                            // Each detected ellipse becomes a circle whose radius is half its
                            // height. An ellipse 480 pixels tall gives radius 240.
                            FisheyeCircle[] ellipses = FishEyeImageCalibrator
                               .ExecuteImageCalibration(bmp.Size, bitmapData, bytesPerPixel, _cameraConfigurableObject.VideoSourceUnit.PanomorphFitToFrame, sphereCount)
                               .Select(ellipse => new FisheyeCircle(ellipse.Center, ellipse.Size.Y / 2))
                               .ToArray();

                            _cameraConfigurableObject.VideoSourceUnit.FisheyeCircleCalibration = ellipses.ToList();
                        }

                        // Any earlier view is removed first so its circles are unhooked before new
                        // ones are created.
                        if (_fisheyeCalibrationView != null)
                        {
                            removeFisheyeCalibrationView();
                        }

                        // A separate view with its own skin id, distinct from the shared mask and
                        // overlay view.
                        _fisheyeCalibrationView = _primitiveFactory.CreatePrimitiveView("75C1B0F3-E2E3-43c4-BB38-230179DC8975");

                        // Turns off area-bounds restriction on the frame's drawing area while the
                        // circles are shown.
                        PreviewController.VideoFrame.DrawingArea.RestrictByAreaBounds = false;
                        _circles = _cameraConfigurableObject.VideoSourceUnit.FisheyeCircleCalibration
                                                            .Select(fisheyeCircle =>
                                                            {
                                                                // The image aspect ratio is passed to each circle. A
                                                                // 1920×1080 frame gives about 1.78.
                                                                ICirclePrimitive circle = _primitiveFactory.CreateCirclePrimitive(_fisheyeCalibrationView.DrawingArea, "",
                                                                                                                                  _fisheyeCalibrationView.Style, fisheyeCircle.Center,
                                                                                                                                  (float)fisheyeCircle.Radius,
                                                                                                                                  (float)bmp.Width / bmp.Height);
                                                                _fisheyeCalibrationView.AddHotspotsFrom(circle);
                                                                circle.PrimitiveChanged += circle_PrimitiveChanged;
                                                                return circle;
                                                            })
                                                            .ToArray();

                        _fisheyeCalibrationView.SetPrimitives(_circles);

                        View.VideoPreview.DevicePreview.SetTopControl(_fisheyeCalibrationView);

                        // The mask and overlay buttons are hidden while calibration circles are
                        // shown.
                        _cameraControl.SetMaskButtonsVisibility(false);
                    }
                }
            }
            else
            {
                // Outside fisheye calibration, the buttons reappear unless panomorph is on.
                removeFisheyeCalibrationView();
                _cameraControl.SetMaskButtonsVisibility(isPrimitivesAvailable);
                // The shared view goes back over the preview only when a mask or overlay mode is
                // active and primitives are available; otherwise the preview has no top control.
                View.VideoPreview.DevicePreview.SetTopControl(((_cameraControl.IsPrivacyMaskActive || _cameraControl.IsOverlayTextActive) && isPrimitivesAvailable) ? _primitiveView : null);
            }
        }

        /// <summary>
        /// Events from circles that are not in the current array are ignored. Otherwise the whole
        /// array is written back, in order, as the new calibration list.
        /// </summary>
        private void circle_PrimitiveChanged(object sender, EventArgs e)
        {
            if (_circles == null || !_circles.Contains(sender))
            {
                return;
            }

            _cameraConfigurableObject.VideoSourceUnit.FisheyeCircleCalibration =
                _circles.Select(circle => new FisheyeCircle(circle.Center, circle.Radius))
                        .ToList();
        }

        /// <summary>
        /// Device selection only refreshes which commands are enabled.
        /// </summary>
        protected override void ProcessDeviceSelection()
        {
            updateCommandsAvailability();
        }

        /// <summary>
        /// Sets command availability according to the dialog mode. Modes other than Devices and
        /// Folders change nothing.
        /// </summary>
        private void updateCommandsAvailability()
        {
            switch (View.ShowMode)
            {
                case ConfigurationDialogShowMode.Devices:
                    // For an IP server channel whose removal the configuration allows, only Remove
                    // is enabled. Reset is left as it was in that branch.
                    if (_cameraConfigurableObject.BelongsToIpServer && _configuration.AllowIpServerChannelRemove)
                    {
                        View.SetObjectRemoveEnabled(true);
                    }
                    else
                    {
                        bool isEditAllowed = _cameraConfigurableObject.IsEditAllowed;
                        View.SetObjectRemoveEnabled(isEditAllowed);
                        View.SetObjectResetEnabled(isEditAllowed);
                    }
                    break;
                case ConfigurationDialogShowMode.Folders:
                    // Group add, cut and paste are enabled only when the camera's parent is a site
                    // node. Copy is always enabled.
                    bool isGroupEnabled = SelectedConfigurableObject.Parent.Type == DisplayableObjectType.SiteNode;

                    CommandAvailabilityParameterObject commandAvailabilityParameterObject = new CommandAvailabilityParameterObject
                                                                                            {
                                                                                                IsAddGroupButtonEnabled = isGroupEnabled,
                                                                                                IsCopyGroupButtonEnabled = true,
                                                                                                IsCutGroupButtonEnabled = isGroupEnabled,
                                                                                                IsPastGroupButtonEnabled = isGroupEnabled
                                                                                            };
                    View.UpdateCommandAvailability(commandAvailabilityParameterObject);
                    break;
            }
        }

        /// <summary>
        /// Returns the first direct child of the root whose type is SiteNode, or null if there is
        /// none.
        /// </summary>
        private IConfigurableObject? getRootGroup()
        {
            return RootConfigurableObject.Children.FirstOrDefault(
                item => item.Type == DisplayableObjectType.SiteNode);
        }

        /// <summary>
        /// The pause toggle freezes or resumes the current preview frame.
        /// </summary>
        private void cameraControl_PauseButtonCheckedChanged(object? sender, DataEventArgs<bool> e)
        {
            PreviewController.VideoFrame.IsVideoFrozen = e.Data;
        }

        /// <summary>
        /// Turning masks on stops the overlay-text controller first, so the two modes never run
        /// together. Turning masks off only removes the top control, and the mask controller keeps
        /// running until Stop or the other toggle.
        /// </summary>
        private void cameraControl_MaskButtonCheckedChanged(object? sender, DataEventArgs<bool> e)
        {
            if (e.Data)
            {
                _overlayTextController.Stop();
                _privacyMaskController.Start();
                View.VideoPreview.DevicePreview.SetTopControl(_primitiveView);
                updatePrivacyMaskInView();
            }
            else
            {
                View.VideoPreview.DevicePreview.SetTopControl(null);
            }
        }

        /// <summary>
        /// Mirrors the mask handler: turning overlay text on stops the mask controller before
        /// starting the overlay controller.
        /// </summary>
        private void cameraControl_OverlayTextCheckedChanged(object? sender, DataEventArgs<bool> e)
        {
            if (e.Data)
            {
                _privacyMaskController.Stop();
                _overlayTextController.Start();
                View.VideoPreview.DevicePreview.SetTopControl(_primitiveView);
                updateOverlayTextInView();
            }
            else
            {
                View.VideoPreview.DevicePreview.SetTopControl(null);
            }
        }

        /// <summary>
        /// Maps the mask controller's state to an editing status: Invalid when masks are invalid,
        /// Changed when any privacy-mask unit is modified or being created, otherwise Unchanged.
        /// Any exception is logged and the status is set to Invalid.
        /// </summary>
        private void privacyMaskController_ConfigurationChanged(object? sender, EventArgs e)
        {
            try
            {
                bool isValid = _privacyMaskController.IsValid;
                bool allUnitsAreNew = _cameraConfigurableObject.VideoSourceUnit.GetUnitsOfType(UnitType.PrivacyMask).Any(u => u.IsModified() || u.IsCreating);

                EditingStatus editingStatus = !isValid
                                                ? EditingStatus.Invalid
                                                : allUnitsAreNew
                                                    ? EditingStatus.Changed
                                                    : EditingStatus.Unchanged;
                _cameraConfigurableObject.EditingStatus = editingStatus;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Error processing changes");
                _cameraConfigurableObject.EditingStatus = EditingStatus.Invalid;
            }
        }

        /// <summary>
        /// Overlay edits set the status to Changed or Invalid, never Unchanged. The settings
        /// dictionaries are then rebuilt from the controller's current elements.
        /// </summary>
        private void overlayTextController_ConfigurationChanged(object? sender, EventArgs e)
        {
            _cameraConfigurableObject.EditingStatus = _overlayTextController.IsValid ? EditingStatus.Changed : EditingStatus.Invalid;

            var rectangles = new Dictionary<string, RectangleF>();
            var colors = new Dictionary<string, Color>();
            var texts = new Dictionary<string, string>();

            foreach (KeyValuePair<string, IVisualElement> f in _overlayTextController.CurrentElementCollection)
            {
                // Only rectangle elements are kept. A rectangle that is not an OverlayText gets
                // black color and empty text.
                if (f.Value is IRectangle rectangleVisualElement)
                {
                    rectangles.Add(f.Key, rectangleVisualElement.Shape);
                    colors.Add(f.Key, (rectangleVisualElement as OverlayText)?.TextColor ?? Color.Black);
                    texts.Add(f.Key, (rectangleVisualElement as OverlayText)?.Text ?? "");
                }
            }

            // All three dictionaries are replaced together, so every key appears in each of them,
            // as updateOverlayTextInView requires.
            _cameraConfigurableObject.OverlayTextSettings.Rectangles = rectangles;
            _cameraConfigurableObject.OverlayTextSettings.Colors = colors;
            _cameraConfigurableObject.OverlayTextSettings.Texts = texts;
            subscribeCameraOverlayTextChanged();
        }

        /// <summary>
        /// Subscribes to the configurable object's camera observable. On each emission the current
        /// overlay settings are copied to Camera when it is not null. The SerialDisposable ends the
        /// previous subscription.
        /// </summary>
        private void subscribeCameraOverlayTextChanged()
        {
            _cameraOverlayTextSubscription.Disposable = _cameraConfigurableObject.Camera.Subscribe(_ =>
            {
                if (Camera != null)
                {
                    Camera.OverlayTextSettings = _cameraConfigurableObject.OverlayTextSettings;
                }
            });
        }
    }
}
