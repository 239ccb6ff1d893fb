using System.Collections.Generic;

namespace Support
{
    /// <summary>
    /// With the flag set, only the server's host processes are returned. Otherwise all processes
    /// are returned.
    /// </summary>
    public interface IProcessInformationObtainer
    {
        /// <summary>
        /// returns system processes information.
        /// </summary>
        /// <param name="showOnlyObvetixProcesses">If true shows only Native and Net host process; Else shows all processes.</param>
        /// <returns>iterator through ProcessInformation objects.</returns>
        IEnumerable<Support.ProcessInformation> Obtain(bool showOnlyObvetixProcesses);
    }
}
