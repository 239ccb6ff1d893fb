/*
 * Polls access-control controllers on one serial port every 200 ms, turns their replies into ACS
 * events and carries access decisions back to them. Each event goes to a DynamicSupplier
 * registered in the container as "EventSupplier" and, when an output channel is configured, to a
 * SinkConnection as well. The port object is the lock shared by the timer callback, Notify and
 * Dispose, so one command and its reply are on the line at a time. Dispose sets the timer to null
 * under that lock, which makes any later tick return at once.
 */
using System;
using System.Collections.Generic;
using garvito.ngp.Common;
using garvito.ngp.Application;
using garvito.ru.NotificationService;
using CommonNotification;
using System.IO.Ports;
using System.Threading;

namespace NotificationManager {
	public class NAC400 : BaseNotifier<AccessSwitch> {
		private string id;
		private Object _lock = new Object();
		private SerialPort port;
		Timer timer;
		SinkConnection connection;
		DynamicSupplier supplier;
		/// <summary>
		/// Controllers and ControllerNames are parallel: index i of the names array gives the
		/// display name of controller Controllers[i].
		/// </summary>
		int[] Controllers;
		string[] ControllerNames;
		/// <summary>
		/// Controllers whose last poll timed out; keeps the "not responding" message to one log
		/// line per outage.
		/// </summary>
		List<int> reported = new List<int>();
		public NAC400 (IContainerNamed theAppContainer, string objectId, NAC400Config configuration) : base(theAppContainer) {
			id = objectId;
			port = configuration.Serial.CreatePort();
			port.WriteTimeout = 100;
			// A one-second read timeout raises TimeoutException, which CheckIncoming treats as a
			// silent controller.
			port.ReadTimeout = 1000;
			Controllers = configuration.ControlerIds;
			ControllerNames = configuration.ControllerNames;
			if ( configuration.OutputChannel != "" )
				connection = new SinkConnection(theAppContainer, configuration.OutputChannel);
			// An open failure is only logged; each timer tick retries the open while the port is
			// closed.
			try {
				ConnectPort();
			} catch ( System.IO.IOException ) {
				Utils.Log("Can't open port {0} to initialize NAC400 Module {1}", port.PortName, id);
			}
			timer = new Timer((x) => DoCheckPort());
			timer.Change(200, 200);
			supplier = new DynamicSupplier();
			theAppContainer.Add("EventSupplier", supplier);
		}

		public override void Dispose () {
			base.Dispose();
			if ( connection != null ) {
				connection.Dispose();
				connection = null;
			}
			lock (port) {
				timer.Dispose();
				timer = null;
				if ( port.IsOpen ) {
					port.Close();
					Utils.Log("Port {0} closed", port.PortName);
				}
				port.Dispose();
			}
		}

		void DoCheckPort () {
			lock (port) {
				if ( timer == null ) return;
				// Parks the timer while polling, since one pass may wait up to a second per
				// controller; without this, ticks would pile up on the lock. The 200 ms period
				// resumes after the pass.
				timer.Change(int.MaxValue, int.MaxValue);
				if ( port.IsOpen ) {
					// Any exception, including a parse failure inside CheckIncoming, ends this
					// pass; the next tick starts again from the first controller.
					try {
						CheckIncoming ();
					} catch {}
				}
				else {
					try {
						ConnectPort();
					} catch {}
				}
				timer.Change(200, 200);
			}
		}

