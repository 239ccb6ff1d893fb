/*
 * Exposes a relay as IRelay and drives its on/off state through a StateControlImpl. The
 * StateControlImpl is built on first use through Lazy, with client priority, and is registered for
 * disposal with the base component. Its StateChanged events are forwarded to this relay's
 * StateChanged subscribers. Switching reads the current state and sets the opposite one. TestAsync
 * toggles twice, pausing one second after each toggle, and then restores the state it read at the
 * start.
 */
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl;
using DRAREREX.Framework.Utility;
using System;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.NblServices.Equipment
{
    internal class RelayImpl : BaseEquipmentComponent, IRelay
    {
        public event EventHandler DisplayNameChanged;

        /// <summary>
        /// This pause follows each of the two test toggles, so a test takes about two seconds plus
        /// the time the commands take.
        /// </summary>
        private const int TIME_IN_MILLISECONDS_BETWEEN_RELAY_TEST_COMMANDS = 1000;

        private readonly Relay _relay;
        private readonly Lazy<StateControlImpl> _stateControl;
        private EventHandler<StateChangeEventArgs> _stateChangedHandler;

        public RelayImpl(Relay relay, IRootContainer root, string parentComponentName) :
            base(relay.AccessPoint, root, relay.IsActivated, new ComponentIdentity(ComponentType.Relay, relay.AccessPoint, relay.DisplayId, relay.DisplayName), parentComponentName)
        {
            _relay = relay;
            _stateControl = new Lazy<StateControlImpl>(createStateControl);
        }

        public override ComponentType Type => ComponentType.Relay;

        public override bool Enabled => _relay.Enabled;


        /// <summary>
        /// Reading this builds the state control on first access.
        /// </summary>
        public StateControlSwitch CurrentState => stateControl.CurrentState;

        public event EventHandler<StateChangeEventArgs> StateChanged
        {
            add
            {
                // Reading stateControl here builds the state control if needed, so its
                // StateChanged is wired before the first handler is stored.
                if (stateControl == null)
                    return;
                _stateChangedHandler += value;
            }
            remove => _stateChangedHandler -= value;
        }

        public bool GetCurrentSwitch()
        {
            // If reading the state throws, the exception is logged and the relay reports off.
            bool relayCurrentState = false;
            try
            {
                relayCurrentState = (CurrentState == StateControlSwitch.ON);
            }
            catch (Exception ex)
            {
                Log.Debug(ex, "Get relay current state threw exception.");
            }
            return relayCurrentState;
        }

        public Task SwitchStateAsync()
        {
            // Only ON maps to OFF; any other state maps to ON.
            var newRelayState = CurrentState == StateControlSwitch.ON ? StateControlSwitch.OFF : StateControlSwitch.ON;
            Log.Debug($"Relay.SwitchState for {Name}, previous state {CurrentState}, new state {newRelayState}");
            return SetStateAsync(newRelayState);
        }

        public async Task TestAsync()
        {
            //Save switch current state, so that we can restore it back when we finish
            StateControlSwitch originalState = CurrentState;

            try
            {
                // Example: starting from ON, this sets OFF, waits, sets ON, waits, and then the
                // finally block sets ON again.
                await SwitchStateAsync().ConfigureAwait(false);
                await Task.Delay(TIME_IN_MILLISECONDS_BETWEEN_RELAY_TEST_COMMANDS).ConfigureAwait(false);
                await SwitchStateAsync().ConfigureAwait(false);
                await Task.Delay(TIME_IN_MILLISECONDS_BETWEEN_RELAY_TEST_COMMANDS).ConfigureAwait(false);
            }
            finally
            {
                // The finally block tries the restore even when a toggle throws. If the restore
                // itself throws, that exception replaces the earlier one.
                await SetStateAsync(originalState).ConfigureAwait(false);
            }
        }

        public Task SetStateAsync(StateControlSwitch state)
        {
            // The command is sent with no cancellation.
            return stateControl.SetStateAsync(state, CancellationToken.None);
        }

        #region Private methods
        private StateControlImpl stateControl => _stateControl.Value;

        private StateControlImpl createStateControl()
        {
            var result = new StateControlImpl(Name, Norvivio.Bl.State.EPriority.Client, Root);

            // The state control is registered with the base for disposal. A second disposable
            // detaches this relay's handler before disposing it, so no forwarded events arrive
            // during teardown.
            AddDisposable(result);
            result.StateChanged += relay_StateChanged;
            AddDisposable(Disposable.Create(() =>
            {
                result.StateChanged -= relay_StateChanged;
                result.Dispose();
            }));
            return result;
        }

        private void relay_StateChanged(object sender, StateChangeEventArgs e)
        {
            onStateChanged(e);
        }

        private void onStateChanged(StateChangeEventArgs e)
        {
            CallHelper.Call(this, _stateChangedHandler, e);
        }

        #endregion 
    }
}
