/*
 * Writes the registry key named by RegistryHelper.TAO_REGKEY to tao_hklm.reg in the report folder
 * through ExportData, whose result becomes this step's success flag.
 */
using DRAREREX.LanriNix.Support.Const;
using DRAREREX.Framework.BaseUtils.WindowsRegistry;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.LanriNix.Support.Operations.ReestrOperation
{
    public class CollectTaoRegistrySectionOperation : AbstractRegistryOperation
    {
        public CollectTaoRegistrySectionOperation()
        {
            Description = StringResources.CollectTaoReestrSectionOperation_Desc;
        }

        protected override bool ExecuteOperation()
        {
            return ExportData(RegistryHelper.TAO_REGKEY.FullPath, "tao_hklm.reg");
        }
    }
}
