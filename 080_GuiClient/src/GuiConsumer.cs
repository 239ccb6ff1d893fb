/*
 * Publishes GUI role configuration to a receive delegate and keeps that delegate subscribed to the
 * local ExecutionManager event supplier. At construction it subscribes through Refresh and then
 * takes a snapshot in InitState: it asks the GUI manager for every role and each role's
 * configuration names, and hands them on as one batch of S_Added item statuses. If any remote call
 * fails, the snapshot is dropped and a one-shot timer retries it after one second. Refresh can be
 * called again later to replace the subscription; the current ActiveConsumer is swapped under
 * _lockThis.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using garvito.ngp.Application;
using garvito.ngp.Common;
using omg.org.CORBA;
using omg.org.CosNaming;
using CommonNotification;
using garvito.ru.InfraServer;

namespace GuiClient
{
	
	internal class GuiConsumer
	{
		#region Data Members

		private object _lockThis = new Object();
		private readonly IContainer _container;
		private readonly CommonNotification.ReceiveDelegate _onReceived;
		private Timer _timer;
		private readonly Robust<GuiManagerNew> _guiManager;
		private ActiveConsumer _consumer;

		#endregion Data members

		public GuiConsumer(IContainer container, CommonNotification.ReceiveDelegate onReceived)
		{
			this._container = container;
			this._onReceived = onReceived;

			this._guiManager = new Robust<GuiManagerNew>(() => new GuiManagerNew(_container));
			// The timer is created with no due time, so it fires only after InitState's failure
			// path arms it.
			_timer = new Timer(new TimerCallback(this.OnTimeout));

			this.Refresh();
			this.InitState();
		}

		public void Refresh()
		{
			ActiveConsumer oldActiveConsumer = null;
			lock (_lockThis)
			{
				oldActiveConsumer = _consumer;
			}

			// The new consumer is wired and installed before the old one is disposed, and the old
			// one is disposed only after Run has been called on the new one.
			ActiveConsumer activeConsumer = new ActiveConsumer();
			activeConsumer.Receive += this._onReceived;

			lock (_lockThis)
			{
				oldActiveConsumer = _consumer;
				this._consumer = activeConsumer;
			}

			activeConsumer.Run(_container, "ExecutionManager/EventSupplier");

			if (oldActiveConsumer != null)
			{
				oldActiveConsumer.Dispose();
			}
		}

		private void OnTimeout(object state)
		{
			this.InitState();
		}

		private void InitState()
		{
			List<object> outEvents = new List<object>();

			try
			{
				string[] roleNames =  this.GetRoles();
				foreach (string roleName in roleNames)
				{
					List<NameComponent[]> roleComponentNames = this.GetRolesComponentNames(roleName);
					CreateEvent(roleName, roleComponentNames, ref outEvents);
				}
			}
			catch
			{
				// A due time of 1000 ms with period -1 gives a single retry; any events gathered
				// before the failure are discarded.
				this._timer.Change(1000, -1);
				return;
			}
			if (outEvents.Count > 0)
			{
				this._onReceived(this, outEvents.ToArray());
			}
		}

		private string[] GetRoles()
		{
			string[] roleNames = new string[0];
			this._guiManager.ExecuteMethod(
				(guiManager) =>
				{
					roleNames = guiManager.EnumerateRoles();
				},
				(e) =>
				{
					throw e;
				});
			return roleNames;
		}

		private List<NameComponent[]> GetRolesComponentNames(string role)
		{
			List<NameComponent[]> result = new List<NameComponent[]>();
			this._guiManager.ExecuteMethod(
				(guiManager) =>
				{
					ConfigRepository configRepository = guiManager.GetConfigRepository(role);
					if (configRepository != null)
					{
						result = new List<NameComponent[]>(configRepository.GetConfigNames());
					}
				},
				(e) =>
				{
					throw e;
				});
			return result;
		}
		
		private void CreateEvent(string role, List<NameComponent[]> rolesComponentNames, ref List<object> events)
		{
			// Example: role R with two configuration names yields three events, the role's
			// ObjectName string first and then each CosName string, all marked S_Added.
			ObjectName roleObjectName = new ObjectName(ENameType.NAME_TYPE_ROLE, "", role);
			SItemStatus roleStatus = new SItemStatus();
			roleStatus.ItemName = roleObjectName.ToString();
			roleStatus.Status = EStatus.S_Added;
			events.Add(roleStatus);

			SItemStatus status = new SItemStatus();
			foreach (NameComponent[] rolesComponentNames_elem in rolesComponentNames)
			{
				status.ItemName = CorbaHelpers.CosNameToString(rolesComponentNames_elem);
				status.Status = EStatus.S_Added;
				events.Add(status);
			}
		}

		/// <summary>
		/// Type code for SItemStatus, created once during type initialization.
		/// </summary>
		private static omg.org.CORBA.TypeCode itemStatusesTypeCode = OrbServices.GetSingleton().create_tc_for_type(typeof(SItemStatus));
	}
}
