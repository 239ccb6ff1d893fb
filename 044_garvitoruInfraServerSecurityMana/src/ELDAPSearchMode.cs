/*
 * Declares an IDL enum that selects whether LDAP searches cover users, groups or both.
 */
namespace garvito.ru.InfraServer.SecurityManager {
    
    
    [System.Serializable()]
    [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SecurityManager/ELDAPSearchMode:1.0")]
    [Ch.Elca.Iiop.Idl.IdlEnumAttribute()]
    public enum ELDAPSearchMode {
        
        /// <summary>
        /// Values travel as CORBA ordinals, so keep this order.
        /// </summary>
        LDAP_SM_USERS_ONLY = 0,
        
        LDAP_SM_GROUPS_ONLY = 1,
        
        LDAP_SM_USERS_AND_GROUPS = 2,
    }
}
