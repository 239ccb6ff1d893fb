/*
 * Holds a host's name, operating-system fields, integrity state and extra key-value details, plus
 * a server version parsed from free text.
 */
namespace DRAREREX.BusinessLayer.Contracts
{
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;

    public class PlatformInfo
    {
        /// <summary>
        /// Matches the first run of four dot-separated numbers anywhere in the text.
        /// </summary>
        private static readonly Regex _versionPattern = new Regex(@"(\d+\.\d+\.\d+\.\d+)");

        public string NodeName { get; set; }
        public string OsSysName { get; set; }
        public string OsRelease { get; set; }
        public string OsVersion { get; set; }
        public string OsMachine { get; set; }
        public string ComputerName { get; set; }
        public Version ServerVersion { get; private set; }
        public IntegrityInfo HostState { get; set; }
        public IDictionary<string, string> AdditionalInfo { get; set; }

        public void SetServerVersion(string version)
        {
            ServerVersion = ParseVersion(version);
        }

        public static Version ParseVersion(string value)
        {
            var versionMatch = _versionPattern.Match(value);

            if (!versionMatch.Success)
            {
                return new Version();
            }

            return Version.Parse(versionMatch.Value);
        }
    }
}