		void CheckIncoming () {
			var time = new garvito.ru.Notification.DateTime(Utils.ToPosixString(DateTime.Now));
			foreach ( var controler in Controllers ) {
				try {
					// Polls the same controller repeatedly so several queued reads drain in one
					// pass; the loop ends on a reply beginning with T, a control byte and the
					// two-digit controller number.
					while ( true ) {
						var cmd = String.Format("\x05XX{0:D2}\r\n", controler);
						port.Write(cmd);
						var response = port.ReadLine();
						if ( reported.Contains(controler) ) {
							reported.Remove(controler);
							Utils.Log("Controller #{0} is responding!", controler);
						}
						if ( response.StartsWith(String.Format("T\x04{0:D2}", controler)) ) break;
						// Fields are taken by position: number at 1-2, card digits at 4-9, type
						// letter at 10, area at 11-12, card code at 13-15. Example: type C, area
						// 5, code 12, card 345 gives "CARD:05-012-000345".
						if ( response[0] == 2 && int.Parse(response.Substring(1, 2)) == controler ) {
							var card = int.Parse(response.Substring(4, 6));
							var areaCode = int.Parse(response.Substring(11, 2));
							var cardCode = int.Parse(response.Substring(13, 3));
							var identification = "";
							if ( response[10] == 'C' )
								identification = String.Format("CARD:{0:D2}-{1:D3}-{2:D6}", areaCode, cardCode, card);
							else if ( response[10] == 'K' )
								identification = "CODE:" + response.Substring(16, 8);
							else if ( response[10] == 'E' )
								identification = "BUTTON";
							var id = controler.ToString();
							for ( int i = 0; i < Controllers.Length; i ++ ) {
								if ( Controllers[i] == controler )
									id = ControllerNames[i];
							}
							// Only a button press is marked accepted; card reads, code reads and
							// unknown types go out as AC_Unknown.
							var msg = new ACS(id, time, identification, identification == "BUTTON" ? AcceptCode.AC_Accepted : AcceptCode.AC_Unknown);
							Utils.Log("Message from #{0}: \"{1}\" at {2}", controler, identification, DateTime.Now);
							cmd = String.Format("\x06GO{0:D2}G", controler);
							port.Write(cmd);
							object[] events = new object[] { msg };
							if ( connection != null )
								connection.SendEvents(events);
							supplier.SendEvents(events);
							// The reply to the acknowledgment is read and dropped so it is not
							// taken for the next poll reply.
							response = port.ReadLine();
						}
					}
				} catch ( TimeoutException ) {
					if ( !reported.Contains(controler) ) {
						Utils.Log("Controller #{0} not responding", controler);
						reported.Add(controler);
					}
				}
			}
		}
		void ConnectPort () {
			port.Open();
			Utils.Log("Port {0} opened by NAC400 Module {1}", port.PortName, id);
		}

		protected override internal void Notify(AccessSwitch theMessage)
		{
			int controller = -1;
			for ( int i = 0; i < ControllerNames.Length; i ++ ) {
				if ( ControllerNames[i].Equals(theMessage.CheckpointId) )
					controller = Controllers[i];
			}
			// A checkpoint that matches no name and is not a number is ignored.
			if ( controller == -1 && !int.TryParse(theMessage.CheckpointId, out controller) )
				return;
			var time = new garvito.ru.Notification.DateTime(Utils.ToPosixString(DateTime.Now));
			string cmd;
			lock (port) {
				// Accepted sends "DO", Declined sends "NG", anything else "GO"; the reply is read
				// and dropped under the same lock.
				cmd = String.Format("\x06{1}{0:D2}G", controller, theMessage.TheAcceptCode == AcceptCode.AC_Accepted ? "DO" : (theMessage.TheAcceptCode == AcceptCode.AC_Declined ? "NG" : "GO"));
				port.Write(cmd);
				port.ReadLine();
			}
			// The echoed event keeps the caller's CheckpointId and uses "SYSTEM" as its
			// identification.
			var theEvent = new ACS(theMessage.CheckpointId, time, "SYSTEM", theMessage.TheAcceptCode);
			object[] events = new object[]{ theEvent };
			if ( connection != null )
				connection.SendEvents(events);
			supplier.SendEvents(events);
		}
	}
	[NgpApplication(ApplicationName = "NAC400")]
	public class NAC400Factory : ServiceFactoryBase<NAC400, NAC400Config> {
		protected override NAC400 CreateInstance(IContainerNamed theAppContainer, string objectId, NAC400Config configuration) {
			return new NAC400(theAppContainer, objectId, configuration);
		}
	}
	[System.Xml.Serialization.XmlRoot(ElementName="configuration")]
	public struct NAC400Config {
		[System.Xml.Serialization.XmlElement]
		public SerialPortParams Serial;
		[System.Xml.Serialization.XmlElement]
		public string OutputChannel;
		[System.Xml.Serialization.XmlElement]
		public int[] ControlerIds;
		/// <summary>
		/// Needs at least as many entries as ControlerIds, because names are read at the same
		/// index.
		/// </summary>
		[System.Xml.Serialization.XmlElement]
		public string[] ControllerNames;
	}
}
