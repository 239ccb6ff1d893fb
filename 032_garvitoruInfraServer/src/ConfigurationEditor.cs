/*
 * Declares four CORBA user exceptions for the StructuredConfig editor and configurable interfaces.
 * Each derives from AbstractUserException and carries a repository id that IIOP.NET uses to match
 * an incoming exception to its .NET type. Only XInvalidProperty holds data, a PropertyName string,
 * and the others carry no fields. Every type pairs a GetObjectData override with a protected
 * constructor for .NET serialization and also has a public parameterless constructor.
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
  namespace StructuredConfig {
    namespace ConfigurationEditor_package {

      // codegen from IDL definition of type garvito.ru/InfraServer/StructuredConfig/ConfigurationEditor/XInvalidProperty
      [Serializable()]
      [ExplicitSerializationOrdered()]
      [RepositoryID("IDL:garvito.ru/InfraServer/StructuredConfig/ConfigurationEditor/XInvalidProperty:1.0")]
      public class XInvalidProperty : AbstractUserException, IIdlEntity {

        // order of passing: declared order
        [ExplicitSerializationOrderNr(0)]
        [WideCharAttribute(false)]
        [StringValue()]
        public string PropertyName;

        /// <summary>
        /// The base state is stored first, then PropertyName under a key that the protected
        /// constructor must read back with the same spelling.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
          base.GetObjectData(info, context);
          info.AddValue("PropertyName", PropertyName, typeof(string));
        }
        /// <summary>
        /// Rebuilds the instance from serialization data by reading back the key written in
        /// GetObjectData.
        /// </summary>
        protected XInvalidProperty(SerializationInfo info, StreamingContext context) : base(info, context) {
          PropertyName = (string) info.GetValue("PropertyName", typeof(string));
        }
        /// <summary>
        /// PropertyName stays null until the caller assigns it, so it should be set before the
        /// exception is thrown.
        /// </summary>
        public XInvalidProperty() : base() {
        }

      }


      // codegen from IDL definition of type garvito.ru/InfraServer/StructuredConfig/ConfigurationEditor/XInvalidConfiguration
      [Serializable()]
      [ExplicitSerializationOrdered()]
      [RepositoryID("IDL:garvito.ru/InfraServer/StructuredConfig/ConfigurationEditor/XInvalidConfiguration:1.0")]
      public class XInvalidConfiguration : AbstractUserException, IIdlEntity {

        /// <summary>
        /// The type has no fields of its own, so only the base state is stored.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
          base.GetObjectData(info, context);
        }
        /// <summary>
        /// Nothing beyond the base state needs restoring.
        /// </summary>
        protected XInvalidConfiguration(SerializationInfo info, StreamingContext context) : base(info, context) {
        }
        public XInvalidConfiguration() : base() {
        }

      }


      // codegen from IDL definition of type garvito.ru/InfraServer/StructuredConfig/ConfigurationEditor/XInvalidConfigurationFormat
      [Serializable()]
      [ExplicitSerializationOrdered()]
      [RepositoryID("IDL:garvito.ru/InfraServer/StructuredConfig/ConfigurationEditor/XInvalidConfigurationFormat:1.0")]
      public class XInvalidConfigurationFormat : AbstractUserException, IIdlEntity {

        /// <summary>
        /// Like XInvalidConfiguration, this type has no fields, so only the base state is
        /// serialized.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
          base.GetObjectData(info, context);
        }
        /// <summary>
        /// Deserialization constructor with no state of its own to read.
        /// </summary>
        protected XInvalidConfigurationFormat(SerializationInfo info, StreamingContext context) : base(info, context) {
        }
        public XInvalidConfigurationFormat() : base() {
        }

      }


    } // end of namespace garvito.ru.InfraServer.StructuredConfig.ConfigurationEditor_package
    namespace Configurable_package {

      // codegen from IDL definition of type garvito.ru/InfraServer/StructuredConfig/Configurable/XConfigurationEditorInvalid
      [Serializable()]
      [ExplicitSerializationOrdered()]
      [RepositoryID("IDL:garvito.ru/InfraServer/StructuredConfig/Configurable/XConfigurationEditorInvalid:1.0")]
      public class XConfigurationEditorInvalid : AbstractUserException, IIdlEntity {

        /// <summary>
        /// The only type in Configurable_package, and like the others without fields it stores only
        /// the base state.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
          base.GetObjectData(info, context);
        }
        protected XConfigurationEditorInvalid(SerializationInfo info, StreamingContext context) : base(info, context) {
        }
        public XConfigurationEditorInvalid() : base() {
        }

      }


    } // end of namespace garvito.ru.InfraServer.StructuredConfig.Configurable_package
  } // end of namespace garvito.ru.InfraServer.StructuredConfig
} // end of namespace garvito.ru.InfraServer
