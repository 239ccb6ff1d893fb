/*
 * Wraps a single EPartUpdated value in an IDL struct, so it travels over IIOP under its own
 * repository ID instead of as a bare enum.
 */
namespace garvito.ru.InfraServer
{
  using System;

  [Serializable]
  [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Auto)]
  [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/UpdateBackupEvent:1.0")]
  [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
  [global::Ch.Elca.Iiop.Idl.IdlStructAttribute()]
  public struct UpdateBackupEvent : global::Ch.Elca.Iiop.Idl.IIdlEntity
  {
    
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    public EPartUpdated PartUpdated;
    
    /// <summary>
    /// A struct created with default instead of this constructor holds PartUpdated as the enum
    /// value 0.
    /// </summary>
    public UpdateBackupEvent(EPartUpdated PartUpdated)
    {
      this.PartUpdated = PartUpdated;
    }
  }
}
