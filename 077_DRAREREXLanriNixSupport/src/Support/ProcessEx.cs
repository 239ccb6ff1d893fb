using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using DRAREREX.Framework.BaseUtils.Logging;

namespace Support {
    /// <summary>
    /// Implementation System.Diagnostics.Process with delay in ms waiting for the exit of the process
    /// </summary>
    public class ProcessEx : Process {

        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<ProcessEx>();
        /// <summary>
        /// Default constructor
        /// </summary>
        public ProcessEx() : this(new ProcessStartInfo()) {
        }

        /// <summary>
        /// Every start info passed in is changed to run hidden with no window, including one the
        /// caller keeps using elsewhere.
        /// </summary>
        public ProcessEx(ProcessStartInfo startInfo) { 
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            startInfo.CreateNoWindow = true;
            StartInfo = startInfo;
        }

        /// <summary>
        /// Waits with no timeout. ProcessExitCode is not set on this path, and after Close the exit
        /// code can no longer be read.
        /// </summary>
        public void RunAndWait() {
            Start(); 
            WaitForExit();
            Close();
        }

        /// <summary>
        /// The value that the associated process specified when it terminated.  
        /// </summary>
        public int ProcessExitCode { get; set; }

        /// <summary>
        /// Starts the process resource that is specified by the Process.StartInfo property of this Process component and associates it with the component.
        /// Checked for a timeout
        /// The value specifying the amount of time, in milliseconds, to wait for the associated process to exit. 
        /// </summary>
        /// <param name="delay"></param>
        /// <returns>
        /// true if the process is started. false if no new process resource is started (for example, if an existing process is reused).  
        /// </returns>
        public bool StartEx(Int32 delay) {
            try {
                // Command lines whose file name contains "cpuz" are never logged. The match is
                // case-sensitive.
                if (!StartInfo.FileName.Contains("cpuz")) {
                    Log.Info(StartInfo.FileName + " " + StartInfo.Arguments);
                }

                Start();
                if (!WaitForExit(delay)) {
                    // delay is in milliseconds, but the message shows whole seconds, e.g. 90500 is
                    // logged as 90.
                    Log.Error(string.Format("Error: Process was terminated! Timeout {0} sec", delay / 1000));
                    Kill();
                    return false;
                }

                // ExitCode has to be read before Close, which releases the process information.
                ProcessExitCode = ExitCode; 
                Close();
                return true;
            }
            catch (Exception ex) {
                Log.Warn(ex, "Start process failed");
                return false;
            }
            finally {
                Close();
            }
        }

        /// <summary>
        /// This hides Process.Kill rather than overriding it. A call made through a Process
        /// reference runs the base method, which does not walk the child tree.
        /// </summary>
        public new void Kill() {
            Log.Debug("Kill process with name '" + StartInfo.FileName + "' with params '" + StartInfo.Arguments + "'");
            terminateProcessTree(Handle, (UInt32)Id, 0);
        }


        [DllImport("kernel32.dll", EntryPoint = "TerminateProcess")]
        private static extern bool TerminateProcess(uint hProcess, int exitCode);

        /// <summary>
        /// Brief information about process
        /// </summary>
        private struct ProcessBasicInformation {
// ReSharper disable InconsistentNaming
            public int ExitStatus;
            public IntPtr PebBaseAddress;
            public IntPtr AffinityMask;
            public int BasePriority;
            public IntPtr UniqueProcessId;
            public IntPtr InheritedFromUniqueProcessId;
// ReSharper restore InconsistentNaming
        }

        [DllImport("ntdll.dll", EntryPoint = "NtQueryInformationProcess")]
        private static extern int NtQueryInformationProcess(IntPtr hProcess, int processInformationClass,
            ref ProcessBasicInformation processBasicInformation, uint processInformationLength, out uint returnLength);

        /// <summary>
        /// Works depth first, so children are terminated before their parent. Children are found by
        /// matching the parent id that NtQueryInformationProcess returns for class 0, the basic
        /// information class. A process whose handle cannot be opened throws and is logged and
        /// skipped.
        /// </summary>
        private static void terminateProcessTree(IntPtr hProcess, uint processId, int exitCode) {
            foreach (Process process in GetProcesses()) {
                ProcessBasicInformation pbi = new ProcessBasicInformation();
                try {
                    uint bytesWritten;
                    NtQueryInformationProcess(process.Handle, 0, ref pbi,
                        (uint)Marshal.SizeOf(pbi), out bytesWritten);

                    if ((uint)pbi.InheritedFromUniqueProcessId.ToInt64() != processId) continue; // not a child process
                    // The same exitCode is passed to every process in the tree.
                    terminateProcessTree(process.Handle, (uint)pbi.UniqueProcessId.ToInt64(), exitCode);
                }
                catch (Exception ex) {
                    Log.Warn(ex, "Can not terminate process tree.");
                }
            }
            TerminateProcess((uint)hProcess, exitCode);
        }
    }
}
