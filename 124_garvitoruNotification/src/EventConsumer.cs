/*
 * Maps the IDL EventConsumer interface; through CreateSink a consumer hands out an EventSink that
 * then receives events via PutEvents.
 */
namespace garvito.ru.Notification {
  using Ch.Elca.Iiop.Idl;
  /** 
   *  <b>IDL definition</b>
   *  <pre>
   *  interface EventConsumer{
   *    EventSink CreateSink();
   *  };
   *  </pre>
   */
  [RepositoryIDAttribute("IDL:garvito.ru/Notification/EventConsumer:1.0")]
  [InterfaceTypeAttribute(Ch.Elca.Iiop.Idl.IdlTypeInterface.ConcreteInterface)]
  public interface EventConsumer : Ch.Elca.Iiop.Idl.IIdlEntity {
    /// <summary>
    /// Binds this method to the IDL operation name used in requests.
    /// </summary>
    [FromIdlName("CreateSink")]
    garvito.ru.Notification.EventSink CreateSink();
  }

  namespace EventConsumer_pack {
  } // EventConsumer_pack
} // garvito.ru.Notification
