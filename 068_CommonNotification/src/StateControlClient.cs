/*
 * Keeps a named on/off switch in step with a remote StateControl looked up in the container by
 * uid. A desired state is proposed under this client's controller id and priority, and while it is
 * not Neutral a one-shot timer re-proposes it every five seconds. Pushed state events update the
 * current state, optionally overwrite the desired state, and raise StateChanged on the thread
 * pool. Mutable fields are guarded by _lockThis.
 */
using System;
using System.Threading;
using garvito.ngp.Common;
using garvito.ngp.Application;
using garvito.ngp.Common.Logging;
using garvito.ru.Notification;
using garvito.ru.Notification.StateControl_package;
using Guid = System.Guid;
using DateTime = System.DateTime;
using TimeSpan = System.TimeSpan;

namespace CommonNotification
{
	public enum StateControlSwitch
	{
		Neutral,
		On,
		Off
	}

	public class StateControlClient : IDisposable
	{
		public delegate void StateControlEventhandler(StateControlSwitch newState, Guid id, DateTime ts);
		public delegate IDisposable SubscribeToEvents(string accessPoint, StateControlEventhandler handler);

		private readonly string _uid;
		private readonly string _controllerId;
		private readonly EPriority _priority;
		private readonly bool _syncDesiredState;

		private readonly Robust<StateControl> _stateControl;
		private readonly Timer _timer;

		public event EventHandler<StateChangedArgs> StateChanged;
		private StateControlSwitch _desiredState;
		private bool _proposing;
		private DateTime _timestamp = DateTime.MinValue;
		private StateControlSwitch _currentState;
		private readonly object _lockThis = new object();
		private IDisposable _eventsSubscription;
		private bool _disposed;

		public StateControlClient(IContainer cont, string uid, SubscribeToEvents subscribeMethod, 
            string controllerId, EPriority priority, bool syncDesiredState)
		{
			_uid = uid;
			_controllerId = controllerId;
			_priority = priority;
			_syncDesiredState = syncDesiredState;
			_stateControl = new Robust<StateControl>(() => cont.FindExternalObject(uid) as StateControl);
			// Created unarmed; heartbeat arms it as a one-shot, so each proposal schedules at most
			// the next one.
			_timer = new Timer(state => propose());
			_eventsSubscription = subscribeMethod.Invoke(_uid, onEvents);
			_currentState = StateControlSwitch.Off;
		}

		private delegate bool GetStateDelegate(StateControl sc);

		public StateControlSwitch DefaultState
		{
			get
			{
				return Get(sc => sc.DefaultState);
			}
			set
			{
				if (value == StateControlSwitch.Neutral)
				{
					throw new ArgumentException("StateControlSwitch.Neutral not allowed for default state");
				}
				Log.Info("Change default state for <{0}> to <{1}>", _uid, value);
				_stateControl.ExecuteMethod(sc =>
					{
						// Always sent with EPriority.DEFAULT_STATE, whatever priority this client was
						// built with.
						var s = sc.SetState(_controllerId, EPriority.DEFAULT_STATE, Convert(value));
						lock (_lockThis)
						{
							_currentState = s ? StateControlSwitch.On : StateControlSwitch.Off;
						}
					},
					e => Log.Error(e, "Couldn't change default state for <{0}> to <{1}>", _uid, value));
			}
		}

		public StateControlSwitch CurrentState
		{
			get { return _currentState; }
		}

		public StateControlSwitch DesiredState
		{
			get
			{
				lock (_lockThis)
					return _desiredState;
			}
			set
			{
				// propose runs even if the value was unchanged, so assigning the same state
				// re-sends it.
				setDesiredState(value);
				propose();
			}
		}

		private void setDesiredState(StateControlSwitch value)
		{
			lock (_lockThis)
			{
				if (_desiredState == value)
				{
					return;
				}
				_desiredState = value;
			}
		}

		private StateControlSwitch Get(GetStateDelegate GetState)
		{
			// res changes only inside the action, so if ExecuteMethod does not run it the caller
			// gets Neutral.
			StateControlSwitch res = StateControlSwitch.Neutral;
			_stateControl.ExecuteMethod(sc => res = GetState(sc) ? StateControlSwitch.On : StateControlSwitch.Off);
			return res;
		}

