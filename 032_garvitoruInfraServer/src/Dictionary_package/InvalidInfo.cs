/*
 * Defines the InvalidInfo CORBA user exception, which carries an object id and a message. IIOP.NET
 * marshals them as members 0 and 1. GetObjectData and the protected constructor carry the same two
 * fields through .NET serialization under matching keys.
 */
using System;
using Ch.Elca.Iiop.Idl;
namespace garvito.ru.InfraServer.Dictionary_package{
	#region InvalidInfo exception
	[Serializable , ExplicitSerializationOrdered , RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Dictionary/InvalidInfo:1.0")]
	public class InvalidInfo : Ch.Elca.Iiop.AbstractUserException , Ch.Elca.Iiop.Idl.IIdlEntity
	{
		[StringValueAttribute , WideChar(false) , ExplicitSerializationOrderNr(0)]
		public System.String sObjectID;
		[StringValueAttribute , WideChar(false) , ExplicitSerializationOrderNr(1)]
		public System.String sMessage;

		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			// Base state is written first so inherited data survives; the keys here must match
			// those read in the protected constructor.
			base.GetObjectData(info, context);
			info.AddValue("sObjectID", (System.String)sObjectID, typeof(System.String));
			info.AddValue("sMessage", (System.String)sMessage, typeof(System.String));
		}
		protected InvalidInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
			sObjectID = (string)info.GetValue("sObjectID", typeof(System.String));
			sMessage = (string)info.GetValue("sMessage", typeof(System.String));
		}
		public InvalidInfo()
		{
		}
	}
	#endregion
}
