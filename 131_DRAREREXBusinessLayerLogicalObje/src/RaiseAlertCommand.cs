/*
 * Raises an alert on a zone and reports the new alert's id through AlertRaised, marshalled to the
 * UI thread when the invoker requires it.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Logging;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.LogicalObjects
{
	public class RaiseAlertCommand : ICommand
	{
		private readonly IZone _zone;

		public RaiseAlertCommand(IZone zone)
		{
			_zone = zone;
		}

		public event DataEventHandler<Guid> AlertRaised;

		/// <summary>
		/// Runs synchronously and returns an already completed task; the token is not consulted.
		/// </summary>
		public Task ExecuteAsync(CancellationToken token = default) { Execute(); return Task.CompletedTask; }

		public void Execute()
		{
			// Stays Guid.Empty if RaiseAlert throws, and AlertRaised is still raised with that
			// empty id.
			var alertId = Guid.Empty;
			try
			{
				Log.Info("[RaiseAlertCommand]: Raise alert");
				var alert = _zone.RaiseAlert();
				alertId = alert.Id;
				Log.Debug("[RaiseAlertCommand]: Raise alert finished");
			}
			catch (Exception exception)
			{
				Guard.RegisterException(exception, "[RaiseAlertCommand]: Can't raise alert");
			}

			var uiInvoker = ServiceLocator.GetInstanceOrDefault<ISynchronizeInvoke>();
			uiInvoker.AsyncMarshalToUIThreadIfRequired(onAlertRaised, alertId);
		}

		private void onAlertRaised(Guid alertId)
		{
			var temp = AlertRaised;
			if (temp != null)
				temp(this, new DataEventArgs<Guid>(alertId));
		}
	}
}
