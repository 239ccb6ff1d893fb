/*
 * Declares the IDL exception ExpandError, a CORBA user exception with no members that can
 * round-trip through .NET runtime serialization.
 */
namespace garvito.ru.Notification {

  using System;
  using Ch.Elca.Iiop.Idl;
  /**  
   *  <b>IDL definition</b>
   *  <pre>
   *  exception ExpandError{};
   *  </pre>
   */
  [Serializable]
  [RepositoryIDAttribute("IDL:garvito.ru/Notification/ExpandError:1.0")]
  [ExplicitSerializationOrdered]
  public class ExpandError : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {
          /// <summary>
          /// Only delegates to the base, because there are no extra fields to record.
          /// </summary>
          public override void GetObjectData(
            System.Runtime.Serialization.SerializationInfo info, 
            System.Runtime.Serialization.StreamingContext context
          ) {
            base.GetObjectData(info, context); 
          }
      
        /// <summary>
        /// The serialization runtime uses this constructor to recreate the exception from stored
        /// data.
        /// </summary>
        protected ExpandError(System.Runtime.Serialization.SerializationInfo info, 
                             System.Runtime.Serialization.StreamingContext context) 
          : base(info, context) {}
      
        public ExpandError()
          : base() {}
      
  } // class ExpandError
}

namespace garvito.ru.Notification.EventConsumer_pack {
}
