/*
 * Defines InvalidHost, a CORBA user exception with no data members, known on the wire only by its
 * repository id; its serialization members just forward to the base.
 */
using System;
using Ch.Elca.Iiop.Idl;
namespace garvito.ru.InfraServer{
[Serializable , ExplicitSerializationOrdered , RepositoryIDAttribute("IDL:garvito.ru/InfraServer/InvalidHost:1.0")]
public class InvalidHost : Ch.Elca.Iiop.AbstractUserException , Ch.Elca.Iiop.Idl.IIdlEntity
{
	public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
		base.GetObjectData(info, context);
	}
	protected InvalidHost(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
	{
	}
	public InvalidHost()
	{
	}
}
}
