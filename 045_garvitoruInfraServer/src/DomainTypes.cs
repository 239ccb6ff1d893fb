/*
 * Defines three CORBA user exceptions sent over IIOP through the Ch.Elca.Iiop library: one carries
 * a reason string, one carries a node name, and one carries no data. Each repository ID attribute
 * ties a class to its IDL exception, so a remote exception with that ID surfaces as this type. A
 * field with an order number is marshalled over IIOP in that order. GetObjectData and the
 * protected constructor move the same field through .NET serialization under one fixed key.
 */
namespace garvito.ru.InfraServer
{
  using System;

  [Serializable]
  [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Failed:1.0")]
  [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
  public class Failed : global::Ch.Elca.Iiop.AbstractUserException, global::Ch.Elca.Iiop.Idl.IIdlEntity
  {
    
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    [global::Ch.Elca.Iiop.Idl.WideChar(false), global::Ch.Elca.Iiop.Idl.StringValue()]
    public string Reason;
    
    public override void GetObjectData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
    {
      // The base call runs first so the inherited exception state is stored with Reason. The key
      // written here must match the one read in the deserializing constructor.
      base.GetObjectData(info, context);
      info.AddValue("Reason", Reason, typeof(string));
    }
    
    /// <summary>
    /// Runs during .NET deserialization. GetValue throws a SerializationException if no "Reason"
    /// entry exists, so renaming the key on only one side breaks the round trip.
    /// </summary>
    protected Failed(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
        base(info, context)
    {
      Reason = ((string)(info.GetValue("Reason", typeof(string))));
    }
    
    /// <summary>
    /// Leaves Reason null; callers assign the public field before throwing.
    /// </summary>
    public Failed() : 
        base()
    {
    }
  }
}
namespace garvito.ru.InfraServer.Domain_package
{
  using System;

  [Serializable]
  [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Domain/NodeNameIsInvalid:1.0")]
  [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
  public class NodeNameIsInvalid : global::Ch.Elca.Iiop.AbstractUserException, global::Ch.Elca.Iiop.Idl.IIdlEntity
  {
    
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    [global::Ch.Elca.Iiop.Idl.WideChar(false), global::Ch.Elca.Iiop.Idl.StringValue()]
    public string Name;
    
    public override void GetObjectData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
    {
      base.GetObjectData(info, context);
      // Stored under "Name", the key the protected constructor below reads back.
      info.AddValue("Name", Name, typeof(string));
    }
    
    protected NodeNameIsInvalid(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
        base(info, context)
    {
      Name = ((string)(info.GetValue("Name", typeof(string))));
    }
    
    public NodeNameIsInvalid() : 
        base()
    {
    }
  }
}
namespace garvito.ru.InfraServer.Domain_package
{
  using System;

  [Serializable]
  [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Domain/TicketsOutdated:1.0")]
  [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
  public class TicketsOutdated : global::Ch.Elca.Iiop.AbstractUserException, global::Ch.Elca.Iiop.Idl.IIdlEntity
  {
    
    /// <summary>
    /// This exception has no fields of its own, so only the base state is serialized. Its type and
    /// repository ID are its whole message.
    /// </summary>
    public override void GetObjectData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
    {
      base.GetObjectData(info, context);
    }
    
    protected TicketsOutdated(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
        base(info, context)
    {
    }
    
    public TicketsOutdated() : 
        base()
    {
    }
  }
}
