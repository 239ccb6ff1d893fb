/*
 * Declares the IDL exception BadTypeCode, a CORBA user exception that carries one reason string.
 * The string is marshalled over IIOP and also stored through .NET runtime serialization.
 */
namespace garvito.ru.Notification {

  using System;
  using Ch.Elca.Iiop.Idl;
  /**  
   *  <b>IDL definition</b>
   *  <pre>
   *  exception BadTypeCode{
   *    public string sReason;
   *  };
   *  </pre>
   */
  [Serializable]
  [ExplicitSerializationOrdered]
  [RepositoryIDAttribute("IDL:garvito.ru/Notification/BadTypeCode:1.0")]
  public class BadTypeCode : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {
    /// <summary>
    /// Marshalled first, as a narrow IDL string rather than a wide one.
    /// </summary>
    [ExplicitSerializationOrderNr(0)]
    [StringValue]
    [WideChar(false)]
    public System.String sReason;
  
    public override void GetObjectData(
      System.Runtime.Serialization.SerializationInfo info, 
      System.Runtime.Serialization.StreamingContext context
    ) {
      base.GetObjectData(info, context);  
      // The key "sReason" must match the one read back in the deserialization constructor, or that
      // read fails.
      info.AddValue("sReason", this.sReason, typeof(System.String));
    }
  
        protected BadTypeCode(System.Runtime.Serialization.SerializationInfo info, 
                             System.Runtime.Serialization.StreamingContext context) 
          : base(info, context) {
            // Restores the reason string stored by GetObjectData under the same key.
            this.sReason = (System.String)info.GetValue("sReason", typeof(System.String));
          }
      
        public BadTypeCode()
          : base() {}
      
  } // class BadTypeCode
}

namespace garvito.ru.Notification.EventConsumer_pack {
}
