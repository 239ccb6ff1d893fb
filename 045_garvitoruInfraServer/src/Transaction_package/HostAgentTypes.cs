/*
 * Defines three user exceptions for the transaction IDL module. Timeout names a host, InvalidPhase
 * carries no data, and Failed carries both a host name and a reason. Each field is marshalled over
 * IIOP by its order number. For .NET serialization, each field is stored under a key equal to its
 * name, after the base exception state.
 */
namespace garvito.ru.InfraServer.Transaction_package
{
  using System;

  [Serializable]
  [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Transaction/Timeout:1.0")]
  [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
  public class Timeout : global::Ch.Elca.Iiop.AbstractUserException, global::Ch.Elca.Iiop.Idl.IIdlEntity
  {
    
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    [global::Ch.Elca.Iiop.Idl.WideChar(false), global::Ch.Elca.Iiop.Idl.StringValue()]
    public string HostName;
    
    public override void GetObjectData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
    {
      base.GetObjectData(info, context);
      // Stored under "HostName", the key the deserializing constructor reads back; a mismatch
      // throws a SerializationException there.
      info.AddValue("HostName", HostName, typeof(string));
    }
    
    protected Timeout(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
        base(info, context)
    {
      HostName = ((string)(info.GetValue("HostName", typeof(string))));
    }
    
    public Timeout() : 
        base()
    {
    }
  }
}
namespace garvito.ru.InfraServer.Transaction_package
{
  using System;

  [Serializable]
  [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Transaction/InvalidPhase:1.0")]
  [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
  public class InvalidPhase : global::Ch.Elca.Iiop.AbstractUserException, global::Ch.Elca.Iiop.Idl.IIdlEntity
  {
    
    public override void GetObjectData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
    {
      // This type has no fields, so it passes through to the base only; its type and repository ID
      // are its whole meaning.
      base.GetObjectData(info, context);
    }
    
    protected InvalidPhase(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
        base(info, context)
    {
    }
    
    public InvalidPhase() : 
        base()
    {
    }
  }
}
namespace garvito.ru.InfraServer.Transaction_package
{
  using System;

  [Serializable]
  [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Transaction/Failed:1.0")]
  [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
  public class Failed : global::Ch.Elca.Iiop.AbstractUserException, global::Ch.Elca.Iiop.Idl.IIdlEntity
  {
    
    /// <summary>
    /// Two members, HostName at order 0 and Reason at order 1. Swapping the order numbers would
    /// swap the two strings on the wire against the IDL definition.
    /// </summary>
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    [global::Ch.Elca.Iiop.Idl.WideChar(false), global::Ch.Elca.Iiop.Idl.StringValue()]
    public string HostName;
    
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
    [global::Ch.Elca.Iiop.Idl.WideChar(false), global::Ch.Elca.Iiop.Idl.StringValue()]
    public string Reason;
    
    public override void GetObjectData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
    {
      base.GetObjectData(info, context);
      // The keys are written in wire order, but SerializationInfo looks entries up by name, so the
      // constructor's reads need not follow the same order.
      info.AddValue("HostName", HostName, typeof(string));
      info.AddValue("Reason", Reason, typeof(string));
    }
    
    protected Failed(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
        base(info, context)
    {
      // If either key is missing, GetValue throws a SerializationException. A Failed with HostName
      // "node1" and Reason null round-trips as "node1" and null.
      HostName = ((string)(info.GetValue("HostName", typeof(string))));
      Reason = ((string)(info.GetValue("Reason", typeof(string))));
    }
    
    public Failed() : 
        base()
    {
    }
  }
}
