/*
 * Connects a business-layer provider's domains to four change observers, a joystick driver and a
 * camera-loading command, and exposes them through interfaces. The constructor subscribes to
 * license-violation events and builds the observers in dependency order. The host-events and
 * properties observers share the collection-changed observer, and the endpoint-statistics observer
 * is built on the host-events observer. Start runs once: a background task loads cameras,
 * initializes joystick devices, passes CameraLoadFinished to CallHelper.AsyncCall, and then starts
 * the observers. Dispose cancels under the same lock as that start, stops every observer and
 * disposes the joystick driver.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Joystick.Driver;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Model.BusinessLayerObserver
{
    /// <summary>
    ///     This class observes configuration of domain and notify about all changes.
    /// </summary>
    internal class BusinessLayerObserver : IDisposable
    {
        /// <summary>
        /// Created first because the host-events and properties observers both receive this
        /// instance in their constructors.
        /// </summary>
        private readonly ComponentCollectionChangedObserver _collectionChangedObserver;
        private readonly HostEventObserver _hostEventsObserver;
        private readonly ComponentPropertiesChangedObserver _componentPropertiesChangedObserver;
        private readonly EndpointStatisticsObserver _endpointStatisticsObserver;
        private readonly JoystickDriverIpint _joystickDriver;
        /// <summary>
        /// Key/list pairs handed unchanged to LoadCamerasCommand in Start.
        /// </summary>
        private readonly IEnumerable<KeyValuePair<string, IList<string>>> _priorityServerAndCamerasToLoad;

        /// <summary>
        /// Null before Start, and set back to null by unsubscribeFromCommand, which Dispose calls.
        /// </summary>
        private LoadCamerasCommand _loadCamerasCommand;

        /// <summary>
        /// Set on the first Start and never reset, so any later Start call, including one after
        /// Dispose, returns at once.
        /// </summary>
        private bool _isStarted;
        /// <summary>
        /// Serializes the background observer start with the cancellation in Dispose.
        /// </summary>
        private readonly object _startLock = new object();
        private CancellationTokenSource _cancellationToken;
        private BusinessLayerProvider _bl;

        /// <summary>
        ///     Creates a new instance of BusinessLayerObserver class.
        /// </summary>
        /// <param name="bl"></param>
        public BusinessLayerObserver(BusinessLayerProvider bl, IEnumerable<KeyValuePair<string, IList<string>>> priorityServerAndCamerasToLoad)
        {
            _bl = bl;
            _priorityServerAndCamerasToLoad = priorityServerAndCamerasToLoad;

            // Only domains present at construction time get this handler; domains added later are
            // not subscribed here.
            foreach (var domain in _bl.RootCollection.Domains)
            {
                domain.LicenseRestrictionChecker.RestrictionViolationDetected += licenseRestrictionChecker_RestrictionViolationDetected;
            }

            Log.Debug("[BusinessLayerObserver]: Creating ComponentCollectionChangedObserver.");
            _collectionChangedObserver = new ComponentCollectionChangedObserver(bl);

            Log.Debug("[BusinessLayerObserver]: Creating HostEventObserver.");
            _hostEventsObserver = new HostEventObserver(bl, _collectionChangedObserver);

            Log.Debug("[BusinessLayerObserver]: Creating ComponentPropertiesChangedObserver.");
            _componentPropertiesChangedObserver = new ComponentPropertiesChangedObserver(bl, _collectionChangedObserver);

            Log.Debug("[BusinessLayerObserver]: Creating EndpointStatisticsObserver.");
            // Depends on the host-events observer, so it must be created after it.
            _endpointStatisticsObserver = new EndpointStatisticsObserver(_hostEventsObserver);

            Log.Debug("[BusinessLayerObserver]: Creating JoystickDriverIpint.");
            _joystickDriver = new JoystickDriverIpint(_bl);
        }

        /// <summary>
        ///     Gets IEnumerable interface from ROOT COLLECTION.
        /// </summary>
        public IEnumerable<IDomain> Domains
        {
            get { return _bl.RootCollection.Domains; }
        }

        /// <summary>
        ///     Start observer.
        /// </summary>
        public void Start()
        {
            if (_isStarted)
            {
                return;
            }
            _isStarted = true;
            // Hosts of all domains are flattened into a list that is fixed now, so hosts added
            // after Start are not part of this load.
            _loadCamerasCommand = new LoadCamerasCommand(Domains.SelectMany(d => d.Hosts).ToList(),
                    _priorityServerAndCamerasToLoad);
            _loadCamerasCommand.CamerasLoaded += loadCamerasCommand_CamerasLoaded;

            var observerCollection = new IBaseNotificationObserver[]
            {
                _collectionChangedObserver,
                _componentPropertiesChangedObserver,
                _hostEventsObserver,
                _endpointStatisticsObserver
            };

            // Dispose cancels this source, which lets the background task skip starting the
            // observers.
            _cancellationToken = new CancellationTokenSource();
            var token = _cancellationToken.Token;
            // The order inside the task means observers begin only after the initial camera load
            // and joystick initialization have returned.
            CallHelper.AsyncInvoke(() =>
               {
                   _loadCamerasCommand.Execute();

                   _joystickDriver.InitDevices();

                   CallHelper.AsyncCall(this, CameraLoadFinished);
                   // If Dispose already cancelled under this lock, no observer starts. Otherwise
                   // Dispose waits here until all four have started, and then stops them.
                   lock (_startLock)
                   {
                       if (token.IsCancellationRequested)
                       {
                           return;
                       }
                       foreach (var observer in observerCollection)
                       {
                           observer.Start();
                       }
                   }

               },
                _cancellationToken.Token, TaskScheduler.Default
                );
        }

        public IComponentCollectionChangedObserver ComponentCollectionChangedObserver
        {
            get { return _collectionChangedObserver; }
        }

        public IComponentPropertiesChangedObserver ComponentPropertiesChangedObserver
        {
            get { return _componentPropertiesChangedObserver; }
        }

        /// <summary>
        ///     Provides events related to connection to the hosts.
        /// </summary>
        public INotifyHostEvents NotifyHostEvents
        {
            get { return _hostEventsObserver; }
        }

        public IEndpointStatisticsObserver EndpointStatisticsObserver
        {
            get { return _endpointStatisticsObserver; }
        }

        public ISynchronizeInvoke SyncInvoke
        {
            // Resolved from the service locator on every access rather than stored.
            get { return DependencyInjector.ServiceLocator.GetInstance<ISynchronizeInvoke>(); }
        }

        public IJoystickDriver JoystickDriver
        {
            get { return _joystickDriver; }
        }

        /// <summary>
        ///     Occurs when first portion of cameras (or svs server) are loaded.
        /// </summary>
        public event DataEventHandler<List<ICameraAdapter>> CamerasLoaded;

        /// <summary>
        ///     Occurs when camera load finished.
        /// </summary>
        public event EventHandler CameraLoadFinished;

        /// <summary>
        ///     Releases all resources.
        /// </summary>
        public void Dispose()
        {

            if (_cancellationToken != null)
            {
                // Taking the lock means cancellation can't interleave with the observer start
                // loop. Either the loop finished first or it will see the cancelled token.
                lock (_startLock)
                {
                    _cancellationToken.Cancel();
                }
                _cancellationToken.Dispose();
            }
            //call unsubscribe from any event to avoid possible exceptions
            this.unsubscribeFromCommand();

            _collectionChangedObserver.Stop();
            _hostEventsObserver.Stop();
            _componentPropertiesChangedObserver.Stop();
            _endpointStatisticsObserver.Stop();
            _joystickDriver.Dispose();
        }

        /// <summary>
        /// Sender and arguments are ignored, so a violation from any domain shows the same
        /// localized error box.
        /// </summary>
        private void licenseRestrictionChecker_RestrictionViolationDetected(object sender, RestrictionsViolationDetectedArgs e)
        {
            LocalizedMessageBox.Show(StringResources.LicenseChecking_ExceedingLicenseRestrictions_NotificationText,
                StringResources.Global_ErrorCaption);
        }

        /// <summary>
        /// Forwards each loaded batch of cameras to CamerasLoaded subscribers.
        /// </summary>
        private void loadCamerasCommand_CamerasLoaded(object sender, DataEventArgs<List<ICameraAdapter>> e)
        {
            onCamerasLoaded(e.Data);
        }

        private void loadCamerasCommand_Completed(object sender, EventArgs e)
        {
            unsubscribeFromCommand();
            onCameraLoadFinished();
        }

        /// <summary>
        /// The null check makes repeated calls harmless, and clearing the field releases the
        /// command.
        /// </summary>
        private void unsubscribeFromCommand()
        {
            if (_loadCamerasCommand != null)
            {
                _loadCamerasCommand.CamerasLoaded -= loadCamerasCommand_CamerasLoaded;
                _loadCamerasCommand = null;
            }
        }

        private void onCamerasLoaded(List<ICameraAdapter> cameras)
        {
            // Hands raising CamerasLoaded with this batch to CallHelper.Call.
            CallHelper.Call(this, CamerasLoaded, cameras);
        }

        private void onCameraLoadFinished()
        {
            // Copying to a local means an unsubscribe between the null check and the call cannot
            // cause a null invocation.
            EventHandler handler = CameraLoadFinished;
            if (handler != null) handler(this, EventArgs.Empty);
        }
    }
}
