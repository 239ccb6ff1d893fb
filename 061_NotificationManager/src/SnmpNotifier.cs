/*
 * Forwards each EMail message as one SNMP trap to the configured host and port, building a fresh
 * Trap for every message with the version chosen in configuration. The send time, subject and body
 * go out as three string bindings cut to fixed lengths. A lock on the instance keeps concurrent
 * calls from sharing the trap field.
 */
using System;
using garvito.ngp.Common;
using garvito.ngp.Application;
using garvito.ru.NotificationService;
using SNMP;

namespace NotificationManager {
	[System.Xml.Serialization.XmlRoot(ElementName="configuration")]
	public struct SnmpNotifierConfig {

		[System.Xml.Serialization.XmlElement(ElementName="host")]
		public string sHost;
		[System.Xml.Serialization.XmlElement(ElementName="port")]
		public int nPort;
		[System.Xml.Serialization.XmlElement(ElementName="community")]
		public string sCommunity;
		/// <summary>
		/// 1 selects SNMPv1 and 2 selects SNMPv2; any other value makes every Notify throw.
		/// </summary>
		[System.Xml.Serialization.XmlElement(ElementName="snmp")]
		public int nVer;
	}
	public class SnmpNotifier : BaseNotifier<EMail> {

		string enterpriseOID = "1.3.6.1.4.1.49999.1";
		string whenOID = "1.3.6.1.4.1.49999.1.2";
		string subjectOID = "1.3.6.1.4.1.49999.1.4";
		string messageOID = "1.3.6.1.4.1.49999.1.5";
		string id;
		SnmpNotifierConfig configuration;
		Trap trap;

		public SnmpNotifier (IContainerNamed theAppContainer, string objectId, SnmpNotifierConfig configuration) : base(theAppContainer)
		{
			this.id = objectId;
			this.configuration = configuration;
		}

		/// <summary>
		/// Cuts to at most size characters; a 300-character body with size 256 keeps its first 256.
		/// </summary>
		private string Substr(string str, int size) {
			if ( str.Length > size )
				return str.Substring(0, size);
			return str;
		}

		protected override internal void Notify (EMail theMessage)
		{
			lock (this) {
				if (configuration.nVer == 1) {
					// Uptime is always sent as 0.
					trap = new Trap ( configuration.sCommunity, SnmpVer.SNMPv1, 0, enterpriseOID );
				}
				else if (configuration.nVer == 2) {
					trap = new Trap ( configuration.sCommunity, SnmpVer.SNMPv2, 0, enterpriseOID );
				} else {
					throw new Exception ( "Bad SNMP version" );
				}

				trap.AddVarBindString( whenOID, Substr(theMessage.MessageTime.value, 64));
				trap.AddVarBindString( subjectOID, Substr(theMessage.Subject, 64));
				trap.AddVarBindString( messageOID, Substr(theMessage.Message, 256));				
				trap.Send( configuration.sHost, configuration.nPort );
			}
		}
	}
	[NgpApplication(ApplicationName = "SnmpNotifier")]
	public class SnmpNotifierFactory : ServiceFactoryBase<SnmpNotifier, SnmpNotifierConfig>
	{
		protected override SnmpNotifier CreateInstance(IContainerNamed theAppContainer, string objectId, SnmpNotifierConfig configuration)
		{
			return new SnmpNotifier(theAppContainer, objectId, configuration);
		}
	}
}
