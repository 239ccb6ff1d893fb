using Norvivio.Bl.Maintenance;
using static Norvivio.Bl.Maintenance.ConfigurationManager;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Connection;
using DRAREREX.Framework.Utility;
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace DRAREREX.Application.BackupTool.Restore
{
    internal class BackupProcessor : ProcessorBase<BackupParameters>, DRAREREX.Application.BackupTool.Contracts.IBackupProcessor
    {
        public BackupProcessor(BackupParameters parameters, string sponsorEndpoints, IBaseRootContainer root) : base(parameters, sponsorEndpoints, root)
        {
        }

        public string DoWork()
        {
            if (!Parameters.UseNgpsh)
            {
                // The gRPC path is async but DoWork is synchronous, so it blocks until the stream
                // finishes or fails.
                return CallHelper.RunSynchronously(() => runAsync());
            }
            else
            {
                return runNgpsh();
            }
        }


        /// <summary>
        /// Streams the backup of the node <c>Parameters.Host</c> from the server and writes it to <c>Parameters.File</c>.
        /// The partial file is deleted when the backup does not complete.
        /// </summary>
        /// <returns>Empty string on success, otherwise an error message.</returns>
        private async Task<string> runAsync()
        {
            var request = new CollectBackupRequest()
            {
                ChunkSizeKb = 1024,
                Node = Parameters.Host
            };

            if (Parameters.WorkLocal)
            {
                request.Type.Add(CollectBackupRequest.Types.EBackupType.Local);
            }

            if (Parameters.WorkShared)
            {
                request.Type.Add(CollectBackupRequest.Types.EBackupType.Shared);
            }

            if (Parameters.WorkLicense)
            {
                request.Type.Add(CollectBackupRequest.Types.EBackupType.License);
            }

            if (Parameters.WorkTickets)
            {
                request.Type.Add(CollectBackupRequest.Types.EBackupType.Tickets);
            }

            // Backslashes are turned into forward slashes; the same conversion is applied to the
            // file argument on the shell path.
            var target = Parameters.File.Replace("\\", "/");
            // Stays false on every early return and exception, so the finally block deletes the
            // partial file in all non-success cases.
            bool completed = false;
            try
            {
                Log.Debug($"CollectBackup started for node '{Parameters.Host}', target: {target}");

                GrpcChannelIdentity? endpointIdentity = null;
                var call = _root.Grpc.GetStreamingCall<ConfigurationManagerClient, CollectBackupResponse>(
                    (grpc) => grpc.Client.CollectBackup(request, deadline: grpc.Deadline),
                    _root.DeadlineService, CancellationToken.None, out endpointIdentity);

                using (call)
                {
                    ulong totalBytesWritten = 0;
                    ulong totalSizeBytes = 0;
                    int chunks = 0;

                    using (var fs = File.Create(target))
                    {
                        while (await _root.Grpc.MoveNext(endpointIdentity, call).ConfigureAwait(false))
                        {
                            var resp = call.ResponseStream.Current;

                            // A zero TotalSizeBytes means no size in that message; the last
                            // non-zero value announced is kept for validation.
                            if (resp.TotalSizeBytes > 0)
                            {
                                totalSizeBytes = resp.TotalSizeBytes;
                            }

                            var data = resp.ChunkData;
                            var len = data.Length;
                            if (len > 0)
                            {
                                data.WriteTo(fs);
                                // Only bytes actually written are counted, so empty chunks still
                                // increase the chunk count but not the size.
                                totalBytesWritten += (ulong)len;
                            }

                            chunks++;
                            Log.Debug($"Received chunk #{resp.ChunkIndex} of {len} bytes (written: {totalBytesWritten}/{totalSizeBytes}) for node '{Parameters.Host}'");
                        }
                    }

                    // Runs after the file stream is disposed, so the file is closed before a
                    // failure leads the finally block to delete it.
                    var validationError = validateBackupSize(totalBytesWritten, totalSizeBytes);
                    if (validationError != null)
                    {
                        Log.Error(validationError);
                        return validationError;
                    }

                    completed = true;
                    Log.Debug($"CollectBackup completed for node '{Parameters.Host}': {totalBytesWritten} bytes, {chunks} chunks");
                    return "";
                }
            }
            catch (OperationCanceledException cancEx)
            {
                Log.Error(cancEx, $"CollectBackup cancelled or timed out for node '{Parameters.Host}'");
                return $"Operation cancelled or timed out for node '{Parameters.Host}': {cancEx.Message}";
            }
            catch (RpcException rpcEx)
            {
                // RPC errors are returned without being logged here, unlike the other failure
                // branches.
                return rpcEx.ToString();
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"CollectBackup failed for node '{Parameters.Host}'");
                return $"Backup for node '{Parameters.Host}' failed: {ex.Message}";
            }
            finally
            {
                if (!completed)
                {
                    deleteFileSafe(target);
                }
            }
        }
        /// <summary>
        /// Verifies that a completed backup stream contained a usable number of bytes.
        ///
        /// Rejects two degenerate cases that would otherwise be reported as
        /// successful downloads:
        ///   1. Zero bytes received — the Sbl side opened the backup file but
        ///      produced no content. Writing a 0-byte file to disk is useless
        ///      and masks the real problem from the administrator.
        ///   2. Fewer bytes than announced via TotalSizeBytes — the stream was
        ///      likely truncated mid-flight (network drop, deadline exceeded,
        ///      server error while reading the backup contents).
        ///
        /// Returns an error message describing the problem, or null when the
        /// backup is acceptable. The caller is responsible for deleting the
        /// partial file in either failure case — this method only inspects
        /// counters.
        /// </summary>
        /// <param name="bytesWritten">Bytes actually persisted to disk.</param>
        /// <param name="totalSizeBytes">Size announced by the server, or 0 when unknown.</param>
        /// <returns>Error message, or null when validation passes.</returns>
        private string validateBackupSize(ulong bytesWritten, ulong totalSizeBytes)
        {
            if (bytesWritten == 0)
            {
                return $"Backup for node '{Parameters.Host}' is empty (0 bytes received).";
            }

            // Example: 3 000 000 bytes announced and 2 097 152 received is reported as incomplete;
            // when no size was announced, any non-zero total passes.
            if (totalSizeBytes > 0 && bytesWritten != totalSizeBytes)
            {
                return $"Backup for node '{Parameters.Host}' is incomplete: received {bytesWritten} of {totalSizeBytes} bytes.";
            }

            return null;
        }
        /// <summary>
        /// Best-effort cleanup of a partially written backup file. Never throws —
        /// cleanup failures must not mask the original backup error.
        /// </summary>
        /// <param name="path">File path to remove.</param>
        private static void deleteFileSafe(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch
            {
                // Ignored: primary error is already being reported.
            }
        }

        private string runNgpsh()
        {
            string backupParameters = string.Empty;

            if (Parameters.WorkLocal)
            {
                // Each selected part adds a leading space, e.g. local and license give " local
                // license".
                backupParameters += $" local";
            }

            if (Parameters.WorkShared)
            {
                backupParameters += $" shared";
            }

            if (Parameters.WorkLicense)
            {
                backupParameters += $" license";
            }

            if (Parameters.WorkTickets)
            {
                backupParameters += $" tickets";
            }

            if (!Parameters.NewNodeName.IsNullOrEmpty())
            {
                backupParameters += $" new_node_name {quoteArgument(Parameters.NewNodeName)}";
            }

            // The file path is always wrapped in quotes without escaping, while the host goes
            // through quoteArgument.
            string args = $"-ORBDefaultInitRef corbaloc:{_sponsorEndpoints} backup backupJson \"{Parameters.File.Replace("\\", "/")}\" {quoteArgument(Parameters.Host)} {backupParameters}";

            return RunCommand("ngpsh", args, true);
        }

        /// <summary>
        /// Quotes a command line argument when it contains whitespace or quotes.
        /// </summary>
        /// <param name="value">Argument value.</param>
        /// <returns>Value safe to be placed into a command line.</returns>
        private static string quoteArgument(string value)
        {
            // Values with no whitespace or quotes are returned unchanged; null and empty are
            // returned as they are.
            if (string.IsNullOrEmpty(value) || value.IndexOfAny(new[] { ' ', '\t', '\n', '\r', '"' }) < 0)
            {
                return value;
            }

            var builder = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in value)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }

                // Backslashes before a quote are doubled and one more is added to escape the
                // quote, e.g. a\"b becomes "a\\\"b"; backslashes before other characters stay as
                // they are.
                builder.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                backslashes = 0;
                builder.Append(c);
            }

            // Trailing backslashes are doubled so they do not escape the closing quote, e.g. dir\
            // with a space becomes "dir \\".
            builder.Append('\\', backslashes * 2).Append('"');
            return builder.ToString();
        }
    }
}
