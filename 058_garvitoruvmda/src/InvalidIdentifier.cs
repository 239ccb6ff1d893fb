/*
 * Defines a CORBA user exception that reports an identifier as an int in nID. Its serialization
 * members save and restore nID next to the base exception state.
 */
namespace garvito.ru.vmda
{
	[System.Serializable()]
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/vmda/InvalidIdentifier:1.0")]
	[Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
	public class InvalidIdentifier : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity
	{
		
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
		public int nID;
		
	    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	    {
		    base.GetObjectData(info, context);
		    info.AddValue("nID", this.nID, typeof(int));
	    }

	    protected InvalidIdentifier(System.Runtime.Serialization.SerializationInfo info,
					 System.Runtime.Serialization.StreamingContext context) : base(info, context)
	    {
		    // The cast unboxes the stored int. The key must match the one in GetObjectData, or
		    // GetValue throws SerializationException.
		    this.nID = (int) info.GetValue("nID", typeof(int));
	    }

	    public InvalidIdentifier()
	    {
	    }
	}
}
