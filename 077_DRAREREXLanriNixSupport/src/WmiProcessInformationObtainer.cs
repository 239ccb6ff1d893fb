using System;
using System.Collections.Generic;
using System.Management;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Logging;

namespace DRAREREX.LanriNix.Support
{
    public class WmiProcessInformationObtainer : global::Support.IProcessInformationObtainer
    {
        private const string NET_SERVER_HOST_NAME = "NetHost.exe";
        private const string NATIVE_SERVER_HOST_NAME = "AppHost.exe";

        /// <summary>
        /// Returns processes information
        /// </summary>
        /// <param name="showOnlyObvetixProcesses">If true shows only Native and Net host process; Else show all processes</param>
        /// <returns>Processes information enumeration</returns>
        public IEnumerable<global::Support.ProcessInformation> Obtain(bool showOnlyObvetixProcesses)
        {
            List<global::Support.ProcessInformation> _processesInformation = new List<global::Support.ProcessInformation>();

            try
            {
                // ProcessId > 0 excludes the System Idle Process. With the flag set, only the two
                // host executables and ObvetixNext.exe are queried.
                string queryString = "SELECT * FROM Win32_Process WHERE ProcessId > 0" + (showOnlyObvetixProcesses ? " AND (Name = \"" + NATIVE_SERVER_HOST_NAME +
                    "\" OR Name = \"" + NET_SERVER_HOST_NAME + "\" OR Name = \"ObvetixNext.exe\")" : "");

                using (var searcher = new ManagementObjectSearcher(queryString))
                {
                    foreach (ManagementObject process in searcher.Get())
                    {
                        // getPropertySafely returns an empty string instead of null, so the name
                        // checks below never receive null.
                        var commandLine = getPropertySafely(process, "CommandLine");
                        var name = getPropertySafely(process, "Name");
                        bool isObvetixProcess = checkIfObvetixProcess(name);
                        if (isObvetixProcess)
                        {
                            name = formatObvetixProcessName(name, commandLine);
                        }

                        var id = getPropertySafely(process, "ProcessId");
                        // Transfer counts become KB and memory sizes become MB, both by integer
                        // division. For example, 5,000,000 bytes gives 4882 KB, or 4 MB. An empty
                        // property string makes ulong.Parse throw, which ends the loop and returns
                        // only the processes read so far.
                        var readTransferCount = ulong.Parse(getPropertySafely(process, "ReadTransferCount")) / 1024;
                        var virtualSize = ulong.Parse(getPropertySafely(process, "VirtualSize")) / 1024 / 1024;
                        var workingSetSize = ulong.Parse(getPropertySafely(process, "WorkingSetSize")) / 1024 / 1024;
                        var writeTransferCount = ulong.Parse(getPropertySafely(process, "WriteTransferCount")) / 1024;
                        // CPU times are kept in the raw units WMI reports, which are
                        // 100-nanosecond ticks.
                        var userModeTime = ulong.Parse(getPropertySafely(process, "UserModeTime"));
                        var kernelModeTime = ulong.Parse(getPropertySafely(process, "KernelModeTime"));
                        string[] OwnerInfo = new string[2];
                        // GetOwner fills the array with the owner's user name first and the domain
                        // second.
                        process.InvokeMethod("GetOwner", OwnerInfo);
                        var userName = OwnerInfo[0];
                        var domainName = OwnerInfo[1];

                        _processesInformation.Add(new global::Support.ProcessInformation(commandLine, name, id, userName, domainName, workingSetSize, virtualSize,
                                          readTransferCount, writeTransferCount, userModeTime, kernelModeTime, DateTime.Now, isObvetixProcess));
                    }
                }
            }
            catch (ManagementException me)
            {
                Log.Debug(me, "[WmiProcessInformationObtainer] Can't get information.");
            }
            catch (Exception e)
            {
                Guard.RegisterException(e, "[WmiProcessInformationObtainer] Obtain information failed.");
            }

            return _processesInformation;
        }

        /// <summary>
        /// Uses for checking if process is obvetix process by name.
        /// </summary>
        /// <param name="name">Process name.</param>
        /// <returns>True if obvetix process</returns>
        private static bool checkIfObvetixProcess(string name)
        {
            // Matching uses Contains, so any name that includes one of these strings counts as a
            // server process.
            return name.Contains(NET_SERVER_HOST_NAME) || name.Contains(NATIVE_SERVER_HOST_NAME) || name.Contains("ObvetixNext.exe");
        }

        /// <summary>
        /// Used for getting value of property named <c>name</c> from ManagementObject <c>mo</c>. 
        /// In case of error returns empty string.
        /// </summary>
        /// <param name="mo"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        private static string getPropertySafely(ManagementObject mo, string name)
        {
            try
            {
                if (mo[name] != null)
                    return mo[name].ToString();
            }
            catch (Exception e)
            {
                Guard.RegisterException(e, string.Format("[WmiProcessInformationObtainer] : trying to read {0} property got error", name));
            }
            return "";
        }

        /// <summary>
        /// Formats provided process name, in case of a host process provides
        /// the object id of the instance.
        /// In case of ObvetixNext.exe process name provides OBVETIX.ObvetixNext.
        /// </summary>
        /// <param name="name">Name of the obvetix process</param>
        /// <param name="commandLine">Process command string</param>
        /// <returns>Formatted name</returns>
        private static string formatObvetixProcessName(string name, string commandLine)
        {
            if (name.Contains("ObvetixNext.exe"))
            {
                return "OBVETIX.ObvetixNext";
            }

            if (name.Contains(NET_SERVER_HOST_NAME) || name.Contains(NATIVE_SERVER_HOST_NAME)) 
            {
                // The instance part is cut from the text starting at --object-id=, running from
                // after its first dot up to its first space.
                int id_idx = commandLine.IndexOf("--object-id=");
                if (id_idx > 0)
                {
                    var substr = commandLine.Remove(0, id_idx);
                    int dot_idx = substr.IndexOf('.');
                    int space_idx = substr.IndexOf(' ');
                    if (space_idx < 0)
                        space_idx = substr.Length;
                    return "OBVETIX." +
                        substr.Substring(dot_idx + 1, space_idx - dot_idx - 1);
                }
                else
                {
                    // A host process without an --object-id argument is reported as Bootstrap.
                    return "OBVETIX.Bootstrap";
                }
            }
            
            return name;
        }
    }
}
