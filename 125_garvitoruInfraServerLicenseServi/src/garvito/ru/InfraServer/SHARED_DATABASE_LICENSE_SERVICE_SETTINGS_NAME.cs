using Ch.Elca.Iiop.Idl;

/* inner types */

namespace garvito.ru.InfraServer {
  /* constants */
  /* typedefs */
  /* interfaces */
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SHARED_DATABASE_LICENSE_SERVICE_SETTINGS_NAME:1.0")]
  public sealed class SHARED_DATABASE_LICENSE_SERVICE_SETTINGS_NAME: Ch.Elca.Iiop.Idl.IIdlEntity {
  
    /* constants */
    [StringValueAttribute()]
    [WideCharAttribute(false)]
    public const string ConstVal = "roles/NgpServicesSettings/LicenseService.0";

  
    /* private constructor to enforce static class behavior */
    private SHARED_DATABASE_LICENSE_SERVICE_SETTINGS_NAME() {
    }
    
  }
}
