/*
 * Watches an IP device's firmware version: it asks the device for its current firmware on a
 * thread-pool thread, retries once every five seconds while the device answers Busy, and raises
 * ActualFirmwareUpdated when a request completes with any other state. StartActualFirmwareWatcher
 * loads the camera list once and re-attaches the device's completion handler and each camera's
 * equipment handler. It then queues a request unless every camera is disconnected or a Success
 * answer has already arrived. Camera events keep the all-disconnected flag current and queue a new
 * request when a camera comes back. Stop sets the cancel flag, detaches the handlers and disposes
 * the retry timer; Start and Stop both return at once when no device was given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Contracts.Devices;
using Drarerex.Ngp.BusinessLayer.Configuration;
using garvito.ngp.BusinessLayer;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.BusinessLayer.Utility;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
    public class BaseActualFirmwareSupported<T> : BaseConfigurableObject<T>, IActualFirmwareSupported
        where T : class
    {
        #region Constants

        /// <summary>
        /// Delay in milliseconds (5000, five seconds) before a Busy answer leads to another
        /// request; the timer is created with an infinite period, so it fires only once.
        /// </summary>
        private const int RETRY_REQUEST_WHEN_BUSY_INTRERVAL = 5000;

        #endregion

        #region Fields

        private readonly IIpDevice _ipDevice;

        private IEnumerable<ICamera> _cameras;

        /// <summary>
        /// Stays true until a request completes with Success, and is set back to true when all
        /// cameras disconnect; volatile because thread-pool work items, the timer callback and
        /// event handlers all read and write it.
        /// </summary>
        private volatile bool _isNeedToUpdateActualFirmware;
        private volatile bool _cancelRetrying;
        private volatile bool _allCamerasDisconnected;

        /// <summary>
        /// One-shot retry timer; it is disposed and cleared whenever a completion arrives, a
        /// watcher starts or the watcher stops.
        /// </summary>
        private Timer _retryRequestTimer;

        #endregion

        #region IMPLEMENT IActualFirmwareSupported

        /// <summary>
        /// Событие, возникающее когда прошивка была обновлена
        /// </summary>
        public event EventHandler ActualFirmwareUpdated;
        #endregion

        protected BaseActualFirmwareSupported(T namedObject, string id, string displayText,
            DisplayableObjectType displayableObjectType, IIpDevice ipDevice)
            : base(namedObject, id, displayText, displayableObjectType)
        {
            // Starting as true makes the first Start queue a request; ipDevice may be null, in
            // which case every watcher method does nothing.
            _isNeedToUpdateActualFirmware = true;
            _ipDevice = ipDevice;
        }

        public void StopActualFirmwareWatcher()
        {
            if (_ipDevice == null)
                return;

            _cancelRetrying = true;
            unsubscribe();
            destroyTimer();
        }

        public void StartActualFirmwareWatcher()
        {
            if (_ipDevice == null)
                return;

            // Only the first Start fills the camera list; later starts reuse the same cameras.
            initialize();

            _cancelRetrying = false;

            // Detaching before attaching keeps the handlers from being attached twice when Start
            // is called repeatedly.
            destroyTimer();
            unsubscribe();
            subscribe();

            // No request is queued while all cameras are down; a later camera event queues it
            // instead.
            if (_allCamerasDisconnected || !_isNeedToUpdateActualFirmware)
                return;

            ThreadPool.QueueUserWorkItem(state => doRequestFirmware());
        }

        public override void Dispose()
        {
            StopActualFirmwareWatcher();
            base.Dispose();
        }

        private void initialize()
        {
            if (_cameras == null)
            {
                // ToList takes a snapshot, so cameras the device reports after this call are not
                // watched.
                _cameras = _ipDevice == null ? Enumerable.Empty<ICamera>() : _ipDevice.GetCameras().ToList();
                // All returns true for an empty list, so a device with no cameras counts as all
                // disconnected and Start queues no request.
                _allCamerasDisconnected = _cameras.All(camera => !camera.IsConnectedByEqState(camera.TypeLastEquipmentEvent));
            }
        }

        private void subscribe()
        {
            _ipDevice.RequestActualFirmwareCompleted += ipDevice_OnRequestActualFirmwareCompleted;
            foreach (ICamera camera in _cameras)
                camera.EquipmentEvent += camera_EquipmentEvent;
        }

        private void unsubscribe()
        {
            if (_ipDevice != null)
                _ipDevice.RequestActualFirmwareCompleted -= ipDevice_OnRequestActualFirmwareCompleted;

            if (_cameras != null)
            {
                foreach (ICamera camera in _cameras)
                    camera.EquipmentEvent -= camera_EquipmentEvent;
            }
        }

        private void ipDevice_OnRequestActualFirmwareCompleted(object sender, RequestActualFirmwareEventArgs args)
        {
            if (_ipDevice == null)
                return;

            Log.Debug("[BaseActualFirmwareSupported]: ipDevice_OnRequestActualFirmwareCompleted - Reques actual firmware for <{0}> compleated: OperationState<{1}> Firmware<{2}>", 
                _ipDevice.Name, args.OperationState, args.DeviceFirmware);

            destroyTimer();

            // A Busy answer schedules one more request after 5000 ms unless Stop has set the
            // cancel flag, and raises no event.
            if (args.OperationState == ERequestFirmwareOperationState.Busy)
            {
                if (!_cancelRetrying)
                    _retryRequestTimer = new Timer(state => doRequestFirmware(), null, RETRY_REQUEST_WHEN_BUSY_INTRERVAL, Timeout.Infinite);

                return;
            }

            // Any state other than Busy or Success still raises the event but leaves the flag
            // true, so the next Start asks again.
            if (args.OperationState == ERequestFirmwareOperationState.Success)
                _isNeedToUpdateActualFirmware = false;

            CallHelper.Call(this, ActualFirmwareUpdated);
        }

        private void doRequestFirmware()
        {
            if (_ipDevice == null)
                return;

            Log.Debug("[BaseActualFirmwareSupported]: RequestActualFirmware - Request actual firmware for <{0}>", _ipDevice.Name);

            // Both checks are made when the work item or timer actually runs, which can be after
            // Stop was called or the device was deactivated.
            if (!_cancelRetrying && _ipDevice.IsActivated)
                _ipDevice.RequestActualFirmware();
        }

        private void destroyTimer()
        {
            if (_retryRequestTimer != null)
            {
                _retryRequestTimer.Dispose();
                _retryRequestTimer = null;
            }
        }

        private void camera_EquipmentEvent(object sender, EquipmentEventArgs e)
        {
            // The state of every camera is re-checked on each event from any camera; after the
            // first all-disconnected event, later events with no camera connected repeat the same
            // assignments.
            if (_cameras.All(camera => !camera.IsConnectedByEqState(camera.TypeLastEquipmentEvent)))
            {
                Log.Debug("[BaseActualFirmwareSupported]: camera_EquipmentEvent - All cameras disconnected");
                _allCamerasDisconnected = true;
                _isNeedToUpdateActualFirmware = true;
                return;
            }

            // Only the change from all-disconnected to at least one connected queues a request;
            // further connect events while some camera is up do nothing.
            if (_allCamerasDisconnected)
            {
                Log.Debug("[BaseActualFirmwareSupported]: camera_EquipmentEvent - One or more cameras connected, retry firmware");
                _allCamerasDisconnected = false;
                ThreadPool.QueueUserWorkItem(state => doRequestFirmware());
            }
        }
    }
}
