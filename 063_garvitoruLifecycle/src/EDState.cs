// PLEASE DO NOT EDIT
//
using System;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Idl;

namespace garvito.ru.Lifecycle {
[Serializable()]
[IdlEnum()]
[RepositoryID("IDL:garvito.ru/Lifecycle/EDState:1.0")]
public enum EDState {EDStarted, EDStopped, EDDeactivated} ; // enum
} // namespace garvito.ru.Lifecycle
