namespace garvito.ru.Notification {

  using System;
  using Ch.Elca.Iiop.Idl;
  /** 
   *  <b>IDL definition</b>
   *  <pre>
   *  interface EventSupplier{
   *    void ConnectChannel(in EventConsumer consumer);
   *    void ConnectFilteredChannel(in EventConsumer consumer, in string clientId, in Filter f);
   *    void UpdateChannelFilter(in string clientId, in Filter f);
   *    Event[] GetLastEvents_method_is_obsolete();
   *    EventPoller GetEventPoller();
   *  };
   *  </pre>
   */
  [RepositoryIDAttribute("IDL:garvito.ru/Notification/EventSupplier:1.0")]
  [InterfaceTypeAttribute(Ch.Elca.Iiop.Idl.IdlTypeInterface.ConcreteInterface)]
  public interface EventSupplier : Ch.Elca.Iiop.Idl.IIdlEntity {
    /// <summary>
    /// This connection has no clientId or filter, and it declares no user exception.
    /// </summary>
    [FromIdlName("ConnectChannel")]
    void ConnectChannel(garvito.ru.Notification.EventConsumer consumer);
    /// <summary>
    /// InvalidClientId is the one user exception this call declares. clientId travels as a narrow
    /// IDL string.
    /// </summary>
    [ThrowsIdlException(typeof(garvito.ru.Notification.InvalidClientId))]
    [FromIdlName("ConnectFilteredChannel")]
    void ConnectFilteredChannel(garvito.ru.Notification.EventConsumer consumer, 
                                [StringValue][WideChar(false)] System.String clientId, 
                                garvito.ru.Notification.Filter f);
    /// <summary>
    /// It declares the same exception as ConnectFilteredChannel and uses the same clientId string.
    /// </summary>
    [ThrowsIdlException(typeof(garvito.ru.Notification.InvalidClientId))]
    [FromIdlName("UpdateChannelFilter")]
    void UpdateChannelFilter([StringValue][WideChar(false)] System.String clientId, 
                             garvito.ru.Notification.Filter f);
    /// <summary>
    /// FromIdlName binds to this exact IDL operation name, so it must stay as written.
    /// </summary>
    [return: IdlSequenceAttribute(0)]
    [FromIdlName("GetLastEvents_method_is_obsolete")]
    garvito.ru.Notification._Event[] GetLastEvents_method_is_obsolete();
    /// <summary>
    /// Returns a remote EventPoller reference for pulling events with PollEvents.
    /// </summary>
    [FromIdlName("GetEventPoller")]
    garvito.ru.Notification.EventPoller GetEventPoller();
  }

  namespace EventConsumer_pack {
  } // EventConsumer_pack
} // garvito.ru.Notification
