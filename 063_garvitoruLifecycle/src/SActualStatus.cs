// PLEASE DO NOT EDIT
//
using System;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Idl;

namespace garvito.ru.Lifecycle {
[Serializable()]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
[IdlStruct()]
[RepositoryID("IDL:garvito.ru/Lifecycle/SActualStatus:1.0")]
[ExplicitSerializationOrdered()]
public struct SActualStatus : IIdlEntity {

      [WideCharAttribute(false)]
      [StringValueAttribute()]
      [ExplicitSerializationOrderNr(0)]
      public string ServiceName;

      [ExplicitSerializationOrderNr(1)]
      public garvito.ru.Lifecycle.ServiceControl_package.EStatus Status;

      [ExplicitSerializationOrderNr(2)]
      public System.Int64 DesiredRevision;

      [ExplicitSerializationOrderNr(3)]
      public System.Int64 ActualRevision;

      [ExplicitSerializationOrderNr(4)]
      public System.Int64 Progress;

      public SActualStatus(string ServiceName, garvito.ru.Lifecycle.ServiceControl_package.EStatus Status, System.Int64 DesiredRevision, System.Int64 ActualRevision, System.Int64 Progress) {
         this.ServiceName = ServiceName;this.Status = Status;this.DesiredRevision = DesiredRevision;this.ActualRevision = ActualRevision;this.Progress = Progress;
      }
} // SActualStatus

}
