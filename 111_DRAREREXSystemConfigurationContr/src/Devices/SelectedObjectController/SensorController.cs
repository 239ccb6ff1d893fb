/*
 * Shows a sensor's alert state in the sensor control of the device dialog. On start, if the
 * selected object's business object is a unit descriptor, the controller subscribes to detector
 * events for its access point in that domain's root. It maps each event to an on or off state and
 * signals a subject that is sampled and moved to the main thread before the control is updated.
 * The subscriptions live in a composite disposable that Stop releases and Start recreates.
 */
namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
    using global::System;
    using global::System.Reactive;
    using global::System.Reactive.Disposables;
    using global::System.Reactive.Linq;
    using global::System.Reactive.Subjects;
    using DRAREREX.System.Configuration.Contracts.Devices.ConfigurableObject;
    using DRAREREX.BusinessLayer.Utility;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
    using DRAREREX.System.Video.Contracts.Model;
    using DRAREREX.BusinessLayer.Contracts.Domain.Component;
    using DRAREREX.BusinessLayer.Contracts.Configuration;
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.Utility.DependencyInjector;
    using Norvivio.Bl.Events;

    /// <summary>
    /// Represents controller used in view, that shows sensor state
    /// </summary>
    public class SensorController : VideoPreviewSupportedController
    {
        /// <summary>
        /// Written on the detector event thread and read on the main thread when the sampled signal
        /// fires; reset to Unknown on each Start.
        /// </summary>
        private StateControlSwitch _state = StateControlSwitch.Unknown;
        private readonly ISensorControl _sensorControl;
        private const int WAIT_MILLISECONDS = 250;
        /// <summary>
        /// Carries no data, only the fact that _state changed; sampling it turns a burst of events
        /// into one view update.
        /// </summary>
        private readonly Subject<Unit> _onStateUpdated = new Subject<Unit>();
        private CompositeDisposable _cleanup = new CompositeDisposable();

        /// <summary>
        /// The sensor control doubles as the grid-with-preview control handed to the base, and the
        /// selected object is checked to be a sensor.
        /// </summary>
        public SensorController(IRootConfigurableObject rootConfigurableObject, IDeviceConfigurationDialog view,
            IDisplayableObject selectedObject, PreviewController previewController, IVideoMonitorModelProxy model) :
            base(rootConfigurableObject, view, selectedObject, previewController, view.SensorControl, model)
        {
            _sensorControl = view.SensorControl;
            CheckSelectedObject(DisplayableObjectType.Sensor);
        }

        public override void Start()
        {
            if (IsStarted)
            {
                return;
            }

            _state = StateControlSwitch.Unknown;
            // A disposed CompositeDisposable disposes anything added to it later, so after Stop a
            // fresh one is needed here.
            _cleanup.Dispose();
            _cleanup = new CompositeDisposable();
            if (SelectedConfigurableObject?.BusinessObject is IUnitTypeDescriptor descriptor)
            {
                var root = ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection.GetRoot(descriptor.Domain);
                // Sample emits at most once per 250 ms window and only if a signal came in it, for
                // example events at 10, 60 and 200 ms give one update showing the state set by the
                // last.
                _cleanup.Add(_onStateUpdated.Sample(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS)).ObserveOnMain().Subscribe(_ => onStateUpdated()));
                _cleanup.Add(root.NotificationService.DetectorEvent.Connect(new[] { descriptor.AccessPoint })
                                    .Where(detectorEvent => detectorEvent.State != DetectorEvent.Types.AlertState.Unspecified)
                                    .Subscribe(detectorEvent =>
                                        {
                                            // Unspecified events are filtered out above; Alert
                                            // maps to On and every other state to Off.
                                            _state = detectorEvent.State == DetectorEvent.Types.AlertState.Alert ? StateControlSwitch.On : StateControlSwitch.Off;
                                            _onStateUpdated.OnNext(Unit.Default);
                                        }));
            }

            // Shows Unknown at once, so the control does not keep a state from an earlier run
            // until the first event arrives.
            onStateUpdated();
            base.Start();
        }

        public override void Stop()
        {
            if (!IsStarted)
            {
                return;
            }

            _cleanup.Dispose();
            base.Stop();
        }

        protected override void ProcessDeviceSelection()
        {
            // Only enables removal; nothing here disables it when either check fails.
            if (ConfigurationStorage.AllowIpServerChannelRemove && CheckBelongsToIpServer())
            {
                View.SetObjectRemoveEnabled(true);
            }
        }

        private void onStateUpdated()
        {
            _sensorControl.SensorInformation.UpdateSensorState(_state);
        }
    }
}
