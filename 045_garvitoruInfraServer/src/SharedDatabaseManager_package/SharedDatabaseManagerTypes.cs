/*
 * Defines two user exceptions for the shared-database-manager IDL module: XInconsistent carries no
 * data and XFailed carries a reason string. Both follow the same two paths as the other exceptions
 * here: fields are marshalled over IIOP by order number and stored for .NET serialization by key.
 */
namespace garvito.ru.InfraServer.SharedDatabaseManager_package
{
  using System;

  [Serializable]
  [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SharedDatabaseManager/XInconsistent:1.0")]
  [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
  public class XInconsistent : global::Ch.Elca.Iiop.AbstractUserException, global::Ch.Elca.Iiop.Idl.IIdlEntity
  {
    
    /// <summary>
    /// Only the base exception state is stored; the type itself is the whole message.
    /// </summary>
    public override void GetObjectData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
    {
      base.GetObjectData(info, context);
    }
    
    protected XInconsistent(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
        base(info, context)
    {
    }
    
    public XInconsistent() : 
        base()
    {
    }
  }
}
namespace garvito.ru.InfraServer.SharedDatabaseManager_package
{
  using System;

  [Serializable]
  [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SharedDatabaseManager/XFailed:1.0")]
  [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
  public class XFailed : global::Ch.Elca.Iiop.AbstractUserException, global::Ch.Elca.Iiop.Idl.IIdlEntity
  {
    
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    [global::Ch.Elca.Iiop.Idl.WideChar(false), global::Ch.Elca.Iiop.Idl.StringValue()]
    public string Reason;
    
    public override void GetObjectData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
    {
      base.GetObjectData(info, context);
      // The "Reason" key pairs with the read in the protected constructor. Renaming it on one side
      // alone makes deserialization throw.
      info.AddValue("Reason", Reason, typeof(string));
    }
    
    protected XFailed(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
        base(info, context)
    {
      Reason = ((string)(info.GetValue("Reason", typeof(string))));
    }
    
    /// <summary>
    /// Reason stays null until the caller assigns it.
    /// </summary>
    public XFailed() : 
        base()
    {
    }
  }
}
