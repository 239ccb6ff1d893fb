namespace garvito.ru.Notification {
  using Ch.Elca.Iiop.Idl;
  /** 
   *  <b>IDL definition</b>
   *  <pre>
   *  interface EventSink{
   *    void PutEvents(in Event[] theEvents);
   *  };
   *  </pre>
   */
  [RepositoryIDAttribute("IDL:garvito.ru/Notification/EventSink:1.0")]
  [InterfaceTypeAttribute(Ch.Elca.Iiop.Idl.IdlTypeInterface.ConcreteInterface)]
  public interface EventSink : Ch.Elca.Iiop.Idl.IIdlEntity {
    /// <summary>
    /// theEvents is an in parameter, an unbounded sequence of _Event sent as the IDL struct Event.
    /// </summary>
    [FromIdlName("PutEvents")]
    void PutEvents([IdlSequenceAttribute(0)] garvito.ru.Notification._Event[] theEvents);
  }

  namespace EventConsumer_pack {
  } // EventConsumer_pack
} // garvito.ru.Notification
