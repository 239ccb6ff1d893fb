/*
 * Base class for controllers that drive the configuration panel for one selected object. The
 * constructor validates its arguments and resolves the configurable object by the selected
 * object's Guid. Start initializes the view and subscribes device-selection processing and update
 * notifications on the main thread, keeping the subscriptions in Cleanup; Stop clears them so a
 * later Start can subscribe again. Refresh feeds the selection subject, and subclasses supply
 * behaviour by overriding ProcessDeviceSelection, Update and ResetView.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.System.Configuration.Contracts.Devices;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;

namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
    /// <summary>
    /// Basic object for controlling panel behavior of objects.
    /// </summary>
    public class SelectedObjectController : ISelectedObjectController
    {
        #region Fields

        /// <summary>
        /// Resolved from the service locator when the controller is constructed.
        /// </summary>
        protected readonly IConfigurationStorage ConfigurationStorage = ServiceLocator.GetInstance<IConfigurationStorage>();

        /// <summary>
        /// Holds the subscriptions made in Start; it is cleared in Stop and disposed in Dispose.
        /// </summary>
        protected readonly CompositeDisposable Cleanup = new();
        /// <summary>
        /// Each OnNext runs ProcessDeviceSelection on the main thread while subscribed. A Subject
        /// keeps no past values, so values pushed before Start or after Stop are lost.
        /// </summary>
        protected readonly Subject<global::System.Reactive.Unit> ProcessDeviceSelectionRequested = new();

        #endregion

        /// <summary>
        /// Builds a new logger with this controller as context on every access.
        /// </summary>
        protected ILogger Log
        {
            get
            {
                return Framework.BaseUtils.Logging.Log.WithContext(this);
            }
        }

        protected IRootConfigurableObject RootConfigurableObject { get; }
        protected ICommonConfigurationDialog View { get; }
        protected IDisplayableObject SelectedObject { get; }

        #region ctors

        protected SelectedObjectController(IRootConfigurableObject rootConfigurableObject, ICommonConfigurationDialog view, IDisplayableObject selectedObject)
        {
            RootConfigurableObject = Guard.ArgumentNotNull(rootConfigurableObject, "rootConfigurableObject");
            View = Guard.ArgumentNotNull(view, "view");
            SelectedObject = Guard.ArgumentNotNull(selectedObject, "selectedObject");

            // Can be null when no item has this Guid; Start checks for that before subscribing to
            // Updated.
            SelectedConfigurableObject = RootConfigurableObject.GetItemByGuid(SelectedObject.Guid);
        }

        #endregion

        #region ISelectedObjectController implementation.

        public IConfigurableObject SelectedConfigurableObject { get; }

        public event DataEventHandler<IConfigurableObject> SelectObjectRequested;
        public event DataEventHandler<Tuple<string, ICommand>> ChangeCommandRequested;

        /// <summary>
        /// Started state of the controller.
        /// </summary>
        public bool IsStarted { get; private set; }

        public virtual void Update() { }

        /// <summary>
        /// Starts controller, subscribes for update events.
        /// </summary>
        public virtual void Start()
        {
            // A second Start is ignored, so subscriptions are never doubled.
            if (IsStarted) { return; }

            View.InitializeControl(SelectedObject.Type);
            // The subscription is made before the OnNext below; otherwise the Subject would drop
            // that first value and the initial selection would not be processed.
            Cleanup.Add(ProcessDeviceSelectionRequested.ObserveOnMain().Subscribe(_ => ProcessDeviceSelection()));
            ProcessDeviceSelectionRequested.OnNext(global::System.Reactive.Unit.Default);
            if (SelectedConfigurableObject != null)
            {
                Cleanup.Add(SelectedConfigurableObject.Updated.ObserveOnMain().Subscribe(_ => ResetView()));
            }
            IsStarted = true;
        }

        /// <summary>
        /// Stops controller, unsubscribes from update events.
        /// </summary>
        public virtual void Stop()
        {
            if (!IsStarted) { return; }

            // Stop re-enables the editor controls and releases the subscriptions; Start after Stop
            // subscribes again.
            View.SetEditorControlAvailability(true);
            // Clear disposes the held subscriptions but leaves the collection usable for the next
            // Start.
            Cleanup.Clear();
           
            IsStarted = false;
        }

        public virtual void Dispose()
        {
            Cleanup.Dispose();
            Stop();
        }

        /// <summary>
        /// Reruns ProcessDeviceSelection via the main thread; it has no effect while the controller
        /// is stopped.
        /// </summary>
        public void Refresh()
        {
            ProcessDeviceSelectionRequested.OnNext(global::System.Reactive.Unit.Default);
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Walks up from the selected object's parent and returns true at the first
        /// IpServerConfigurableObject ancestor. The object itself is not checked, and an object
        /// that is not an IConfigurableObject yields false.
        /// </summary>
        protected bool CheckBelongsToIpServer()
        {
            if (SelectedObject is IConfigurableObject current)
            {
                while (current.Parent != null)
                {
                    if (current.Parent is ConfigurableObjects.IpServerConfigurableObject)
                        return true;

                    current = current.Parent;
                }
            }
            return false;
        }

        protected bool IsComponentActivated()
        {
            var descriptor = SelectedConfigurableObject.BusinessObject as BusinessLayer.Contracts.Configuration.IUnitTypeDescriptor;
            // False when the business object is not a unit descriptor.
            return descriptor != null && descriptor.Status == Norvivio.Bl.Config.EUnitStatus.Active;
        }

        protected virtual void ProcessDeviceSelection()
        {
            // The default disables all commands; the Notifier and Relay overrides above replace
            // this without calling base.
            View.UpdateCommandAvailability(Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.CommandAvailabilityParameterObject.AllDisabled);
        }

        /// <summary>
        /// This helper makes sure selected object is of the mentioned type.
        /// </summary>
        protected void CheckSelectedObject(DisplayableObjectType objectType)
        {
            // A type mismatch raises an ArgumentException through Guard, naming both the expected
            // type and the actual object.
            if (SelectedObject.Type != objectType)
            {
                Guard.ThrowException(new ArgumentException(string.Format("[SelectedObjectController]: selected object is not '{0}'. Selected object = '{1}'", objectType, SelectedConfigurableObject)));
            }
        }

        protected void OnSelectObjectRequested(IConfigurableObject configurableObject)
        {
            CallHelper.Call(this, SelectObjectRequested, configurableObject);
        }

        protected void OnChangeCommandRequested(string commandName, ICommand command)
        {
            CallHelper.Call(this, ChangeCommandRequested, new Tuple<string, ICommand>(commandName, command));
        }

        /// <summary>
        /// Runs on every Updated notification of the selected object; the default forwards to
        /// Update, which does nothing here.
        /// </summary>
        protected virtual void ResetView()
        {
            Update();
        }
        #endregion
    }
}
