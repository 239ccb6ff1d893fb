/*
 * Defines a CORBA user exception listed by Database.ExecuteQuery that carries one narrow string,
 * sMessage. GetObjectData and the protected constructor write and read that string under the same
 * key.
 */
namespace garvito.ru.vmda
{
	[System.Serializable()]
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/vmda/InvalidQuery:1.0")]
	[Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
	public class InvalidQuery : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity
	{
		
		[Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
		public string sMessage;
		
	    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	    {
		    // Without the base call, only sMessage would be stored and the inherited exception
		    // state would be lost on restore.
		    base.GetObjectData(info, context);
		    info.AddValue("sMessage", this.sMessage, typeof(string));
	    }

	    protected InvalidQuery(System.Runtime.Serialization.SerializationInfo info,
					 System.Runtime.Serialization.StreamingContext context) : base(info, context)
	    {
		    this.sMessage = (string) info.GetValue("sMessage", typeof(string));
	    }

	    public InvalidQuery()
	    {
	    }
	}
}
