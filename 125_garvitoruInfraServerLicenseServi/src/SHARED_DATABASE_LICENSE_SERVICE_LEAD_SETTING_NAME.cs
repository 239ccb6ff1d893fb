using Ch.Elca.Iiop.Idl;

/* inner types */
namespace garvito.ru.InfraServer.LicenseService_package { 
}

namespace garvito.ru.InfraServer {
  /* constants */
  /* typedefs */
  /* interfaces */
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SHARED_DATABASE_LICENSE_SERVICE_LEAD_SETTING_NAME:1.0")]
  public sealed class SHARED_DATABASE_LICENSE_SERVICE_LEAD_SETTING_NAME: Ch.Elca.Iiop.Idl.IIdlEntity {
  
    /* constants */
    [StringValueAttribute()]
    [WideCharAttribute(false)]
    public const string ConstVal = "leadLicenseServiceNodeName";

  
    /* private constructor to enforce static class behavior */
    private SHARED_DATABASE_LICENSE_SERVICE_LEAD_SETTING_NAME() {
    }
    
  }
}
