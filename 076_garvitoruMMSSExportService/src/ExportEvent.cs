/*
 * Defines an IDL struct that pairs a Notification-module Guid with a complete ExportDescriptor and
 * an agent string, marshalled in field order 0 to 2.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters;
using Ch.Elca.Iiop.Idl;
using garvito.ru.Notification;

namespace garvito.ru.MMSS.ExportService {
[Serializable]
[StructLayout(LayoutKind.Auto)]
[RepositoryID("IDL:garvito.ru/MMSS/ExportService/ExportEvent:1.0")]
[IdlStruct()]
[ExplicitSerializationOrdered()]
public struct ExportEvent : IIdlEntity {

  public ExportEvent(garvito.ru.Notification.Guid Id,ExportService.ExportDescriptor Descriptor,System.String Agent) {
    this.Id = Id;
    this.Descriptor = Descriptor;
    this.Agent = Agent;
  }

  [ExplicitSerializationOrderNr(0)]
  public garvito.ru.Notification.Guid Id;
  [ExplicitSerializationOrderNr(1)]
  public ExportService.ExportDescriptor Descriptor;
  /// <summary>
  /// WideChar(false) sends Agent as a narrow IDL string rather than a wstring.
  /// </summary>
  [ExplicitSerializationOrderNr(2)]
  [WideChar(false)]
  [StringValue()]
  public System.String Agent;
  
}

}
