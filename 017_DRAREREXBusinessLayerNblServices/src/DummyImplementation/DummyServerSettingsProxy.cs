/*
 * Implements IServerSettingsProxy with async methods that never await and ignore their node list,
 * level and token. They return empty sequences from DropLogsAsync and SetLogLevelAsync and an
 * empty dictionary from GetLogLevelAsync.
 */
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.BusinessLayer.NblServices.DummyImplementation
{
	public class DummyServerSettingsProxy : IServerSettingsProxy
	{
		public async Task<IEnumerable<string>> DropLogsAsync(IEnumerable<string> nodes, CancellationToken token = default)
		{
			return Enumerable.Empty<string>();
		}
		/// <summary>
		/// The map is empty, so no node has a log level to look up.
		/// </summary>
		public async Task<IDictionary<string, LogLevel>> GetLogLevelAsync(IEnumerable<string> nodes, CancellationToken token = default)
		{
			return new Dictionary<string, LogLevel>();
		}

		public async Task<IEnumerable<string>> SetLogLevelAsync(IEnumerable<string> nodes, LogLevel level, CancellationToken token = default)
		{
			return Enumerable.Empty<string>();
		}
	}
}
