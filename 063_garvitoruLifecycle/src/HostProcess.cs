// PLEASE DO NOT EDIT
//
using System;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Idl;

namespace garvito.ru.Lifecycle {
[RepositoryID("IDL:garvito.ru/Lifecycle/HostProcess:1.0")]
[InterfaceType(IdlTypeInterface.ConcreteInterface)]
public interface HostProcess : IIdlEntity {

         [FromIdlName("ActivateService")]
         [ThrowsIdlExceptionAttribute(typeof(garvito.ru.Lifecycle.HostProcess_package.XActivationFailure))]
         garvito.ru.Lifecycle.ServiceControl ActivateService([StringValueAttribute()]
         [WideCharAttribute(true)]
         string sModuleName, [StringValueAttribute()]
         [WideCharAttribute(false)]
         string sServiceType, [StringValueAttribute()]
         [WideCharAttribute(false)]
         string sObjectID, [StringValueAttribute()]
         [WideCharAttribute(false)]
         string sConfig);

         [FromIdlName("DeactivateService")]
         void DeactivateService([StringValueAttribute()]
         [WideCharAttribute(false)]
         string sServiceType, [StringValueAttribute()]
         [WideCharAttribute(false)]
         string sObjectID);

         [FromIdlName("Shutdown")]
         void Shutdown();

         [FromIdlName("ReopenLogChannels")]
         void ReopenLogChannels();

         [FromIdlName("TraversalChangeLogLevel")]
         void TraversalChangeLogLevel(System.Int32 logLevel, System.Int32 taoLevel);

         [FromIdlName("DropLogsAndReopenLogChannels")]
         void DropLogsAndReopenLogChannels();

         [FromIdlName("GetActualStatuses")]
         [return: IdlSequence(0L)]
         garvito.ru.Lifecycle.SActualStatus[] GetActualStatuses();

         [FromIdlName("UpdateStates")]
         void UpdateStates([IdlSequence(0)]
         garvito.ru.Lifecycle.SDesiredState[] diff);

} // HostProcess
} // Package {garvito.ru.Lifecycle}
