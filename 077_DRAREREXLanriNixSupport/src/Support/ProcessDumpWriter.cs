using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;

namespace Support {
    /// <summary>
    /// Class helper to performing writing MiniDump file. MiniDump module saves process minidump to disk by pid.
    /// </summary>
    internal class ProcessDumpWriter {

        /// <summary>
        /// Saves a minidump file of the given process
        /// </summary>
        /// <param name="process">Process to dump</param>
        /// <param name="fileName">The full path and name of the dump file</param>
        /// <param name="errorInfo">Error message</param>
        /// <param name="dumpType">Type of dump process</param>
        /// <returns>Success</returns>
        [SuppressMessage("Microsoft.Security", "CA2118:ReviewSuppressUnmanagedCodeSecurityUsage", Justification = "Allow this")]
        public static bool Write(Process process, string fileName, out string errorInfo, DumpType dumpType = DumpType.MiniDumpNormal) {
            // If the native call fails without throwing, errorInfo stays empty and the false
            // result is the only sign. The Win32 error is not read here.
            errorInfo = string.Empty;
            try {
                // FileMode.Create truncates an existing file at this path. FileShare.None keeps
                // other readers and writers out while the dump is written. The using block keeps
                // the file open until the native call returns, so the raw handle stays valid for
                // the whole call.
                using (FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None)) {
                    // process.Handle throws if the process has exited or cannot be opened. That
                    // ends up in errorInfo. The three zero pointers mean no exception record, no
                    // user streams and no callback.
                    return MiniDumpWriteDump(process.Handle, (uint)(process.Id),
                        fileStream.SafeFileHandle.DangerousGetHandle(), (uint)dumpType, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
                }
            }
            catch (Exception ex) {
                errorInfo = ex.Message;
            }
            // Reached only after an exception.
            return false;
        }

        /// <summary>
        /// A class MiniDump entry
        /// </summary>
        [DllImport("dbghelp.dll", EntryPoint = "MiniDumpWriteDump",
        CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true)]
        private static extern bool MiniDumpWriteDump(IntPtr hProcess, uint processId, IntPtr hFile, uint dumpType, IntPtr expParam, IntPtr userStreamParam, IntPtr callbackParam);

        /// <summary>
        /// Dump type enum
        /// </summary>
        [Flags]
        public enum DumpType : uint {
            /// <summary>
            /// Dump normal data
            /// </summary>
            MiniDumpNormal = 0x00000000,

            /// <summary>
            /// Dump data segment
            /// </summary>
            MiniDumpWithDataSegs = 0x00000001,

            /// <summary>
            /// Dump all memory informations
            /// </summary>
            MiniDumpWithFullMemory = 0x00000002,

            /// <summary>
            /// Dump handle data
            /// </summary>
            MiniDumpWithHandleData = 0x00000004,

            /// <summary>
            /// Filter stack memory contents
            /// </summary>
            MiniDumpFilterMemory = 0x00000008,

            /// <summary>
            /// Scan the stack for referenced modules
            /// </summary>
            MiniDumpScanMemory = 0x00000010,

            /// <summary>
            /// Include the list of unloaded modules
            /// </summary>
            MiniDumpWithUnloadedModules = 0x00000020,

            /// <summary>
            /// Include memory referenced by pointers on the stack
            /// </summary>
            MiniDumpWithIndirectlyReferencedMemory = 0x00000040,

            /// <summary>
            /// Filter Module Paths
            /// </summary>
            MiniDumpFilterModulePaths = 0x00000080,

            /// <summary>
            /// Dump operating data thread
            /// </summary>
            MiniDumpWithProcessThreadData = 0x00000100,

            /// <summary>
            /// Include private read-write memory
            /// </summary>
            MiniDumpWithPrivateReadWriteMemory = 0x00000200,

            /// <summary>
            /// Do not include additional data section
            /// </summary>
            MiniDumpWithoutOptionalData = 0x00000400,

            /// <summary>
            /// Include memory region and protection information
            /// </summary>
            MiniDumpWithFullMemoryInfo = 0x00000800,

            /// <summary>
            /// Include thread state information
            /// </summary>
            MiniDumpWithThreadInfo = 0x00001000,

            /// <summary>
            /// Include code segments of all loaded images
            /// </summary>
            MiniDumpWithCodeSegs = 0x00002000,

            /// <summary>
            /// Do not include auxiliary state memory
            /// </summary>
            MiniDumpWithoutAuxiliaryState = 0x00004000,

            /// <summary>
            /// Include full auxiliary state
            /// </summary>
            MiniDumpWithFullAuxiliaryState = 0x00008000,

            /// <summary>
            /// Include private write-copy memory
            /// </summary>
            MiniDumpWithPrivateWriteCopyMemory = 0x00010000,

            /// <summary>
            /// Ignore inaccessible memory
            /// </summary>
            MiniDumpIgnoreInaccessibleMemory = 0x00020000,

            /// <summary>
            /// Valid type mark
            /// </summary>
            MiniDumpValidTypeFlags = 0x0003ffff
        }    
    }
}
