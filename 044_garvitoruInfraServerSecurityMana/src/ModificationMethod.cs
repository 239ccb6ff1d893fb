/*
 * Declares an IDL enum that says whether data is kept unchanged or overwritten, bound to its CORBA
 * repository ID.
 */
namespace garvito.ru.InfraServer.SecurityManager {
    
    
    [System.Serializable()]
    [Ch.Elca.Iiop.Idl.IdlEnumAttribute()]
    [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SecurityManager/ModificationMethod:1.0")]
    public enum ModificationMethod {
        
        MM_KEEP_UNCHANGED = 0,
        
        MM_OVERWRITE_DATA = 1,
    }
}
