/*
 * Drives the detector configuration dialog. It builds one detector tree per domain, reacts when
 * the user selects a node in that tree, and links the selection to a live camera preview, an event
 * strip, automatic rule editors, mask and object-size overlays, and optional audio.
 * OnDisplayableObjectSelected works out the object's domain, drops the previous selection's
 * subscriptions and dispatches by object type. Detectors and sensors then load their preview when
 * their business object reports an update. Start, Suspend and Resume attach and detach view events
 * and child controllers in matching pairs. ApplyChanges saves each modified or removed unit once,
 * then same-detector changes and per-domain macros.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.UI.WinFormControls;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Contracts;
using DRAREREX.System.Configuration.Contracts.Detectors;
using DRAREREX.System.Configuration.Contracts.Devices.ConfigurableObject;
using DRAREREX.System.Configuration.Controllers.Detectors.AutomaticRules;
using DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects;
using DRAREREX.System.Configuration.Controllers.Detectors.SelectedObjectController;
using DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects;
using DRAREREX.System.Configuration.Controllers.Devices.Descriptors;
using DRAREREX.System.Contracts;
using DRAREREX.System.Video.Contracts;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Factories.Contracts;
using Norvivio.Bl.Config;
using Norvivio.Bl.Domain;
using Norvivio.Bl.Events;
using Norvivio.Bl.Security;
using DynamicData;
using Grpc.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using System.Windows.Forms;
using Unit = Norvivio.Bl.Config.Unit;
using ObjectName = garvito.ngp.Common.ObjectName;
using CameraConfigurableObject = DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects.CameraConfigurableObject;
using SensorConfigurableObject = DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects.SensorConfigurableObject;

namespace DRAREREX.System.Configuration.Controllers.Detectors
{
	/// <summary>
	/// Controller for the detectors dialog. The base class owns the view, the root configurable
	/// object and the Cleanup list that is disposed with it.
	/// </summary>
	public class DetectorConfigurationController : BaseConfigurationController<DetectorsConfigurationDialog>
	{
		#region data fields
		/// <summary>
		/// Manages the mask/primitive editor and the visual element factory used for calibration
		/// and minimum-count checks.
		/// </summary>
		private readonly DetectorPrimitiveController _primitiveController;
		private readonly DetectorEventStripController _eventStripController;
		private readonly PreviewController _previewController;
		/// <summary>
		/// One GuiMacros per domain, created lazily when the first rules controller in that domain
		/// is built. ApplyChanges saves every entry and CancelChanges reverts every entry.
		/// </summary>
		private readonly IDictionary<IRootContainer, GuiMacros> _macros = new Dictionary<IRootContainer, GuiMacros>();
		/// <summary>
		/// Tree builders keyed by domain name. Entries are added when a permitted root appears and
		/// removed when its subscription is disposed.
		/// </summary>
		private readonly IDictionary<string, DetectorTreeBuilder> _builders = new Dictionary<string, DetectorTreeBuilder>();
		private readonly IVideoMonitorModelProxy _videoMonitorModel;
		private readonly SameDetectorController _sameDetectorController;
		private readonly DetectorsConfigurationDialog _dialog;
		private readonly SelectedObjectControllerManager _selectedObjectControllerManager;

		/// <summary>
		/// Domain of the most recent selection. createRulesController and isEditAllowed read it, so
		/// it must be set before either runs.
		/// </summary>
		private IRootContainer _selectedDomain;
		private bool _isAudioActive;

		/// <summary>
		/// Etag of the unit whose preview is currently loaded. An empty string means nothing is
		/// loaded yet, so the next update is treated as the initial load.
		/// </summary>
		private string _selectedObjectEtag;
		/// <summary>
		/// Camera subscription for the selected detector or sensor. It is replaced whenever the
		/// etag changes.
		/// </summary>
		private IDisposable _selectedObjectSubscription;
		/// <summary>
		/// Subscriptions to the selected object's own update streams, or to a selected camera's
		/// adapter. They are disposed on every new selection and on Suspend.
		/// </summary>
		private IDisposable _selectedObjectUpdateSubscription;

		/// <summary>
		/// Set while overlay drags write size properties back, so
		/// OnConfigurableObjectPropertyChanged does not recompute the overlay rectangle from the
		/// values just written.
		/// </summary>
		private bool _ignorePropertyChanged;
		/// <summary>
		/// Object whose preview was last set up. Comparing against it decides whether the overlay
		/// toggle buttons are reset and whose rules view is detached.
		/// </summary>
		private IConfigurableObject _lastSelectedObject;
		private readonly IProgressTracker _progressTracker;
		/// <summary>
		/// Cancels a creation-menu build that is still running when another one is requested.
		/// </summary>
		private CancellationDisposable _buildMenuCancellation;
		#endregion

		#region construction and destruction
		public DetectorConfigurationController(
			IBusinessLayerProvider businessLayerProvider,
			DetectorsConfigurationDialog detectorsConfigurationDialog,
			IVideoControlsFactory videoControlsFactory,
			IUIControlsFactory controlsFactory,
			IVideoMonitorModelProxy videoMonitorModel,
			IProgressTracker progressTracker)
			: base(businessLayerProvider, detectorsConfigurationDialog, true)
		{
			// Only these two dependencies are null-checked here. The others are passed straight to
			// child controllers.
			_videoMonitorModel = videoMonitorModel.ArgumentNotNull(nameof(videoMonitorModel));
			_progressTracker = progressTracker.ArgumentNotNull(nameof(progressTracker));

			_dialog = detectorsConfigurationDialog;

			_primitiveController = new DetectorPrimitiveController(detectorsConfigurationDialog, controlsFactory);
			_eventStripController = new DetectorEventStripController(View.DetectorEventsStrip, _videoMonitorModel);
			_previewController = new PreviewController(_videoMonitorModel, View.DevicePreview, videoControlsFactory, true);
			var selectedObjectControllerFactory = new SelectedObjectControllerFactory(RootConfigurableObject, View, BusinessLayerProvider);
			_selectedObjectControllerManager = new SelectedObjectControllerManager(selectedObjectControllerFactory);

			Cleanup.Add(_eventStripController);

			// Watches camera-change notifications on every root. SubscribeMany ties each inner
			// subscription to its root, so it ends when that root leaves the collection. Handlers
			// run on the main thread because they touch configurable objects bound to the UI.
			Cleanup.Add(
				businessLayerProvider
					.RootCollection
					.Roots
					.Connect()
					.SubscribeMany(root => root
						.NotificationService
						.CameraChanged
						.Connect()
						.ObserveOnMain()
						.Subscribe(onCameraChanged))
					.Subscribe());
			// Created after the camera subscriptions and disposed explicitly in Dispose rather
			// than through Cleanup.
			_sameDetectorController = new SameDetectorController(businessLayerProvider, detectorsConfigurationDialog);
		}

		/// <summary>
		/// True when the first property of the current visual element factory offers a
		/// LevelRodPoints item. It is false when there is no factory or no such property.
		/// </summary>
		private bool isCalibrationSupport =>
			_primitiveController.VisualElementUnitFactory?.Properties.FirstOrDefault()
				?.EnumConstraint.Items
				.Any(i => i.ValueString == PropertyName.LevelRodPoints) ?? false;

		/// <summary>
		/// Stops pending menu builds and clears the per-object controller before the base class
		/// disposes Cleanup.
		/// </summary>
		public override void Dispose()
		{
			_sameDetectorController.Dispose();
			_buildMenuCancellation?.Dispose();
			_selectedObjectControllerManager.Reset();
			base.Dispose();
		}
		#endregion

		#region IStartableViewController Members
		/// <summary>
		/// Being async void, this returns to the caller at the first await while the initial load
		/// is still running. Everything after the await, including event wiring, runs only once the
		/// load has been set up.
		/// </summary>
		public override async void Start()
		{
			if (IsStarted)
				return;

			// Connects the root object before the tree builders are created, since they receive
			// RootConfigurableObject.
			ConnectRootConfigurableObject();

			if (!IsLoadInitialized)
				await loadConfigurationAsync();

			base.Start();
			_previewController.Start();
			_primitiveController.Start();
			resetPreview();
			subscribeToViewEvents();
			_primitiveController.ConfigurationChanged += primitiveController_ConfigurationChanged;
			_primitiveController.VisualElementUnitFactoryChanged += primitiveController_VisualElementUnitFactoryChanged;
		}

		public override void Stop()
		{
			Suspend();
			base.Stop();
		}

		/// <summary>
		/// Undoes everything Start and Resume attach, then releases audio, VMDA tracking and the
		/// selection subscriptions. Clearing the etag makes the next selection reload the preview
		/// instead of being skipped as unchanged.
		/// </summary>
		public override void Suspend()
		{
			if (!IsStarted)
				return;

			base.Suspend();
			unsubscribeFromViewEvents();
			_primitiveController.ConfigurationChanged -= primitiveController_ConfigurationChanged;
			_primitiveController.VisualElementUnitFactoryChanged -= primitiveController_VisualElementUnitFactoryChanged;
			stopAudio();
			disconnectVmdaSource();
			_primitiveController.Stop();
			_previewController.Stop();
			_selectedObjectControllerManager.SelectedObjectController?.Stop();
			_eventStripController.Clear();
			_selectedObjectSubscription?.Dispose();
			_selectedObjectEtag = "";
			_selectedObjectUpdateSubscription?.Dispose();
		}

		/// <summary>
		/// Restarts the child controllers and replays the current selection. That rebuilds the
		/// subscriptions Suspend disposed.
		/// </summary>
		public override void Resume()
		{
			if (!IsSuspended)
				return;

			base.Resume();
			subscribeToViewEvents();
			_previewController.Start();
			_primitiveController.Start();
			_selectedObjectControllerManager.SelectedObjectController?.Start();

			if (View.SelectedObject != null)
				OnDisplayableObjectSelected(View.SelectedObject);

			_primitiveController.ConfigurationChanged += primitiveController_ConfigurationChanged;
			_primitiveController.VisualElementUnitFactoryChanged += primitiveController_VisualElementUnitFactoryChanged;
		}
		#endregion

		#region private methods
		/// <summary>
		/// Runs each time the selected detector or sensor reports a business-object update.
		/// Repeated notifications carrying the same etag are ignored. A new etag replaces the
		/// camera subscription with a fresh one for the current state. Objects of any other
		/// configurable type are left untouched.
		/// </summary>
		private void processConfigurableObjectSelection<T>(BaseConfigurableObject<T> configurableObject) where T : class
		{
			if (configurableObject.BusinessObject is IUnitTypeDescriptor person)
			{
				if (_selectedObjectEtag == person.Etag)
					return;

				Log.Debug(_selectedObjectEtag.IsNullOrEmpty()
					? $"Configurable object <{person.AccessPoint}> loaded. Init preview"
					: $"Configurable object <{person.AccessPoint}> updated. Update preview");

				_selectedObjectSubscription?.Dispose();
				_selectedObjectSubscription = null;

				_selectedObjectEtag = person.Etag;

				// Only detector and sensor objects get a camera subscription. For any other type
				// the subscription stays null.
				switch (configurableObject)
				{
					case DetectorConfigurableObject detector:
						_selectedObjectSubscription = processDetectorSelection(detector);
						break;
					case SensorConfigurableObject sensor:
						_selectedObjectSubscription = processSensorSelection(sensor);
						break;
				}
			}
		}

		/// <summary>
		/// Returns null when the detector has no camera ancestor, which leaves the preview and
		/// controls as they were. Otherwise, each time the camera adapter emits, it selects the
		/// detector in the primitive editor, refreshes the preview and picks which controls to
		/// show.
		/// </summary>
		private IDisposable processDetectorSelection(DetectorConfigurableObject detector)
		{
			var obs = getCamera(detector)?.Camera;
			if (obs == null)
				return null;

			return obs.
				ObserveOnMain()
				.Subscribe(cameraAdapter =>
				{
					_primitiveController.SelectDetector(detector);
					detachAutoRulesViewFromSelectedObject();
					updatePreview(detector, cameraAdapter);

					string detectorName = detector.BusinessObject.AccessPoint;
					// Looks the detector up by access point in the camera's NBL detector list
					// first. If it is not there, the code falls back to a search of the camera's
					// detector tree by name.
					var foundDetector = cameraAdapter.Camera?.NblDetectors?
						.FirstOrDefault(d => d.AccessPoint == detectorName);
					bool isEditAllowed = this.isEditAllowed(cameraAdapter);

					if (foundDetector == null)
					{
						var detectorDrt = cameraAdapter.Camera?.Detectors
							.Traverse()
							.FirstOrDefault(d => d.Name == detectorName);

						if (detectorDrt != null)
						{
							bool hasEvents = !detectorDrt.GetOccasionalEvents().Any();
							View.ShowControlsIfDetectorIsSelected(
								detector.Descriptor, hasEvents, detectorDrt.IsNeuroDetector(), isEditAllowed);

							return;
						}

						// Neither list knows the detector, so the controls are shown with both
						// flags set to true.
						View.ShowControlsIfDetectorIsSelected(detector.Descriptor, true, true, isEditAllowed);
					}
					else
					{
						var hasEvents = !foundDetector.GetOccasionalEvents().Any();
						var isNeuroDetector = foundDetector.IsNeuroDetector();
						if (!hasEvents)
							_eventStripController.SelectDetector(foundDetector, cameraAdapter, _previewController.CameraPreviewViewportId);

						// The rules controller is created once per detector object and reused.
						// After that, only its view is reattached on each camera update.
						if (!hasEvents && !isNeuroDetector)
						{
							if (detector.AutoRulesController == null)
								createDetectorAutoRulesController(detector.BusinessObject, foundDetector, cameraAdapter);

							detector.AutoRulesController?.AttachView();
						}

						View.ShowControlsIfDetectorIsSelected(detector.Descriptor, hasEvents,
							isNeuroDetector, isEditAllowed, isCalibrationSupport);
					}
				});
		}

		/// <summary>
		/// Detaches the rules view of the previously selected detector or sensor, so only one rules
		/// controller at a time drives the shared view.
		/// </summary>
		private void detachAutoRulesViewFromSelectedObject()
		{
			if (_lastSelectedObject == null)
				return;

			switch (_lastSelectedObject)
			{
				case DetectorConfigurableObject detector:
					detector.AutoRulesController?.DetachView();
					break;
				case SensorConfigurableObject sensor:
					sensor.AutoRulesController?.DetachView();
					break;
			}
		}

		/// <summary>
		/// Builds a rules owner from the detector's camera and its occasional events, then
		/// registers a rules controller for it.
		/// </summary>
		private void createDetectorAutoRulesController(IDetectorUnitTypeDescriptor detector, Detector foundDetector,
			ICameraAdapter cameraAdapter)
		{
			var occasionalEvents = foundDetector.GetOccasionalEvents().ToList();
			var rulesContainerOwner =
				new CameraRulesContainerOwner(cameraAdapter.DisplayIdWithName, detector.CameraRef, detector,
					occasionalEvents);
			createRulesController(rulesContainerOwner);
		}

		/// <summary>
		/// A sensor with no camera ancestor still gets one callback, with a null adapter. The
		/// preview is then removed, and rules can still be built from an IP device ancestor.
		/// </summary>
		private IDisposable processSensorSelection(SensorConfigurableObject sensor)
		{
			IObservable<ICameraAdapter> obs = getCamera(sensor)?.Camera;
			var belongsToCamera = obs != null;
			return (obs ?? Observable.Return((ICameraAdapter) null)).
				ObserveOnMain()
				.Subscribe(cameraAdapter =>
				{
					detachAutoRulesViewFromSelectedObject();
					updatePreview(sensor, cameraAdapter);
					bool isEditAllowed = this.isEditAllowed(cameraAdapter);

					if (sensor.AutoRulesController == null)
						createSensorAutoRulesController(sensor, belongsToCamera, cameraAdapter);

					sensor.AutoRulesController?.AttachView();

					bool isImplementsAnalyticContracts = sensor.AutoRulesController != null;
					// This flag is computed from the camera adapter alone and passed as the last
					// argument when showing sensor controls.
					bool isEventsCollectionNotEmpty = !cameraAdapter.IsNullOrEmpty();

					View.ShowControlsIfSensorIsSelected(sensor.Descriptor, isEditAllowed,
						isImplementsAnalyticContracts, isEventsCollectionNotEmpty);

					string rayName = sensor.BusinessObject.AccessPoint;
					// A ray matching the sensor's access point is shown in the event strip. It is
					// skipped when there is no camera or no match.
					var ray = cameraAdapter?.Rays.FirstOrDefault(d => d.Name == rayName);
					if (ray != null)
						_eventStripController.SelectRay(ray, cameraAdapter, _previewController.CameraPreviewViewportId);
				});
		}

		/// <summary>
		/// Every sensor rules owner carries a single event entry with Id "Ray". Camera-bound
		/// sensors need a non-empty adapter. Other sensors need a VideoSourceDigital ancestor whose
		/// business object is an IP device descriptor. If neither holds, no rules controller is
		/// created.
		/// </summary>
		private void createSensorAutoRulesController(SensorConfigurableObject sensor, bool belongsToCamera,
			ICameraAdapter cameraAdapter)
		{
			IRulesContainerOwner rulesContainerOwner = null;
			var detectorEvents = new List<DetectorEventInfo>
			{
				new DetectorEventInfo { Id = "Ray", EventType = DetectorEventInfo.Types.EventType.Ray },
			};

			if (belongsToCamera)
			{
				if (!cameraAdapter.IsEmpty)
				{
					rulesContainerOwner = new CameraRulesContainerOwner(cameraAdapter.DisplayIdWithName,
						cameraAdapter.Name, sensor.BusinessObject, detectorEvents);
				}
			}
			else
			{
				var ipint = (sensor.GetParentOfType(DisplayableObjectType.VideoSourceDigital)?.BusinessObject) as IIpDeviceUnitTypeDescriptor;
				if (ipint != null)
				{
					rulesContainerOwner = new RulesContainerOwner(ipint.DisplayIdWithName, ipint.AccessPoint, sensor.BusinessObject, detectorEvents);
				}
			}

			if (rulesContainerOwner != null)
				createRulesController(rulesContainerOwner);
		}

		/// <summary>
		/// Returns the object itself or its nearest Camera ancestor. It is null when neither is a
		/// CameraConfigurableObject.
		/// </summary>
		private CameraConfigurableObject getCamera(IConfigurableObject detector)
		{
			return RootConfigurableObject.GetItemOrParentOfType(detector.Guid, DisplayableObjectType.Camera) as CameraConfigurableObject;
		}

		/// <summary>
		/// The six overlay toggles act as a radio group. Their handlers unsubscribe through the
		/// method below while changing sibling buttons.
		/// </summary>
		private void subscribeToButtonsEvents()
		{
			_dialog.PauseButton.CheckedChanged += pauseButton_CheckedChanged;
			_dialog.MaskButton.CheckedChanged += maskButton_CheckedChanged;
			_dialog.HumanSizeButton.CheckedChanged += humanSizeButton_CheckedChanged;
			_dialog.MinButton.CheckedChanged += minButton_CheckedChanged;
			_dialog.MaxButton.CheckedChanged += maxButton_CheckedChanged;
			_dialog.PerspectiveButton.CheckedChanged += perspectiveButton_CheckedChanged;
		}

		private void unsubscribeFromButtonsEvents()
		{
			_dialog.PauseButton.CheckedChanged -= pauseButton_CheckedChanged;
			_dialog.MaskButton.CheckedChanged -= maskButton_CheckedChanged;
			_dialog.HumanSizeButton.CheckedChanged -= humanSizeButton_CheckedChanged;
			_dialog.MinButton.CheckedChanged -= minButton_CheckedChanged;
			_dialog.MaxButton.CheckedChanged -= maxButton_CheckedChanged;
			_dialog.PerspectiveButton.CheckedChanged -= perspectiveButton_CheckedChanged;
		}

		private void subscribeToViewEvents()
		{
			subscribeToButtonsEvents();
			View.DisplayableObjectsCollectionDeleted += view_DisplayableObjectsDeleted;
			View.NewDisplayableObjectRequested += view_NewDisplayableObjectRequestedAsync;

			_dialog.HumanSizePrimitiveView.PrimitiveChanged += humanSizePrimitiveView_PrimitiveChanged;
			_dialog.MinPrimitiveView.PrimitiveChanged += minPrimitiveView_PrimitiveChanged;
			_dialog.MaxPrimitiveView.PrimitiveChanged += maxPrimitiveView_PrimitiveChanged;

			_dialog.DevicePreview.VideoAspectRatioChanged += devicePreview_VideoAspectRatioChanged;
		}

		private void devicePreview_VideoAspectRatioChanged(object sender, EventArgs e)
		{
			updatePrimitiveViewVisibility();
		}

		private void unsubscribeFromViewEvents()
		{
			unsubscribeFromButtonsEvents();
			View.DisplayableObjectsCollectionDeleted -= view_DisplayableObjectsDeleted;
			View.NewDisplayableObjectRequested -= view_NewDisplayableObjectRequestedAsync;

			_dialog.HumanSizePrimitiveView.PrimitiveChanged -= humanSizePrimitiveView_PrimitiveChanged;
			_dialog.MinPrimitiveView.PrimitiveChanged -= minPrimitiveView_PrimitiveChanged;
			_dialog.MaxPrimitiveView.PrimitiveChanged -= maxPrimitiveView_PrimitiveChanged;

			_dialog.DevicePreview.VideoAspectRatioChanged -= devicePreview_VideoAspectRatioChanged;
		}

		/// <summary>
		/// Editing needs both edit access to the camera and the detectors-setup feature in the
		/// selected domain's security manager.
		/// </summary>
		private bool isEditAllowed(ICameraAdapter camera)
		{
			if (!SecurityPermissionChecker.CheckCameraAccess(camera, ECameraAccess.Edit))
				return false;

			return SecurityPermissionChecker.CheckFeatureAccess(EFeatureAccess.FeatureAccessDetectorsSetup, _selectedDomain?.SecurityManager);
		}

		/// <summary>
		/// Reuses or creates the macros for the selected domain, then hands the new rules
		/// controller to that domain's tree builder. If no builder exists for the domain name, the
		/// controller is not registered.
		/// </summary>
		private void createRulesController(IRulesContainerOwner owner)
		{
			if (!_macros.TryGetValue(_selectedDomain, out var macros))
			{
				macros = new GuiMacros(_selectedDomain);
				_macros[_selectedDomain] = macros;
			}
			var autoRulesController = new AutoRulesController(View, macros, owner);
			if (_builders.TryGetValue(_selectedDomain.DomainName, out var builder))
				builder.AddOrUpdateAutoRules(autoRulesController);
		}
		#endregion

		#region BaseConfigurationController Overrides
		/// <summary>
		/// Central selection handler, also replayed by Resume. It first works out which domain owns
		/// the object, then drops all state left by the previous selection, and only then
		/// dispatches on the object's type.
		/// </summary>
		protected override void OnDisplayableObjectSelected(IDisplayableObject selectedDisplayableObject)
		{
			base.OnDisplayableObjectSelected(selectedDisplayableObject);

			if (!(selectedDisplayableObject is IConfigurableObject configurableObject))
				return;

			// Ищем домен выбранного объекта.
			if (configurableObject.BusinessObject is IUnitTypeDescriptor unit)
				_selectedDomain = BusinessLayerProvider.RootCollection.GetRoot(unit.Domain);
			else
			{
				var parent = configurableObject.GetParentOfType(DisplayableObjectType.Server);
				_selectedDomain = parent != null
					? BusinessLayerProvider.RootCollection.GetRoot(parent.BusinessObject.As<IUnitTypeDescriptor>().Domain)
					: BusinessLayerProvider.RootCollection.MainRoot;
			}

			// These resets must run before the dispatch below, because the per-type handlers store
			// new subscriptions in these same fields.
			_selectedObjectEtag = "";
			_selectedObjectSubscription?.Dispose();
			_selectedObjectUpdateSubscription?.Dispose();
			_selectedObjectControllerManager.Reset();
			_primitiveController.Clear();
			_eventStripController.Clear();


			switch (selectedDisplayableObject.Type)
			{
				case DisplayableObjectType.Detector:
					processSensorOrDetectorSelection((DetectorConfigurableObject)configurableObject);
					break;
				case DisplayableObjectType.Sensor:
					processSensorOrDetectorSelection((SensorConfigurableObject)configurableObject);
					break;
				case DisplayableObjectType.Node:
					processHostSelection((NodeConfigurableObject)configurableObject);
					break;
				case DisplayableObjectType.RealtimeRecognizerExternal:
					processRealtimeRecognizerSelection((RealtimeRecognizerExternalConfigurableObject)configurableObject);
					break;
				case DisplayableObjectType.GlobalTracker:
					processGlobalTrackerSelection((GlobalTrackerConfigurableObject)configurableObject);
					break;
				// Container-like nodes show generic controls. Only a camera keeps a live preview.
				case DisplayableObjectType.Camera:
				case DisplayableObjectType.RayCollection:
				case DisplayableObjectType.DetectorCollection:
				case DisplayableObjectType.Server:
				case DisplayableObjectType.VideoSourceDigital:
					processDummyObjectSelection(configurableObject);
					break;
				default:
					Log.Error($"Unexpected Displayable object type: {selectedDisplayableObject.Type}");
					break;
			}

			// handling same detectors
			_sameDetectorController.SetSelectedObject(View.SelectedObject);
		}

		/// <summary>
		/// For a camera, the preview follows every adapter emission. All other container nodes
		/// clear the preview.
		/// </summary>
		private void processDummyObjectSelection(IConfigurableObject configurableObject)
		{
			if (configurableObject is CameraConfigurableObject cameraConfigObject)
				_selectedObjectUpdateSubscription = cameraConfigObject.Camera
					.ObserveOnMain()
					.Subscribe(camera => updatePreview(cameraConfigObject, camera));
			else
				resetPreview();

			View.ShowControlsIfDummyObjectIsSelected();
		}

		private void processHostSelection(IConfigurableObject selectedObject)
		{
			resetPreview();
			View.ShowControlsIfHostIsSelected();
			_selectedObjectControllerManager.Select(selectedObject);
		}

		private void processRealtimeRecognizerSelection(IConfigurableObject configurableObject)
		{
			resetPreview();
			View.ShowControlsIfRealtimeRecognizerIsSelected();
			_selectedObjectControllerManager.Select(configurableObject);
		}

		private void processGlobalTrackerSelection(IConfigurableObject configurableObject)
		{
			resetPreview();
			View.ShowControlsIfGlobalTrackerIsSelected();
			_selectedObjectControllerManager.Select(configurableObject);
		}

		private void updateSelectedController()
		{
			_selectedObjectControllerManager.SelectedObjectController?.Update();
		}

		/// <summary>
		/// The preview is loaded lazily, when the business object reports an update. Descriptor
		/// updates are throttled, so a burst inside 500 ms produces a single view refresh after the
		/// stream goes quiet.
		/// </summary>
		private void processSensorOrDetectorSelection<T>(BaseConfigurableObject<T> configurableObject) where T : class
		{
			var businessObjectSubs = configurableObject.BusinessObjectUpdated
					.ObserveOnMain()
					.Subscribe(_ => processConfigurableObjectSelection(configurableObject));
			var descriptorUpdateSubs = configurableObject
					.Updated
					.Throttle(TimeSpan.FromMilliseconds(500))
					.ObserveOnMain()
			.Subscribe(
				_ =>
				{
					View.RefreshView(true);
				});

			_selectedObjectUpdateSubscription = new CompositeDisposable(businessObjectSubs, descriptorUpdateSubs);
		}

		/// <summary>
		/// Sets up the root subscription on a worker thread. Only roots whose security manager
		/// allows detector setup get a tree. IsLoadInitialized is set once the subscription exists,
		/// not when the trees finish building.
		/// </summary>
		private async Task loadConfigurationAsync()
		{
			await Task.Run(() =>
			{
				Cleanup.Add(
					BusinessLayerProvider.RootCollection.Roots
						.Connect(root => SecurityPermissionChecker.CheckFeatureAccess(EFeatureAccess.FeatureAccessDetectorsSetup, root.SecurityManager))
						.SubscribeMany(buildDomainDetectorTree)
						.Subscribe()
				);
			});

			IsLoadInitialized = true;
		}

		/// <summary>
		/// Registers the builder under the domain name, replacing any earlier one with the same
		/// name. The returned disposable removes the entry and disposes the builder when the root
		/// disappears or loses permission.
		/// </summary>
		private IDisposable buildDomainDetectorTree(IRootContainer root)
		{
			var treeBuilder = new DetectorTreeBuilder(RootConfigurableObject, root, View, _progressTracker);
			_builders[root.DomainName] = treeBuilder;

			var disposable = Disposable.Create(
				() =>
				{
					_builders.Remove(root.DomainName);
				});
			return new CompositeDisposable(disposable, treeBuilder);
		}
		#endregion

		#region event handlers
		private void primitiveController_ConfigurationChanged(object sender, EventArgs e)
		{
			View.RefreshView(false);
		}

		private void primitiveController_VisualElementUnitFactoryChanged(object sender, EventArgs e)
		{
			if (View.SelectedObject is not DetectorConfigurableObject)
				return;

			View.UpdatePerspectiveCalibrationAvailability(isCalibrationSupport);
		}

		/// <summary>
		/// For each loaded detector that references the changed camera: if the dialog is suspended
		/// and the detector has edits, they are discarded. If it has no edits, its descriptor is
		/// reset from the new camera state. Editing status is refreshed in both non-cancelled
		/// cases.
		/// </summary>
		private void onCameraChanged(CameraChangedEvent changedEvent)
		{
			RootConfigurableObject.GetItemCollectionBy(DisplayableObjectType.Detector)
				.Cast<DetectorConfigurableObject>()
				.Where(detector =>
					detector.CurrentState == ConfigurableObjectState.Deserialized &&
					detector.BusinessObject.CameraRef == changedEvent.Id)
				.ForEach(detector =>
				{
					var isModified = detector.IsModified() ||
					                 (detector.HasDescriptor && detector.Descriptor.IsModified());
					// Returning here skips UpdateEditingStatus for detectors whose changes were
					// just cancelled.
					if (IsSuspended & isModified)
					{
						detector.CancelChanges();
						return;
					}

					if (!isModified)
						detector.ResetDescriptorProperties();

					detector.UpdateEditingStatus();
				});
		}

		/// <summary>
		/// Deleted objects are only marked Removing; saveUnitsChanges saves them on apply. The
		/// selection then moves to the neighbour of the last deleted item, because each pass of the
		/// loop overwrites sortedObject.
		/// </summary>
		private void view_DisplayableObjectsDeleted(object sender, DataEventArgs<IEnumerable<IDisplayableObject>> e)
		{
			IDisplayableObject sortedObject = null;
			foreach (var displayableObject in e.Data.OfType<IConfigurableObject>())
			{
				sortedObject = GetNextSortedObject(displayableObject);
				displayableObject.CurrentState = ConfigurableObjectState.Removing;
			}

			if (sortedObject != null)
			{
				View.SelectDisplayableObject(sortedObject);
			}
		}

		/// <summary>
		/// Host nodes get a local menu built straight away. For other configurable objects, the
		/// object builds its menu asynchronously, and any earlier build still running is cancelled.
		/// </summary>
		private async void view_NewDisplayableObjectRequestedAsync(object sender, NewDisplayableObjectRequestedEventArgs e)
		{
			if (e.Parent is NodeConfigurableObject node)
			{
				var menu = buildMenuItems(node);
				View.SetContextMenu(menu);
				e.Processed = true;
				return;
			}

			var configurableObject = e.Parent as IConfigurableObject;
			if (configurableObject == null)
				return;

			// Set before the first await, so the raising view sees the request as handled while it
			// is still in its own event call.
			e.Processed = true;
			_buildMenuCancellation?.Dispose();
			_buildMenuCancellation = new CancellationDisposable();
			var token = _buildMenuCancellation.Token;

			await _progressTracker.Run(async () =>
			{
				try
				{
					var menu = await configurableObject.BuildCreationMenuAsync(token);
					View.SetContextMenu(menu);
				}
				catch (Exception ex)
				{
					// A gRPC Cancelled status is the expected result of a superseded build and is
					// not logged. Every other failure is logged and leaves the menu unchanged.
					if (!(ex is RpcException { StatusCode: StatusCode.Cancelled }))
						Log.Error(ex, nameof(IConfigurableObject.BuildCreationMenuAsync));
				}
			});
		}

		/// <summary>
		/// Offers only the object types the host allows, so the menu can be empty. Each item's Tag
		/// holds the object type that its click creates.
		/// </summary>
		private ContextMenuStrip buildMenuItems(NodeConfigurableObject host)
		{
			var menuStrip = new ContextMenuStrip();

			if (host.RealtimeRecognizerAllowed)
			{
				menuStrip.Items.Add(new ToolStripMenuItemCustomized
				{
					Text = StringResources.HostTypeDescriptor_CreateRealtimeRecognizerExternal,
					ToolTipText = StringResources.DeviceConfiguration_RealtimeRecognizerExternalCreate_ToolTip,
					Tag = DisplayableObjectType.RealtimeRecognizerExternal
				});
			}

			if (host.GlobalTrackerAllowed)
			{
				menuStrip.Items.Add(new ToolStripMenuItemCustomized
				{
					Text = StringResources.DetectorConfiguration_GlobalTracker_Name,
					ToolTipText = StringResources.HostTypeDescriptor_CreateGlobalTracker_ToolTip,
					Tag = DisplayableObjectType.GlobalTracker
				});
			}

			// Each click handler rebuilds request arguments with the host as parent and the type
			// read back from the clicked item's Tag.
			foreach (ToolStripMenuItemCustomized item in menuStrip.Items)
				item.Click += (s, e) => addMenuItem_Click(s,
					new NewDisplayableObjectRequestedEventArgs(host, host, (DisplayableObjectType)((ToolStripMenuItemCustomized)s).Tag));

			return menuStrip;
		}

		private void addMenuItem_Click(object sender, NewDisplayableObjectRequestedEventArgs e)
		{
			if (!(e.Parent is IConfigurableObject unit))
			{
				return;
			}

			Log.Debug($"Request for creating displayable object with type '{e.Type}'");
			// The parent is looked up again by Guid in the root tree. A node that is not a host
			// yields null, and createNewObject then returns without doing anything.
			var parentUnit = RootConfigurableObject.GetItemByGuid(e.Parent.Guid) as IBaseHostConfigurableObject;
			switch (e.Type)
			{
				case DisplayableObjectType.RealtimeRecognizerExternal:
					createNewObject(parentUnit, StringResources.DeviceConfiguration_RealtimeRecognizerExternal_Name, UnitType.RealtimeRecognizerExternal);
					break;
				case DisplayableObjectType.GlobalTracker:
					createNewObject(parentUnit, StringResources.DetectorConfiguration_GlobalTracker_Name, UnitType.GlobalTracker);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Asks the domain's configuration service for a template factory for the unit type on this
		/// host. It creates a unit named with the localized name and adds it to the host. If the
		/// new unit already appears under the host by Uid, it is selected. Any missing step ends
		/// the method quietly.
		/// </summary>
		private async void createNewObject(IBaseHostConfigurableObject hostObject, string notifierName, UnitType unitType)
		{
			if (!(hostObject?.BusinessObject is NodeTypeDescriptor host) || !(host.Unit is INodeUnitTypeDescriptor hostUnit))
			{
				return;
			}

			IConfigurationServiceProxy service = BusinessLayerProvider
				.RootCollection
				.GetRoot(hostObject.Domain)
				.ConfigurationService;

			var factory = (await service.GetUnitFactoriesAsync(new[] { unitType }, hostUnit))
				.FirstOrDefault() as ITemplateUnitTypeFactory;

			if (factory == null)
			{
				return;
			}

			Unit newUnit = factory.Create(notifierName);
			IUnitTypeDescriptor settedUnit = await service.AddUnitAsync(newUnit, hostUnit);

			if (settedUnit != null)
			{
				var configurableObject = hostObject.GetItemByUid(settedUnit.Uid);

				if (configurableObject != null)
				{
					configurableObject.IsSelected = true;
				}
			}
		}
		#endregion

		#region private methods
		/// <summary>
		/// A viewport id of -1 means there is no preview viewport, so tracking is left alone.
		/// Otherwise old tracking is dropped before new tracking is connected.
		/// </summary>
		private void updateVmdaSource(IConfigurableObject configurableObject)
		{
			if (_previewController.CameraPreviewViewportId == -1)
				return;

			disconnectVmdaSource();
			connectVmdaSource(configurableObject);
		}

		private void connectVmdaSource(IConfigurableObject configurableObject)
		{
			var vmdaSources = getVmdaSourcesFor(configurableObject);
			if (vmdaSources.Any())
			{
				_videoMonitorModel.Model.ConnectVmdaTracking(_previewController.CameraPreviewViewportId,
					vmdaSources);
			}
		}

		private void disconnectVmdaSource()
		{
			_videoMonitorModel.Model?.DisconnectVmdaTracking(_previewController.CameraPreviewViewportId);
		}

		/// <summary>
		/// Works from the selected detector, or from the nearest Detector ancestor of the selected
		/// object. It returns an empty list when there is no detector or no camera in the preview.
		/// Ray sources are always excluded.
		/// </summary>
		private IList<IVmdaSource> getVmdaSourcesFor(IConfigurableObject configurableObject)
		{
			if (configurableObject == null || _previewController.CameraAdapter == null)
				return new List<IVmdaSource>();

			var typedDetector =
				configurableObject.Type == DisplayableObjectType.Detector
					? configurableObject as DetectorConfigurableObject
					: configurableObject.GetParentOfType(DisplayableObjectType.Detector) as DetectorConfigurableObject;

			if (typedDetector == null)
				return new List<IVmdaSource>();


			string detector = typedDetector.BusinessObject.AccessPoint;
			string parentDetector = typedDetector.ParentDetector?.AccessPoint;

			var allVmdaSources =
				_previewController.CameraAdapter.GetAvailableVmdaSources().
					Where(s => s.Type != VmdaSourceType.Ray).ToList();
			// A set, because the second pass below also matches every source the first pass added.
			// Each source therefore appears once.
			var vmdaSources = new HashSet<IVmdaSource>();


			allVmdaSources.Where(source => source.Type == VmdaSourceType.Detector && source.IsSourceFor(detector))
				.ForEach(s => vmdaSources.Add(s));

			// Also includes sources for the parent detector. When the detector has no parent,
			// parentDetector is null and that half of the test is passed null.
			allVmdaSources.Where(source => source.IsSourceFor(detector) || source.IsSourceFor(parentDetector))
				.ForEach(s => vmdaSources.Add(s));

			return vmdaSources.ToList();
		}

		/// <summary>
		/// Called with nulls by resetPreview to remove the preview. Otherwise it chooses the
		/// stream, attaches the camera at low resolution, reconnects VMDA tracking and audio, and
		/// resets the overlay toggles when the selected object changed.
		/// </summary>
		private void updatePreview(IConfigurableObject configurableObject, ICameraAdapter camera)
		{
			if (camera.IsNullOrEmpty())
			{
				stopAudio();
				_previewController.RemoveCamera();
				View.RemoveDevicePreview();
				return;
			}

			View.AddDevicePreview();

			// Audio stops when the camera changes, or when the camera stays the same but the new
			// object has no music source.
			if (_previewController.CameraAdapter == camera && !checkAudioPlayingAvailability(configurableObject) ||
				_previewController.CameraAdapter != camera)
			{
				stopAudio();
			}

			// Обыкновенный плеер
			var streamId = camera.Name;

			// For a Custom-media detector the stream comes from its parent if that parent is also
			// Custom, and otherwise from the detector itself. That descriptor's StreamingId is
			// used only if it parses to a DeviceIpint object name. If it does not, the detector's
			// CameraRef is used.
			if (configurableObject is DetectorConfigurableObject typedConfigObject)
			{
				var detector = typedConfigObject.BusinessObject.As<IDetectorUnitTypeDescriptor>();
				if (detector.MediaType == DetectorMediaType.Custom)
				{
					var detectorDevice = typedConfigObject.ParentDetector?.MediaType == DetectorMediaType.Custom
						? typedConfigObject.ParentDetector
						: typedConfigObject.BusinessObject.As<IDetectorUnitTypeDescriptor>();

					var parentDevice = detectorDevice.StreamingId;
					if (parentDevice.IsNullOrEmpty() ||
						ObjectName.Parse(parentDevice).ObjectType != UnitType.DeviceIpint)
					{
						parentDevice = detector.CameraRef;
					}

					streamId = parentDevice;
				}
			}

			_previewController.SetCamera(camera, streamId, CameraStreamResolution.Low);
			if (_previewController.VideoFrame != null)
			{
				_previewController.VideoFrame.ShowTrackingObjects = true;
				_previewController.VideoFrame.ShowMaskObjects = true;
				_previewController.VideoFrame.VideoData.ShowTrackLifeTime = false;
			}

			updateVmdaSource(configurableObject);
			startAudioIfAvailable(configurableObject);

			// A newly selected object starts with only the mask overlay on. Reselecting the same
			// object keeps whatever toggles the user had chosen.
			if (_lastSelectedObject?.Equals(configurableObject) != true)
			{
				_dialog.PauseButton.IsChecked = false;
				_dialog.HumanSizeButton.IsChecked = false;
				_dialog.MaskButton.IsChecked = true;
				_dialog.MinButton.IsChecked = false;
				_dialog.MaxButton.IsChecked = false;
				_dialog.PerspectiveButton.IsChecked = false;

				detachAutoRulesViewFromSelectedObject();

				_lastSelectedObject = configurableObject;
			}
		}

		#region Audio related methods
		/// <summary>
		/// Audio is connected only for music detectors. The form's Resize event is hooked so
		/// minimizing the window drops audio and restoring it reconnects.
		/// </summary>
		private void startAudioIfAvailable(IConfigurableObject configObject)
		{
			if (!checkAudioPlayingAvailability(configObject))
				return;

			connectAudio();
			_isAudioActive = true;
			var form = View.Control.FindForm();
			if (form != null)
				form.Resize += form_Resize;
		}

		private void connectAudio()
		{
			_videoMonitorModel.Model.ConnectAudio(_previewController.CameraPreviewViewportId, 50);
		}

		private void form_Resize(object sender, EventArgs e)
		{
			var form = (Form)sender;
			if (form.WindowState == FormWindowState.Minimized && _isAudioActive)
			{
				disconnectAudio();
				return;
			}

			if (form.WindowState != FormWindowState.Minimized && _isAudioActive)
				connectAudio();
		}

		/// <summary>
		/// True when the detector, or its parent detector, has Music media type. Any object that is
		/// not a detector returns false.
		/// </summary>
		private bool checkAudioPlayingAvailability(IConfigurableObject configObject)
		{
			return configObject is DetectorConfigurableObject typedDetector && (
				typedDetector.BusinessObject.As<IDetectorUnitTypeDescriptor>().MediaType ==
				DetectorMediaType.Music ||
				typedDetector.ParentDetector != null &&
				typedDetector.ParentDetector.As<IDetectorUnitTypeDescriptor>().MediaType ==
				DetectorMediaType.Music);
		}

		/// <summary>
		/// Does nothing unless audio is active and a video frame exists. This keeps
		/// connect/disconnect and the Resize hook balanced.
		/// </summary>
		private void stopAudio()
		{
			if (_previewController.VideoFrame == null || !_isAudioActive)
				return;

			disconnectAudio();
			_isAudioActive = false;
			var form = View.Control.FindForm();
			if (form != null)
				form.Resize -= form_Resize;
		}

		private void disconnectAudio()
		{
			_videoMonitorModel.Model.DisconnectAudio(_previewController.CameraPreviewViewportId);
		}
		#endregion
		#endregion

		#region BaseConfigurationController Overrides
		/// <summary>
		/// True when any visual element type offered by the primitive factory requires a
		/// MinimumCount above zero.
		/// </summary>
		protected override bool AddFirst => hasVisualElementsWithMinimumCount();

		/// <summary>
		/// The same-detector controller is flagged as applying while units and same-detector
		/// changes are saved; the finally clears the flag even if saving throws. All domain macros
		/// are then saved concurrently. The selected-object controller is updated on the UI thread
		/// because this method may resume off it.
		/// </summary>
		protected override async Task ApplyChanges(CancelEventArgs args)
		{
			_sameDetectorController.IsApplyingChanges = true;
			try
			{
				// У изменённых юнитов вызываем метод Save(). 
				saveUnitsChanges();
				await _sameDetectorController.ApplyChangesAsync();
			}
			finally
			{
				_sameDetectorController.IsApplyingChanges = false;
			}

			await Task.WhenAll(_macros.Values.Select(macros => macros.SaveMacrosAsync()));

			CallHelper.AsyncMarshalToUiIfRequired(updateSelectedController);
		}

		public override void AfterApply(AsyncCompletedEventArgs args)
		{
			base.AfterApply(args);
			_sameDetectorController.Update();
			_selectedObjectControllerManager.SelectedObjectController?.Refresh();
		}

		/// <summary>
		/// Macros are reverted before the base class cancels object changes. The dependent views
		/// are refreshed afterwards.
		/// </summary>
		protected override void CancelChanges()
		{
			_macros.Values.ForEach(macros => macros.CancelChanges());
			base.CancelChanges();
			_sameDetectorController.Update();
			updatePrimitiveViewVisibility();
			updateSelectedController();
		}

		/// <summary>
		/// Keeps the size overlays in step when a size property changes elsewhere, for example in
		/// the property grid. Each rectangle is rebuilt at its current location with the new size.
		/// </summary>
		protected override void OnConfigurableObjectPropertyChanged(IDisplayableObject configurableObject, ObjectPropertyChangedEventArgs e)
		{
			if (_ignorePropertyChanged)
				return;

			var propName = (PropertyName)e.PropertyName;
			if (propName == PropertyName.HumanSize)
			{
				_dialog.HumanSizePrimitiveView.ExportArea = getHumanSizeRect(_dialog.HumanSizePrimitiveView.ExportArea.Location);
			}
			else if (propName == PropertyName.MinObjWidth || propName == PropertyName.MinObjHeight)
			{
				_dialog.MinPrimitiveView.ExportArea = getMinRect(_dialog.MinPrimitiveView.ExportArea.Location);
			}
			else if (propName == PropertyName.MaxObjWidth || propName == PropertyName.MaxObjHeight)
			{
				_dialog.MaxPrimitiveView.ExportArea = getMaxRect(_dialog.MaxPrimitiveView.ExportArea.Location);
			}
		}

		/// <summary>
		/// Collects units whose objects are marked for removal, or are loaded and modified. Units
		/// are de-duplicated by UniqueKey, so a unit shared by several tree nodes is saved exactly
		/// once.
		/// </summary>
		private void saveUnitsChanges()
		{
			var changingUnits = new HashSet<IUnitTypeDescriptor>(new ExpressionEqualityComparer<IUnitTypeDescriptor>(
				(unit1, unit2) => unit1.UniqueKey == unit2.UniqueKey));

			RootConfigurableObject.GetAllItemCollection()
				.ForEach(configObj =>
				{
					var unit = configObj.BusinessObject as IUnitTypeDescriptor;
					if ((unit != null && configObj.CurrentState == ConfigurableObjectState.Removing)
						|| (configObj.CurrentState == ConfigurableObjectState.Deserialized
							&& configObj.IsModified()))
					{
						changingUnits.Add(unit);
					}
				});

			changingUnits.ForEach(unit => unit.Save());
		}
		#endregion

		#region private methods
		#region PrimitiveView
		/// <summary>
		/// HumanSize holds an area in percent of the frame, and the overlay is a square of that
		/// area. For example, 4 gives sqrt(4 / 100) = 0.2, so the square is 0.2 by 0.2. An object
		/// without a descriptor yields an empty rectangle.
		/// </summary>
		private RectangleF getHumanSizeRect(PointF location)
		{
			if (View.SelectedObject?.HasDescriptor != true)
				return new RectangleF();

			var relSquare = (float)Math.Sqrt(View.SelectedObject.Descriptor.GetPropertyValue<double>(PropertyName.HumanSize) / 100);
			var size = new SizeF(relSquare, relSquare);
			return getSizeRect(location, size);
		}

		private RectangleF getMinRect(PointF location)
		{
			return getMinMaxRect(location, PropertyName.MinObjWidth, PropertyName.MinObjHeight);
		}
		private RectangleF getMaxRect(PointF location)
		{
			return getMinMaxRect(location, PropertyName.MaxObjWidth, PropertyName.MaxObjHeight);
		}

		/// <summary>
		/// Width and height properties hold percentages of the frame. For example, 30 and 10 become
		/// a 0.3 by 0.1 rectangle.
		/// </summary>
		private RectangleF getMinMaxRect(PointF location, string widthPropertyName, string heightPropertyName)
		{
			if (View.SelectedObject?.HasDescriptor != true)
				return new RectangleF();

			var size = new SizeF((float)View.SelectedObject.Descriptor.GetPropertyValue<double>(widthPropertyName) / 100,
				(float)View.SelectedObject.Descriptor.GetPropertyValue<double>(heightPropertyName) / 100);
			return getSizeRect(location, size);
		}

		/// <summary>
		/// A location of exactly (0, 0) counts as unset, and the rectangle is centred. For example,
		/// size 0.3 by 0.1 gives location (0.35, 0.45).
		/// </summary>
		private static RectangleF getSizeRect(PointF location, SizeF size)
		{
			if (location.IsEmpty)
				location = new PointF((1 - size.Width) / 2, (1 - size.Height) / 2);
			return new RectangleF(location, size).GetCorrectRectangle();
		}

		/// <summary>
		/// Puts the overlay for the checked toggle on top of the preview. If several toggles are
		/// checked, the order below decides which wins. With none checked, the top overlay is
		/// removed.
		/// </summary>
		private void updatePrimitiveViewVisibility()
		{
			if (View.SelectedObject == null)
				return;

			if (_dialog.MaskButton.IsChecked)
			{
				_dialog.DevicePreview.SetTopControl(_dialog.PrimitiveView);
			}
			else if (_dialog.HumanSizeButton.IsChecked)
			{
				_dialog.DevicePreview.SetTopControl(_dialog.HumanSizePrimitiveView);
				_dialog.HumanSizePrimitiveView.ExportArea = getHumanSizeRect(_dialog.HumanSizePrimitiveView.ExportArea.Location);
				_dialog.HumanSizePrimitiveView.IsAreaVisible = true;
			}
			else if (_dialog.MinButton.IsChecked)
			{
				_dialog.DevicePreview.SetTopControl(_dialog.MinPrimitiveView);
				_dialog.MinPrimitiveView.ExportArea = getMinRect(_dialog.MinPrimitiveView.ExportArea.Location);
				_dialog.MinPrimitiveView.IsAreaVisible = true;
			}
			else if (_dialog.MaxButton.IsChecked)
			{
				_dialog.DevicePreview.SetTopControl(_dialog.MaxPrimitiveView);
				_dialog.MaxPrimitiveView.ExportArea = getMaxRect(_dialog.MaxPrimitiveView.ExportArea.Location);
				_dialog.MaxPrimitiveView.IsAreaVisible = true;
			}
			else if (_dialog.PerspectiveButton.IsChecked)
			{
				_dialog.DevicePreview.SetTopControl(_dialog.ThreeDPrimitiveView);
			}
			else
			{
				_dialog.DevicePreview.SetTopControl(null);
			}
		}

		/// <summary>
		/// Suppresses property-change feedback while overlay values are written. The finally clears
		/// the flag and refreshes the view even if the write fails.
		/// </summary>
		private void setPrimitivePropertyValues(Action action)
		{
			_ignorePropertyChanged = true;
			try
			{
				action.Invoke();
			}
			finally
			{
				_ignorePropertyChanged = false;
				View.RefreshView(false);
			}
		}
		#endregion

		private void resetPreview()
		{
			updatePreview(null, null);
		}

		/// <summary>
		/// Checks each visual element type offered by the first factory property and looks for a
		/// MinimumCount above zero. Any missing link in the chain gives false.
		/// </summary>
		private bool hasVisualElementsWithMinimumCount()
		{
			var items = _primitiveController.VisualElementUnitFactory?.Properties.FirstOrDefault()?.EnumConstraint?.Items;
			return items?.Any(item => item.Properties.FirstOrDefault(p => (PropertyName)p.Id == PropertyName.MinimumCount)?.ValueInt32 > 0) ?? false;
		}
		#endregion

		#region event handlers
		private void pauseButton_CheckedChanged(object sender, EventArgs e)
		{
			_previewController.VideoFrame.IsVideoFrozen = _dialog.PauseButton.IsChecked;
		}

		/// <summary>
		/// Handlers are detached while sibling toggles are cleared, so clearing them does not
		/// re-enter these handlers. Unchecking a toggle leaves all of them off.
		/// </summary>
		private void maskButton_CheckedChanged(object sender, EventArgs e)
		{
			unsubscribeFromButtonsEvents();

			if (_dialog.MaskButton.IsChecked)
				_dialog.HumanSizeButton.IsChecked =
					_dialog.MinButton.IsChecked = _dialog.MaxButton.IsChecked = _dialog.PerspectiveButton.IsChecked = false;

			updatePrimitiveViewVisibility();
			subscribeToButtonsEvents();
		}

		private void humanSizeButton_CheckedChanged(object sender, EventArgs e)
		{
			unsubscribeFromButtonsEvents();

			if (_dialog.HumanSizeButton.IsChecked)
				_dialog.MaskButton.IsChecked =
					_dialog.MinButton.IsChecked = _dialog.MaxButton.IsChecked = _dialog.PerspectiveButton.IsChecked = false;

			updatePrimitiveViewVisibility();
			subscribeToButtonsEvents();
		}

		private void minButton_CheckedChanged(object sender, EventArgs e)
		{
			unsubscribeFromButtonsEvents();

			if (_dialog.MinButton.IsChecked)
				_dialog.HumanSizeButton.IsChecked =
					_dialog.MaskButton.IsChecked = _dialog.MaxButton.IsChecked = _dialog.PerspectiveButton.IsChecked = false;

			updatePrimitiveViewVisibility();
			subscribeToButtonsEvents();
		}

		private void maxButton_CheckedChanged(object sender, EventArgs e)
		{
			unsubscribeFromButtonsEvents();

			if (_dialog.MaxButton.IsChecked)
				_dialog.HumanSizeButton.IsChecked =
					_dialog.MaskButton.IsChecked = _dialog.MinButton.IsChecked = _dialog.PerspectiveButton.IsChecked = false;

			updatePrimitiveViewVisibility();
			subscribeToButtonsEvents();
		}

		private void perspectiveButton_CheckedChanged(object sender, EventArgs e)
		{
			unsubscribeFromButtonsEvents();

			if (_dialog.PerspectiveButton.IsChecked)
				_dialog.HumanSizeButton.IsChecked =
					_dialog.MaskButton.IsChecked = _dialog.MinButton.IsChecked = _dialog.MaxButton.IsChecked = false;

			updatePrimitiveViewVisibility();
			subscribeToButtonsEvents();
		}

		/// <summary>
		/// Writes the dragged square's area back as a percentage, rounded to six decimals. For
		/// example, 0.2 by 0.2 gives 0.04 * 100 = 4.
		/// </summary>
		private void humanSizePrimitiveView_PrimitiveChanged(object sender, EventArgs e)
		{
			setPrimitivePropertyValues(() =>
			{
				var area = _dialog.HumanSizePrimitiveView.ExportArea;
				var intValue = Math.Round(area.Width * area.Height * 100, 6);
				View.SelectedObject.Descriptor.SetPropertyValue(PropertyName.HumanSize, intValue);
			});
		}

		/// <summary>
		/// Converts the fractional overlay size to whole percentages, truncating. For example, a
		/// width of 0.305 becomes 30.
		/// </summary>
		private void minPrimitiveView_PrimitiveChanged(object sender, EventArgs e)
		{
			setPrimitivePropertyValues(() =>
			{
				View.SelectedObject.Descriptor.SetPropertyValue(PropertyName.MinObjWidth, (int)(_dialog.MinPrimitiveView.ExportArea.Width * 100));
				View.SelectedObject.Descriptor.SetPropertyValue(PropertyName.MinObjHeight, (int)(_dialog.MinPrimitiveView.ExportArea.Height * 100));
			});
		}

		private void maxPrimitiveView_PrimitiveChanged(object sender, EventArgs e)
		{
			setPrimitivePropertyValues(() =>
			{
				View.SelectedObject.Descriptor.SetPropertyValue(PropertyName.MaxObjWidth, (int)(_dialog.MaxPrimitiveView.ExportArea.Width * 100));
				View.SelectedObject.Descriptor.SetPropertyValue(PropertyName.MaxObjHeight, (int)(_dialog.MaxPrimitiveView.ExportArea.Height * 100));
			});
		}
		#endregion
	}
}
