// PLEASE DO NOT EDIT
//
using System;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Idl;

namespace garvito.ru.Lifecycle.ServiceControl_package {
[Serializable()]
[IdlEnum()]
[RepositoryID("IDL:garvito.ru/Lifecycle/ServiceControl/EXReason:1.0")]
public enum EXReason {EXBadConfigDocument, EXLoadFailure, EXBadEnvironment} ; // enum
} // namespace garvito.ru.Lifecycle.ServiceControl_package
