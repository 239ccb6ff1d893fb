// Stand-in for the report system's SQL Server: Entity Framework's configuration for the SQLite file that holds the
// site's own tables. Named in web.config (entityFramework codeConfigurationType).
using System.Data.Entity;
using DRAREREX.DbUtility;

namespace ReportSystemDb
{
    public class ReportSystemDbConfiguration : DbConfiguration
    {
        public ReportSystemDbConfiguration()
        {
            SetProviderFactoryResolver(new ProviderFactoryResolver());
            SetDatabaseInitializer<CoreDbContext>(new CoreDbSchema());
        }
    }
}
