// PLEASE DO NOT EDIT
//
using System;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Idl;
using System.Runtime.Serialization;

namespace garvito.ru.Lifecycle.ServiceControl_package {
      [Serializable()]
      [ExplicitSerializationOrdered()]
      [RepositoryID("IDL:garvito.ru/Lifecycle/ServiceControl/NotStarted:1.0")]
   public class NotStarted : AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {
                  [WideCharAttribute(false)]
         [StringValueAttribute()]
         [ExplicitSerializationOrderNr(0)]
      public string Reason;
      public override void GetObjectData(SerializationInfo info, 
                                         StreamingContext context)
      {
         base.GetObjectData(info, context);
         info.AddValue("Reason", this.Reason, typeof(string));
      }
      protected NotStarted(SerializationInfo info, 
                                  StreamingContext context) : base(info, context)
      {
         this.Reason = (string)info.GetValue("Reason", 
                                                   typeof(string));
      }
      public NotStarted() : base() 
      {
      }
      }
}
