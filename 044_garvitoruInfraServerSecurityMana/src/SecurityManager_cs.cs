/*
 * Declares CORBA IDL types for the IIOP.NET remoting library: a constant holder and three structs
 * that cross the wire between client and security manager server. The repository ID attributes tie
 * each .NET type to its IDL name, so both sides must use matching IDs. In each struct, the
 * ExplicitSerializationOrderNr values fix the order in which fields are marshaled.
 */
namespace garvito.ru.InfraServer.SecurityManager {
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SecurityManager/SIRM_FLAG_STOP_NONVITAL_SERVICES:1.0")]
  public sealed class SIRM_FLAG_STOP_NONVITAL_SERVICES :
    Ch.Elca.Iiop.Idl.IIdlEntity {
    /// <summary>
    /// An IDL constant maps to a sealed class whose ConstVal field holds the value, read as
    /// SIRM_FLAG_STOP_NONVITAL_SERVICES.ConstVal.
    /// </summary>
    public const int ConstVal = 8;
    
    /// <summary>
    /// The private constructor blocks instantiation, so the class only carries its constant.
    /// </summary>
    private SIRM_FLAG_STOP_NONVITAL_SERVICES() {}
    
  }
  
  [Ch.Elca.Iiop.Idl.IdlStructAttribute()]
  [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
  [System.Serializable()]
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SecurityManager/IPFiltersModification:1.0")]
  public struct IPFiltersModification : Ch.Elca.Iiop.Idl.IIdlEntity {
    /// <summary>
    /// The method field is marshaled before data. Changing these numbers alters the wire layout and
    /// breaks peers built from the same IDL.
    /// </summary>
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    public garvito.ru.InfraServer.SecurityManager.ModificationMethod method;
    /// <summary>
    /// A bound of 0L marks the sequence as unbounded, so data may hold any number of filters.
    /// </summary>
    [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0L)]
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
    public garvito.ru.InfraServer.SecurityManager.IPFilter[] data;
    public IPFiltersModification(garvito.ru.InfraServer.SecurityManager.ModificationMethod method, garvito.ru.InfraServer.SecurityManager.IPFilter[] data) {
      this.method = method;
      this.data = data;
    }
  }
  
  [Ch.Elca.Iiop.Idl.IdlStructAttribute()]
  [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
  [System.Serializable()]
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SecurityManager/SEnableGoogleAuthResult:1.0")]
  public struct SEnableGoogleAuthResult : Ch.Elca.Iiop.Idl.IIdlEntity {
    /// <summary>
    /// StringValue with WideChar(false) maps userId to a narrow IDL string rather than a wstring.
    /// </summary>
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    [Ch.Elca.Iiop.Idl.StringValueAttribute()]
    [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
    public string userId;
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
    public int status;
    public SEnableGoogleAuthResult(string userId, int status) {
      this.userId = userId;
      this.status = status;
    }
  }
  
  [Ch.Elca.Iiop.Idl.IdlStructAttribute()]
  [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
  [System.Serializable()]
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SecurityManager/SDisableGoogleAuthResult:1.0")]
  public struct SDisableGoogleAuthResult : Ch.Elca.Iiop.Idl.IIdlEntity {
    /// <summary>
    /// This struct has the same field layout and wire order as SEnableGoogleAuthResult. Only its
    /// repository ID tells the two apart.
    /// </summary>
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    [Ch.Elca.Iiop.Idl.StringValueAttribute()]
    [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
    public string userId;
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
    public int status;
    public SDisableGoogleAuthResult(string userId, int status) {
      this.userId = userId;
      this.status = status;
    }
  }
}
