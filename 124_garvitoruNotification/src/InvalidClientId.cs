/*
 * Declares the IDL exception InvalidClientId, which EventSupplier.ConnectFilteredChannel and
 * UpdateChannelFilter declare they may raise. It has no members and supports .NET runtime
 * serialization.
 */
namespace garvito.ru.Notification {

  using System;
  using Ch.Elca.Iiop.Idl;
  /**  
   *  <b>IDL definition</b>
   *  <pre>
   *  exception InvalidClientId{};
   *  </pre>
   */
  [Serializable]
  [ExplicitSerializationOrdered]
  [RepositoryIDAttribute("IDL:garvito.ru/Notification/InvalidClientId:1.0")]
  public class InvalidClientId : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {
          /// <summary>
          /// Base data is all there is to write, since no fields are declared here.
          /// </summary>
          public override void GetObjectData(
            System.Runtime.Serialization.SerializationInfo info, 
            System.Runtime.Serialization.StreamingContext context
          ) {
            base.GetObjectData(info, context); 
          }
      
        /// <summary>
        /// Rebuilds the exception during deserialization from what the base class stored.
        /// </summary>
        protected InvalidClientId(System.Runtime.Serialization.SerializationInfo info, 
                             System.Runtime.Serialization.StreamingContext context) 
          : base(info, context) {}
      
        public InvalidClientId()
          : base() {}
      
  } // class InvalidClientId
}

namespace garvito.ru.Notification.EventConsumer_pack {
}
