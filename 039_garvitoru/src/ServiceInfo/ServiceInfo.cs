/*
 * Declares a readiness-state enum and a CORBA interface, mapped through IIOP.NET, whose single
 * operation returns one of those states for a remote service.
 */
namespace garvito.ru.ServiceInfo {
    
    #region Top level module: ServiceInfo
    [System.Serializable()]
    [Ch.Elca.Iiop.Idl.RepositoryID("IDL:garvito.ru/ServiceInfo/EServiceReadiness:1.0")]
    [Ch.Elca.Iiop.Idl.IdlEnum()]
    public enum EServiceReadiness {
        ESR_Preparing = 0,
        ESR_Ready = 1,
        ESR_Dummy = 2,
        ESR_Error = 3,
    }
    [Ch.Elca.Iiop.Idl.RepositoryID("IDL:garvito.ru/ServiceInfo/ServiceReadiness:1.0")]
    [Ch.Elca.Iiop.Idl.InterfaceType(Ch.Elca.Iiop.Idl.IdlTypeInterface.ConcreteInterface)]
    public interface ServiceReadiness : Ch.Elca.Iiop.Idl.IIdlEntity {
        /// <summary>
        /// FromIdlName pins the operation name used on the wire to the IDL spelling.
        /// </summary>
        [Ch.Elca.Iiop.Idl.FromIdlName("GetServiceReadinessStatus")]
        garvito.ru.ServiceInfo.EServiceReadiness GetServiceReadinessStatus();
    }
    #endregion
}
