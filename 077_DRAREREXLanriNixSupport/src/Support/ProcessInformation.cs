/*
 * A plain field bag for one sampled process: command line, ids, owner, memory sizes, I/O counts
 * and CPU times, stored with the time of sampling. Ids are kept as strings and the class has no
 * logic.
 */
using System;
using System.Management;

namespace Support {
    /// <summary>
    /// Collects information about process. 
    /// </summary>
    public class ProcessInformation {

        public string CommandLine;
        public string Name;
        public string ProcessId;
        public string OwnerName;
        public UInt64 WorkingSetSize;
        public UInt64 VirtualSize;
        public UInt64 ReadTransferCount;
        public UInt64 WriteTransferCount;
        public UInt64 UserModeTime;
        public UInt64 KernelModeTime;

        public System.DateTime SamplingTime;

        public string OwnerDomain;
        public bool IsObvetixProcess;
        public string NodeName;
        public string ParentProcessId;
    }
}
