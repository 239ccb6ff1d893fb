/*
 * Defines a CORBA user exception that carries one narrow string. The field is named message, not
 * sMessage as in the other exceptions. GetObjectData and the protected constructor save and
 * restore it under that exact key.
 */
namespace garvito.ru.vmda.Queries
{
	[System.Serializable()]
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/vmda/Queries/InvalidParam:1.0")]
	[Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
	public class InvalidParam : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity
	{
		
		[Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
		public string message;
		
	    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	    {
		    base.GetObjectData(info, context);
		    // If this key changes, the constructor below must change the same way, or
		    // deserialization throws SerializationException.
		    info.AddValue("message", this.message, typeof(string));
	    }

	    protected InvalidParam(System.Runtime.Serialization.SerializationInfo info,
					 System.Runtime.Serialization.StreamingContext context) : base(info, context)
	    {
		    this.message = (string) info.GetValue("message", typeof(string));
	    }

	    public InvalidParam()
	    {
	    }
	}
}
