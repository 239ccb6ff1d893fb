/*
 * Maps the IDL EventPoller interface, obtained from EventSupplier.GetEventPoller, through which a
 * client fetches Event structs on request.
 */
namespace garvito.ru.Notification {
  using Ch.Elca.Iiop.Idl;
  /** 
   *  <b>IDL definition</b>
   *  <pre>
   *  interface EventPoller{
   *    Event[] PollEvents();
   *  };
   *  </pre>
   */
  [RepositoryIDAttribute("IDL:garvito.ru/Notification/EventPoller:1.0")]
  [InterfaceTypeAttribute(Ch.Elca.Iiop.Idl.IdlTypeInterface.ConcreteInterface)]
  public interface EventPoller : Ch.Elca.Iiop.Idl.IIdlEntity {
    /// <summary>
    /// The result travels as an IDL sequence of Event, so the reply sets its length rather than a
    /// fixed bound.
    /// </summary>
    [return: IdlSequenceAttribute(0)]
    [FromIdlName("PollEvents")]
    garvito.ru.Notification._Event[] PollEvents();
  }

  namespace EventConsumer_pack {
  } // EventConsumer_pack
} // garvito.ru.Notification
