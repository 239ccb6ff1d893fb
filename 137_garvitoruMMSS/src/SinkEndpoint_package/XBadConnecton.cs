/*
 * Defines a field-less CORBA user exception that KeepAlive and Disconnect declare, identified on
 * the wire by the RepositoryID above.
 */
namespace garvito.ru.MMSS.SinkEndpoint_package { 


  using Ch.Elca.Iiop.Idl;
  using System.Runtime.Serialization;
  using omg.org.CosNaming;
  using omg.org.PortableServer;

[System.Serializable()]


[ExplicitSerializationOrdered()]
[RepositoryIDAttribute("IDL:garvito.ru/MMSS/SinkEndpoint/XBadConnecton:1.0")]
public class XBadConnecton : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {
 
    /// <summary>
    /// This adds nothing to the base, because the exception carries no state of its own.
    /// </summary>
    public override void GetObjectData(SerializationInfo info, StreamingContext context) {
        base.GetObjectData(info, context);
    }
    
    /// <summary>
    /// This is the deserialization constructor that .NET serialization needs, and it defers
    /// entirely to the base.
    /// </summary>
    protected XBadConnecton(SerializationInfo info, StreamingContext context) : base(info, context) {
    }
    
    public XBadConnecton() {
    }
    
}
}
