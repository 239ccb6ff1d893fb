using System.Linq;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DynamicLocalization;

namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.Terms
{
    // This class plays role of "standard" video-plugin specific functions designes for internal usage
    // It was invented for better interaction with video-plugin, but is applicable in other cases
    // Export to plugin may be done via special type of property because some functions require video_info object instance
    public static class VideoHelpers 
    {
        /// <summary>
        /// Falls back to the key itself when the lookup gives an empty string. A driver without
        /// loaded localization yields "&lt;key&gt;", which is not empty, so that text is returned
        /// instead.
        /// </summary>
        private static string getLocalizedName(string localizationKey, Driver driver) {

            string result = DynamicLocalizationManager.Instance.GetLocalizationText(driver, localizationKey);
            if (string.IsNullOrEmpty(result) == false)
            {
                return result;
            }

            return localizationKey;
        }

        /// <summary>
        /// Compares codecName against the localized display name of each raw codec, not the raw
        /// key, so the result depends on the loaded language.
        /// </summary>
        public static bool IsRawCodec(string codecName, Driver driver) {
            return _rawCodecs.FirstOrDefault((cn) => codecName == getLocalizedName(cn, driver)) != null;
        }

        private static string[] _rawCodecs = new string[] { "YUV4xx" };
    }
}
