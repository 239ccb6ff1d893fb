// PLEASE DO NOT EDIT
//
using System;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Idl;
using System.Runtime.Serialization;

namespace garvito.ru.Lifecycle.ServiceControl_package {
      [Serializable()]
      [ExplicitSerializationOrdered()]
      [RepositoryID("IDL:garvito.ru/Lifecycle/ServiceControl/XBadConfiguration:1.0")]
   public class XBadConfiguration : AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {
                  [WideCharAttribute(false)]
         [StringValueAttribute()]
         [ExplicitSerializationOrderNr(0)]
      public string sConfigURL;
      [ExplicitSerializationOrderNr(1)]
      public EXReason eReason;
                  [WideCharAttribute(false)]
         [StringValueAttribute()]
         [ExplicitSerializationOrderNr(2)]
      public string sExplanation;
      public override void GetObjectData(SerializationInfo info, 
                                         StreamingContext context)
      {
         base.GetObjectData(info, context);
         info.AddValue("sConfigURL", this.sConfigURL, typeof(string));
         info.AddValue("eReason", this.eReason, typeof(EXReason));
         info.AddValue("sExplanation", this.sExplanation, typeof(string));
      }
      protected XBadConfiguration(SerializationInfo info, 
                                  StreamingContext context) : base(info, context)
      {
         this.sConfigURL = (string)info.GetValue("sConfigURL", 
                                                   typeof(string));
         this.eReason = (EXReason)info.GetValue("eReason", 
                                                   typeof(EXReason));
         this.sExplanation = (string)info.GetValue("sExplanation", 
                                                   typeof(string));
      }
      public XBadConfiguration() : base() 
      {
      }
      }
}
