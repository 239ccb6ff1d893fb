/*
 * Holds three string constants that name group operations, plus a Failed exception for the
 * group-operation IDL module. Each constant sits in a sealed class with a private constructor, so
 * the class can't be instantiated and serves only to hold an IDL-mapped ConstVal. Failed carries a
 * reason string along the same two paths as the other exceptions: IIOP marshalling by order number
 * and .NET serialization by key.
 */
namespace garvito.ru.InfraServer.GroupOperation_package
{
  using System;

  [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/GroupOperation/LICENSE_SERVICE_DISTRIBUTE:1.0")]
  public sealed class LICENSE_SERVICE_DISTRIBUTE : global::Ch.Elca.Iiop.Idl.IIdlEntity
  {
    
    /// <summary>
    /// As a C# const, the string is copied into calling assemblies when they are compiled. After a
    /// change here, those callers must be rebuilt before they see the new value.
    /// </summary>
    [global::Ch.Elca.Iiop.Idl.WideChar(false), global::Ch.Elca.Iiop.Idl.StringValue()]
    public const string ConstVal = "LicenseService_DistributeKey";
    
    /// <summary>
    /// Private, so no instance can exist; the type exists only to hold ConstVal.
    /// </summary>
    private LICENSE_SERVICE_DISTRIBUTE()
    {
    }
  }
}
namespace garvito.ru.InfraServer.GroupOperation_package
{
  using System;

  [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/GroupOperation/LICENSE_SERVICE_COLLECT:1.0")]
  public sealed class LICENSE_SERVICE_COLLECT : global::Ch.Elca.Iiop.Idl.IIdlEntity
  {
    
    [global::Ch.Elca.Iiop.Idl.WideChar(false), global::Ch.Elca.Iiop.Idl.StringValue()]
    public const string ConstVal = "LicenseService_Collect";
    
    private LICENSE_SERVICE_COLLECT()
    {
    }
  }
}
namespace garvito.ru.InfraServer.GroupOperation_package
{
  using System;

  [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/GroupOperation/LICENSE_SERVICE_DROP:1.0")]
  public sealed class LICENSE_SERVICE_DROP : global::Ch.Elca.Iiop.Idl.IIdlEntity
  {
    
    [global::Ch.Elca.Iiop.Idl.WideChar(false), global::Ch.Elca.Iiop.Idl.StringValue()]
    public const string ConstVal = "LicenseService_DropKey";
    
    private LICENSE_SERVICE_DROP()
    {
    }
  }
}
namespace garvito.ru.InfraServer.GroupOperation_package
{
  using System;

  /// <summary>
  /// This Failed is a separate type from the Failed classes in the parent namespace and in
  /// Transaction_package. They share only the AbstractUserException base, so a catch for one of
  /// them does not catch the others. The repository ID decides which of them a remote error
  /// becomes.
  /// </summary>
  [Serializable]
  [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/GroupOperation/Failed:1.0")]
  [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
  public class Failed : global::Ch.Elca.Iiop.AbstractUserException, global::Ch.Elca.Iiop.Idl.IIdlEntity
  {
    
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    [global::Ch.Elca.Iiop.Idl.WideChar(false), global::Ch.Elca.Iiop.Idl.StringValue()]
    public string Reason;
    
    public override void GetObjectData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
    {
      base.GetObjectData(info, context);
      // Paired with the "Reason" read in the constructor below.
      info.AddValue("Reason", Reason, typeof(string));
    }
    
    /// <summary>
    /// A missing "Reason" entry makes GetValue throw a SerializationException.
    /// </summary>
    protected Failed(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
        base(info, context)
    {
      Reason = ((string)(info.GetValue("Reason", typeof(string))));
    }
    
    public Failed() : 
        base()
    {
    }
  }
}
