namespace garvito.ru.Notification {

  using System;
  using System.Runtime.InteropServices;
  using Ch.Elca.Iiop.Idl;
  /**  
   *  <b>IDL definition</b>
   *  <pre>
   *  struct TimeSpan{
   *    public string value;
   *  };
   *  </pre>
   */
  [Serializable]
  [StructLayout(LayoutKind.Auto)]
  [ExplicitSerializationOrdered]
  [IdlStructAttribute()]
  [RepositoryIDAttribute("IDL:garvito.ru/Notification/TimeSpan:1.0")]
  public struct TimeSpan : Ch.Elca.Iiop.Idl.IIdlEntity {
    /**<summary>IDL definition for struct member "value".</summary>*/
    [ExplicitSerializationOrderNr(0)]
    [StringValue]
    [WideChar(false)]
    public System.String value;
  
      
      
        /// <summary>
        /// Inside this namespace this struct hides System.TimeSpan. The value is a narrow string
        /// stored as given, with no parsing or range check.
        /// </summary>
        public TimeSpan(System.String value){
          this.value = value;
        }
      
  } // struct TimeSpan
}

namespace garvito.ru.Notification.EventConsumer_pack {
}
