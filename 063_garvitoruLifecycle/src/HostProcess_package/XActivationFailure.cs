// PLEASE DO NOT EDIT
//
using System;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Idl;
using System.Runtime.Serialization;

namespace garvito.ru.Lifecycle.HostProcess_package {
      [Serializable()]
      [ExplicitSerializationOrdered()]
      [RepositoryID("IDL:garvito.ru/Lifecycle/HostProcess/XActivationFailure:1.0")]
   public class XActivationFailure : AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {
                  [WideCharAttribute(false)]
         [StringValueAttribute()]
         [ExplicitSerializationOrderNr(0)]
      public string sExplanation;
      public override void GetObjectData(SerializationInfo info, 
                                         StreamingContext context)
      {
         base.GetObjectData(info, context);
         info.AddValue("sExplanation", this.sExplanation, typeof(string));
      }
      protected XActivationFailure(SerializationInfo info, 
                                   StreamingContext context) : base(info, context)
      {
         this.sExplanation = (string)info.GetValue("sExplanation", 
                                                   typeof(string));
      }
      public XActivationFailure() : base() 
      {
      }
      }
}
