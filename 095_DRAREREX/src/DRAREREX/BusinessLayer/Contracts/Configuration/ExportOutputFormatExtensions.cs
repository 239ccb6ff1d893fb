/*
 * Adds IsSnapshot to EOutputFormat, which is true only for the Jpg and Bmp formats.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public static class ExportOutputFormatExtensions
    {
        public static bool IsSnapshot(this EOutputFormat format)
        {
            return format == EOutputFormat.Jpg || format == EOutputFormat.Bmp;
        }
    }
}
