namespace garvito.ru.Notification {

  using System;
  using System.Runtime.InteropServices;
  using Ch.Elca.Iiop.Idl;
  /**  
   *  <b>IDL definition</b>
   *  <pre>
   *  struct Guid{
   *    public octet[16] value;
   *  };
   *  </pre>
   */
  [Serializable]
  [StructLayout(LayoutKind.Auto)]
  [ExplicitSerializationOrdered]
  [IdlStructAttribute()]
  [RepositoryIDAttribute("IDL:garvito.ru/Notification/Guid:1.0")]
  public struct Guid : Ch.Elca.Iiop.Idl.IIdlEntity {
    /**<summary>IDL definition for struct member "value".</summary>*/
    [ExplicitSerializationOrderNr(0)]
    [IdlArrayAttribute(0, 16)]
    public System.Byte[] value;
  
      
      
        /// <summary>
        /// The array must hold exactly 16 bytes to fit the IDL octet[16]. It is stored by
        /// reference, not copied. Inside this namespace this struct hides System.Guid.
        /// </summary>
        public Guid(System.Byte[] value){
          this.value = value;
        }
  }
}

namespace garvito.ru.Notification.EventConsumer_pack {
}
