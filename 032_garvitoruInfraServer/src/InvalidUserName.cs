/*
 * Declares the GuiManager user exception InvalidUserName as a fieldless AbstractUserException. Its
 * repository id lets IIOP.NET map the remote error to this type.
 */
using System;
using System.Runtime.Serialization;
using Ch.Elca.Iiop.Services;
using Ch.Elca.Iiop.MessageHandling;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Util;
using Ch.Elca.Iiop.Marshalling;
using omg.org.CosNaming;
using omg.org.CosTrading;
using Ch.Elca.Iiop.Idl;

namespace garvito.ru.InfraServer {
  namespace GuiManager_package {

    // codegen from IDL definition of type garvito.ru/InfraServer/GuiManager/InvalidUserName
    [Serializable()]
    [ExplicitSerializationOrdered()]
    [RepositoryID("IDL:garvito.ru/InfraServer/GuiManager/InvalidUserName:1.0")]
    public class InvalidUserName : AbstractUserException, IIdlEntity {

      /// <summary>
      /// The type has no fields, so only the base state is serialized.
      /// </summary>
      public override void GetObjectData(SerializationInfo info, StreamingContext context) {
        base.GetObjectData(info, context);
      }
      /// <summary>
      /// Restores the base state only, as the counterpart of GetObjectData.
      /// </summary>
      protected InvalidUserName(SerializationInfo info, StreamingContext context) : base(info, context) {
      }
      public InvalidUserName() : base() {
      }

    }


  } // end of namespace garvito.ru.InfraServer.GuiManager_package
} // end of namespace garvito.ru.InfraServer
