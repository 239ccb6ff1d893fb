/*
 * Exports the registry key at RegistryHelper.HKCU_NORVIVIO_REGKEY.FullPath to hkcu.reg in the
 * report folder; the executor shows the localized description when this step starts.
 */
using DRAREREX.LanriNix.Support.Const;
using DRAREREX.Framework.BaseUtils.WindowsRegistry;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.LanriNix.Support.Operations.ReestrOperation
{
    public class CollectHkcuRegistrySectionOperation : AbstractRegistryOperation
    {
        public CollectHkcuRegistrySectionOperation()
        {
            Description = StringResources.CollectHKCUReestrSectionOperation_Desc;
        }

        protected override bool ExecuteOperation()
        {
            return ExportData(RegistryHelper.HKCU_NORVIVIO_REGKEY.FullPath, "hkcu.reg");
        }
    }
}
