namespace garvito.ru.Notification {

  using System;
  using System.Runtime.InteropServices;
  using Ch.Elca.Iiop.Idl;
  /**  
   *  <b>IDL definition</b>
   *  <pre>
   *  struct ProtobufEvent{
   *    public Guid Id;
   *    public octet[] Data;
   *    public string DataEventTypeId;
   *  };
   *  </pre>
   */
  [Serializable]
  [StructLayout(LayoutKind.Auto)]
  [ExplicitSerializationOrdered]
  [IdlStructAttribute()]
  [RepositoryIDAttribute("IDL:garvito.ru/Notification/ProtobufEvent:1.0")]
  public struct ProtobufEvent : Ch.Elca.Iiop.Idl.IIdlEntity {
    /**<summary>IDL definition for struct member "Id".</summary>*/
    [ExplicitSerializationOrderNr(0)]
    public garvito.ru.Notification.Guid Id;
    /**<summary>IDL definition for struct member "Data".</summary>*/
    [ExplicitSerializationOrderNr(1)]
    [IdlSequenceAttribute(0)]
    public System.Byte[] Data;
    /**<summary>IDL definition for struct member "DataEventTypeId".</summary>*/
    [ExplicitSerializationOrderNr(2)]
    [StringValue]
    [WideChar(false)]
    public System.String DataEventTypeId;
  
      
      
        /// <summary>
        /// The wire order is Id, Data, DataEventTypeId. Data is an unbounded octet sequence carried
        /// as raw bytes, and DataEventTypeId is a narrow string. Id must hold 16 bytes.
        /// </summary>
        public ProtobufEvent(garvito.ru.Notification.Guid Id, 
                             System.Byte[] Data, 
                             System.String DataEventTypeId){
          this.Id = Id;
          this.Data = Data;
          this.DataEventTypeId = DataEventTypeId;
        }
      
  } // struct ProtobufEvent
}

namespace garvito.ru.Notification.EventConsumer_pack {
}
