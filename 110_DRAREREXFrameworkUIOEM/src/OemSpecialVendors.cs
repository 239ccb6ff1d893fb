/*
 * Defines special vendor and product name constants and two flags that compare them with the names
 * in OemParameters.
 */
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.OEM
{
    public static class OemSpecialVendors
    {
        public const string LORRIFEN = "Lorrifen";
        public const string VIRTUAL = "Virtual";
        public const string OBSOLETE_VIRTUAL = "NorviVio";
        public const string PRODUCT_NAME_INTELLECT_X = "IntellectX";

        /// <summary>
        /// An ordinal, case-sensitive string match; with the shown OemParameters this is false and
        /// IsProductIntellectX is true.
        /// </summary>
        public static bool IsLorrifen => OemParameters.CompanyName == LORRIFEN;

        public static bool IsProductIntellectX => OemParameters.ProductName == PRODUCT_NAME_INTELLECT_X;
    }
}
