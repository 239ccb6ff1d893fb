/*
 * Tracks and controls infrastructure services through an execution manager, and exposes lookups
 * for configuration objects, trading offers and device discovery. The constructor wraps each
 * remote lookup in Robust with a delegate that finds the external object by name, then subscribes
 * to the execution manager's event supplier, and only after that takes an initial snapshot of all
 * service statuses. Statuses live in a dictionary shared by the event handler and the query and
 * control methods, so every access to it goes through the lock object. Service names are stripped
 * of their access point before they are used as keys or passed to the manager.
 */
#pragma warning disable 1591

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
	using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel;
	using garvito.ngp.Common;
	using garvito.ngp.Application;
	using System;
	using System.Collections.Generic;
	using omg.org.CORBA;
	using omg.org.CosTrading;
	using garvito.ru.InfraServer;
	using garvito.ru.InfraServer.StructuredConfig;
	using garvito.ru.Discovery;
	using GuiClient;
	using garvito.ngp.Component;
	
	
	internal class InfraService : IInfraService, System.IDisposable
	{
		
		private GuiClient.ConfigManagerNew _configManager;
		
		private IContainer _container;
		
		/// <summary>
		/// A second container created from the injected one; it is only handed out through
		/// ConfigContainer.
		/// </summary>
		private IContainerTrans _containerConfig;
		
		private Robust<ExecutionManager> _execManager;
		
		private Robust<HostAgent> _hostAgent;
		
		private garvito.ngp.Component.Trading _trading;
		
		private Robust<DeviceDiscovery> _discovery;
		
		private CommonNotification.ActiveConsumer _consumer;
		
		/// <summary>
		/// Status cache keyed by a service name with its access point removed; Unknown is never
		/// stored, so a missing key means the status must be fetched.
		/// </summary>
		private Dictionary<string, ServiceStatus> _statuses;
		
		private object _lockThis;
		
		public InfraService(IContainer container)
		{
			this._statuses = new Dictionary<string, ServiceStatus>();
			this._lockThis = new object();
			this._container = GuardBl.ArgumentNotNull<IContainer>(container, "configManager");
			this._containerConfig = this._container.CreateContainer();
			this._execManager = new Robust<ExecutionManager>(delegate  {
    return _container.FindExternalObject("ExecutionManager/ExecutionManager") as ExecutionManager;
});
			this._hostAgent = new Robust<HostAgent>(delegate  {
    return container.FindExternalObject("HostAgent/HostAgent") as garvito.ru.InfraServer.HostAgent;
});
			this._trading = new garvito.ngp.Component.Trading(this._hostAgent);
			this._discovery = new Robust<DeviceDiscovery>(delegate  {
    return _container.FindExternalObject("Discovery/Discovery") as DeviceDiscovery;
});
			this._configManager = new GuiClient.ConfigManagerNew(this._container, string.Empty);
			this.InitConsumer();
			this.InitStatuses();
		}
		
		private void InitStatuses()
		{
			lock (this._lockThis) {
				// The dictionary is replaced rather than cleared, so it is rebuilt from the
				// manager's full status list taken inside the same lock.
				this._statuses = new Dictionary<string, ServiceStatus>();
				this._execManager.ExecuteMethod(delegate(ExecutionManager  ex) {
					foreach (SItemStatus s in ex.GetStatuses()) {
						this.Cache(s);
					}
				});
			}
		}
		
		private void InitConsumer()
		{
			this._consumer = new CommonNotification.ActiveConsumer();
			this._consumer.Receive += new CommonNotification.ReceiveDelegate(this.OnEvent);
			this._consumer.Run(this._container, "ExecutionManager/EventSupplier");
		}
		
		private void OnEvent(object sender, object[] events)
		{
			// Events of any other type are ignored; each status event overwrites the cached entry
			// for its item.
			foreach (object o in events) {
				if ((o is SItemStatus)) {
					this.Cache(((SItemStatus)(o)));
				}
			}
		}
		
		private ServiceStatus GetCachedStatus(ObjectName service)
		{
			lock (this._lockThis) {
				string item;
				// Removing the access point makes names that differ only in access point share one
				// entry.
				item = service.ReplaceAccessPoint(string.Empty).ToString();
				if (this._statuses.ContainsKey(item)) {
					return this._statuses[item];
				}
			}
			// On a miss the lock is already released, so the remote query in GetStatus does not
			// run while holding it.
			return this.GetStatus(service);
		}
		
		private void Cache(SItemStatus st)
		{
			ServiceStatus status;
			lock (this._lockThis) {
				status = InfraService.Convert(st.Status);
				// An Unknown report leaves any earlier value in place; for example, a service
				// cached as started stays started when an event with another state arrives.
				if ((status != ServiceStatus.SS_UNKNOWN)) {
					// Event items are keyed by ItemName as received, without access point
					// normalisation.
					this._statuses[st.ItemName] = status;
				}
			}
		}
		
		private void Cache(ObjectName service, ServiceStatus status)
		{
			lock (this._lockThis) {
				if ((status != ServiceStatus.SS_UNKNOWN)) {
					this._statuses[service.ReplaceAccessPoint(string.Empty).ToString()] = status;
				}
			}
		}
		
		private static ServiceStatus Convert(garvito.ru.InfraServer.EStatus st)
		{
			// Only S_Stopped and S_Started map to a definite status; every other state becomes
			// Unknown.
			switch (st) {
				case garvito.ru.InfraServer.EStatus.S_Stopped:
					return ServiceStatus.SS_STOPPED;
				case garvito.ru.InfraServer.EStatus.S_Started:
					return ServiceStatus.SS_STARTED;
				default:
					return ServiceStatus.SS_UNKNOWN;
			}
		}
		
		private ServiceStatus GetStatus(ObjectName name)
		{
			ServiceStatus result;
			// Stays Unknown if the delegate never assigns it, and Cache then stores nothing, so
			// the next call asks the manager again.
			result = ServiceStatus.SS_UNKNOWN;
			name = name.ReplaceAccessPoint(string.Empty);
			this._execManager.ExecuteMethod(delegate(ExecutionManager  manager) {
				result = manager.GetStatus(name.ToCosName());
			});
			this.Cache(name, result);
			return result;
		}
		
		public IJunkRepositoryExpander RepositoryExpander
		{
			get
			{
				return this._configManager.JunkRepositoryExpander;
			}
		}
		
		public ServiceStatus GetServiceStatus(ObjectName name)
		{
			return this.GetCachedStatus(name);
		}
		
		public void StartService(ObjectName name, bool withDependencies)
		{
			this._execManager.ExecuteMethod(delegate(ExecutionManager  manager) {
				manager.Start(name.ReplaceAccessPoint(string.Empty).ToCosName(), withDependencies);
			});
		}
		
		public void StopService(ObjectName name, bool withDependencies)
		{
			name = name.ReplaceAccessPoint(string.Empty);
			this._execManager.ExecuteMethod(delegate(ExecutionManager  manager) {
				manager._Stop(name.ToCosName(), withDependencies);
			});
			// The cached entry is dropped instead of set to stopped, so the next status query goes
			// to the manager.
			lock (this._lockThis) {
				this._statuses.Remove(name.ToString());
			}
		}
		
		public Configurable GetConfigurableFor(string service)
		{
			// Resolves "<service>/Configurable" in the root naming context; the as-cast yields
			// null when the object is of another type.
			return this._container.RootNamingContext.resolve_str((service + "/Configurable")) as Configurable;
		}
		
		public bool IsServiceAlive(string name)
		{
			// Any failure during lookup or the existence check counts as not alive.
			try {
				MarshalByRefObject obj = this._container.FindExternalObject(name.ToString());
				return (OrbServices.GetSingleton().non_existent(obj) == false);
			}
			catch {
				return false;
			}
		}
		
		public Offer[] FindOffers(string type, string condition, bool federalSearch)
		{
			return this._trading.FindOffers(type, condition, federalSearch);
		}
		
		public void Discover(string type)
		{
			this._discovery.ExecuteMethod(delegate(DeviceDiscovery  discovery) {
				discovery.Discover(type);
			});
		}
		
		public garvito.ru.InfraServer.ConfigManager GetConfigManager(string host)
		{
			string name;
			// For host "srv1" this builds "hosts/srv1/ConfigManagement/Manager".
			name = string.Format("hosts/{0}/ConfigManagement/Manager", host);
			return this._container.FindExternalObject(name) as garvito.ru.InfraServer.ConfigManager;
		}
		
		public IContainerTrans ConfigContainer
		{
			get
			{
				return this._containerConfig;
			}
		}
		
		/// <summary>
		/// Only the event consumer is disposed, which ends the subscription started in
		/// InitConsumer.
		/// </summary>
		public void Dispose()
		{
			this._consumer.Dispose();
		}
	}
}
#pragma warning restore 1591
