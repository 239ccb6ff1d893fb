/*
 * Drives the detectors configuration dialog by building a tree of configurable objects from the
 * business-layer domain: activated cameras with their detector engines, visible detectors,
 * non-embedded visual elements and activated rays grouped as sensors, plus IP devices without a
 * camera and their rays. Component-collection and activation events keep that tree in step with
 * the domain, and most changes end in ReinitializeView so the dialog redraws from it. Selecting a
 * node picks the camera and stream for the live preview, routes audio for audio detector engines,
 * connects VMDA tracking for the owning detector engine and passes the node to the primitive and
 * event-strip sub-controllers. Start returns early while an asynchronous tree build is pending and
 * otherwise makes the view and observer subscriptions, which Stop removes. Suspend and Resume
 * release and reacquire only the preview, audio, tracking and primitive resources.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Logging;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.Configuration.Contracts.Detectors;
using DRAREREX.System.Configuration.Controllers.Detectors.AutomaticRules;
using DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects;
using DRAREREX.System.Video.Contracts;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Factories.Contracts;

using Drarerex.Ngp.BusinessLayer.Configuration;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using IDetector = garvito.ngp.BusinessLayer.IDetector2;
using DetectorConfigurableObject = DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects.Older.DetectorConfigurableObject;
using SensorConfigurableObject = DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects.Older.SensorConfigurableObject;

namespace DRAREREX.System.Configuration.Controllers.Detectors
{
    /// <summary>
    ///     Class that is responsible for managing 
    ///     the detectors configuration dialog.
    /// </summary>
    public class DetectorsConfigurationController : BaseConfigurationController<IDetectorsConfigurationDialog>
    {
        #region Data members

        /// <summary>
        /// Detector engine whose VMDA tracking is currently connected to the preview viewport, or
        /// null when none is connected. It is set only in updateVmdaTrackingSource and cleared only
        /// in disconnectVmdaTracking.
        /// </summary>
        private IDetectorEngine _trackingDetectorEngine;

        /// <summary>
        /// Camera stream the tracked engine used when tracking was connected. Comparing it with the
        /// engine's current CameraStream shows whether the engine has switched streams since then,
        /// which forces a reconnect.
        /// </summary>
        private VideoStreamType? _trackingDetectorCameraStream;        

        /// <summary>
        /// Handles drawing and editing of detector primitives on the preview. It is started and
        /// stopped together with the preview and is told which node is selected.
        /// </summary>
        private readonly DetectorPrimitiveController _primitiveController;

        /// <summary>
        /// Shows detector or ray events next to the preview. It is cleared on every new selection
        /// and on Stop and Suspend.
        /// </summary>
        private readonly DetectorEventStripController _eventStripController;

        /// <summary>
        /// Owns the preview camera, its video frame and the viewport id that audio and VMDA
        /// tracking calls are addressed to.
        /// </summary>
        private readonly PreviewController _previewController;

        private readonly IVideoMonitorModel _videoMonitorModel;

        #endregion

        #region Ctor

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="businessLayerProvider">Business layer provider.</param>
        /// <param name="detectorsConfigurationDialog">Instance of the detectors configuration dialog to control.</param>
        /// <param name="videoControlsFactory">Instance of the video controls factory.</param>
        /// <param name="controlsFactory">Instance of UI controls factory.</param>
        /// <param name="videoMonitorModel">Instance of the video monitor model.</param>
        public DetectorsConfigurationController(
            IBusinessLayerProvider businessLayerProvider, 
            IDetectorsConfigurationDialog detectorsConfigurationDialog,
            IVideoControlsFactory videoControlsFactory,
            IUIControlsFactory controlsFactory,
            IVideoMonitorModel videoMonitorModel)
            : base(businessLayerProvider, detectorsConfigurationDialog, true)
        {
            _videoMonitorModel = Guard.ArgumentNotNull(videoMonitorModel, "videoMonitorModel");

            // The dialog interface is cast to the concrete WinForms dialog class, so any other
            // implementation of IDetectorsConfigurationDialog makes this constructor throw
            // InvalidCastException.
            _primitiveController = new DetectorPrimitiveController((DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog.DetectorsConfigurationDialog)detectorsConfigurationDialog, controlsFactory);
            // SyncInvoke is passed on so the event strip can marshal its updates through this
            // controller.
            _eventStripController = new DetectorEventStripController(View.DetectorEventsStrip, SyncInvoke, businessLayerProvider.Domain);
            // The preview controller shares the video monitor model with this class, which later
            // addresses audio and tracking calls to the viewport id the preview controller
            // exposes.
            _previewController = new PreviewController(BusinessLayerProvider, _videoMonitorModel, View, videoControlsFactory);
        }

        #endregion

        #region IConfigurationController implementation

        /// <summary>
        ///     Activates the controller.
        /// </summary>
        public override void Start()
        {
            // Calling Start twice has no effect.
            if (IsStarted)
            {
                // the controller is already started
                return;
            }

            // The wait cursor is switched on before the tree build and switched off only at the
            // end of a full start. If the build is started asynchronously below, the method
            // returns with the cursor still on.
            View.UseWaitCursor = true;
            // When this call starts an asynchronous build of the object tree, nothing else happens
            // yet: no subscriptions are made, the preview is not started and base.Start is not
            // called.
            if (StartObjectCollectionBuildingAsync())
            {
                // waiting for building tree objects in order not to ruin performance
                return;
            }

            // The base class is started before the preview and the view subscriptions, so the tree
            // and View are ready when events start arriving.
            base.Start();
            _previewController.Start();

            // Deletion and creation requests from the tree go to view_DisplayableObjectDeleted and
            // view_NewDisplayableObjectRequested for as long as the controller is started.
            View.DisplayableObjectDeleted += view_DisplayableObjectDeleted;
            View.NewDisplayableObjectRequested += view_NewDisplayableObjectRequested;

            // The view is redrawn from the tree before the domain change events are subscribed.
            ReinitializeView();

            // subscribe on changed event
            var observer = BusinessLayerProvider.ComponentCollectionChangedObserver;
            // From here until Stop, every add or remove of a sensor, host, camera, IP device,
            // detector engine, detector or visual element in the domain is mirrored into the
            // configurable-object tree by the matching handler below.
            observer.SensorCollectionChanged += collectionChangedEvents_SensorCollectionChanged;
            observer.HostCollectionChanged += collectionChangedEvents_HostCollectionChanged;
            observer.CameraCollectionChanged += collectionChangedEvents_CameraCollectionChanged;
            observer.IpDeviceCollectionChanged += collectionChangedEvents_IpDeviceCollectionChanged;
            observer.DetectorEngineCollectionChanged += collectionChangedEvents_DetectorEngineCollectionChanged;
            observer.DetectorCollectionChanged += collectionChangedEvents_DetectorCollectionChanged;

            observer.VisualElementCollectionChanged += collectionChangedEvents_VisualElementCollectionChanged;

            // A node that is already selected gets no selection event at start-up, so its preview
            // is set up here directly from the tree item with the same Guid.
            var selectedObject = View.SelectedObject;

            if (null != selectedObject)
            {
                // update preview
                var item = RootConfigurableObject.TryToGetItemBy(View.SelectedObject.Guid);
                updatePreview(item);
            }

            // The primitive controller starts after the preview, and its ConfigurationChanged
            // events refresh the view through primitiveController_ConfigurationChanged.
            _primitiveController.Start();
            _primitiveController.ConfigurationChanged += primitiveController_ConfigurationChanged;

            View.UseWaitCursor = false;
        }

        /// <summary>
        ///     Deactivates the controllers, freeing all 
        ///     acquired resources. 
        /// </summary>
        public override void Stop()
        {
            // Start can return before base.Start while an asynchronous build is still running. The
            // builder is therefore stopped before the IsStarted check, so a pending build is
            // cancelled even when the controller never fully started.
            StopObjectCollectionBuilder();
            if (!IsStarted)
            {
                // the controller is not yet started,
                // just return.
                return;
            }

            // Audio and VMDA tracking are disconnected while the preview controller still holds
            // the viewport id and video frame they were connected to.
            stopAudio();
            disconnectVmdaTracking();
            _primitiveController.Stop();
            _eventStripController.Clear();
            // The PTZ and vertex-data handlers added in updatePreview are removed while VideoFrame
            // is still reachable, before the preview is stopped.
            if (null != _previewController.VideoFrame)
            {
                _previewController.VideoFrame.Panomorph.PanomorphWrapper.PanomorphVertexDataUpdated -= videoFrame_PTZChanged;
                _previewController.VideoFrame.Panomorph.PanomorphWrapper.PTZChanged -= videoFrame_PTZChanged;
            }
            // The remaining lines undo the subscriptions made in Start, with base.Stop last.
            _previewController.Stop();

            _primitiveController.ConfigurationChanged -= primitiveController_ConfigurationChanged;
            
            // unsubscribe from events
            var observer = BusinessLayerProvider.ComponentCollectionChangedObserver;
            observer.SensorCollectionChanged -= collectionChangedEvents_SensorCollectionChanged;
            observer.HostCollectionChanged -= collectionChangedEvents_HostCollectionChanged;
            observer.CameraCollectionChanged -= collectionChangedEvents_CameraCollectionChanged;
            observer.IpDeviceCollectionChanged -= collectionChangedEvents_IpDeviceCollectionChanged;
            observer.DetectorEngineCollectionChanged -= collectionChangedEvents_DetectorEngineCollectionChanged;
            observer.DetectorCollectionChanged -= collectionChangedEvents_DetectorCollectionChanged;

            observer.VisualElementCollectionChanged -= collectionChangedEvents_VisualElementCollectionChanged;

            View.DisplayableObjectDeleted -= view_DisplayableObjectDeleted;
            View.NewDisplayableObjectRequested -= view_NewDisplayableObjectRequested;

            base.Stop();
        }

        #endregion

        #region ISuspendableConfigurationController implementation

        /// <summary>
        /// Suspends the controller, releasing acquired resources. Do not forget to resume controller to restore resources.
        /// </summary>
        public override void Suspend()
        {
            // Suspend acts only on a started controller and, unlike Stop, keeps the tree and all
            // event subscriptions. Only the audio, tracking, primitive, event-strip and preview
            // resources are released.
            if (!IsStarted)
            {
                return;
            }

            // The base class is suspended first and the local resources afterwards, in the same
            // order as in Stop: audio and tracking, then primitives and events, then the preview.
            base.Suspend();
            stopAudio();
            disconnectVmdaTracking();

            _primitiveController.Stop();
            _eventStripController.Clear();

            _previewController.Stop();
        }

        /// <summary>
        /// Resumes the controller, acquiring previously released resources.
        /// </summary>
        public override void Resume()
        {
            // Resume acts only after a Suspend.
            if (!IsSuspended)
            {
                return;
            }

            // The preview is started before the primitive controller, the same order Start uses.
            base.Resume();
            _previewController.Start();
            _primitiveController.Start();
            // The automatic rules view of a selected detector or sensor is rebound, because rules
            // may have changed while the controller was suspended.
            updateAutomaticRulesViewIfNeeded();
            // Audio and tracking are not reconnected here. They come back through the normal
            // selection path, which calls updatePreview and updateVmdaTrackingSource.
            ReinitializeView();
        }

        #endregion

        #region Client services

        /// <summary>
        /// Builds a camera node. Its children are one node per detector engine, followed by a
        /// single sensor group when at least one of the camera's rays is activated. The name is the
        /// NamingService short display name when that service is set, otherwise the camera's
        /// DisplayName.
        /// </summary>
        private IConfigurableObject createCameraConfigurableObject(ICamera camera)
        {
            string name = NamingService != null ? NamingService.GetShortDisplayName(camera) : camera.DisplayName;
            var parentNode = new BaseConfigurableObject<ICamera>(camera, camera.DisplayId, name, DisplayableObjectType.Camera);
            
            // All detector engines of the camera are added, whatever their IsActivated state.
            // Detectors are filtered for visibility one level down.
            foreach (var detectorEngine in camera.DetectorEngines)
            {
                parentNode.AddChild(createDetectorEngineConfigurableObject(detectorEngine, camera));
            }
            // The sensor group is created only when it will have at least one child, so there is
            // never an empty group under a camera built here.
            if (isSensorsAvailable(camera.Equipment.Rays))
            {
                parentNode.AddChild(createSensorsGroupConfigurableObject(camera.Equipment.Rays, camera));
            }
            return parentNode;
        }

        /// <summary>
        /// Builds an IP device node. Its only possible child is the sensor group, added when at
        /// least one ray is activated. The name is chosen the same way as for cameras.
        /// </summary>
        private IConfigurableObject createIpDeviceConfigurableObject(IIpDevice ipDevice)
        {
            string name = NamingService != null ? NamingService.GetShortDisplayName(ipDevice) : ipDevice.DisplayName;
            var parentNode = new BaseConfigurableObject<IIpDevice>(ipDevice, ipDevice.DisplayId, name, DisplayableObjectType.IpDevice);

            if (isSensorsAvailable(ipDevice.Equipment.Rays))
            {
                parentNode.AddChild(createSensorsGroupConfigurableObject(ipDevice.Equipment.Rays, ipDevice));
            }
            return parentNode;
        }

        /// <summary>
        /// Groups the activated rays of a camera under one SensorGroup node whose business object
        /// is a fresh placeholder object with an empty display id. Each sensor gets its own
        /// RulesContainer, owned through a CameraRulesContainerOwner.
        /// </summary>
        private IConfigurableObject createSensorsGroupConfigurableObject(IEnumerable<IRay> sensors, ICamera camera)
        {
            var sensorsGroup = new BaseConfigurableObject<object>(new object(), string.Empty, StringResources.DetectorsConfigurationDialog_SensorGroupNodeDisplayText, DisplayableObjectType.SensorGroup);
            foreach (var sensor in sensors)
            {
                if (sensor.IsActivated)
                {
                    // Inactive rays are skipped here, which matches the isSensorsAvailable check
                    // the caller makes before creating the group.
                    sensorsGroup.AddChild(createSensorConfigurableObject(sensor, new CameraRulesContainerOwner(camera, new RulesContainer(sensor))));
                }
            }
            return sensorsGroup;
        }

        /// <summary>
        /// Same as the camera overload, but each sensor's rules container is owned through an
        /// IpDeviceRulesContainerOwner for the IP device.
        /// </summary>
        private IConfigurableObject createSensorsGroupConfigurableObject(IEnumerable<IRay> sensors, IIpDevice ipDevice)
        {
            var sensorsGroup = new BaseConfigurableObject<object>(new object(), string.Empty, StringResources.DetectorsConfigurationDialog_SensorGroupNodeDisplayText, DisplayableObjectType.SensorGroup);
            foreach (var sensor in sensors)
            {
                if (sensor.IsActivated)
                {
                    sensorsGroup.AddChild(createSensorConfigurableObject(sensor, new IpDeviceRulesContainerOwner(ipDevice, new RulesContainer(sensor))));
                }
            }
            return sensorsGroup;
        }

        /// <summary>
        /// True when at least one ray is activated. An empty sequence gives false, so no sensor
        /// group is created.
        /// </summary>
        private static bool isSensorsAvailable(IEnumerable<IRay> sensors)
        {
            return sensors.Any(sensor => sensor.IsActivated);
        }

        /// <summary>
        /// Fills context with necessary controlers.
        /// </summary>
        private IConfigurableObject createSensorConfigurableObject(IRay sensor, RulesContainerOwner rulesOwnerContainer)
        {
            // Each sensor node gets its own automatic rules controller, bound to the shared
            // View.RulesView and to the rules container owner the caller built for this sensor.
            IAutoRulesController autoRuleController = new AutoRulesController(BusinessLayerProvider, View.RulesView, rulesOwnerContainer);
            // The sensor's settings come from the business layer and are wrapped in a type
            // descriptor, so the node can show them through the property grid customisation.
            ISettings settings = BusinessLayerProvider.GetSettingsForBusinessObject(sensor);
            var rulesViewTypeDescriptor = SettingsTypeDescriptor.Create(settings);
            return new SensorConfigurableObject(autoRuleController, sensor, settings, rulesViewTypeDescriptor);
        }

        /// <summary>
        /// Builds a detector engine node with one child per visible detector.
        /// UpdateChildCreationAvailability runs once those detectors have been added, so the engine
        /// node's creation availability reflects its final child set.
        /// </summary>
        private IConfigurableObject createDetectorEngineConfigurableObject(IDetectorEngine detectorEngine, ICamera camera)
        {
            IConfigurableObject engineConfigurableObject = new DetectorEngineConfigurableObject(detectorEngine);
            // Detectors whose IsVisible is false get no node and are therefore never selectable in
            // the tree.
            foreach (var detector in detectorEngine.Detectors.Where(detector => detector.IsVisible))
            {
                engineConfigurableObject.AddChild(createDetectorConfigurableObject(detector, detectorEngine, camera));
            }
            
            ((DetectorEngineConfigurableObject)engineConfigurableObject).UpdateChildCreationAvailability();

            return engineConfigurableObject;
        }

        /// <summary>
        /// Builds a detector node with its own automatic rules controller. The rules container
        /// wraps the detector and is owned through the camera, so detector rules are always tied to
        /// the camera that carries the engine.
        /// </summary>
        private IConfigurableObject createDetectorConfigurableObject(IDetector detector, IDetectorEngine detectorEngine, ICamera camera)
        {
            IAutoRulesController autoRuleController = new AutoRulesController(BusinessLayerProvider, View.RulesView, new CameraRulesContainerOwner(camera, new RulesContainer(detector)));
            IConfigurableObject detectorConfigurableObject = new DetectorConfigurableObject(detector, autoRuleController, detectorEngine);
            // Embedded visual elements are left out of the tree. Only those with IsEmbedded false
            // become child nodes that the user can select or delete.
            foreach (var visualElement in detector.Unit.VisualElements)
            {
                if (!visualElement.IsEmbedded)
                {
                    detectorConfigurableObject.AddChild(createVisualElementConfigurableObject(visualElement, detector));
                }
            }

            // Whether a visual element can be added under this detector follows
            // IsVisualElementCreationAllowed at build time. The deletion and collection-change
            // handlers recompute it after the element set changes.
            detectorConfigurableObject.SetChildCreationAvailability(DisplayableObjectType.Detector, detector.IsVisualElementCreationAllowed());
            return detectorConfigurableObject;
        }

        /// <summary>
        /// Visual element nodes keep a reference to their detector, which the selection and
        /// deletion handlers read back through VisualElementConfigurableObject.Detector.
        /// </summary>
        private static IConfigurableObject createVisualElementConfigurableObject(
            Drarerex.Ngp.BusinessLayer.Configuration.Domain.IVisualElement visualElement, IDetector detector)
        {
            return new VisualElementConfigurableObject(visualElement, detector);
        }

        #endregion

        #region Event handlers

        /// <summary>
        ///     Performs additional actions when 
        ///     displayable object selected.
        /// </summary>
        /// <param name="selectedDisplayableObject"></param>
        protected override void OnDisplayableObjectSelected(IDisplayableObject selectedDisplayableObject)
        {
            // The base handling runs first, then the primitive and event-strip state of the
            // previous selection is cleared. This clearing happens even when the new selection is
            // null or unknown, so stale overlays never remain.
            base.OnDisplayableObjectSelected(selectedDisplayableObject);

            _primitiveController.Clear();
            _eventStripController.Clear();

            if (null == selectedDisplayableObject)
            {
                return;
            }

            // The selected displayable object is mapped back to its tree item by Guid. An item
            // that is missing ends the handling without touching the preview.
            IConfigurableObject configurableObject = RootConfigurableObject.TryToGetItemBy(selectedDisplayableObject.Guid);
            if (null == configurableObject)
            {
                return;
            }

            // The preview is updated before the switch, so _previewController.VideoFrame and
            // Camera already belong to the new selection when they are passed to the event strip
            // below.
            updatePreview(configurableObject);

            var businessLayerObject = configurableObject.BusinessObject;

            // Each node type shows its own set of dialog controls. Only engines, detectors, visual
            // elements and sensors also drive the primitive or event-strip controllers.
            switch (selectedDisplayableObject.Type)
            {
                case DisplayableObjectType.DetectorEngine:
                    View.ShowControlsIfDetectorEngineIsSelected(selectedDisplayableObject.Descriptor);
                    _primitiveController.SelectDetectorEngine(configurableObject);
                    break;
                case DisplayableObjectType.Detector:
                    // A detector node's parent is always its detector engine node in this tree,
                    // and that engine is needed to decide whether the detector can be deleted.
                    var detector = (IDetector)businessLayerObject;
                    var detectorEngine = (IDetectorEngine)configurableObject.Parent.BusinessObject;
                    View.ShowControlsIfDetectorIsSelected(selectedDisplayableObject.Descriptor, detector.IsDeletable(detectorEngine), detector.IsVisualElementCreationAllowed());
                    _primitiveController.SelectDetector(configurableObject);
                    _eventStripController.SelectDetector(_previewController.VideoFrame, detector, _previewController.Camera);
                    break;
                case DisplayableObjectType.VisualElement:
                    // Visual element nodes that are not VisualElementConfigurableObject only fall
                    // through to the tracking update.
                    var visualElementConfigurableObject = configurableObject as VisualElementConfigurableObject;
                    if (null != visualElementConfigurableObject)
                    {
                        detector = visualElementConfigurableObject.Detector;
                        View.ShowControlsIfVisualElementIsSelected(selectedDisplayableObject.Descriptor, detector.IsVisualElementDeletable(visualElementConfigurableObject.BusinessObject));
                        _primitiveController.SelectVisualElement(configurableObject, detector);
                    }

                    break;
                case DisplayableObjectType.Camera:
                    View.ShowControlsIfCameraIsSelected();
                    break;
                case DisplayableObjectType.SensorGroup:
                    View.ShowControlsIfSensorGroupIsSelected();
                    break;
                case DisplayableObjectType.Sensor:
                    View.ShowControlsIfSensorIsSelected(selectedDisplayableObject.Descriptor);
                    // Sensor nodes are expected to carry an IRay. Any other business object is
                    // logged as a failure and the event strip stays empty.
                    var sensor = businessLayerObject as IRay;
                    if (null != sensor)
                    {
                        _eventStripController.SelectRay(_previewController.VideoFrame, sensor);
                    }
                    else
                    {
                        Guard.LogAndFail("Business object must support IRay interface for Sensor type object.");
                    }
                    break;
                // An IP device node reuses the controls shown for a sensor group.
                case DisplayableObjectType.IpDevice:
                    View.ShowControlsIfSensorGroupIsSelected();
                    break;
                // Any other node type is logged as a failure but still reaches the tracking update
                // below.
                default:
                    Guard.LogAndFail("[DetectorsConfigurationController] Unexpected Displayable object type: {0}", selectedDisplayableObject.Type);
                    break;
            }

            // VMDA tracking follows the detector engine of the selected node, or of its nearest
            // engine ancestor, and is disconnected when there is none.
            updateVmdaTrackingSource(configurableObject);
        }

        /// <summary>
        ///     Performs additional actions, when object activate status 
        ///     changed.
        /// </summary>
        protected override void OnComponentIsActivatedChanged(IFriendlyNamedComponent component)
        {
            // The component is tested in a fixed order: camera, then IP device without camera,
            // then ray. Each match changes the tree and returns, so the selection tracking update
            // below runs only for other component types.
            var camera = component as ICamera;
            if (null != camera)
            {
                adaptConfigurationToCameraActivatedStateChange(camera);
                return;
            }

            // An IP device that has a camera gets no node of its own. It falls through to the ray
            // and generic checks.
            var ipDevice = component as IIpDevice;
            if (ipDevice != null && ipDevice.IsIpDeviceWithoutCamera())
            {
                adaptConfigurationToIpDeviceActivatedStateChange(ipDevice);
                return;
            }

            var ray = component as IRay;
            if (null != ray)
            {
                adaptConfigurationToSensorActivatedStateChange(ray);
                return;
            }
            
            // Any other activation change can switch the tracked engine on or off, so tracking for
            // the current selection is re-evaluated first.
            if (View.SelectedObject != null)
            {
                updateVmdaTrackingSource(RootConfigurableObject.TryToGetItemBy(View.SelectedObject.Guid));
            }

            // For detectors and detector engines, only the node status is refreshed. Their nodes
            // stay in the tree whatever their activation state.
            if (component is IDetector || component is IDetectorEngine)
            {
                adaptViewToActivatedStateChange(component);
            }
        }

        /// <summary>
        ///     Builds object collection.
        /// </summary>
        protected override void OnBuildObjectCollectionDoWork(DoWorkEventArgs e)
        {
            // The tree is always rebuilt from scratch. Every existing node is dropped before the
            // domain is read again.
            RootConfigurableObject.RemoveAllChildren();

            // Cameras are added only when activated. IP devices come from
            // AvailableIpDeviceWithoutCameraCollection as given, with no IsActivated filter here.
            // Cameras come first, so their nodes precede the IP device nodes under the root.
            var domain = BusinessLayerProvider.Domain;

            // filling cameras
            RootConfigurableObject.AddChildren(
                domain.Cameras.
                    Where(camera => camera.IsActivated).
                    Select(camera => createCameraConfigurableObject(camera))
            );

            // filling ipDevices
            RootConfigurableObject.AddChildren(
                BusinessLayerProvider.AvailableIpDeviceWithoutCameraCollection.
                    Select(ipDevice => createIpDeviceConfigurableObject(ipDevice))
            );

            // The base implementation runs after the tree has been filled.
            base.OnBuildObjectCollectionDoWork(e);
        }

        /// <summary>
        /// A change made through the primitive controller only needs the view redrawn. The tree
        /// itself is not changed.
        /// </summary>
        private void primitiveController_ConfigurationChanged(object sender, EventArgs e)
        {
            Log.Debug("[DetectorsConfigurationController]: Handling ConfigurationChanged event for IDetectorPrimitiveController. Sender - '{0}'.", sender);
            View.RefreshView();
        }

        #endregion

        #region Event handlers (adapt configuration to active state changed)

        /// <summary>
        /// Finds the component that carries a ray by searching the domain's cameras first, then the
        /// IP devices of every host. The first match is returned, so a ray found on a camera is
        /// never attributed to an IP device. The result is null when no owner holds the ray.
        /// </summary>
        private IFriendlyNamedComponent getOwnerOfSensor(IRay sensor)
        {
            // Equality uses the ray's Equals, so whether two ray objects count as the same is
            // decided by the ray type.
            IFriendlyNamedComponent owner = BusinessLayerProvider.Domain.Cameras.
                SelectMany(camera => camera.Equipment.Rays, (camera, ray) => new { camera, ray }).
                Where(c => c.ray.Equals(sensor)).
                Select(c => c.camera).
                FirstOrDefault();

            // IP devices are searched only when no camera holds the ray.
            if (null == owner)
            {
                owner = BusinessLayerProvider.Domain.Hosts.
                    SelectMany(host => host.IpDevices, (host, ipDevice) => new { host, ipDevice }).
                    SelectMany(c => c.ipDevice.Equipment.Rays, (t, ray) => new { t, ray }).
                    Where(c => c.ray.Equals(sensor)).
                    Select(c => c.t.ipDevice).
                    FirstOrDefault();
            }
            return owner;
        }

        /// <summary>
        /// Creates configurable object for camera and adds it to tree.
        /// When camera is disabled then removes corresponding node from tree.
        /// </summary>
        private void adaptConfigurationToCameraActivatedStateChange(ICamera camera)
        {
            if (null == camera)
            {
                return;
            }

            // The existing camera node is looked up by business object, not by Guid.
            var correspondConfigurableObject =
                RootConfigurableObject.TryToGetItemBy(camera);

            // Activating a camera adds its node only if it is missing, so a repeated event causes
            // no duplicate.
            if (camera.IsActivated)
            {
                if (null == correspondConfigurableObject)
                {
                    RootConfigurableObject.AddChild(createCameraConfigurableObject(camera));
                }
            }
            else
            {
                if (null != correspondConfigurableObject)
                {
                    correspondConfigurableObject.RemoveFromParent();
                }
                // Deactivating a camera always drops it from the preview when it is the previewed
                // one, even if no node existed, and its tracking viewport is disconnected along
                // with it.
                removeCameraPreview(camera);
            }

            // The view is redrawn on every path through this method.
            ReinitializeView();
        }

        /// <summary>
        /// Creates configurable object for IpDevice and adds it to tree.
        /// When IpDevice is disabled then removes corresponding node from tree.
        /// </summary>
        private void adaptConfigurationToIpDeviceActivatedStateChange(IIpDevice ipDevice)
        {
            // Called only for IP devices without a camera, from OnComponentIsActivatedChanged.
            var correspondConfigurableObject = RootConfigurableObject.TryToGetItemBy(ipDevice);

            // An activated device with no node gets one. In every other case an existing node is
            // removed, including an activated device that already has a node, which is then left
            // without one.
            if (ipDevice.IsActivated && null == correspondConfigurableObject)
            {
                RootConfigurableObject.AddChild(createIpDeviceConfigurableObject(ipDevice));
            }
            else if (correspondConfigurableObject != null)
            {
                correspondConfigurableObject.RemoveFromParent();
            }

            ReinitializeView();
        }

        /// <summary>
        /// Creates configurable object for sensor and adds it to tree.
        /// When sensor is disabled then removes corresponding node from tree. 
        /// Sensor can be added or removed under IpDevice or Camera nodes.
        /// </summary>
        private void adaptConfigurationToSensorActivatedStateChange(IRay sensor)
        {
            // A sensor node is kept only while the ray itself is activated and its owner exists
            // and is activated. Any other combination removes the node.
            var correspondConfigurableObject = RootConfigurableObject.TryToGetItemBy(sensor);

            // The owner is resolved through the domain, not through the tree, so a ray whose
            // camera or IP device has no node still gets an owner here.
            var owner = getOwnerOfSensor(sensor);

            // The cast to IActivatedComponent runs only after the null check on owner, because &&
            // short-circuits.
            if (sensor.IsActivated && null != owner && ((IActivatedComponent)owner).IsActivated)
            {
                // A node that already exists ends the method without redrawing the view.
                if (null != correspondConfigurableObject)
                {
                    return;
                }
                addSensor(sensor, owner);
            }
            else
            {
                // removeSensorObject tolerates a null node, so deactivating a ray that was never
                // in the tree only leads to a redraw.
                removeSensorObject(correspondConfigurableObject);
            }

            ReinitializeView();
        }

        /// <summary>
        /// Adds sensor to its parent.
        /// </summary>
        /// <param name="sensor">Sensor to add.</param>
        /// <param name="owner">Owner of the sensor (Camera or IpDevice)</param>
        private void addSensor(IRay sensor, IFriendlyNamedComponent owner)
        {
            // The sensor can only be attached when its owner already has a node. Otherwise nothing
            // is added, for example when the owning camera is inactive and was never put in the
            // tree.
            var ownerConfigurableObject = RootConfigurableObject.TryToGetItemBy(owner);
            if (null == ownerConfigurableObject)
            {
                return;
            }

            // At most one sensor group is expected under an owner. SingleOrDefault throws
            // InvalidOperationException if more than one is found.
            var sensorConfigurableObject =
                    ownerConfigurableObject.Children.
                    Where(o => o.DisplayableObject.Type == DisplayableObjectType.SensorGroup).
                    SingleOrDefault();

            // The first activated sensor of an owner creates the group on demand, which mirrors
            // the build rule that groups exist only while they have children.
            if (null == sensorConfigurableObject)
            {
                sensorConfigurableObject = new BaseConfigurableObject<string>(
                    string.Empty, string.Empty, StringResources.DetectorsConfigurationDialog_SensorGroupNodeDisplayText, DisplayableObjectType.SensorGroup);
                ownerConfigurableObject.AddChild(sensorConfigurableObject);
            }

            // The rules owner type follows the owner type. An owner that is neither a camera nor
            // an IP device yields no rules owner, and no sensor node is added.
            RulesContainerOwner rulesContainerOwner = null;
            if (owner is ICamera)
            {
                rulesContainerOwner = new CameraRulesContainerOwner(owner as ICamera, new RulesContainer(sensor));
            }
            else if (owner is IIpDevice)
            {
                rulesContainerOwner = new IpDeviceRulesContainerOwner(owner as IIpDevice, new RulesContainer(sensor));
            }

            // When no sensor node is added, a group created above is left empty under the owner.
            if (null != rulesContainerOwner)
            {
                sensorConfigurableObject.AddChild(createSensorConfigurableObject(sensor, rulesContainerOwner));
            }
        }

        /// <summary>
        /// Removes a sensor node and then its sensor group once the group has no children left. For
        /// example, removing the last of two sensors also removes the group, while removing one of
        /// three leaves the group in place.
        /// </summary>
        private static void removeSensorObject(IConfigurableObject sensorObject)
        {
            if (null != sensorObject)
            {
                var sensorGroup = sensorObject.Parent;
                sensorObject.RemoveFromParent();
                // The parent is read before RemoveFromParent, so the group can still be checked
                // and removed afterwards.
                if (sensorGroup.ChildrenCount == 0)
                {
                    sensorGroup.RemoveFromParent();
                }
            }
        }

        /// <summary>
        /// Performs update view after some hosted items was modified (Reinit tree).
        /// </summary>
        private void adaptViewToActivatedStateChange(object businessObject)
        {
            // The node's status is updated in the view before the full redraw.
            var correspondConfigurableObject = RootConfigurableObject.TryToGetItemBy(businessObject);
            if (null != correspondConfigurableObject)
            {
                View.UpdateNodeStatus(correspondConfigurableObject.DisplayableObject);
            }
            ReinitializeView();
        }

        #endregion

        #region View event handlers

        /// <summary>
        /// Only detectors and visual elements can be deleted from the tree. Any other type is
        /// logged as a failure and nothing changes.
        /// </summary>
        private void view_DisplayableObjectDeleted(object sender, DataEventArgs<IDisplayableObject> e)
        {
            Log.Debug("[DetectorsConfigurationController]: Deleting displayable object '{0}'",
                      e.Data);
            switch (e.Data.Type)
            {
                case DisplayableObjectType.Detector:
                case DisplayableObjectType.VisualElement:
                    break;
                default:
                    Guard.LogAndFail("[DetectorsConfigurationController]: Wrong DisplayableObjectType={0}",
                                     e.Data.Type);
                    return;
            }
            // The node to delete is found by the Guid of the displayable object the view reports.
            var toRemove = RootConfigurableObject.TryToGetItemBy(e.Data.Guid);

            // A visual element is removed from the detector's unit at once, by its uid. The
            // detector node is then marked as having a modified child collection, and its
            // visual-element creation availability is recomputed because the removal can re-enable
            // creation.
            if (e.Data.Type == DisplayableObjectType.VisualElement)
            {
                var detectorOwner = toRemove.Parent as DetectorConfigurableObject;
                if (null != detectorOwner)
                {
                    var detector = detectorOwner.BusinessObject;
                    if (null != detector)
                    {
                        // Only the business object changes here. The tree node itself is not
                        // detached in this method.
                        detector.Unit.VisualElements.Remove(((VisualElementConfigurableObject)toRemove).VisualElement.GetUid());
                        detectorOwner.SetChildCreationAvailability(DisplayableObjectType.Detector, detector.IsVisualElementCreationAllowed());
                        detectorOwner.IsChildCollectionModified = true;
                    }
                }
            }

            // The node is only marked with the Removing state rather than detached, so it remains
            // in the tree for whatever processes that state.
            if (null != toRemove)
            {
                toRemove.CurrentState = ConfigurableObjectState.Removing;
            }

            ReinitializeView();
        }

        /// <summary>
        /// Handles a request to create a child under the node with the given parent Guid. An
        /// unknown parent is logged as a failure and ignored.
        /// </summary>
        private void view_NewDisplayableObjectRequested(object sender, NewDisplayableObjectRequestedEventArgs e)
        {
            Log.Debug("[DetectorsConfigurationController]: Request for creating displayable object with type '{0}'",
                e.Type);
            var configurableObject = RootConfigurableObject.TryToGetItemBy(e.Parent.Guid);
            if (null == configurableObject)
            {
                Guard.LogAndFail(string.Format("[DetectorsConfigurationController] Configurable object with guid {0} not found.", e.Parent.Guid));
                return;
            }

            IConfigurableObject target = null;

            // For a detector engine, no object is created here. The view is only given the context
            // menu built from the engine node's CreateDetectorRequest.
            if (configurableObject.DisplayableObject.Type == DisplayableObjectType.DetectorEngine)
            {
                var detectorEngine = (DetectorEngineConfigurableObject)configurableObject;
                View.SetContextMenu(detectorEngine.CreateDetectorRequest());
            }

            // For a detector, a visual element is created on the business object at once and the
            // detector node is marked as having a modified child collection.
            if (configurableObject.DisplayableObject.Type == DisplayableObjectType.Detector)
            {
                IDetector detector = (IDetector)configurableObject.BusinessObject;
                var visualElement = detector.CreateVisualElement();
                ((DetectorConfigurableObject)configurableObject).IsChildCollectionModified = true;
                // The new element is looked up only in the detector's subtree. It is found only if
                // a node for it already exists there at this point.
                target = configurableObject.TryToGetItemBy(visualElement);
            }

            // The view is redrawn and the new node selected only when a target node was found. The
            // engine path and an unmatched element end without a redraw.
            if (target != null)
            {
                ReinitializeView();
                View.SelectDisplayableObject(target.DisplayableObject);
            }
        }

        #endregion

        #region ComponentCollectionChangedEvents event handlers

        /// <summary>
        /// A host being added or removed applies the same action to each of its activated cameras
        /// and each of its activated IP devices without a camera. The view is redrawn once after
        /// both loops.
        /// </summary>
        private void collectionChangedEvents_HostCollectionChanged(object sender, ComponentCollectionChangedEventArgs<IHost> e)
        {
            var host = e.Component;
            Log.Debug("[DetectorsConfigurationController]: Handling HostCollectionChanged event for host '{0}'. CollectionChangeAction - {1}.", host, e.Action);

            // Accept changes for cameras
            foreach (var camera in host.Cameras.Where(cam => cam.IsActivated))
            {
                // Each camera node is looked up first, so Add never duplicates a node and Remove
                // tolerates a camera that has none.
                var cameraConfigurableObject = RootConfigurableObject.TryToGetItemBy(camera);
                switch (e.Action)
                {
                    case CollectionChangeAction.Add:
                        if (null == cameraConfigurableObject)
                        {
                            RootConfigurableObject.AddChild(createCameraConfigurableObject(camera));
                        }
                        break;

                    case CollectionChangeAction.Remove:
                        if (null != cameraConfigurableObject)
                        {
                            cameraConfigurableObject.RemoveFromParent();
                        }
                        // A removed camera is also dropped from the preview when it is the
                        // previewed one, whether or not it had a node.
                        removeCameraPreview(camera);
                        break;

                    default:
                        Guard.LogAndFailValueNotSupported(e.Action, "CollectionChangeAction");
                        break;
                }
            }

            // Accept changes for ipDevices
            foreach (var ipDevice in host.IpDevices.Where(dev => dev.IsActivated && dev.IsIpDeviceWithoutCamera()))
            {
                // IP devices follow the same add-if-missing and remove-if-present rule as the
                // cameras above.
                var ipDeviceConfigurableObject = RootConfigurableObject.TryToGetItemBy(ipDevice);
                switch (e.Action)
                {
                    case CollectionChangeAction.Add:
                        if (null == ipDeviceConfigurableObject)
                        {
                            RootConfigurableObject.AddChild(createIpDeviceConfigurableObject(ipDevice));
                        }
                        break;

                    case CollectionChangeAction.Remove:
                        if (null != ipDeviceConfigurableObject)
                        {
                            ipDeviceConfigurableObject.RemoveFromParent();
                        }
                        break;

                    default:
                        Guard.LogAndFailValueNotSupported(e.Action, "CollectionChangeAction");
                        break;
                }
            }
            // The redraw happens even when the host had no activated cameras or IP devices.
            ReinitializeView();
        }

        /// <summary>
        /// Mirrors an IP device add or remove into the tree. Only activated devices without a
        /// camera get a node on Add.
        /// </summary>
        private void collectionChangedEvents_IpDeviceCollectionChanged(object sender, ComponentCollectionChangedEventArgs<IIpDevice> e)
        {
            var ipDevice = e.Component;
            Log.Debug("[DetectorsConfigurationController]: Handling IpDeviceCollectionChanged event for ipDevice '{0}'. CollectionChangeAction - {1}.", ipDevice, e.Action);
            
            // The existing node is looked up once and used by both branches.
            var configurableObjectInTree = RootConfigurableObject.TryToGetItemBy(ipDevice);

            switch (e.Action)
            {
                case CollectionChangeAction.Add:
                    // The view is redrawn on Add only when a node was actually added.
                    if (ipDevice.IsIpDeviceWithoutCamera() && ipDevice.IsActivated && null == configurableObjectInTree)
                    {
                        RootConfigurableObject.AddChild(createIpDeviceConfigurableObject(ipDevice));
                        ReinitializeView();
                    }
                    break;

                // Remove always redraws, even when no node existed.
                case CollectionChangeAction.Remove:
                    if (null != configurableObjectInTree)
                    {
                        configurableObjectInTree.RemoveFromParent();
                    }
                    ReinitializeView();
                    break;

                default:
                    Guard.LogAndFailValueNotSupported(e.Action, "CollectionChangeAction");
                    break;
            }
        }

        /// <summary>
        /// Mirrors a camera add or remove into the tree. An Add creates a node only for an
        /// activated camera that has none, and redraws only in that case.
        /// </summary>
        private void collectionChangedEvents_CameraCollectionChanged(object sender, ComponentCollectionChangedEventArgs<ICamera> e)
        {
            var camera = e.Component;
            Log.Debug("[DetectorsConfigurationController]: Handling CameraCollectionChanged event for camera '{0}'. CollectionChangeAction - {1}.", camera, e.Action);
            
            var configurableObjectInTree = RootConfigurableObject.TryToGetItemBy(camera);

            switch (e.Action)
            {
                case CollectionChangeAction.Add:
                    if (camera.IsActivated && null == configurableObjectInTree)
                    {
                        RootConfigurableObject.AddChild(createCameraConfigurableObject(camera));
                        ReinitializeView();
                    }
                    break;

                // Remove detaches any existing node, drops the camera from the preview when it is
                // the previewed one, and always redraws.
                case CollectionChangeAction.Remove:
                    if (null != configurableObjectInTree)
                    {
                        configurableObjectInTree.RemoveFromParent();
                    }
                    removeCameraPreview(camera);
                    ReinitializeView();
                    break;

                default:
                    Guard.LogAndFailValueNotSupported(e.Action, "CollectionChangeAction");
                    break;
            }
        }

        /// <summary>
        /// Mirrors a detector add or remove under its engine's node. The event owner must be an
        /// IDetectorEngine that already has a node, or the event is logged as a failure and
        /// ignored.
        /// </summary>
        private void collectionChangedEvents_DetectorCollectionChanged(object sender, ComponentCollectionChangedEventArgs<IDetector> e)
        {
            var engine = e.Owner as IDetectorEngine;
            Log.Debug("[DetectorsConfigurationController]: Handling DetectorCollectionChanged event for detector engine '{0}'. CollectionChangeAction - {1}.", engine, e.Action);
            if (null == engine)
            {
                Guard.LogAndFail("[DetectorsConfigurationController]: sender isn't IDetectorEngine.");
                return;
            }

            // The engine node is found by business object, so the new detector is attached under
            // the same engine node the user sees.
            var configurationTreeParentItem = RootConfigurableObject.TryToGetItemBy(engine);
            if (null == configurationTreeParentItem)
            {
                Guard.LogAndFail("[DetectorsConfigurationController]: Parent detector engine configurable object for detector not found.");
                return;
            }
            // This is the existing node of the added or removed detector, if any.
            var detector = RootConfigurableObject.TryToGetItemBy(e.Component);

            switch (e.Action)
            {
                case CollectionChangeAction.Add:
                    // A detector that already has a node ends the handler without updating
                    // creation availability or redrawing.
                    if (null != detector)
                    {
                        return;
                    }
                    // The camera is found by the engine it carries. It is needed for the new
                    // detector's camera-owned rules container.
                    var camera = BusinessLayerProvider.Domain.Cameras.FirstOrDefault(c => c.DetectorEngines.Contains(engine));
                    if (camera == null)
                    {
                        Guard.LogAndFail("[DetectorsConfigurationController]: Can't find camera for detector engine.");
                        return;
                    }
                    var correspondConfigurableObject = createDetectorConfigurableObject(e.Component, engine, camera);
                    configurationTreeParentItem.AddChild(correspondConfigurableObject);
                    var detectorEngineConfigurableObject = configurationTreeParentItem as DetectorEngineConfigurableObject;
                    // The new detector's node becomes the node to select when changes are being
                    // applied in the view, or when the engine node reports the detector as new.
                    if (View.IsApplyingChangesInProgress || detectorEngineConfigurableObject.IsDetectorNew(e.Component))
                    {
                        DisplayableObjectToSelect = correspondConfigurableObject.DisplayableObject;
                    }
                    break;

                case CollectionChangeAction.Remove:
                    if (null != detector)
                    {
                        detector.RemoveFromParent();
                    }
                    break;

                default:
                    Guard.LogAndFailValueNotSupported(e.Action, "CollectionChangeAction");
                    break;
            }
            // After an add or remove, the engine node's child-creation availability is recomputed
            // from the updated detector set and the view is redrawn.
            configurationTreeParentItem.UpdateChildCreationAvailability();
            ReinitializeView();
        }

        /// <summary>
        /// Mirrors a visual element add or remove under its detector's node. The event owner is the
        /// detector.
        /// </summary>
        private void collectionChangedEvents_VisualElementCollectionChanged(
            object sender, UnitCollectionChangedEventArgs<Drarerex.Ngp.BusinessLayer.Configuration.Domain.IVisualElement, IDetector> e)
        {
            var visualElement = e.Unit;
            Log.Debug("[DetectorsConfigurationController]: Handling CollectionChanged event for visual element '{0}'. CollectionChangeAction - {1}.", visualElement, e.Action);

            // The existing node of the element is looked up by business object for both actions.
            var configurableVE = RootConfigurableObject.TryToGetItemBy(visualElement);
            switch (e.Action)
            {
                case CollectionChangeAction.Add:
                    if (null != configurableVE)
                    {
                        return;
                    }
                    // An element whose detector is missing or has no node is logged as a failure
                    // and not added.
                    var detector = e.Owner;
                    var detectorItem = RootConfigurableObject.TryToGetItemBy(detector);
                    if (null == detector || null == detectorItem)
                    {
                        Guard.LogAndFail("[DetectorConfigurationController]: Visual element without detector. Logic error.");
                        return;
                    }
                    var newConfigurableVE = createVisualElementConfigurableObject(visualElement, detector);
                    detectorItem.AddChild(newConfigurableVE);
                    // Visual-element creation availability is recomputed after the new child is
                    // attached, the same way the deletion path does.
                    detectorItem.SetChildCreationAvailability(DisplayableObjectType.Detector, detector.IsVisualElementCreationAllowed());
                    break;

                // Remove only detaches the node. Creation availability is not recomputed in this
                // branch.
                case CollectionChangeAction.Remove:
                    if (null != configurableVE)
                    {
                        configurableVE.RemoveFromParent();
                    }
                    break;

                default:
                    Guard.LogAndFailValueNotSupported(e.Action, "CollectionChangeAction");
                    break;
            }
            ReinitializeView();
        }

        /// <summary>
        /// Mirrors a detector engine add or remove. The event owner is the camera that carries the
        /// engine.
        /// </summary>
        private void collectionChangedEvents_DetectorEngineCollectionChanged(object sender, ComponentCollectionChangedEventArgs<IDetectorEngine> e)
        {
            Log.Debug("[DetectorsConfigurationController]: Handling DetectorEngineCollectionChanged event for camera '{0}'. CollectionChangeAction - {1}.", e.Owner, e.Action);
            // This holds the existing node of the added or removed engine, if any.
            var detector = RootConfigurableObject.TryToGetItemBy(e.Component);

            switch (e.Action)
            {
                case CollectionChangeAction.Add:
                    if (null != detector)
                    {
                        return;
                    }
                    // The engine node is attached under the camera's node, so an engine of a
                    // camera with no node is logged as a failure and skipped.
                    var camera = RootConfigurableObject.TryToGetItemBy(e.Owner as ICamera);
                    if (null == camera)
                    {
                        Guard.LogAndFail("[DetectorConfigurationController] Component without camera. Logic error.");
                        return;
                    }
                    // The new engine node is built with all its visible detectors and their visual
                    // elements, exactly as during a full build.
                    camera.AddChild(createDetectorEngineConfigurableObject(e.Component, e.Owner as ICamera));
                    break;

                case CollectionChangeAction.Remove:
                    if (null != detector)
                    {
                        detector.RemoveFromParent();
                    }
                    break;

                default:
                    Guard.LogAndFailValueNotSupported(e.Action, "CollectionChangeAction");
                    break;
            }
            ReinitializeView();
        }

        /// <summary>
        /// Mirrors a ray add or remove into the sensor groups of its owner.
        /// </summary>
        private void collectionChangedEvents_SensorCollectionChanged(object sender, ComponentCollectionChangedEventArgs<IRay> e)
        {
            var sensor = e.Component;
            Log.Debug("[DetectorsConfigurationController]: Handling SensorCollectionChanged event for sensor '{0}'. CollectionChangeAction - {1}.", sensor, e.Action);

            var correspondConfigurableObject = RootConfigurableObject.TryToGetItemBy(sensor);

            switch (e.Action)
            {
                // An Add for a ray that already has a node ends the handler without redrawing.
                case CollectionChangeAction.Add:
                    if (null != correspondConfigurableObject)
                    {
                        return;
                    }
                    // The owner is resolved through the domain, cameras first. addSensor then
                    // attaches the node only if that owner already has a node in the tree.
                    addSensor(sensor, getOwnerOfSensor(sensor));
                    break;

                case CollectionChangeAction.Remove:
                    // Remove also drops the sensor group once it becomes empty.
                    removeSensorObject(correspondConfigurableObject);
                    break;

                default:
                    Guard.LogAndFailValueNotSupported(e.Action, "CollectionChangeAction");
                    break;
            }
            ReinitializeView();
        }
        #endregion

        #region VMDA tracking

        /// <summary>
        /// Updates vmda tracking preview based on selected time analytic.
        /// </summary>
        /// <param name="configurableObject">Object that selected in configuration tree.</param>
        private void updateVmdaTrackingSource(IConfigurableObject configurableObject)
        {
            // A viewport id of -1 is treated as no preview viewport, and then no tracking change
            // is attempted.
            if (_previewController.CameraPreviewViewportId == -1)
            {
                return;
            }

            // The engine is that of the selected node, or of its nearest engine ancestor, and null
            // when there is none.
            var currentDetectorEngine = getCurrentDetectorEngineOrDefault(configurableObject);

            // Disconnect and connect are decided separately. Example: tracking engine A on
            // DisplayStream, and A is selected again after switching to RecordStream; the streams
            // differ, so both checks return true, tracking is dropped and then reconnected on the
            // new stream. Selecting A again unchanged gives false for both, and the connection
            // stays.
            bool needToDisconnect = checkIfPreviousVmdaTrackingShouldBeDisconnected(currentDetectorEngine);

            if (needToDisconnect)
            {
                disconnectVmdaTracking();
            }

            // After a disconnect, _trackingDetectorEngine is null, so any activated current engine
            // passes this check.
            bool needToConnect = checkIfNewVmdaTrackingShouldBeConnected(currentDetectorEngine);

            if (needToConnect)
            {
                // When the camera has no VMDA source matching the engine or one of its detectors,
                // nothing is connected. Any earlier tracking stays disconnected.
                var vmdaTrack = getDetectorTrackingFor(currentDetectorEngine);
                if (null == vmdaTrack)
                {
                    return;
                }
                // Exactly one source is connected. The engine and its current stream are then
                // recorded, so the next selection can detect a change of engine or stream.
                _videoMonitorModel.ConnectVmdaTracking(_previewController.CameraPreviewViewportId, new List<IVmdaSource> { vmdaTrack });
                _trackingDetectorEngine = currentDetectorEngine;
                _trackingDetectorCameraStream = currentDetectorEngine.CameraStream;
            }
        }

        /// <summary>
        /// Disconnects whatever tracking is on the current preview viewport and forgets the tracked
        /// engine and stream, so the next updateVmdaTrackingSource treats any activated engine as
        /// new.
        /// </summary>
        private void disconnectVmdaTracking()
        {
            _videoMonitorModel.DisconnectVmdaTracking(_previewController.CameraPreviewViewportId);
            _trackingDetectorEngine = null;
            _trackingDetectorCameraStream = null;
        }

        /// <summary>
        /// Finds vmda source by detector engine.
        /// </summary>
        private IVmdaSource getDetectorTrackingFor(IDetectorEngine detectorEngine)
        {
            // Only activated cameras are searched. An engine on an inactive camera is logged as a
            // failure and yields no source.
            var camera = getCameraWithGivenDetectorEngine(detectorEngine);
            if (null == camera)
            {
                Guard.LogAndFail("DetectorEngine not belongs to any activate camera.");
                return null;
            }

            // The camera keeps the VMDA sources of both its streams.
            var vmdaSources = camera.VmdaSources;

            if (vmdaSources != null)
            {
                // Sources are checked in order, and the first one whose UnqualifyName matches
                // either the engine name or the name of any of its detectors wins. An engine-name
                // match and a detector-name match rank equally within each source.
                foreach (var source in vmdaSources)
                {
                    // if it's correct name then event is sent from detector engine itself
                    if (source.UnqualifyName == detectorEngine.Name)
                    {
                        return source;
                    }
                    // otherwise we should check if a detector sends vmda
                    var src = source;
                    // The source is copied to a local before the lambda, so the predicate reads
                    // the current source.
                    if (detectorEngine.Detectors.Any(detector => src.UnqualifyName == detector.Name))
                    {
                        return source;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns camera where given detector engine is embedded.
        /// </summary>
        private ICamera getCameraWithGivenDetectorEngine(IDetectorEngine detectorEngine)
        {
            // Searches every host's cameras for an activated camera that contains the engine and
            // returns the first one, or null.
            return BusinessLayerProvider.Domain.Hosts.
                SelectMany(host => host.Cameras, (host, camera) => new { host, camera }).
                Where(c => c.camera.IsActivated && c.camera.DetectorEngines.Contains(detectorEngine)).
                Select(c => c.camera).
                FirstOrDefault();
        }

        /// <summary>
        /// Returns detector engine of given item of configurable tree.
        /// </summary>
        private static IDetectorEngine getCurrentDetectorEngineOrDefault(IConfigurableObject configurableObject)
        {
            // Returns the business object of the node itself when it is a detector engine,
            // otherwise that of its nearest detector engine ancestor. A null node, or a node with
            // no engine above it, such as a camera or sensor, yields null.
            if (null == configurableObject)
            {
                return null;
            }
            if (configurableObject.DisplayableObject.Type == DisplayableObjectType.DetectorEngine)
            {
                return (IDetectorEngine)configurableObject.BusinessObject;
            }
            var parenrDetectorEngineConfigurableObject =
                configurableObject.GetParentOfType(DisplayableObjectType.DetectorEngine);
            if (null != parenrDetectorEngineConfigurableObject)
            {
                return (IDetectorEngine)parenrDetectorEngineConfigurableObject.BusinessObject;
            }
            return null;
        }

        /// <summary>
        /// Returns true when existing tracking must go: when the selected engine differs from the
        /// tracked one, when the tracked engine is no longer activated, when the tracked stream
        /// differs from the engine's current stream, or when no stream was recorded. It returns
        /// false when nothing is tracked.
        /// </summary>
        private bool checkIfPreviousVmdaTrackingShouldBeDisconnected(IDetectorEngine currentDetectorEngine)
        {
            if (null != _trackingDetectorEngine)
            {
                // Reference equality decides whether the selection still points at the tracked
                // engine.
                if (_trackingDetectorEngine.IsActivated && _trackingDetectorEngine == currentDetectorEngine)
                {
                    return _trackingDetectorCameraStream != currentDetectorEngine.CameraStream ||
                           _trackingDetectorCameraStream == null;
                }
                // Any other engine, including null, means the selection has left the tracked
                // engine.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true only for an activated current engine that is not already tracked on its
        /// current stream. A null or inactive engine never connects.
        /// </summary>
        private bool checkIfNewVmdaTrackingShouldBeConnected(IDetectorEngine currentDetectorEngine)
        {
            if (null != currentDetectorEngine && currentDetectorEngine.IsActivated)
            {
                // Following a disconnect, this branch is reached only when the tracked engine was
                // kept, that is, when it is the same engine on the same recorded stream. It then
                // returns false.
                if (_trackingDetectorEngine == currentDetectorEngine)
                {
                    return _trackingDetectorCameraStream != currentDetectorEngine.CameraStream ||
                           _trackingDetectorCameraStream == null;
                }
                return true;
            }
            return false;
        }
        #endregion

        #region Advanced

        /// <summary>
        /// Start or stop real time preview.
        /// </summary>
        private void updatePreview(IConfigurableObject configurableObject)
        {
            // The node itself is used when it is a camera, otherwise its nearest camera ancestor.
            // IP device nodes and their sensors have none.
            IConfigurableObject cameraConfigurableObject = configurableObject;
            if (configurableObject.DisplayableObject.Type != DisplayableObjectType.Camera)
            {
                cameraConfigurableObject = configurableObject.GetParentOfType(DisplayableObjectType.Camera);
            }

            // Without a camera, audio stops, the frame handlers are detached while VideoFrame is
            // still reachable, and the preview camera is removed.
            if (cameraConfigurableObject == null)
            {
                stopAudio();
                if (_previewController.VideoFrame != null)
                {
                    _previewController.VideoFrame.Panomorph.PanomorphWrapper.PanomorphVertexDataUpdated -= videoFrame_PTZChanged;
                    _previewController.VideoFrame.Panomorph.PanomorphWrapper.PTZChanged -= videoFrame_PTZChanged;
                }
                _previewController.RemoveCamera();
                return;
            }

            // A camera node whose business object is not an ICamera leaves the preview unchanged.
            var camera = cameraConfigurableObject.BusinessObject as ICamera;

            if (null != camera)
            {
                // Audio stops when the previewed camera changes, or when the camera stays the same
                // but the new selection cannot play audio. It keeps playing when an audio-capable
                // node of the same camera is selected.
                if (_previewController.Camera == camera && !checkAudioPlayingAvailability(configurableObject) || _previewController.Camera != camera)
                {
                    stopAudio();
                }

                // The engine of a selected engine node, or of a selected detector's parent,
                // decides the stream. Other node types leave it null.
                IDetectorEngine detectorEngine = null;
                if (configurableObject.DisplayableObject.Type == DisplayableObjectType.DetectorEngine)
                {
                    detectorEngine = configurableObject.BusinessObject as IDetectorEngine;
                }
                else if (configurableObject.DisplayableObject.Type == DisplayableObjectType.Detector)
                {
                    detectorEngine = configurableObject.Parent.BusinessObject as IDetectorEngine;
                }

                // The preview uses RecordStream only when that engine's CameraStream is
                // RecordStream, and DisplayStream in every other case. For example, selecting a
                // detector whose engine uses RecordStream previews RecordStream, while selecting
                // its camera node previews DisplayStream.
                VideoStreamType videoStreamType = VideoStreamType.DisplayStream;
                if (detectorEngine != null && detectorEngine.CameraStream == VideoStreamType.RecordStream)
                {
                    videoStreamType = VideoStreamType.RecordStream;
                }

                // The camera and stream are set before the frame is configured, because VideoFrame
                // belongs to the camera that has just been set.
                _previewController.SetCamera(camera, videoStreamType);

                // Tracking objects are shown on the frame, and both PTZ changes and vertex-data
                // updates are routed to videoFrame_PTZChanged so primitive locations follow the
                // view.
                if (_previewController.VideoFrame != null)
                {
                    _previewController.VideoFrame.ShowTrackingObjects = true;
                    _previewController.VideoFrame.Panomorph.PanomorphWrapper.PTZChanged += videoFrame_PTZChanged;
                    _previewController.VideoFrame.Panomorph.PanomorphWrapper.PanomorphVertexDataUpdated += videoFrame_PTZChanged;
                }

                // Audio is connected last, once the viewport for this camera exists.
                startAudioIfAvailible(configurableObject);
            }
        }

        /// <summary>
        /// Connects audio to the current preview viewport only for an audio detector engine or one
        /// of its detectors, passing 50 as the second argument.
        /// </summary>
        private void startAudioIfAvailible(IConfigurableObject configObject)
        {
            if (checkAudioPlayingAvailability(configObject))
            {
                _videoMonitorModel.ConnectAudio(_previewController.CameraPreviewViewportId, 50);
            }
        }

        /// <summary>
        /// Audio can play only for a detector engine node or a detector node. The engine is the
        /// node itself or its nearest engine ancestor, and every other node type gives false.
        /// </summary>
        private bool checkAudioPlayingAvailability(IConfigurableObject configObject)
        {
            if (DisplayableObjectType.DetectorEngine != configObject.DisplayableObject.Type && DisplayableObjectType.Detector != configObject.DisplayableObject.Type)
            {
                return false;
            }

            IConfigurableObject deConfigObject = configObject;
            if (configObject.DisplayableObject.Type != DisplayableObjectType.DetectorEngine)
            {
                deConfigObject = configObject.GetParentOfType(DisplayableObjectType.DetectorEngine);
            }

            if (null == deConfigObject)
            {
                return false;
            }

            var detectorEngine = deConfigObject.BusinessObject as IDetectorEngine;

            if (null == detectorEngine)
            {
                return false;
            }

            // The engine is recognised by its exact TypeName string.
            return detectorEngine.TypeName == "AudioDetectorEngine";
        }

        /// <summary>
        /// Audio is disconnected only while a video frame exists, so calling this with no preview
        /// does nothing.
        /// </summary>
        private void stopAudio()
        {
            if (_previewController.VideoFrame != null)
            {
                _videoMonitorModel.DisconnectAudio(_previewController.CameraPreviewViewportId);
            }
        }

        /// <summary>
        /// Removes preview of given camera.
        /// </summary>
        private void removeCameraPreview(ICamera camera)
        {
            // Only the camera currently in the preview is removed. Any other camera leaves the
            // preview untouched.
            if (camera != _previewController.Camera)
            {
                return;
            }

            // The viewport id is read before RemoveCamera, so the tracking disconnect below
            // targets the viewport the camera used, whatever RemoveCamera does to the id.
            var cameraPreviewViewportId = _previewController.CameraPreviewViewportId;
            _previewController.RemoveCamera();

            // Only the viewport's tracking is disconnected here. The recorded tracking engine and
            // stream fields are not touched.
            removeVmdaTrackingIfExist(cameraPreviewViewportId);
        }

        /// <summary>
        /// Disconnect detectors tracking from camera viewport.
        /// </summary>
        private void removeVmdaTrackingIfExist(int cameraPreviewViewportId)
        {
            // A viewport id of -1 means there is no viewport, and nothing is disconnected.
            if (cameraPreviewViewportId == -1)
            {
                return;
            }

            _videoMonitorModel.DisconnectVmdaTracking(cameraPreviewViewportId);
        }

        #endregion

        #region Automatic operations

        /// <summary>
        /// Forcing automatic rule configurator to update view.
        /// DetectorConfigurableObject and SensorConfigurableObject supports re-binding of automatic rules view. 
        /// This method searches for corresponding DisplayableObject in configuration tree and calls
        /// IAutomaticRulesViewUpdater.UpdateAutomaticRulesView if possible. This method required for example for situations when a
        /// rule is automatically removed from automatic rules view by UI dialog controller.
        /// </summary>
        private void updateAutomaticRulesViewIfNeeded()
        {
            // Only a selected detector or sensor can have an automatic rules view to rebind.
            var selectedDisplayableObject = View.SelectedObject;
            if (null != selectedDisplayableObject)
            {
                if (selectedDisplayableObject.Type == DisplayableObjectType.Detector ||
                    selectedDisplayableObject.Type == DisplayableObjectType.Sensor)
                {
                    var configurableObject = 
                        RootConfigurableObject.TryToGetItemBy(selectedDisplayableObject.Guid);
                    if (null != configurableObject)
                    {
                        // Nodes that do not implement IAutomaticRulesViewUpdater are skipped
                        // without any message.
                        var automaticRulesViewUpdater = configurableObject as IAutomaticRulesViewUpdater;
                        if (null != automaticRulesViewUpdater)
                        {
                            automaticRulesViewUpdater.UpdateAutomaticRulesView();
                        }
                    }
                }
            }
        }
         
        #endregion

        #region Video monitor event handlers

        /// <summary>
        /// Both PTZ changes and vertex-data updates of the frame move the drawn primitives to match
        /// the new view geometry.
        /// </summary>
        private void videoFrame_PTZChanged(object sender, EventArgs e)
        {
            _primitiveController.UpdateLocations();
        }

        #endregion
    }
}
