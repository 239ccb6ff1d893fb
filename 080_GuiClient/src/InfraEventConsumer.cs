/*
 * Tracks the hosts of the domain for the GUI and fans their events out to three delegates. A
 * consumer on this host's ExecutionManager event supplier passes every received batch to the
 * domain delegate. HostStatus events in that batch keep one HostConsumer per started host in
 * _hostConsumers, keyed by host name and guarded by _lockThis, and each HostConsumer feeds the
 * system delegate. The GuiConsumer feeds the GUI delegate and is refreshed whenever the local host
 * starts or stops. Initial host statuses come from the Domain and go through the same OnReceive
 * path as live events, with a two-second retry while the Domain cannot be reached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using omg.org.CosNaming;
using omg.org.CORBA;
using garvito.ngp.Application;
using garvito.ngp.Common;
using CommonNotification;
using garvito.ru.InfraServer;

namespace GuiClient
{
	internal class InfraEventConsumer
	{
		#region Data Members

		private object _lockThis = new Object();
		private readonly IContainer _container;
		private readonly string _hostName;
		private readonly Robust<HostAgent> _hostAgent;
		private readonly Robust<Domain> _domain;
		private readonly CommonNotification.ReceiveDelegate _domainEventsDelegate;
		private readonly CommonNotification.ReceiveDelegate _systemEventsDelegate;
		private readonly CommonNotification.ReceiveDelegate _guiEventsDelegate;
		private Dictionary<string, HostConsumer> _hostConsumers = new Dictionary<string,HostConsumer>();
		private Timer _timer;
		private ActiveConsumer _hostAgentConsumer;
		private GuiConsumer _guiConsumer;

		#endregion Data Members

		#region Construction

		public InfraEventConsumer(IContainer container, string hostName,
			CommonNotification.ReceiveDelegate domainEventsDelegate,
			CommonNotification.ReceiveDelegate systemEventsDelegate,
			CommonNotification.ReceiveDelegate guiEventsDelegate)
		{
			this._container = container;
			this._hostName = hostName;
			this._domainEventsDelegate = domainEventsDelegate;
			this._systemEventsDelegate = systemEventsDelegate;
			this._guiEventsDelegate = guiEventsDelegate;

			// Both remote references are resolved on demand through factories; the Domain is
			// fetched through the host agent and stays null if that callback never runs.
			this._hostAgent = new Robust<HostAgent>(() => _container.FindExternalObject("HostAgent/HostAgent") as HostAgent);			
			this._domain = new Robust<garvito.ru.InfraServer.Domain>(
				() =>
				{
					garvito.ru.InfraServer.Domain result = null;
					this._hostAgent.ExecuteMethod((hostAgent) =>
					{
						result = hostAgent.GetDomain();
					});
					return result;
				});

			this._timer = new Timer(new TimerCallback(this.OnTimeout));
			this._hostAgentConsumer = new ActiveConsumer();
			this._hostAgentConsumer.Receive += new ReceiveDelegate(this.OnReceive);
			this._guiConsumer = new GuiConsumer(this._container, this._guiEventsDelegate);

			// InitState runs after the subscription has started; a repeated HOST_STARTED for a
			// host just replaces its HostConsumer.
			this._hostAgentConsumer.Run(this._container, string.Format("hosts/{0}/ExecutionManager/EventSupplier", _hostName));

			this.InitState();
		}

		/// <summary>
		/// Teardown happens only at finalization: first the retry timer, then every HostConsumer,
		/// then the host agent subscription.
		/// </summary>
		~InfraEventConsumer()
		{
			_timer.Dispose();
			this.DisposeAll();
			this._hostAgentConsumer.Dispose();
		}

		#endregion Construction

		private void OnTimeout(object state)
		{
			this.InitState();
		}

		private void InitState()
		{
			garvito.ru.InfraServer.HostStatus[] statusEvent = new HostStatus[0];

			this._domain.ExecuteMethod(
				(domain) =>
				{
					statusEvent = domain.EnumerateHostStatuses(false, false);
				},
				(e) =>
				{
					// This runs as ExecuteMethod's error callback; statusEvent then stays empty,
					// so nothing is emitted and InitState runs again once after 2000 ms.
					_timer.Change(2000, -1);
				});

			List<object> outEvents = new List<object>();

			foreach (garvito.ru.InfraServer.HostStatus statusEvent_elem in statusEvent)
			{
				outEvents.Add(statusEvent_elem);
			}

			if (outEvents.Count > 0)
			{
				this.OnReceive(this, outEvents.ToArray());
			}
		}

		/// <summary>
		/// Exact, case-sensitive comparison against the host name given to the constructor.
		/// </summary>
		private bool IsLocalhost(string name)
		{
			return _hostName == name;
		}

		/// <summary>
		/// An unknown host name is a no-op; the consumer is removed under the lock but disposed
		/// outside it.
		/// </summary>
		private void Dispose(string hostName)
		{
			HostConsumer oldHostConsumer = null;

			lock (_lockThis)
			{
				if (_hostConsumers.ContainsKey(hostName))
				{
					oldHostConsumer = _hostConsumers[hostName];
					_hostConsumers.Remove(hostName);
				}
			}

			if (oldHostConsumer != null)
			{
				oldHostConsumer.Dispose();
			}
		}

		private void DisposeAll()
		{
			Dictionary<string, HostConsumer> oldHostConsumers;
			lock (_lockThis)
			{
				// The dictionary is copied and cleared under the lock, so each removed consumer is
				// disposed afterwards without holding _lockThis.
				oldHostConsumers = new Dictionary<string, HostConsumer>(_hostConsumers);
				this._hostConsumers.Clear();
			}
			foreach (string hostName in oldHostConsumers.Keys)
			{
				oldHostConsumers[hostName].Dispose();
			}
		}

		private void OnReceive(object sender, object[] events)
		{
			// The whole batch, including events that are not HostStatus, goes to the domain
			// delegate first with this object as sender; host states other than stopped, crashed
			// and started reach only that delegate.
			_domainEventsDelegate(this, events);

			foreach (object event_elem in events)
			{
				if (event_elem is HostStatus)
				{
					HostStatus hostStatus = (HostStatus)event_elem;
					string hostName = hostStatus.HostName;
					switch (hostStatus.State)
					{
						case EHostState.HOST_STOPPED:
						case EHostState.HOST_CRASHED:
							// A host that no longer runs loses its HostConsumer; for the local
							// host all of them are dropped and the GUI subscription is rebuilt.
							if (this.IsLocalhost(hostName))
							{
								this.DisposeAll();
								this._guiConsumer.Refresh();
							}
							else
							{
								this.Dispose(hostName);
							}
							break;
						// A running host gets a fresh HostConsumer (its objects' configurations,
						// statuses and events), which replaces and disposes any earlier one. It is
						// built outside the lock because its constructor makes remote calls.
						case EHostState.HOST_STARTED:
							HostConsumer newHostConsumer = new HostConsumer(this._container, hostName, this._systemEventsDelegate);
							HostConsumer oldHostConsumer = null;
							lock (_lockThis)
							{
								if (_hostConsumers.ContainsKey(hostName))
								{
									oldHostConsumer = _hostConsumers[hostName];
								}
								_hostConsumers[hostName] = newHostConsumer;
							}
							if (oldHostConsumer != null)
							{
								oldHostConsumer.Dispose();
							}
							if (this.IsLocalhost(hostName))
							{
								this._guiConsumer.Refresh();
							}
							break;
					}
				}
			}
		}

		/// <summary>
		/// Per-host subscription: on construction it publishes the host's configuration names and
		/// execution statuses, then subscribes to the host's event supplier, and all three feed the
		/// same delegate.
		/// </summary>
		class HostConsumer
		{
			private object _lockThis = new Object();

			private IContainer _container;
			private Timer _timer;
			private ActiveConsumer _execConsumer = null;
			private string _hostName;
			private CommonNotification.ReceiveDelegate _onReceived;
			/// <summary>
			/// Set once under _lockThis; it makes Dispose idempotent and stops a failing InitState
			/// from re-arming a timer that Dispose is tearing down.
			/// </summary>
			private bool _disposed;

			public HostConsumer(IContainer container, string hostName, CommonNotification.ReceiveDelegate receiveDelegate)
			{
				this._container = container;
				this._hostName = hostName;
				this._onReceived = receiveDelegate;

				this._timer = new Timer(new TimerCallback(this.OnTimeout));
				this._execConsumer = new ActiveConsumer();
				this._execConsumer.Receive += this._onReceived;

				this.InitState();

				this._execConsumer.Run(container, "hosts/" + hostName + "/ExecutionManager/EventSupplier");
			}

			public void Dispose()
			{
				lock (_lockThis)
				{
					if (this._disposed)
					{
						return;
					}
					this._disposed = true;
				}

				this._timer.Dispose();
				this._execConsumer.Receive -= this._onReceived;
				this._execConsumer.Dispose();
			}

			private void OnTimeout(Object state)
			{
				this.InitState();
			}

			private void InitConfiguration()
			{
				global::garvito.ru.InfraServer.ConfigManager guiConfigProxy =
					(global::garvito.ru.InfraServer.ConfigManager)_container.FindExternalObject("hosts/" + this._hostName + "/ConfigManagement/Manager");

				NameComponent[][] names = guiConfigProxy.ConfigRepository().GetAllNames();
				List<object> outEvents = new List<object>();
				NameComponent ncHost = new NameComponent("hosts", "");
				NameComponent ncHostName = new NameComponent(this._hostName, "");
				// Only the first component of each repository name is kept. Example: name [X, Y]
				// on host h1 becomes the item hosts, h1, X. The batch is sent even when it is
				// empty.
				for (int i = 0; i < names.Length; i++)
				{
					SItemStatus status = new SItemStatus();
					status.ItemName = CorbaHelpers.CosNameToString(new NameComponent[] { ncHost, ncHostName, names[i][0] });
					status.Status = EStatus.S_Added;
					outEvents.Add(status);
				}

				this._onReceived(this, outEvents.ToArray());
			}
			
			private void InitExec()
			{
				SItemStatus[] statuses = ((ExecutionManager)_container.FindExternalObject("hosts/" + this._hostName + "/ExecutionManager/ExecutionManager")).GetStatuses();
				List<object> outEvents = new List<object>();
				foreach (garvito.ru.InfraServer.SItemStatus status in statuses)
				{
					outEvents.Add(status);
				}
				this._onReceived(this, outEvents.ToArray());
			}

			private void InitState()
			{
				try
				{
					InitConfiguration();
					InitExec();
				}
				catch (Exception e)
				{
					Utils.Log(e);
					lock (_lockThis)
					{
						// _disposed is checked under the same lock Dispose uses to set it, so
						// Change never runs on a timer that has already been disposed. A failure
						// in InitConfiguration skips InitExec, and the 2000 ms retry repeats both.
						if (!_disposed)
						{
							this._timer.Change(2000, -1);
						}
					}
				}
			}
		}
	}
}
