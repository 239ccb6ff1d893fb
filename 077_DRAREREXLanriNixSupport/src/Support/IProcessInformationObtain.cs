using DRAREREX.Framework.Utility;
using System.Collections.Generic;
using System.Threading;

namespace Support
{
    /// <summary>
    /// Interface for receiving information about the process
    /// </summary>
    public interface IProcessInformationObtain
    {
        /// <summary>
        /// Obtain the process information that relates to a parameter of showOnlyObvetixProcesses
        /// </summary>
        /// <param name="showOnlyObvetixProcesses">A parameter that determines whether to return all processes information or only Obvetix</param>
        /// <param name="token">Cancellation Token</param>
        /// <returns>Process information</returns>
        IEnumerable<ProcessInformation> Obtain(bool showOnlyObvetixProcesses, CancellationToken token = default(CancellationToken));
        /// <summary>
        /// Event occuring just after partial obtaining process information
        /// </summary>
        event DataEventHandler<ProcessInformation> OnPartialObtain;
    }
}
