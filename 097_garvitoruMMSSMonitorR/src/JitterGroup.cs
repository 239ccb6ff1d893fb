/*
 * Declares the CORBA JitterGroup interface, which extends TransientGroup by adding connections
 * found by Nsref, with a preroll flag.
 */
namespace garvito.ru.MMSS.MonitorR {
     using Ch.Elca.Iiop.Idl;
     
     
     [RepositoryIDAttribute("IDL:garvito.ru/MMSS/MonitorR/JitterGroup:1.0")]
     [InterfaceTypeAttribute(IdlTypeInterface.ConcreteInterface)]
     public interface JitterGroup : garvito.ru.MMSS.MonitorR.TransientGroup, Ch.Elca.Iiop.Idl.IIdlEntity {
          
          [FromIdlNameAttribute("AddByNsref")]
          [ThrowsIdlExceptionAttribute(typeof(garvito.ru.MMSS.MonitorR.XOutOfRange))]
          [ThrowsIdlExceptionAttribute(typeof(garvito.ru.MMSS.MonitorR.XConnectFailed))]
          void AddByNsref([IdlSequenceAttribute(((long)(0)))] garvito.ru.MMSS.MonitorR.ConnectByNsref[] cs, bool preroll);
     }
}
