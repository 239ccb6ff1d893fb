/*
 * Writes a normal minidump for each running process that the WMI-based process information lists,
 * grouping dumps by node name under the support dumps folder. The process information is fetched
 * once per run and then matched against Process.GetProcesses by process id. Failed dumps are
 * logged and skipped, and the operation always returns true unless an exception propagates.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using DRAREREX.LanriNix.Support.Const;
using DRAREREX.Framework.UI.LocalizableResources;
using Support;

namespace DRAREREX.LanriNix.Support.Operations
{
    public class CreateObvetixProcessDumpsOperation : AbstractOperation
    {
        /// <summary>
        /// Source of the process information; _informations holds its last result and is null until
        /// updateProcessInformationCache runs.
        /// </summary>
        private readonly WmiProcessInformationObtain _processInformationObtain;
        private IEnumerable<ProcessInformation> _informations;

        public CreateObvetixProcessDumpsOperation()
        {
            Description = StringResources.CreateObvetixProcessDumpsOperation_Desc;
            _processInformationObtain = new WmiProcessInformationObtain();
        }

        protected override bool ExecuteOperation()
        {
            // The cache must be filled before the lookup below. A process started after this call,
            // but before GetProcesses, finds no match and gets no dump.
            updateProcessInformationCache();
            var processes = Process.GetProcesses();
            foreach (var process in processes)
            {
                if (tryGetObvetixProcessInfo(process.Id, out var processInfo))
                {
                    var directoryPath = Locations.SupportDumpsFolder;
                    // With an empty NodeName the dump goes straight into the support dumps folder;
                    // otherwise a per-node subfolder is created on demand.
                    if (!string.IsNullOrEmpty(processInfo.NodeName))
                    {
                        directoryPath = Path.Combine(directoryPath, processInfo.NodeName);
                        if (!Directory.Exists(directoryPath))
                        {
                            Directory.CreateDirectory(directoryPath);
                        }
                    }

                    // For example, Name "Host", Id 4321 and NodeName "N1" give <dumps
                    // folder>\N1\Host_4321.dmp.
                    var filePath = Path.Combine(directoryPath, processInfo.Name + "_" + process.Id + ".dmp");
                    // A failed write only logs the error message returned by ProcessDumpWriter;
                    // the loop continues with the next process.
                    if (!ProcessDumpWriter.Write(process, filePath, out var errorMessage,
                            ProcessDumpWriter.DumpType.MiniDumpNormal))
                    {
                        Log.Error(
                            "Can't write dump for process'" + filePath + "', reason - " + errorMessage);
                    }
                }
            }

            return true;
        }

        private void updateProcessInformationCache()
        {
            // A default CancellationToken can never be cancelled, so the query always runs to
            // completion.
            _informations = _processInformationObtain.Obtain(true, new CancellationToken());
        }

        private bool tryGetObvetixProcessInfo(int id, out ProcessInformation processInfo)
        {
            // ProcessId is compared as a string, so the integer id is converted with ToString; the
            // first match wins.
            processInfo = _informations.FirstOrDefault(processInformation => processInformation.ProcessId == id.ToString());
            return processInfo != null;
        }
    }
}
