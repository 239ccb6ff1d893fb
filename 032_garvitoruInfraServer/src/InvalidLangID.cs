/*
 * Defines InvalidLangID, a member-less CORBA user exception. GetObjectData and the protected
 * constructor only forward to the base, so only the exception type reaches the caller.
 */
using System;
using Ch.Elca.Iiop.Idl;
namespace garvito.ru.InfraServer{
[Serializable , ExplicitSerializationOrdered , RepositoryIDAttribute("IDL:garvito.ru/InfraServer/InvalidLangID:1.0")]
public class InvalidLangID : Ch.Elca.Iiop.AbstractUserException , Ch.Elca.Iiop.Idl.IIdlEntity
{
	public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
		base.GetObjectData(info, context);
	}
	protected InvalidLangID(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
	{
	}
	public InvalidLangID()
	{
	}
}
}
