/*
 * Runs a native manifest check once per process and reports whether the local installation is
 * trusted or compromised. State builds the result lazily through getLocalState, which chooses two
 * manifest names by platform and passes them to checkLocalSystemIntegrity. For each manifest, the
 * directory comes from the registry install directory or from a search upward from the entry
 * assembly's folder. The native call then returns a state code and an error list, which is read
 * entry by entry and freed. Any unaccepted state or listed file makes the result SiCompromised,
 * with the collected text as info.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using Norvivio.Bl.Domain;
using static Norvivio.Bl.Events.IntegrityEvent.Types;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils.WindowsRegistry;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Portability;
using Microsoft.Win32;

namespace DRAREREX.Application.Common
{
    internal static class LocalIntegrityChecker
    {
        private const string UI_SHA_FILE = "ui.sha256sums";
        private const string CORE_CLIENT_SHA_FILE = "core-client.sha256sums";
        private const string UI_BIN_SHA_FILE = "ui-bin.sha256sums";
        private const string INSTALL_DIR_REGISTRY_VALUE_NAME = "InstallDir";
        /// <summary>
        /// findManifestDir probes this many directories: the start directory, then its parent, then
        /// its grandparent.
        /// </summary>
        private const int MANIFEST_SEARCH_MAX_LEVELS = 3;

        /// <summary>
        /// Fills the manifest state and checked-file count through the ref arguments, and returns
        /// an error list that must be released with SysIntegrity_ManifestCheckResult_Free.
        /// </summary>
        [DllImport(@"MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr SysIntegrity_CheckManifest_utf16(
            [MarshalAs(UnmanagedType.LPWStr)] string manifestFilePathUtf16,
            ref int manifestState,
            ref int nFilesChecked);

        [DllImport(@"MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void SysIntegrity_ManifestCheckResult_Free(IntPtr list);

        /// <summary>
        /// Returns 1 while another entry exists, setting fileName to a native string pointer and
        /// error to its code.
        /// </summary>
        [DllImport(@"MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int SysIntegrity_ManifestCheckResult_GetNextFileError(
            IntPtr list, ref IntPtr fileName, ref int error);

        /// <summary>
        /// Stays null until State is first read, and then holds the cached result.
        /// </summary>
        private static IntegrityInfo _state;

        public static IntegrityInfo State
        {
            get
            {
                if (_state == null)
                {
                    _state = getLocalState();
                }

                return _state;
            }
        }

        private static IntegrityInfo getLocalState()
        {
            // On Unix the list is ui-bin then ui, otherwise ui then core-client, so the registry
            // lookup is only reached on non-Unix runs.
            return new IntegrityInfo(checkLocalSystemIntegrity(
                PortabilityUtils.IsRunUnderUnix
                    ? new []
                    {
                        UI_BIN_SHA_FILE,
                        UI_SHA_FILE
                    }
                    : new []
                    {
                        UI_SHA_FILE,
                        CORE_CLIENT_SHA_FILE
                    },
                out var integrityInfo), integrityInfo);
        }

        private static ESystemIntegrityState checkLocalSystemIntegrity(string[] manifestFiles, out string info)
        {
            var errors = new StringBuilder();
            // The entry assembly's folder is the base for locating manifests.
            var assemblyDir = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            var validStates = new List<EManifestState> { EManifestState.MfValid };
            // In DEBUG builds MfUndefined also passes; in other builds this call is dropped, so
            // only MfValid is accepted.
            fillAdditionalValidStates(validStates);
            manifestFiles.ForEach(manifestFile =>
            {
                var state = 0;
                var filesChecked = 0;
                string manifestDir;
                if (manifestFile == CORE_CLIENT_SHA_FILE)
                {
                    // Falls back to the parent of the assembly folder when the registry gives no
                    // install directory.
                    manifestDir = getServerInstallDir() ?? Path.GetDirectoryName(assemblyDir);
                }
                else
                {
                    manifestDir = findManifestDir(manifestFile, assemblyDir);
                }

                // The list is obtained before the try, so the finally block frees it even if
                // building the message text throws.
                var errorList = SysIntegrity_CheckManifest_utf16(Path.Combine(manifestDir, manifestFile), ref state,
                    ref filesChecked);
                try
                {
                    if (!validStates.Contains((EManifestState)state))
                    {
                        // Recorded as, for example, "ui.sha256sums - MfUndefined" in a release
                        // build.
                        errors.AppendLine(String.Format(@"{0} - {1}", manifestFile, (EManifestState)state));
                    }

                    IntPtr fileNamePtr = IntPtr.Zero;
                    var err = 0;
                    // Every entry is written with the SiFileNotFound label, followed by a comma.
                    while (SysIntegrity_ManifestCheckResult_GetNextFileError(errorList, ref fileNamePtr, ref err) == 1)
                    {
                        // Native file names are read as ANSI strings.
                        var fileName = Marshal.PtrToStringAnsi(fileNamePtr);
                        errors.AppendLine(
                            String.Format(@"{0} - {1},", fileName, ESystemIntegrityFileError.SiFileNotFound));
                    }
                }
                finally
                {
                    SysIntegrity_ManifestCheckResult_Free(errorList);
                }
            });
            info = "";
            // Any recorded line, whether from a state or from a file, marks the system as
            // compromised.
            if (errors.Length > 0)
            {
                info = errors.ToString();
                return ESystemIntegrityState.SiCompromised;
            }

            return ESystemIntegrityState.SiTrusted;
        }

        [Conditional("DEBUG")]
        private static void fillAdditionalValidStates(List<EManifestState> validStates)
        {
            validStates.Add(EManifestState.MfUndefined);
        }

        /// <summary>
        /// Example: from C:\App\bin it tries C:\App\bin, C:\App and C:\, and it stops early if
        /// GetDirectoryName returns null at a root. When no match is found it returns C:\App, the
        /// parent of the start directory.
        /// </summary>
        private static string findManifestDir(string manifestFile, string startDir)
        {
            string currentDir = startDir;
            for (int i = 0; i < MANIFEST_SEARCH_MAX_LEVELS && currentDir != null;
                currentDir = Path.GetDirectoryName(currentDir), i++)
            {
                if (File.Exists(Path.Combine(currentDir, manifestFile)))
                {
                    return currentDir;
                }
            }

            return Path.GetDirectoryName(startDir);
        }

        /// <summary>
        /// Returns null on Unix, when the key or value is missing, when the value is not a string,
        /// or when any exception occurs, so the caller falls back to the assembly-relative
        /// directory.
        /// </summary>
        private static string getServerInstallDir()
        {
            if (PortabilityUtils.IsRunUnderUnix)
            {
                return null;
            }

            try
            {
                // Opens the 64-bit registry view so the value is read from the same location
                // regardless of the process bitness.
                using (var localMachine =
                    RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                using (var installKey =
                    localMachine.OpenSubKey(RegistryHelper.INSTALL_PROPERTY_INFO_REGKEY.SubPath))
                {
                    return installKey?.GetValue(INSTALL_DIR_REGISTRY_VALUE_NAME) as string;
                }
            }
            catch
            {
                //ignore registry read error
                return null;
            }
        }
    }
}
