/*
 * Mirrors a CORBA IDL module for IIOP.NET: two user exceptions, two structs, two enums and the
 * RegHelper remote interface that uses them. The attributes drive marshalling. Repository IDs name
 * each type to the remote peer. Explicit order numbers fix the sequence of fields on the wire.
 * WideChar(false) sends strings as narrow IDL strings. A caller holding a RegHelper reference gets
 * results back as these structs and enums, or as one of the two exceptions when a method declares
 * it.
 */
using System;
using Ch.Elca.Iiop.Idl;
using garvito.ru.CloudClient;

namespace garvito.ru.CloudClient
{
    /// <summary>
    /// Remote exception that carries a single Reason string; it is raised by the RegHelper methods
    /// that declare it.
    /// </summary>
    [Serializable, RepositoryID("IDL:garvito.ru/CloudClient/InternalError:1.0"), ExplicitSerializationOrdered]
    public class InternalError : Ch.Elca.Iiop.AbstractUserException, IIdlEntity
    {
        /// <summary>
        /// Order number 0 makes Reason the first and only marshalled member.
        /// </summary>
        [ExplicitSerializationOrderNr(0)]
        [StringValue]
        [WideChar(false)]
        public string Reason;

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            // The key "Reason" must match the one read back in the serialization constructor, or a
            // .NET serialization round trip loses the value.
            info.AddValue("Reason", Reason, typeof(string));
        }

        protected InternalError(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
            Reason = (string)info.GetValue("Reason", typeof(string));
        }

