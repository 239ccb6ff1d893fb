/*
 * Exports the key at RegistryHelper.VC_REDIS_REGKEY.FullPath to vcredist_hklm.reg in the report
 * folder; the localized description appears when the executor starts the step.
 */
using DRAREREX.LanriNix.Support.Const;
using DRAREREX.Framework.BaseUtils.WindowsRegistry;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.LanriNix.Support.Operations.ReestrOperation
{
    public class CollectVc8RedistRegistrySectionOperation : AbstractRegistryOperation
    {
        public CollectVc8RedistRegistrySectionOperation()
        {
            Description = StringResources.CollectVC8RedistReestrSectionOperation_Desc;
        }

        protected override bool ExecuteOperation()
        {
            return ExportData(RegistryHelper.VC_REDIS_REGKEY.FullPath, "vcredist_hklm.reg");
        }
    }
}
