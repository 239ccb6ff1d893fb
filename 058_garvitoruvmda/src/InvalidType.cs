/*
 * Defines a CORBA user exception with no fields, so only its repository ID identifies it on the
 * wire. Its serialization members pass the base exception state through without adding anything.
 */
namespace garvito.ru.vmda
{
	[System.Serializable()]
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/vmda/InvalidType:1.0")]
	[Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
	public class InvalidType : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity
	{
		
	    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	    {
		    base.GetObjectData(info, context);
	    }

	    protected InvalidType(System.Runtime.Serialization.SerializationInfo info,
					 System.Runtime.Serialization.StreamingContext context) : base(info, context)
	    {
	    }

	    public InvalidType()
	    {
	    }
	}
}
