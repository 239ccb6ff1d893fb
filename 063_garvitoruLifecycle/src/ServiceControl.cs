// PLEASE DO NOT EDIT
//
using System;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Idl;

namespace garvito.ru.Lifecycle {
[RepositoryID("IDL:garvito.ru/Lifecycle/ServiceControl:1.0")]
[InterfaceType(IdlTypeInterface.ConcreteInterface)]
public interface ServiceControl : IIdlEntity {

         [FromIdlName("Start")]
         [ThrowsIdlExceptionAttribute(typeof(garvito.ru.Lifecycle.ServiceControl_package.NotStarted))]
         [ThrowsIdlExceptionAttribute(typeof(garvito.ru.Lifecycle.ServiceControl_package.XBadConfiguration))]
         void Start();

         [FromIdlName("Stop")]
         void _Stop();

         [FromIdlName("GetStatus")]
         garvito.ru.Lifecycle.ServiceControl_package.EStatus GetStatus();

         [FromIdlName("IsLicensed")]
         System.Boolean IsLicensed();

         [FromIdlName("utest_SetLicenseFailed")]
         void utest_SetLicenseFailed();

} // ServiceControl
} // Package {garvito.ru.Lifecycle}
