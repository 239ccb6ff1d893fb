namespace garvito.ru.Notification {

  using System;
  using System.Runtime.InteropServices;
  using Ch.Elca.Iiop.Idl;
  /**  
   *  <b>IDL definition</b>
   *  <pre>
   *  struct DateTime{
   *    public string value;
   *  };
   *  </pre>
   */
  [Serializable]
  [StructLayout(LayoutKind.Auto)]
  [ExplicitSerializationOrdered]
  [IdlStructAttribute()]
  [RepositoryIDAttribute("IDL:garvito.ru/Notification/DateTime:1.0")]
  public struct DateTime : Ch.Elca.Iiop.Idl.IIdlEntity {
    /**<summary>IDL definition for struct member "value".</summary>*/
    [ExplicitSerializationOrderNr(0)]
    [StringValue]
    [WideChar(false)]
    public System.String value;
  
      
      
        /// <summary>
        /// Inside this namespace this struct hides System.DateTime, so an unqualified DateTime
        /// means this wrapper. The string is stored as given and not parsed.
        /// </summary>
        public DateTime(System.String value){
          this.value = value;
        }
      
  } // struct DateTime
}

namespace garvito.ru.Notification.EventConsumer_pack {
}
