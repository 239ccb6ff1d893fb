/*
 * Defines a CORBA user exception, declared by Database.ExecuteQuery, that carries one narrow
 * string in sName. GetObjectData and the protected constructor keep sName through .NET
 * serialization together with the base exception data.
 */
namespace garvito.ru.vmda
{
	[System.Serializable()]
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/vmda/InvalidName:1.0")]
	[Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
	public class InvalidName : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity
	{
		
		[Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
		public string sName;
		
	    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	    {
		    base.GetObjectData(info, context);
		    info.AddValue("sName", this.sName, typeof(string));
	    }

	    protected InvalidName(System.Runtime.Serialization.SerializationInfo info,
					 System.Runtime.Serialization.StreamingContext context) : base(info, context)
	    {
		    // Reads back the same key that GetObjectData writes. Renaming only one side makes the
		    // restore throw SerializationException.
		    this.sName = (string) info.GetValue("sName", typeof(string));
	    }

	    public InvalidName()
	    {
	    }
	}
}
