/*
 * Exposes a ray sensor as IRay, with its on/off state fed by the root's state-control change
 * service. The watcher starts lazily, on the first read of CurrentState or the first StateChanged
 * subscription, and only if that service exists. Until a value arrives, _state holds its default.
 * Each incoming state that differs from the cached one updates the cache and raises StateChanged
 * with the service's timestamp. Dispose stops the watch before the base cleanup runs.
 */
using System;
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.Framework.Utility;
using System.Reactive.Linq;

namespace DRAREREX.BusinessLayer.NblServices.Equipment
{
    internal class RayImpl : BaseEquipmentComponent, IRay
    {
        public event EventHandler DisplayNameChanged;

        private readonly Ray _ray;
        private StateControlSwitch _state;
        private IDisposable _stateControlStateWatcher;
        private EventHandler<StateChangeEventArgs> _stateChangedHandler;

        public RayImpl(Ray ray, IRootContainer root, string parentComponentName) :
            base(ray.AccessPoint, root, ray.IsActivated, new ComponentIdentity(ComponentType.Ray, ray.AccessPoint, ray.DisplayId, ray.DisplayName), parentComponentName)
        {
            _ray = ray;
        }

        public override ComponentType Type => ComponentType.Ray;

        /// <summary>The server keeps a sensor's rules as macros, not on the sensor.</summary>
        public garvito.ngp.BusinessLayer.DetectorAutoRules AutomaticRules => null;

        public override bool Enabled => _ray.Enabled;

        public StateControlSwitch CurrentState
        {
            get
            {
                // The first read can return the default value, because the subscription started
                // here may not have delivered a state yet.
                initStateWatcher();
                return _state;
            }
        }

        public event EventHandler<StateChangeEventArgs> StateChanged
        {
            add
            {
                // The watcher is started before the handler is stored, so a first subscriber
                // causes the service to be watched.
                initStateWatcher();
                _stateChangedHandler += value;
            }
            // Removing a handler leaves the watcher running; only Dispose stops it.
            remove => _stateChangedHandler -= value;
        }

        public bool IsInitiatorOfEvent(DetectorEventArgs detectorEventArgs)
        {
            // A null event, or an event from another detector type, is never attributed to this
            // ray.
            if (detectorEventArgs == null || detectorEventArgs.Type != Contracts.DetectorEventDetails.DetectorType.RAY)
                return false;

            // The event's Detector must equal this component's full Name exactly.
            return Name == detectorEventArgs.Detector;
        }

        public bool GetCurrentState()
        {
            // Any state other than ON, including the default before the first update, reads as
            // false.
            return CurrentState == StateControlSwitch.ON;
        }

        public override void Dispose()
        {
            _stateControlStateWatcher?.Dispose();
            base.Dispose();
        }

        #region Private methods

        private void initStateWatcher()
        {
            // The watcher is created at most once. If the service is null, nothing is stored, and
            // a later call tries again.
            if (_stateControlStateWatcher != null || Root.StateControlStateChangedService == null)
                return;

            _stateControlStateWatcher = Root.StateControlStateChangedService.Watch(_ray.AccessPoint).Subscribe(
                componentState =>
                {
                    // Duplicate states are dropped, so StateChanged fires only on a change.
                    if (componentState.State == _state)
                        return;
                    _state = componentState.State;
                    onStateChanged(_state, componentState.TimestampUtc);
                }); 
        }

        private void onStateChanged(StateControlSwitch newState, DateTime timestampUtc)
        {
            CallHelper.Call(this, _stateChangedHandler, new StateChangeEventArgs(newState, timestampUtc));
        }
        #endregion
    }
}
