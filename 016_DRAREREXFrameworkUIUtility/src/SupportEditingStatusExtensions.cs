/*
 * Reads an object's editing status: IsModified is true for any status except Unchanged, and
 * IsValid is true for any status except Invalid.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.Framework.UI.Utility
{
    public static class SupportEditingStatusExtensions
    {
        public static bool IsModified(this ISupportEditingStatus supportEditingStatus)
        {
            // A null target is logged and counts as unmodified.
            if (supportEditingStatus == null)
            {
                Log.Info("[SupportEditingStatusExtensions] supportEditingStatus is null.");
                return false;
            }

            return supportEditingStatus.EditingStatus != EditingStatus.Unchanged;
        }

        public static bool IsValid(this ISupportEditingStatus supportEditingStatus)
        {
            return supportEditingStatus.EditingStatus != EditingStatus.Invalid;
        }
    }
}
