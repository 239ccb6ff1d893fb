namespace garvito.ru.Notification {

  using System;
  using System.Runtime.InteropServices;
  using Ch.Elca.Iiop.Idl;
  /**  
   *  <b>IDL definition</b>
   *  <pre>
   *  struct FilterItem{
   *    public string Type;
   *    public string Subject;
   *  };
   *  </pre>
   */
  [Serializable]
  [StructLayout(LayoutKind.Auto)]
  [ExplicitSerializationOrdered]
  [RepositoryIDAttribute("IDL:garvito.ru/Notification/FilterItem:1.0")]
  [IdlStructAttribute()]
  public struct FilterItem : Ch.Elca.Iiop.Idl.IIdlEntity {
    /**<summary>IDL definition for struct member "Type".</summary>*/
    [ExplicitSerializationOrderNr(0)]
    [StringValue]
    [WideChar(false)]
    public System.String Type;
    /**<summary>IDL definition for struct member "Subject".</summary>*/
    [ExplicitSerializationOrderNr(1)]
    [StringValue]
    [WideChar(false)]
    public System.String Subject;
  
      
      
        /// <summary>
        /// Type comes before Subject on the wire, and both are narrow strings. Swapped arguments
        /// compile without error, since both parameters are strings.
        /// </summary>
        public FilterItem(System.String Type, 
                          System.String Subject){
          this.Type = Type;
          this.Subject = Subject;
        }
      
  } // struct FilterItem
}

namespace garvito.ru.Notification.EventConsumer_pack {
}
