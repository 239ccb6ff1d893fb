/*
 * Lists installed programs from the Uninstall keys under HKEY_LOCAL_MACHINE, reading both the
 * plain path and the Wow6432Node path. Each subkey becomes a ProgramInfo only when it has both
 * DisplayName and DisplayVersion. A missing key or subkey yields nothing rather than an error.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace Support {
    internal class InstalledProgramInfoCollector {

        #region Options

        private const string INSTALLED_PROGRAMS_INFORMATION_REG_KEY = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        private const string INSTALLED_PROGRAMS_WIN64_INFORMATION_REG_KEY = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall";

        private const string PROGRAM_NAME_PROPERTY_REG_KEY = "DisplayName";
        private const string PROGRAM_VERSION_PROPERTY_REG_KEY = "DisplayVersion";

        #endregion

        public IEnumerable<DRAREREX.LanriNix.Support.ProgramInfo> Collect() {
            RegistryKey hklmBaseRegKey = Registry.LocalMachine;

            IEnumerable<DRAREREX.LanriNix.Support.ProgramInfo> result = getInstalledProgramsInfoFrom(hklmBaseRegKey.OpenSubKey(INSTALLED_PROGRAMS_INFORMATION_REG_KEY));
            IEnumerable<DRAREREX.LanriNix.Support.ProgramInfo> win64Result = getInstalledProgramsInfoFrom(hklmBaseRegKey.OpenSubKey(INSTALLED_PROGRAMS_WIN64_INFORMATION_REG_KEY));

            // ProgramInfo does not override Equals, so Union compares by reference. A program
            // listed under both keys therefore appears twice.
            return result.Union(win64Result);
        }

        private static IEnumerable<DRAREREX.LanriNix.Support.ProgramInfo> getInstalledProgramsInfoFrom(RegistryKey installedProgramsRegKey) {
            List<DRAREREX.LanriNix.Support.ProgramInfo> result = new List<DRAREREX.LanriNix.Support.ProgramInfo>();

            // OpenSubKey returns null when the key is absent, for example Wow6432Node on 32-bit
            // Windows, and that case gives an empty list.
            if (installedProgramsRegKey == null) {
                return result;
            }

            // AddRange runs the query at once, while the parent key is still open. Subkeys lacking
            // a name or a version come back null and are dropped.
            result.AddRange(
                    installedProgramsRegKey.GetSubKeyNames()
                        .Select(installedProgramKeyName => getProgramInfoFrom(installedProgramsRegKey, installedProgramKeyName))
                        .Where(programInfo => programInfo != null));

            return result;
        }


        private static DRAREREX.LanriNix.Support.ProgramInfo getProgramInfoFrom(RegistryKey parentRegKey, string installedProgramKeyName) {
            // The subkey is disposed on every path. A subkey removed between listing and opening
            // returns null here.
            using (RegistryKey installedProgramInfo = parentRegKey.OpenSubKey(installedProgramKeyName)) {
                if (installedProgramInfo == null) {
                    return null;
                }
                object installedProgramName = installedProgramInfo.GetValue(PROGRAM_NAME_PROPERTY_REG_KEY);
                object installedProgramVersion = installedProgramInfo.GetValue(PROGRAM_VERSION_PROPERTY_REG_KEY);

                // Both values must exist, so a name without a version is skipped. ToString lets
                // non-string values, such as a numeric version, pass as text.
                if (installedProgramName != null && installedProgramVersion != null)
                    return new DRAREREX.LanriNix.Support.ProgramInfo(installedProgramName.ToString(),installedProgramVersion.ToString());
            }

            return null;
        }
    }
}