		private void onEvents(StateControlSwitch newState, Guid id, DateTime ts)
		{
			lock (_lockThis)
			{
				// Events not newer than the last accepted one are dropped; one repeating the
				// current state is dropped too, without advancing _timestamp.
				if (ts <= _timestamp)
				{
					return;
				}
				if (newState == _currentState)
				{
					return;
				}
				_timestamp = ts;
				_currentState = newState;
				if (_syncDesiredState)
				{
					setDesiredState(newState);
				}
				// Called under the lock, but handlers run later on a pool thread, never inside it.
				onStateChanged(newState, ts);
			}
		}

		private void onStateChanged(StateControlSwitch newState, DateTime t)
		{
			Log.Info("The state of <{0}> has been changed <{1}> at <{2}>.", _uid, newState, t);
			ThreadPool.QueueUserWorkItem(state =>
			                             	{
			                             		var temp = StateChanged;
			                             		if (temp != null)
			                             		{
			                             			temp(this, new StateChangedArgs(newState == StateControlSwitch.On));
			                             		}
			                             	});
		}

		private void propose()
		{
			// Stays true if the remote call fails, so an error still rearms the timer and the
			// proposal is retried five seconds later.
			var activate = true;
			var error = false;
            StateControlSwitch desired;
			do
			{
				lock (_lockThis)
				{
					// Only one proposal runs at a time; a concurrent caller returns without
					// touching the timer and relies on the running loop to see its new
					// DesiredState.
					if (_proposing)
					{
						return;
					}
					_proposing = true;
					desired = DesiredState;
				}

				Log.Info("Proposing state for <{0}> DesiredState = <{1}>.", _uid, desired);
				_stateControl.ExecuteMethod(sc =>
					{
						var s = sc.SetState(_controllerId, _priority, Convert(desired));
						// Neutral stops the periodic re-send; On or Off keep it going.
						activate = desired != StateControlSwitch.Neutral;
						lock (_lockThis)
						{
							_currentState = s ? StateControlSwitch.On : StateControlSwitch.Off;
						}
					},
					e =>
						{
							error = true;
							Log.Error(e, "Couldn't propose a state <{0}>", (object) desired);
						});
				// The loop then re-reads DesiredState: if it changed during the remote call (On
				// sent while a caller set Off), Off is proposed before the heartbeat is scheduled;
				// an error ends the loop instead.
				lock (_lockThis)
				{
					_proposing = false;
				}
			} while (!error && desired != DesiredState);

			heartbeat(activate);
		}

		private void heartbeat(bool activate)
		{
			// -1 ms means never for Timer; as the period it makes every arm a single shot.
			var Infinity = TimeSpan.FromMilliseconds(-1);
			var newTime = activate ? TimeSpan.FromSeconds(5) : Infinity;
			lock (_lockThis)
			{
				// Checked under the lock Dispose takes, so a proposal finishing after Dispose
				// leaves the disposed timer alone.
				if (_disposed)
				{
					return;
				}
				_timer.Change(newTime, Infinity);
			}
		}

		public static EDirective Convert(StateControlSwitch src)
		{
			switch (src)
			{
				case StateControlSwitch.Neutral:
					return EDirective.NEUTRAL;
				case StateControlSwitch.Off:
					return EDirective.OFF;
				case StateControlSwitch.On:
					return EDirective.ON;
				default:
					throw new ArgumentException();
			}
		}
		
		public static StateControlSwitch Convert(EDirective src)
		{
			switch (src)
			{
				case EDirective.NEUTRAL:
					return StateControlSwitch.Neutral;
				case EDirective.OFF:
					return StateControlSwitch.Off;
				case EDirective.ON:
					return StateControlSwitch.On;
				default:
					throw new ArgumentException();
			}
		}

		public void Dispose()
		{
			lock (_lockThis)
			{
				if (_eventsSubscription != null)
				{
					_eventsSubscription.Dispose();
					_eventsSubscription = null;
				}
				// Under the lock, a concurrent heartbeat either ran first and is cancelled here or
				// sees _disposed and returns.
				heartbeat(false);
				_timer.Dispose();
				_disposed = true;
			}
		}
	}
}
