/*
 * Restores a backup file onto a host by one of two routes, chosen by Parameters.UseNgpsh. The
 * default route uses a gRPC client-streaming call. It sends one initial message with the node, the
 * total size and the selected restore kinds, then the file in chunks of at most 1 MiB, then
 * completes the request stream and awaits the server reply. The other route builds an ngpsh
 * command line from the same six flags and passes it to RunCommand. The gRPC route returns an
 * empty string on success and error text otherwise.
 */
using Norvivio.Bl.Config;
using Norvivio.Bl.Maintenance;
using Grpc.Core;
using DRAREREX.Application.BackupTool.Contracts;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Connection;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Application.BackupTool.Restore
{
    internal class RestoreProcessor : ProcessorBase<RestoreParameters>, IRestoreProcessor, IConfigProcessor
    {
        /// <summary>
        /// 1048576 bytes is 1 MiB; one buffer of this size is reused for every chunk.
        /// </summary>
        private const int OPTIMAL_CHUNK_SIZE_BYTE = 1048576;
        private const int DELAY = 100;
        /// <summary>
        /// Each chunk gets up to three reads with 100 ms between them. A chunk that keeps returning
        /// 0 bytes therefore waits 200 ms in total before giving up.
        /// </summary>
        private const int MAX_ATTEMPTS = 3;

        public RestoreProcessor(RestoreParameters parameters, string sponsorEndpoints,
            IBaseRootContainer root)
            : base(parameters, sponsorEndpoints, root)
        {
            
        }

        public string DoWork()
        {
            if (!Parameters.UseNgpsh)
                return CallHelper.RunSynchronously(runAsync);
            return runNgpsh();
        }
        
        /// <summary>
        /// Reads a chunk of the file asynchronously, retrying when zero bytes are returned.
        /// </summary>
        private async Task<int> readWithRetryAsync(FileStream fileStream, byte[] buffer, int bytesToRead, CancellationToken token)
        {
            int attempt = 1;
            
            while (attempt <= MAX_ATTEMPTS)
            {
                int bytesRead = await fileStream.ReadAsync(buffer, 0, bytesToRead, token);
                
                if (bytesRead > 0)
                {
                    // Successfully read some bytes - return
                    return bytesRead;
                }
                
                // If this is not the last attempt, log warning and retry after delay
                if (attempt < MAX_ATTEMPTS)
                {
                    Log.Warn($"ReadAsync returned 0 bytes on attempt {attempt}/{MAX_ATTEMPTS}, retrying in {DELAY}ms...");
                    await Task.Delay(DELAY, token);
                }
                
                attempt++;
            }
            
            // All retry attempts failed - return 0 to indicate end of stream or persistent issue
            Log.Error($"ReadAsync failed after {MAX_ATTEMPTS} attempts");
            return 0;
        }

        private async Task<string> runAsync()
        {
            CancellationToken token = new CancellationToken();
            
            try
            {
                // Backslashes become forward slashes before the file is opened; runNgpsh applies
                // the same conversion to its file argument.
                using (FileStream fileStream = File.OpenRead(Parameters.File.Replace("\\", "/")))
                {
                    Log.Debug($"File size: {fileStream.Length} bytes");
                    
                    // Build the initial request
                    var initialRequest = new RestoreBackupRequest()
                    {
                        InitialData = new RestoreBackupRequest.Types.InitialData
                        {
                            Node = Parameters.Host,
                            TotalSizeBytes = (ulong)fileStream.Length
                        }
                    };
                    
                    // Each set flag appends one restore kind, in the order Local, Shared, License,
                    // TicketsDb, DeleteLocal, DeleteShared. This matches the keyword order in
                    // runNgpsh. With no flag set, the list is empty.
                    if (Parameters.WorkLocal)
                        initialRequest.InitialData.Type.Add(RestoreBackupRequest.Types.ERestoreType.Local);
                    
                    if(Parameters.WorkShared)
                        initialRequest.InitialData.Type.Add(RestoreBackupRequest.Types.ERestoreType.Shared);
                    
                    if(Parameters.WorkLicense)
                        initialRequest.InitialData.Type.Add(RestoreBackupRequest.Types.ERestoreType.License);
                    
                    if(Parameters.WorkTickets)
                        initialRequest.InitialData.Type.Add(RestoreBackupRequest.Types.ERestoreType.TicketsDb);
                    
                    if (Parameters.DeleteLocal)
                        initialRequest.InitialData.Type.Add(RestoreBackupRequest.Types.ERestoreType.DeleteLocal);
                    
                    if(Parameters.DeleteShared)
                        initialRequest.InitialData.Type.Add(RestoreBackupRequest.Types.ERestoreType.DeleteShared);

                    GrpcChannelIdentity channelIdentity = null;
                    // channelIdentity is filled by this call and is passed back on every
                    // WriteAsync for this stream.
                    var client = _root.Grpc.GetClientStreamingCall<ConfigurationManager.ConfigurationManagerClient, RestoreBackupRequest, RestoreBackupResponse>(c => c.RestoreBackup(), out channelIdentity);

                    try
                    {
                        // The initial message goes first and carries no file bytes; every later
                        // message carries only ChunkData.
                        await _root.Grpc.WriteAsync(channelIdentity, client, initialRequest);

                        byte[] buffer = new byte[OPTIMAL_CHUNK_SIZE_BYTE];
                        
                        // Position advances with each read. Example: a 2,621,440-byte file is sent
                        // as 1,048,576, 1,048,576 and 524,288 bytes, with the last read limited by
                        // the remaining length.
                        while (fileStream.Position < fileStream.Length)
                        {
                            // Calculate how many bytes to read in this iteration
                            int bytesToRead = (int)Math.Min(OPTIMAL_CHUNK_SIZE_BYTE, fileStream.Length - fileStream.Position);
                            
                            // Use retry logic to read the next chunk
                            int bytesRead = await readWithRetryAsync(fileStream, buffer, bytesToRead, token);
                            
                            // Returning here still runs the finally block and the using block. The
                            // call is disposed and the file closed without completing the request
                            // stream.
                            if (bytesRead == 0)
                            {
                                // If we still got 0 bytes after retries, this indicates a serious problem
                                Log.Error($"Failed to read file after retries. Position: {fileStream.Position}/{fileStream.Length}");
                                return $"Failed to read file: position {fileStream.Position}/{fileStream.Length}";
                            }
                            
                            Log.Debug($"Sending chunk of {bytesRead} bytes (position: {fileStream.Position}/{fileStream.Length})");
                            
                            // CopyFrom copies only the first bytesRead bytes, so the next read can
                            // safely overwrite the shared buffer.
                            await _root.Grpc.WriteAsync(channelIdentity, client, new RestoreBackupRequest
                            {
                                ChunkData = Google.Protobuf.ByteString.CopyFrom(buffer, 0, bytesRead)
                            });
                        }
                        
                        Log.Debug($"File reading completed successfully ({fileStream.Position} bytes), completing request stream");
                        
                        // Complete request stream
                        await client.RequestStream.CompleteAsync().ConfigureAwait(false);
                        
                        // Wait for server response
                        Log.Debug("Waiting for server response...");
                        // Awaiting the response surfaces a server-side failure as an RpcException,
                        // which the catch below turns into the returned text.
                        await client.ResponseAsync.ConfigureAwait(false);
                        Log.Debug("Server response received successfully");
                    }
                    finally
                    {
                        // This runs on success, on exceptions and on the early return alike.
                        client?.Dispose();
                    }
                }
            }
            catch (TaskCanceledException ex)
            {
                // TaskCanceledException derives from OperationCanceledException, so it is caught
                // first to keep its own message.
                Log.Error(ex, "Restore backup operation was cancelled or timed out");
                return $"Operation cancelled or timed out: {ex.Message}";
            }
            catch (OperationCanceledException ex)
            {
                Log.Error(ex, "Restore backup operation was cancelled");
                return $"Operation cancelled: {ex.Message}";
            }
            catch (RpcException ex)
            {
                // The exception's full text becomes the result; it is not logged here.
                return ex.ToString();
            }

            // An empty string marks success.
            return "";
        }

        private string runNgpsh()
        {
            // Each set flag adds a space-prefixed keyword; for example, WorkLocal and WorkLicense
            // give " local license".
            string corners = string.Empty;
            if(Parameters.WorkLocal)
                corners = $"{corners} local";
            
            if(Parameters.WorkShared)
                corners = $"{corners} shared";

            if(Parameters.WorkLicense)
                corners = $"{corners} license";
            
            if(Parameters.WorkTickets)
                corners = $"{corners} tickets";

            if(Parameters.DeleteLocal)
                corners = $"{corners} deleteLocal";
            
            if(Parameters.DeleteShared)
                corners = $"{corners} deleteShared";

            // Example with endpoints E, host H, file C:\b\x.json and only WorkLocal set:
            // -ORBDefaultInitRef corbaloc:E backup restoreJson "C:/b/x.json" H  local. The double
            // space before local comes from the leading space in corners.
            string arguments = $"-ORBDefaultInitRef corbaloc:{_sponsorEndpoints} backup restoreJson \"{Parameters.File.Replace("\\", "/")}\" {Parameters.Host} {corners}";

            return RunCommand("ngpsh", arguments, true, null);
        }
    }
}
