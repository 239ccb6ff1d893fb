namespace garvito.ru.Notification {

  using System;
  using System.Runtime.InteropServices;
  using Ch.Elca.Iiop.Idl;
  /**  
   *  <b>IDL definition</b>
   *  <pre>
   *  struct TimeRange{
   *    public DateTime Begin;
   *    public DateTime End;
   *  };
   *  </pre>
   */
  [Serializable]
  [StructLayout(LayoutKind.Auto)]
  [ExplicitSerializationOrdered]
  [IdlStructAttribute()]
  [RepositoryIDAttribute("IDL:garvito.ru/Notification/TimeRange:1.0")]
  public struct TimeRange : Ch.Elca.Iiop.Idl.IIdlEntity {
    /**<summary>IDL definition for struct member "Begin".</summary>*/
    [ExplicitSerializationOrderNr(0)]
    public garvito.ru.Notification.DateTime Begin;
    /**<summary>IDL definition for struct member "End".</summary>*/
    [ExplicitSerializationOrderNr(1)]
    public garvito.ru.Notification.DateTime _End;
  
      
      
        /// <summary>
        /// The IDL member End is the field _End here, and order number 1 keeps it second. Both
        /// bounds are this namespace's string-based DateTime, and nothing here compares Begin with
        /// End.
        /// </summary>
        public TimeRange(garvito.ru.Notification.DateTime Begin, 
                         garvito.ru.Notification.DateTime _End){
          this.Begin = Begin;
          this._End = _End;
        }
      
  } // struct TimeRange
}

namespace garvito.ru.Notification.EventConsumer_pack {
}
