namespace garvito.ru.Notification {

  using System;
  using System.Runtime.InteropServices;
  using Ch.Elca.Iiop.Idl;
  /**  
   *  <b>IDL definition</b>
   *  <pre>
   *  struct CacheableEvent{
   *    public string Tag;
   *    public bool IsRetransmit;
   *    public bool IsTransient;
   *    public Guid Id;
   *  };
   *  </pre>
   */
  [Serializable]
  [StructLayout(LayoutKind.Auto)]
  [ExplicitSerializationOrdered]
  [RepositoryIDAttribute("IDL:garvito.ru/Notification/CacheableEvent:1.0")]
  [IdlStructAttribute()]
  public struct CacheableEvent : Ch.Elca.Iiop.Idl.IIdlEntity {
    /**<summary>IDL definition for struct member "Tag".</summary>*/
    [ExplicitSerializationOrderNr(0)]
    [StringValue]
    [WideChar(false)]
    public System.String Tag;
    /**<summary>IDL definition for struct member "IsRetransmit".</summary>*/
    [ExplicitSerializationOrderNr(1)]
    public System.Boolean IsRetransmit;
    /**<summary>IDL definition for struct member "IsTransient".</summary>*/
    [ExplicitSerializationOrderNr(2)]
    public System.Boolean IsTransient;
    /**<summary>IDL definition for struct member "Id".</summary>*/
    [ExplicitSerializationOrderNr(3)]
    public garvito.ru.Notification.Guid Id;
  
      
      
        /// <summary>
        /// The order numbers fix the wire order as Tag, IsRetransmit, IsTransient, Id, so
        /// reordering them breaks peers. Id is this namespace's Guid, not System.Guid, so it must
        /// hold 16 bytes.
        /// </summary>
        public CacheableEvent(
          System.String Tag, 
          System.Boolean IsRetransmit, 
          System.Boolean IsTransient, 
          garvito.ru.Notification.Guid Id
        ){
          this.Tag = Tag;
          this.IsRetransmit = IsRetransmit;
          this.IsTransient = IsTransient;
          this.Id = Id;
        }
      
  } // struct CacheableEvent
}

namespace garvito.ru.Notification.EventConsumer_pack {
}
