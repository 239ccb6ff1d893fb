/*
 * NUnit fixture giving each test a fresh container under a naming-service root on the local
 * Utils.NgpPortBase port, disposed after the test; consumer_Receive, shaped like ReceiveDelegate,
 * hands batches to assertReceive through a monitor.
 */
using System.Threading;
using NUnit.Framework;
using garvito.ngp.Common;
using garvito.ngp.Application;
using garvito.ru.Notification;

namespace CommonNotification
{
	[TestFixture]
	public class Test_Notification
	{
		public static readonly string _containerName = "Test_Notification";
		private IContainer _root;
		private IContainer _container;
		
		private object _mon = new object();
		private object[] _received;

		[SetUp]
		public void Init()
		{
			_root = CorbaUtils.InitializeNamingServiceContainer(
				$"iiop:1.2@localhost:{Utils.NgpPortBase}");
			_container = _root.CreateContainer();
		}

		[TearDown]
		public void Fini()
		{
			_container.Dispose();
			_root.Dispose();
		}

		private void assertReceive(object o, string s)
		{
			lock (_mon)
			{
				if (_received == null)
				{
					// Waits at most one second for a pulse from consumer_Receive; a timeout fails
					// with message s.
					bool x = Monitor.Wait(_mon, 1000);
					Assert.That(x, s);
				}
				Assert.IsNotNull(_received, s);
				Assert.IsNotEmpty(_received, s);
				Assert.IsInstanceOf(typeof(string), _received[0]);
				Assert.AreEqual(_received[0], o, s);
				// Cleared so the next assertReceive waits for a new batch.
				_received = null;
			}
		}

		private void consumer_Receive(object sender, object[] events)
		{
			lock (_mon)
			{
				_received = events;
				Monitor.Pulse(_mon);
			}
		}
	}
}
