// PLEASE DO NOT EDIT
//
using System;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Idl;

namespace garvito.ru.Lifecycle {
[Serializable()]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
[IdlStruct()]
[RepositoryID("IDL:garvito.ru/Lifecycle/SDesiredState:1.0")]
[ExplicitSerializationOrdered()]
public struct SDesiredState : IIdlEntity {

      [ExplicitSerializationOrderNr(0)]
      public garvito.ru.Lifecycle.EDState State;

      [ExplicitSerializationOrderNr(1)]
      public System.Boolean RestartIsRequired;

      [WideCharAttribute(true)]
      [StringValueAttribute()]
      [ExplicitSerializationOrderNr(2)]
      public string ModuleName;

      [WideCharAttribute(false)]
      [StringValueAttribute()]
      [ExplicitSerializationOrderNr(3)]
      public string ServiceType;

      [WideCharAttribute(false)]
      [StringValueAttribute()]
      [ExplicitSerializationOrderNr(4)]
      public string ObjectID;

      [WideCharAttribute(false)]
      [StringValueAttribute()]
      [ExplicitSerializationOrderNr(5)]
      public string sConfig;

      [ExplicitSerializationOrderNr(6)]
      public System.Int64 Revision;

      public SDesiredState(garvito.ru.Lifecycle.EDState State, System.Boolean RestartIsRequired, string ModuleName, string ServiceType, string ObjectID, string sConfig, System.Int64 Revision) {
         this.State = State;this.RestartIsRequired = RestartIsRequired;this.ModuleName = ModuleName;this.ServiceType = ServiceType;this.ObjectID = ObjectID;this.sConfig = sConfig;this.Revision = Revision;
      }
} // SDesiredState

}
