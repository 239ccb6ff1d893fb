namespace garvito.ru.MMSS {
     using Ch.Elca.Iiop.Idl;

     /// <summary>
     /// Callback an ArchiveGroup calls on the client: when playback reaches a breakpoint set with
     /// AddBreakpoint, and when one of its sources goes away.
     /// </summary>
     [RepositoryIDAttribute("IDL:garvito.ru/MMSS/GroupEventHandler:1.0")]
     [InterfaceTypeAttribute(IdlTypeInterface.ConcreteInterface)]
     public interface GroupEventHandler : IIdlEntity {

          [FromIdlNameAttribute("OnBreakpoint")]
          void OnBreakpoint();

          [FromIdlNameAttribute("OnSourceDestroyed")]
          void OnSourceDestroyed(int index);
     }
}
