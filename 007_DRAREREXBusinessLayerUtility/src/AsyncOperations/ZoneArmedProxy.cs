/*
 * Exposes a zone's armed flag to UI code without blocking. Reads and writes run as commands on the
 * thread pool, and their results are marshalled back to the UI thread through ISynchronizeInvoke
 * before the cached value changes and ArmedStateChanged fires. The zone arrives later through an
 * AsyncValueContainer; a set made before then is only cached and is replayed once the zone loads.
 * After loading, the proxy subscribes to the zone's own change event and re-reads the flag on each
 * notification, and Dispose detaches both subscriptions.
 */
using System;
using System.ComponentModel;
using System.Threading;

using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Logging;

using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Utility.AsyncOperations
{
	public class ZoneArmedProxy : IDisposable
	{
		/// <summary>
		/// Value the getter reports while no state is known yet. updateArmed relies on it to decide
		/// whether the first real value counts as a change.
		/// </summary>
		private const bool DEFAULT_ARMED_VALUE = true;

		public event EventHandler ArmedStateChanged;

		private IZone _zone;
		private bool? _isArmed;
		private bool _isDisposed;
		private AsyncValueContainer<IZone> _zoneValueContainer;
		/// <summary>
		/// Non-null while a read is in flight, which stops repeated getter calls from queuing
		/// duplicate reads. It is cleared when any command completes.
		/// </summary>
		private GetArmedCommand _currentGetArmedCommand;

		public ZoneArmedProxy(AsyncValueContainer<IZone> zone)
		{
			_zoneValueContainer = zone;
			zone.ValueLoaded += zone_ValueLoaded;
		}

		public bool Armed
		{
			get 
			{
				if (_isArmed.HasValue == false)
				{
					if (_currentGetArmedCommand == null)
					{
						getArmedValue();
					}
					return DEFAULT_ARMED_VALUE;
				}

				return _isArmed.Value;
			}

			set 
			{
				setArmedValue(value);
			}
		}

		public void Dispose()
		{
			if (_isDisposed)
				return;

			if (_zone != null)
			{
				_zone.ArmedStateChanged -= zone_ArmedStateChanged;
				_zone = null;
			}

			if (_zoneValueContainer != null)
			{
				_zoneValueContainer.ValueLoaded -= zone_ValueLoaded;
				_zoneValueContainer = null;
			}

			_isDisposed = true;
		}

		private void zone_ArmedStateChanged(object sender, EventArgs e)
		{
			ISynchronizeInvoke synchronizer = ServiceLocator.GetInstanceOrDefault<ISynchronizeInvoke>();
			if (synchronizer == null)
			{
				Log.Warn("Event from NGP is received before ISynchronizeInvoke injection.");
				return;
			}

			synchronizer.AsyncMarshalToUIThreadIfRequiredCallActionAlways(getArmedValue);
		}

		private void getArmedValue()
		{
			if (_zone == null || _currentGetArmedCommand != null)
				return;

			_currentGetArmedCommand = new GetArmedCommand(_zone);
			executeCommand(_currentGetArmedCommand);
		}

		private void setArmedValue(bool armed)
		{
			if (_zone == null)
			{
				// if Zone is not loaded, store armed value that will be set when Zone is loaded
				_isArmed = armed;
				return;
			}

			executeCommand(new SetArmedCommand(_zone, armed));
		}

		private void executeCommand(BaseArmedCommand command)
		{
			command.Completed += command_Completed;
			ThreadPool.QueueUserWorkItem(e => command.Execute());
		}

		private void command_Completed(object sender, DataEventArgs<bool> e)
		{
			var command = sender as BaseArmedCommand;
			if (command == null)
				return;

			command.Completed -= command_Completed;
			ServiceLocator.GetInstance<ISynchronizeInvoke>().AsyncMarshalToUIThreadIfRequiredCallActionAlways<bool>(updateArmed, e.Data);
		}

		private void updateArmed(bool newValue)
		{
			// Raise the event when a known value is replaced. On the first value, raise it only if
			// that value differs from the default true already reported: a first read of false
			// raises it, and a first read of true does not.
			var onArmedChanged = !_isArmed.HasValue ? !newValue : true;
			_isArmed = newValue;
			if (onArmedChanged)
				onArmedStateChanged();

			_currentGetArmedCommand = null;
		}

		private void onArmedStateChanged()
		{
			var handler = ArmedStateChanged;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		private void zone_ValueLoaded(object sender, DataEventArgs<IZone> e)
		{
			var zoneProvider = (AsyncValueContainer<IZone>)sender;
			zoneProvider.ValueLoaded -= zone_ValueLoaded;
			_zone = e.Data;
			if (_zone != null)
			{
				if (_isArmed.HasValue == false)
				{
					getArmedValue();
				}
				else
				{
					setArmedValue(_isArmed.Value);
				}

				_zone.ArmedStateChanged += zone_ArmedStateChanged;
			}
		}
	}
}
