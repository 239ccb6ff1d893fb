using garvito.ngp.Common;
using garvito.ngp.Application;
using Ch.Elca.Iiop;

namespace NotificationManager {
	/// <summary>
	/// A Notifier sink
	/// </summary>
	public class CommonNotificationSink : BaseCorbaService, garvito.ru.Notification.EventSink
	{
		BaseNotifier notifier;

		/// <summary>
		/// Constructs a sink linked to specified BaseNotifier
		/// </summary>
		internal CommonNotificationSink (BaseNotifier notifier)
		{
			Utils.Log("New sink constructed");
			this.notifier = notifier;
		}

		#region EventSink Member

		/// <summary>
		/// Send notification event
		/// </summary>
		public void PutEvents(garvito.ru.Notification._Event[] events) {
			foreach ( var it in events )
				notifier.CallNotify(it.Body);
		}

		public void Destroy ()
		{
			Utils.Log("Sink released");
			notifier.Destroy(this);
		}

		#endregion


	}
	
}
