/*
 * Defines the failure that ConfigManager's Backup and Restore declare: a CORBA user exception
 * carrying one text field, Reason. Its RepositoryID, not its class name, keeps it apart from
 * ConfigRepository's XFailed.
 */
using System;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Idl;

namespace garvito.ru.InfraServer.ConfigManager_package {
	[Serializable, RepositoryID("IDL:garvito.ru/InfraServer/ConfigManager/XFailed:1.0"), ExplicitSerializationOrdered]
	public class XFailed: 
		AbstractUserException, IIdlEntity 
	{
		#region Public Fields
		[StringValue, WideChar(false), ExplicitSerializationOrderNr(0)] public string Reason;
		#endregion

		#region Constructors
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
			base.GetObjectData(info,context);
			// The key "Reason" must match the one the serialization constructor reads back, or the
			// text is lost on a round trip.
			info.AddValue("Reason", this.Reason, typeof(string));
		}
		protected XFailed(System.Runtime.Serialization.SerializationInfo info, 
			System.Runtime.Serialization.StreamingContext context) : base(info,context) {
			Reason = (string)info.GetValue("Reason", typeof(string));
		}

		#region Public Constructors
		public XFailed() { }
		#endregion
		#endregion
	}
}
