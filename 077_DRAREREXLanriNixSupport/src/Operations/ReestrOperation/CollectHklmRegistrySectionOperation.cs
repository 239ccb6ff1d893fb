/*
 * Exports the registry key at RegistryHelper.NORVIVIO_REGKEY.FullPath to hklm.reg in the report
 * folder through the shared regedit export, with a localized description shown when the step
 * starts.
 */
using DRAREREX.LanriNix.Support.Const;
using DRAREREX.Framework.BaseUtils.WindowsRegistry;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.LanriNix.Support.Operations.ReestrOperation
{
    public class CollectHklmRegistrySectionOperation : AbstractRegistryOperation
    {
        public CollectHklmRegistrySectionOperation()
        {
            Description = StringResources.CollectHKLMReestrSectionOperation_Desc;
        }

        protected override bool ExecuteOperation()
        {
            return ExportData(RegistryHelper.NORVIVIO_REGKEY.FullPath, "hklm.reg");
        }
    }
}
