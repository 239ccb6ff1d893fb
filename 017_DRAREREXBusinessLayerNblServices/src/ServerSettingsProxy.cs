/*
 * Sends server-settings gRPC calls for a list of nodes: drop logs, set the log level and read the
 * log level. Each call takes its deadline from the root's DeadlineService for a named operation
 * and passes the caller's cancellation token. Log levels are converted between the local enum and
 * the Norvivio.Bl.Config enum by two overloaded transformLevel methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.DeadlineService;
using DRAREREX.BusinessLayer.Contracts.Services;
using LogLevel = DRAREREX.Framework.BaseUtils.Logging.LogLevel;

namespace DRAREREX.BusinessLayer.NblServices
{
    public class ServerSettingsProxy : IServerSettingsProxy
    {
        private readonly IRootContainer _root;

        public ServerSettingsProxy(IRootContainer root)
        {
            _root = root;
        }

        public async Task<IEnumerable<string>> DropLogsAsync(IEnumerable<string> nodes, CancellationToken token = default)
        {
            var request = new DropLogsRequest();
            request.Nodes.AddRange(nodes);

            var response = await _root.Grpc.ExecuteAsync<ServerSettings.ServerSettingsClient, DropLogsResponse>(client =>
                client.DropLogsAsync(request, deadline: _root.DeadlineService.Deadline(client, EServiceOpertions.ClearJournal),
                    cancellationToken: token)).ConfigureAwait(false);

            // The result lists only nodes that failed, so an empty sequence means every requested
            // node succeeded.
            return response.FailedNodes;
        }

        public async Task<IEnumerable<string>> SetLogLevelAsync(IEnumerable<string> nodes, LogLevel level, CancellationToken token = default)
        {
            // The level is mapped before sending; TRACE goes out as Verbose.
            var request = new SetLogLevelRequest { LogLevel = transformLevel(level) };
            request.Nodes.AddRange(nodes);

            var response = await _root.Grpc.ExecuteAsync<ServerSettings.ServerSettingsClient, SetLogLevelResponse>(client =>
                client.SetLogLevelAsync(request, deadline: _root.DeadlineService.Deadline(client, EServiceOpertions.SetLoggingLevel),
                    cancellationToken: token)).ConfigureAwait(false);

            return response.FailedNodes;
        }

        public async Task<IDictionary<string, LogLevel>> GetLogLevelAsync(IEnumerable<string> nodes, CancellationToken token = default)
        {
            var request = new GetLogLevelRequest();
            request.Nodes.AddRange(nodes);

            var response = await _root.Grpc.ExecuteAsync<ServerSettings.ServerSettingsClient, GetLogLevelResponse>(client =>
                client.GetLogLevelAsync(request, deadline: _root.DeadlineService.Deadline(client, EServiceOpertions.Ping),
                    cancellationToken: token)).ConfigureAwait(false);

            // Builds a node-to-level map, converting each server level to the local enum.
            return response.NodeLogLevel.ToDictionary(k => k.Key, v => transformLevel(v.Value));
        }

        /// <summary>
        /// Maps server levels to local ones: Verbose and All both become TRACE, and any unlisted
        /// value, Error included, becomes ERROR.
        /// </summary>
        private LogLevel transformLevel(Norvivio.Bl.Config.LogLevel nblLevel)
        {
            switch (nblLevel)
            {
                case Norvivio.Bl.Config.LogLevel.Warning: return LogLevel.WARN;
                case Norvivio.Bl.Config.LogLevel.Information: return LogLevel.INFO;
                case Norvivio.Bl.Config.LogLevel.Debug: return LogLevel.DEBUG;
                case Norvivio.Bl.Config.LogLevel.Verbose:
                case Norvivio.Bl.Config.LogLevel.All: return LogLevel.TRACE;
                default: return LogLevel.ERROR;
            }
        }

        /// <summary>
        /// Maps local levels to server ones, with any unlisted local level sent as Error; for
        /// example, setting TRACE stores Verbose, which reads back as TRACE.
        /// </summary>
        private Norvivio.Bl.Config.LogLevel transformLevel(LogLevel level)
        {
            switch (level)
            {
                case LogLevel.WARN: return Norvivio.Bl.Config.LogLevel.Warning;
                case LogLevel.INFO: return Norvivio.Bl.Config.LogLevel.Information;
                case LogLevel.DEBUG: return Norvivio.Bl.Config.LogLevel.Debug;
                case LogLevel.TRACE: return Norvivio.Bl.Config.LogLevel.Verbose;
                default: return Norvivio.Bl.Config.LogLevel.Error;
            }
        }
    }
}
