/*
 * Wraps one state control access point. SetStateAsync sends a single gRPC set-state request
 * carrying this instance's priority, and the hold methods repeat that request as a heartbeat.
 * Incoming state is watched lazily: the first read of CurrentState or the first StateChanged
 * subscription starts a watch on the access point. The watch caches the latest On/Off value and
 * raises StateChanged only when that value changes. Dispose ends the watch.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.DeadlineService;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using Norvivio.Bl.State;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using System;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl
{
    internal class StateControlImpl : IStateControl
    {
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<StateControlImpl>();
        /// <summary>
        /// Interval between repeated set-state requests while a state is held; also the longest
        /// single wait in a timed hold.
        /// </summary>
        private const int HOLD_STATE_HEARTBEAT_MS = 5000;
        private readonly EPriority _priority;
        private readonly string _accessPoint;
        /// <summary>
        /// Last state reported by the watcher; until the first report arrives it holds the enum's
        /// default value.
        /// </summary>
        private StateControlSwitch _currentState;
        private readonly IRootContainer _root;
        /// <summary>
        /// Non-null once the watch has started, so it also serves as the started flag checked in
        /// initStateWatcher.
        /// </summary>
        private IDisposable _stateControlStateWatcher;
        private EventHandler<StateChangeEventArgs> _stateChangedHandler;

        public StateControlImpl(string accessPoint, EPriority priority, IRootContainer root)
        {
            _priority = priority;
            _root = root;
            _accessPoint = accessPoint;
        }

        public string AccessPoint => _accessPoint;

        public event EventHandler<StateChangeEventArgs> StateChanged
        {
            add
            {
                // Adding a handler is what starts the watch; changes seen before a handler was
                // added are not replayed to it.
                initStateWatcher();
                _stateChangedHandler += value;
            }
            remove
            {
                _stateChangedHandler -= value;
            }
        }

        public StateControlSwitch CurrentState
        {
            get
            {
                initStateWatcher();
                return _currentState;
            }
        }

        public async Task SetStateAsync(StateControlSwitch state,
            CancellationToken token = new CancellationToken())
        {
            try
            {
                // Any state other than On is sent as TurnOff. Failures are logged and not
                // rethrown, so callers such as the hold loop keep running after a failed send.
                await _root.Grpc.ExecuteAsync((StateControlService.StateControlServiceClient client) => client.SetStateAsync(new SetStateRequest
                {
                    AccessPoint = _accessPoint,
                    Directive = state == StateControlSwitch.On ? EStateDirective.TurnOn : EStateDirective.TurnOff,
                    Priority = _priority
                }, null, _root.DeadlineService.Deadline(client, EServiceOpertions.UpdateStateControl), token)).ConfigureAwait(false);
                
                Log.Trace($"Set proposed state for accessPoint={_accessPoint}, state={state}, priority={_priority}");
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"Can't proposed state for accessPoint={_accessPoint}, state={state}, priority={_priority}");
            }
        }

        public async Task HoldStateAsync(StateControlSwitch state, int timeMilliseconds, CancellationToken token)
        {
            await holdStateAsync(state, timeMilliseconds, false, token).ConfigureAwait(false);
        }

        public async Task HoldStateIndefinitelyAsync(StateControlSwitch state, CancellationToken token)
        {
            await holdStateAsync(state, 0, true, token).ConfigureAwait(false);
        }

        /// <summary>
        /// Sends the state, waits, and repeats. A timed hold of 12000 ms runs: 7000 left, send,
        /// wait 5000; 2000 left, send, wait 5000; the remaining 2000 goes into delayTime, send,
        /// wait 2000, stop. That is three sends over 12000 ms. An indefinite hold sends every 5000
        /// ms until the token is cancelled, and a cancellation during Task.Delay ends it with an
        /// OperationCanceledException.
        /// </summary>
        private async Task holdStateAsync(StateControlSwitch state, int timeMilliseconds, bool infinitely, CancellationToken token)
        {
            var delayTime = HOLD_STATE_HEARTBEAT_MS;
            do
            {
                if (!infinitely)
                {
                    if (timeMilliseconds > HOLD_STATE_HEARTBEAT_MS)
                    {
                        timeMilliseconds -= HOLD_STATE_HEARTBEAT_MS;
                    }
                    else
                    {
                        delayTime = timeMilliseconds;
                        timeMilliseconds = 0;
                    }
                }
                await SetStateAsync(state, token).ConfigureAwait(false);
                await Task.Delay(delayTime, token).ConfigureAwait(false);

                // A timed hold stops here once the remainder has been waited out; the loop
                // condition alone only stops on cancellation.
                if (!infinitely && timeMilliseconds <= 0)
                {
                    break;
                }
                
            } while (!token.IsCancellationRequested);
        }

        /// <summary>
        /// Only the watch is released; a hold in progress is ended by its token, not by Dispose.
        /// </summary>
        public void Dispose()
        {
            _stateControlStateWatcher?.Dispose();
        }

        /// <summary>
        /// Subscribes once; every later call returns at the null check.
        /// </summary>
        private void initStateWatcher()
        {
            if (_stateControlStateWatcher != null)
            {
                return;
            }

            _stateControlStateWatcher = _root.StateControlStateChangedService.Watch(_accessPoint)
                .Subscribe(componentState =>
                {
                    // Any reported state other than On is treated as Off, and repeats of the
                    // cached value are dropped, so handlers only see transitions.
                    var newState = componentState.State == StateControlSwitch.On
                        ? StateControlSwitch.On
                        : StateControlSwitch.Off;

                    if (_currentState == newState)
                    {
                        return;
                    }

                    _currentState = newState;
                    onStateChanged(newState, componentState.TimestampUtc);
                });
        }

        private void onStateChanged(StateControlSwitch newState, DateTime timestampUtc)
        {
            // Handlers get this instance as sender, plus the new state and the reported UTC
            // timestamp.
            CallHelper.Call(this, _stateChangedHandler, new StateChangeEventArgs(newState, timestampUtc));
        }
    }
}
