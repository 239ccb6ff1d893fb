/*
 * Carries the settings for one LDAP server connection as an IDL struct. It holds identification
 * strings, a port, a base DN, login and pwd strings, an SSL flag, search filters and attribute
 * names, a list of role identifiers for new users and a search mode enum. Its fourteen fields go
 * over IIOP in the order given by serialization numbers 0 to 13, mixing narrow and wide strings.
 * The struct only stores values and validates none of them.
 */
namespace garvito.ru.InfraServer.SecurityManager {
    using System;
    using System.Runtime.InteropServices;
    using Ch.Elca.Iiop.Idl;
    using garvito.ru.InfraServer.SecurityManager;

    [Serializable()]
    [StructLayout(LayoutKind.Auto)]
    [IdlStructAttribute()]
    [ExplicitSerializationOrdered()]
    [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SecurityManager/SLDAPServer:1.0")]
    public struct SLDAPServer : Ch.Elca.Iiop.Idl.IIdlEntity {
        
        [WideCharAttribute(false)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(0)]
        public string index;
        
        [WideCharAttribute(false)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(1)]
        public string serverName;
        
        [WideCharAttribute(true)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(2)]
        public string friendlyName;
        
        /// <summary>
        /// Not range-checked here, so a value outside 0 to 65535 passes through unchanged to
        /// whatever uses it.
        /// </summary>
        [ExplicitSerializationOrderNr(3)]
        public int port;
        
        [WideCharAttribute(true)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(4)]
        public string baseDn;
        
        [WideCharAttribute(true)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(5)]
        public string login;
        
        [WideCharAttribute(true)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(6)]
        public string pwd;
        
        [ExplicitSerializationOrderNr(7)]
        public bool useSSL;
        
        [WideCharAttribute(true)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(8)]
        public string searchFilter;
        
        [WideCharAttribute(true)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(9)]
        public string loginAttribute;
        
        [WideCharAttribute(true)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(10)]
        public string dnAttribute;
        
        /// <summary>
        /// IdlSequenceAttribute(0) maps the array to an unbounded IDL sequence of narrow strings;
        /// an empty array sends zero elements.
        /// </summary>
        [WideCharAttribute(false)]
        [StringValueAttribute()]
        [IdlSequenceAttribute(0)]
        [ExplicitSerializationOrderNr(11)]
        public string[] rolesAssignmentsForNewUsers;
        
        /// <summary>
        /// Marshalled as the IDL enum type ELDAPSearchMode at position 12, ahead of
        /// groupSearchFilter.
        /// </summary>
        [ExplicitSerializationOrderNr(12)]
        public garvito.ru.InfraServer.SecurityManager.ELDAPSearchMode searchMode;
        
        [WideCharAttribute(true)]
        [StringValueAttribute()]
        [ExplicitSerializationOrderNr(13)]
        public string groupSearchFilter;

        /// <summary>
        /// Parameters follow the serialization order exactly. The array is stored by reference, not
        /// copied, so the caller's later edits to it show through rolesAssignmentsForNewUsers.
        /// </summary>
        public SLDAPServer(string index, string serverName, string friendlyName, int port, string baseDn, string login, 
                string pwd, bool useSSL, string searchFilter, string loginAttribute, string dnAttribute, 
                string[] rolesAssignmentsForNewUsers, garvito.ru.InfraServer.SecurityManager.ELDAPSearchMode searchMode, 
                string groupSearchFilter) {
            this.index = index;
            this.serverName = serverName;
            this.friendlyName = friendlyName;
            this.port = port;
            this.baseDn = baseDn;
            this.login = login;
            this.pwd = pwd;
            this.useSSL = useSSL;
            this.searchFilter = searchFilter;
            this.loginAttribute = loginAttribute;
            this.dnAttribute = dnAttribute;
            this.rolesAssignmentsForNewUsers = rolesAssignmentsForNewUsers;
            this.searchMode = searchMode;
            this.groupSearchFilter = groupSearchFilter;
        }
    }
}
