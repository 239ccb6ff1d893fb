namespace garvito.ru.Notification {

  using System;
  using System.Runtime.InteropServices;
  using Ch.Elca.Iiop.Idl;
  /**  
   *  <b>IDL definition</b>
   *  <pre>
   *  struct WithdrawCachedEvent{
   *    public string Tag;
   *    public Guid Id;
   *  };
   *  </pre>
   */
  [Serializable]
  [StructLayout(LayoutKind.Auto)]
  [ExplicitSerializationOrdered]
  [IdlStructAttribute()]
  [RepositoryIDAttribute("IDL:garvito.ru/Notification/WithdrawCachedEvent:1.0")]
  public struct WithdrawCachedEvent : Ch.Elca.Iiop.Idl.IIdlEntity {
    /**<summary>IDL definition for struct member "Tag".</summary>*/
    [ExplicitSerializationOrderNr(0)]
    [StringValue]
    [WideChar(false)]
    public System.String Tag;
    /**<summary>IDL definition for struct member "Id".</summary>*/
    [ExplicitSerializationOrderNr(1)]
    public garvito.ru.Notification.Guid Id;
  
      
      
        /// <summary>
        /// The wire order is Tag then Id. It carries only these two fields and no event, and Id
        /// must hold 16 bytes.
        /// </summary>
        public WithdrawCachedEvent(System.String Tag, 
                                   garvito.ru.Notification.Guid Id){
          this.Tag = Tag;
          this.Id = Id;
        }
      
  } // struct WithdrawCachedEvent
}

namespace garvito.ru.Notification.EventConsumer_pack {
}
