/*
 * Holds one user record as an IDL struct of sixteen fields. They are identity and contact strings,
 * creation and expiry dates as text, an enabled flag, three ldap-prefixed strings, a nested
 * SConnectionPolicy, a cloud identifier, a 64-bit lockedTill value and an unbounded sequence of
 * SExtraField pairs. Nested structs are written inline at the position their serialization number
 * gives, so SConnectionPolicy's two ints appear between ldapDomainName and cloudId on the wire.
 * Nothing here checks the fields against one another.
 */
namespace garvito.ru.InfraServer.SecurityManager {
    using System;
    using System.Runtime.InteropServices;
    using Ch.Elca.Iiop.Idl;

    [Serializable()]
    [StructLayout(LayoutKind.Auto)]
    [IdlStructAttribute()]
    [ExplicitSerializationOrdered()]
    [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SecurityManager/SUser:1.0")]
    public struct SUser : Ch.Elca.Iiop.Idl.IIdlEntity {
        
        [WideCharAttribute(false)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(0)]
        public string index;
        
        [WideCharAttribute(true)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(1)]
        public string login;
        
        [WideCharAttribute(true)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(2)]
        public string name;
        
        [WideCharAttribute(true)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(3)]
        public string comment;
        
        [WideCharAttribute(false)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(4)]
        public string telephone;
        
        [WideCharAttribute(false)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(5)]
        public string email;
        
        /// <summary>
        /// Dates travel as narrow strings, not as a date type, so their format is whatever the
        /// sender and receiver agree on; nothing here parses them.
        /// </summary>
        [WideCharAttribute(false)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(6)]
        public string dateCreated;
        
        [WideCharAttribute(false)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(7)]
        public string dateExpires;
        
        [ExplicitSerializationOrderNr(8)]
        public bool enabled;
        
        [WideCharAttribute(false)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(9)]
        public string ldapServerId;
        
        [WideCharAttribute(true)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(10)]
        public string ldapLogin;
        
        [WideCharAttribute(true)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(11)]
        public string ldapDomainName;
        
        /// <summary>
        /// Copied by value into this struct; its two ints are marshalled inline at position 12.
        /// </summary>
        [ExplicitSerializationOrderNr(12)]
        public garvito.ru.InfraServer.SecurityManager.SConnectionPolicy connectionPolicy;
        
        [WideCharAttribute(false)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(13)]
        public string cloudId;
        
        /// <summary>
        /// C# long maps to a 64-bit IDL long long; the struct attaches no unit or epoch to the
        /// value.
        /// </summary>
        [ExplicitSerializationOrderNr(14)]
        public long lockedTill;
        
        /// <summary>
        /// Unbounded sequence of wide-string name/value pairs; duplicates and ordering are kept
        /// exactly as supplied.
        /// </summary>
        [IdlSequenceAttribute(0)]
        [ExplicitSerializationOrderNr(15)]
        public garvito.ru.InfraServer.SecurityManager.SExtraField[] extraFields;

        /// <summary>
        /// All sixteen arguments are stored as passed. connectionPolicy is copied by value, while
        /// extraFields shares the caller's array.
        /// </summary>
        public SUser(string index, string login, string name, string comment, string telephone, string email, 
                string dateCreated, string dateExpires, bool enabled, string ldapServerId, string ldapLogin, 
                string ldapDomainName, garvito.ru.InfraServer.SecurityManager.SConnectionPolicy connectionPolicy, 
                string cloudId, long lockedTill, garvito.ru.InfraServer.SecurityManager.SExtraField[] extraFields) {
            this.index = index;
            this.login = login;
            this.name = name;
            this.comment = comment;
            this.telephone = telephone;
            this.email = email;
            this.dateCreated = dateCreated;
            this.dateExpires = dateExpires;
            this.enabled = enabled;
            this.ldapServerId = ldapServerId;
            this.ldapLogin = ldapLogin;
            this.ldapDomainName = ldapDomainName;
            this.connectionPolicy = connectionPolicy;
            this.cloudId = cloudId;
            this.lockedTill = lockedTill;
            this.extraFields = extraFields;
        }
    }
}