        /// <summary>
        /// Reason stays null until it is assigned after construction.
        /// </summary>
        public InternalError() {}
    }

    /// <summary>
    /// Remote exception with no data members, so only its type and repository ID tell the caller
    /// what happened.
    /// </summary>
    [Serializable, RepositoryID("IDL:garvito.ru/CloudClient/NotFound:1.0"), ExplicitSerializationOrdered]
    public class NotFound : Ch.Elca.Iiop.AbstractUserException, IIdlEntity
    {
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
        }

        protected NotFound(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public NotFound() {}
    }

    /// <summary>
    /// Proxy settings, marshalled in order: Type, Endpoint, Login, Password.
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    [IdlStruct, ExplicitSerializationOrdered, RepositoryID("IDL:garvito.ru/CloudClient/ProxyInfo:1.0")]
    public struct ProxyInfo : IIdlEntity
    {
        [ExplicitSerializationOrderNr(0)]
        public garvito.ru.CloudClient.EProxyType Type;
        [ExplicitSerializationOrderNr(1)]
        [StringValue]
        [WideChar(false)]
        public string Endpoint;
        [ExplicitSerializationOrderNr(2)]
        [StringValue]
        [WideChar(false)]
        public string Login;
        [ExplicitSerializationOrderNr(3)]
        [StringValue]
        [WideChar(false)]
        public string Password;

        /// <summary>
        /// Copies each argument into the field of the same name; a default ProxyInfo instead has
        /// null strings and Type equal to PT_NONE (0).
        /// </summary>
        public ProxyInfo(garvito.ru.CloudClient.EProxyType Type, string Endpoint, string Login, string Password)
        {
            this.Type = Type;
            this.Endpoint = Endpoint;
            this.Login = Login;
            this.Password = Password;
        }
    }

    [Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    [IdlStruct, ExplicitSerializationOrdered, RepositoryID("IDL:garvito.ru/CloudClient/ConnectionInfo:1.0")]
    public struct ConnectionInfo : IIdlEntity
    {
        [ExplicitSerializationOrderNr(0)]
        [StringValue]
        [WideChar(false)]
        public string Id;
        /// <summary>
        /// The bytes are marshalled as an IDL sequence instead of a fixed-length array.
        /// </summary>
        [ExplicitSerializationOrderNr(1)]
        [IdlSequence(0L)]
        public byte[] Secret;
        [ExplicitSerializationOrderNr(2)]
        [StringValue]
        [WideChar(false)]
        public string AuthToken;
        [ExplicitSerializationOrderNr(3)]
        [StringValue]
        [WideChar(false)]
        public string CloudUrl;
        /// <summary>
        /// The nested ProxyInfo is marshalled inline as the fifth member, after CloudUrl.
        /// </summary>
        [ExplicitSerializationOrderNr(4)]
        public garvito.ru.CloudClient.ProxyInfo ProxyInfo;

        public ConnectionInfo(string Id, byte[] Secret, string AuthToken, string CloudUrl, garvito.ru.CloudClient.ProxyInfo ProxyInfo)
        {
            this.Id = Id;
            this.Secret = Secret;
            this.AuthToken = AuthToken;
            this.CloudUrl = CloudUrl;
            this.ProxyInfo = ProxyInfo;
        }
    }

    /// <summary>
    /// IDL enums travel as their ordinal, so these explicit values must keep the order the peer
    /// expects.
    /// </summary>
    [Serializable]
    [IdlEnum, RepositoryID("IDL:garvito.ru/CloudClient/EDomainOperationResult:1.0")]
    public enum EDomainOperationResult
    {
        DR_OK = 0,
        DR_ALREADY = 1,
        DR_INTERNAL_ERROR = 2,
        DR_CLOUD_ERROR = 3
    }

    [Serializable]
    [IdlEnum, RepositoryID("IDL:garvito.ru/CloudClient/EProxyType:1.0")]
    public enum EProxyType
    {
        PT_NONE = 0,
        PT_HTTP = 1,
        PT_HTTPS = 2,
        PT_SOCKS5 = 3
    }

    /// <summary>
    /// Remote interface; every call goes over IIOP to the object that implements it.
    /// </summary>
    [InterfaceType(IdlTypeInterface.ConcreteInterface)]
    [RepositoryID("IDL:garvito.ru/CloudClient/RegHelper:1.0")]
    public interface RegHelper : IIdlEntity
    {
        /// <summary>
        /// Reports failure only through the returned result code, because no IDL exception is
        /// declared.
        /// </summary>
        [FromIdlName("Bind")]
        garvito.ru.CloudClient.EDomainOperationResult Bind
        (
            [StringValue]
            [WideChar(false)]
            string token
        );

        [ThrowsIdlException(typeof(garvito.ru.CloudClient.InternalError))]
        [FromIdlName("IsDomainBound")]
        bool IsDomainBound();

        /// <summary>
        /// Can fail with InternalError or NotFound, each surfacing to the caller as a .NET
        /// exception.
        /// </summary>
        [ThrowsIdlException(typeof(garvito.ru.CloudClient.InternalError))]
        [ThrowsIdlException(typeof(garvito.ru.CloudClient.NotFound))]
        [FromIdlName("GetConnectionInfo")]
        garvito.ru.CloudClient.ConnectionInfo GetConnectionInfo();

        /// <summary>
        /// Success is signalled only by the boolean; no exception is declared.
        /// </summary>
        [FromIdlName("UpdateProxySettings")]
        bool UpdateProxySettings
        (
            garvito.ru.CloudClient.ProxyInfo info
        );

        [ThrowsIdlException(typeof(garvito.ru.CloudClient.InternalError))]
        [return: StringValue]
        [return: WideChar(false)]
        [FromIdlName("GetCloudUrl")]
        string GetCloudUrl();

        /// <summary>
        /// Reports its outcome through EDomainOperationResult, like Bind.
        /// </summary>
        [FromIdlName("Unbind")]
        garvito.ru.CloudClient.EDomainOperationResult Unbind();

        /// <summary>
        /// Takes a narrow string, matching the CloudUrl field of ConnectionInfo.
        /// </summary>
        [FromIdlName("UpdateCloudUrl")]
        bool UpdateCloudUrl
        (
            [StringValue]
            [WideChar(false)]
            string cloudUrl
        );
    }
}
