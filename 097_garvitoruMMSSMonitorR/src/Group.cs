/*
 * Declares the base CORBA group interface: a read-only Parent attribute that returns the owning
 * Monitor, adding connections by object reference, and removing a port by its index.
 */
namespace garvito.ru.MMSS.MonitorR {
     using Ch.Elca.Iiop.Idl;
     
     
     [RepositoryIDAttribute("IDL:garvito.ru/MMSS/MonitorR/Group:1.0")]
     [InterfaceTypeAttribute(IdlTypeInterface.ConcreteInterface)]
     public interface Group : Ch.Elca.Iiop.Idl.IIdlEntity {
          
          [FromIdlNameAttribute("Parent")]
          garvito.ru.MMSS.MonitorR.Monitor Parent {
               // _get_Parent is the IIOP operation name for the IDL attribute getter; with no
               // setter declared, Parent is read-only for clients.
               [FromIdlNameAttribute("_get_Parent")]
               get;
          }
          
          [FromIdlNameAttribute("AddByObjref")]
          [ThrowsIdlExceptionAttribute(typeof(garvito.ru.MMSS.MonitorR.XOutOfRange))]
          [ThrowsIdlExceptionAttribute(typeof(garvito.ru.MMSS.MonitorR.XConnectFailed))]
          void AddByObjref([IdlSequenceAttribute(((long)(0)))] garvito.ru.MMSS.MonitorR.ConnectByObjref[] cs);
          
          [FromIdlNameAttribute("RemovePort")]
          void RemovePort(int portIndex);
     }
}
