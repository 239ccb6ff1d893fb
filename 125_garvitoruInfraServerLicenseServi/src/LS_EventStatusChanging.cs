/*
 * Has the same layout as LS_EventRemoteStatusChanging, but its string member is named host; the
 * repository ID keeps the two types apart on the wire even though their members match.
 */
using System;
using Ch.Elca.Iiop.Idl;


/* inner types */
namespace garvito.ru.InfraServer.LicenseService_package { 
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/LicenseService/LS_EventStatusChanging:1.0")]
  [IdlStruct()]
  [ExplicitSerializationOrdered()]
  [Serializable()]
  public struct LS_EventStatusChanging: IIdlEntity {

    /// <summary>
    /// StringValueAttribute with WideCharAttribute(false) maps host to a narrow IDL string rather
    /// than a wstring or a boxed value.
    /// </summary>
    [ExplicitSerializationOrderNr(0)]
    [StringValueAttribute()]
    [WideCharAttribute(false)]
    public string host;

    [ExplicitSerializationOrderNr(1)]
    public LS_Status old_status;

    [ExplicitSerializationOrderNr(2)]
    public LS_Status new_status;

    public LS_EventStatusChanging(
      string host,
      LS_Status old_status,
      LS_Status new_status) {
      this.host = host;
      this.old_status = old_status;
      this.new_status = new_status;
    }

  }; // end struct LS_EventStatusChanging

}
