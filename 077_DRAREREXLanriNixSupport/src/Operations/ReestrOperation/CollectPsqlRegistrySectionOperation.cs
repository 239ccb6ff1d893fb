/*
 * Exports the PostgreSQL registry key from RegistryHelper.POSTGRESQL_REGKEY to postgresql_hklm.reg
 * in the report folder, returning the shared export's result for the executor to report.
 */
using DRAREREX.LanriNix.Support.Const;
using DRAREREX.Framework.BaseUtils.WindowsRegistry;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.LanriNix.Support.Operations.ReestrOperation
{
    public class CollectPsqlRegistrySectionOperation : AbstractRegistryOperation
    {
        public CollectPsqlRegistrySectionOperation()
        {
            Description = StringResources.CollectPSQLReestrSectionOperation_Desc;
        }

        protected override bool ExecuteOperation()
        {
            return ExportData(RegistryHelper.POSTGRESQL_REGKEY.FullPath, "postgresql_hklm.reg");
        }
    }
}
