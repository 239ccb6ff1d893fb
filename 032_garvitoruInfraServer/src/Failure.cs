/*
 * Defines Failure, a CORBA user exception with one reason string. It round-trips through .NET
 * serialization under the key sReason and through IIOP as member 0.
 */
using System;
using Ch.Elca.Iiop.Idl;
namespace garvito.ru.InfraServer{
[Serializable , ExplicitSerializationOrdered , RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Failure:1.0")]
public class Failure : Ch.Elca.Iiop.AbstractUserException , Ch.Elca.Iiop.Idl.IIdlEntity
{
	[StringValueAttribute , WideChar(false) , ExplicitSerializationOrderNr(0)]
	public System.String sReason;

	public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
		base.GetObjectData(info, context);
		info.AddValue("sReason", (System.String)sReason, typeof(System.String));
	}
	protected Failure(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
	{
		// Reads back the key written by GetObjectData; renaming either side alone breaks
		// deserialization.
		sReason = (string)info.GetValue("sReason", typeof(System.String));
	}
	public Failure()
	{
	}
}
}
