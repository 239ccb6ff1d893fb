using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.System.Configuration.Controllers.Devices
{
    /// <summary>
    /// The keys of a host's platform details as the older host node reads them, a list of key and value: the server's
    /// version under NgpVersion (as 080's platform backup names it) beside the additional details.
    /// </summary>
    public static class PlatformInfoKeys
    {
        public const string NgpVersion = "NgpVersion";

        public static IEnumerable<KeyValuePair<string, string>> ToKeyValuePairs(this PlatformInfo platformInfo)
        {
            if (platformInfo == null)
                return Enumerable.Empty<KeyValuePair<string, string>>();

            var pairs = new List<KeyValuePair<string, string>>();
            if (platformInfo.ServerVersion != null)
                pairs.Add(new KeyValuePair<string, string>(NgpVersion, platformInfo.ServerVersion.ToString()));
            if (platformInfo.AdditionalInfo != null)
                pairs.AddRange(platformInfo.AdditionalInfo);
            return pairs;
        }
    }
}
