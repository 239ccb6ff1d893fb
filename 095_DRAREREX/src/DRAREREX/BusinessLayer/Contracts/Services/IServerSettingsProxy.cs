using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.BusinessLayer.Contracts.Services
{
    /// <summary>
    /// The logging settings of the server nodes; each call returns the nodes it failed on.
    /// </summary>
    public interface IServerSettingsProxy
    {
        Task<IEnumerable<string>> DropLogsAsync(IEnumerable<string> nodes, CancellationToken token = default);

        Task<IEnumerable<string>> SetLogLevelAsync(IEnumerable<string> nodes, LogLevel level, CancellationToken token = default);

        /// <summary>
        /// The log level of each node asked.
        /// </summary>
        Task<IDictionary<string, LogLevel>> GetLogLevelAsync(IEnumerable<string> nodes, CancellationToken token = default);
    }
}
