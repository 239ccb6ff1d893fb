/*
 * Exports the key at RegistryHelper.SERVICES_REGKEY.FullPath to services_hklm.reg in the report
 * folder, using the shared regedit export; its result decides this step's success flag.
 */
using DRAREREX.LanriNix.Support.Const;
using DRAREREX.Framework.BaseUtils.WindowsRegistry;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.LanriNix.Support.Operations.ReestrOperation
{
    public class CollectServiceRegistrySectionOperation : AbstractRegistryOperation
    {
        public CollectServiceRegistrySectionOperation()
        {
            Description = StringResources.CollectServiceReestrSectionOperation_Desc;
        }

        protected override bool ExecuteOperation()
        {
            return ExportData(RegistryHelper.SERVICES_REGKEY.FullPath, "services_hklm.reg");
        }
    }
}
