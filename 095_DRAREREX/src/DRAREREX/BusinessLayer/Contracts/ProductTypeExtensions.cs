using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.BusinessLayer.Contracts
{
    public static class ProductTypeExtensions
    {
        /// <summary>
        /// The product's name with the free licence, and (out) with the paid one, as the notices and the licence tool show them.
        /// </summary>
        public static string ProductNameWithFreeLicense(out string productNameWithLicense)
        {
            productNameWithLicense = StringResources.LicenseChecking_ProductTypeName_ObvetixNextPro;
            return StringResources.LicenseChecking_ProductTypeName_FreeVersion;
        }

        /// <summary>
        /// No product type is a demo: a demo is a state of the licence service (LicenseServiceStatusExtensions.IsDemo).
        /// </summary>
        public static bool IsDemo(this ProductType type)
        {
            return false;
        }

        /// <summary>
        /// The product's name as the licence notices show it; empty for a type that has no name of its own (the
        /// licence then shows its OEM name).
        /// </summary>
        public static string ToLocalizedString(this ProductType type)
        {
            switch (type)
            {
                case ProductType.PtObvetixNextPro: return StringResources.LicenseChecking_ProductTypeName_ObvetixNextPro;
                case ProductType.PtObvetixNextEnterprise: return StringResources.LicenseChecking_ProductTypeName_ObvetixNextEnterprise;
                case ProductType.PtObvetixNextFree: return StringResources.LicenseChecking_ProductTypeName_FreeVersion;
                default: return string.Empty;
            }
        }
    }
}
