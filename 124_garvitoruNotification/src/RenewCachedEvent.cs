namespace garvito.ru.Notification {

  using System;
  using System.Runtime.InteropServices;
  using Ch.Elca.Iiop.Idl;
  /**  
   *  <b>IDL definition</b>
   *  <pre>
   *  struct RenewCachedEvent{
   *    public string Tag;
   *    public boolean IsTransient;
   *    public Guid Id;
   *    public Event Original;
   *  };
   *  </pre>
   */
  [Serializable]
  [StructLayout(LayoutKind.Auto)]
  [ExplicitSerializationOrdered]
  [IdlStructAttribute()]
  [RepositoryIDAttribute("IDL:garvito.ru/Notification/RenewCachedEvent:1.0")]
  public struct RenewCachedEvent : Ch.Elca.Iiop.Idl.IIdlEntity {
    /**<summary>IDL definition for struct member "Tag".</summary>*/
    [ExplicitSerializationOrderNr(0)]
    [StringValue]
    [WideChar(false)]
    public System.String Tag;
    /**<summary>IDL definition for struct member "IsTransient".</summary>*/
    [ExplicitSerializationOrderNr(1)]
    public System.Boolean IsTransient;
    /**<summary>IDL definition for struct member "Id".</summary>*/
    [ExplicitSerializationOrderNr(2)]
    public garvito.ru.Notification.Guid Id;
    /**<summary>IDL definition for struct member "Original".</summary>*/
    [ExplicitSerializationOrderNr(3)]
    public garvito.ru.Notification._Event Original;
  
      
      
        /// <summary>
        /// The wire order is Tag, IsTransient, Id, Original. Original is a whole _Event, so its
        /// Subjects and Body travel nested inside it. There is no IsRetransmit field, so the layout
        /// differs from CacheableEvent.
        /// </summary>
        public RenewCachedEvent(System.String Tag, 
                                System.Boolean IsTransient, 
                                garvito.ru.Notification.Guid Id, 
                                garvito.ru.Notification._Event Original){
          this.Tag = Tag;
          this.IsTransient = IsTransient;
          this.Id = Id;
          this.Original = Original;
        }
      
  } // struct RenewCachedEvent
}

namespace garvito.ru.Notification.EventConsumer_pack {
}
