using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DRAREREX.LanriNix.Support {
    internal partial class AddonsInfo {
        /// <summary>
        /// The add-on's version from the platform information that "ngpsh platformInfo collect" prints as JSON:
        /// the first value named after the add-on, at any depth; empty when the shell or the add-on is absent.
        /// </summary>
        public string GetAddonVersion(string addonName) {
            try {
                return (string)JToken.Parse(RunCommand(_fileName, _arguments)).SelectTokens("$.." + addonName).FirstOrDefault() ?? string.Empty;
            }
            catch (Exception e) {
                Log.Warn(e, "The version of " + addonName + " is not known.");
                return string.Empty;
            }
        }
    }
}
