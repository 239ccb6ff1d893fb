using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Mmexport;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Connection;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl
{
    /// <summary>
    /// An export session of the server's export service (declared nowhere; written from IExportSessionController and
    /// its caller, 083's ExportProcessAdapter): Start starts the session with the export options, GetSessionState
    /// reads its state, and the download brings each file of the session's result to the export file path (with the
    /// file's own extension, and a number before it from the second file on) chunk by chunk in the background; Stop
    /// stops the session, Dispose removes it from the server.
    /// </summary>
    internal sealed class ExportSessionController : IExportSessionController
    {
        private const ulong CHUNK_SIZE_KB = 1024;
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<ExportSessionController>();
        private readonly IRootContainer _root;
        private readonly Options _options;
        private readonly string _exportFilePath;
        private readonly CancellationTokenSource _download = new CancellationTokenSource();
        private readonly DownloadState _downloadState = new DownloadState { State = EState.SNone };
        private string _sessionId;
        private Result _result;

        public ExportSessionController(IRootContainer root, Options options, string exportFilePath)
        {
            _root = root;
            _options = options;
            _exportFilePath = exportFilePath;
        }

        public void Start()
        {
            _sessionId = _root.Grpc.Execute((ExportService.ExportServiceClient client) => client.StartSession(
                new StartSessionRequest { SessionOptions = _options }, null, _root.DeadlineService.Deadline(client))).StartedSessionId;
        }

        public State GetSessionState()
        {
            var state = _root.Grpc.Execute((ExportService.ExportServiceClient client) => client.GetSessionState(
                new GetSessionStateRequest { SessionId = _sessionId }, null, _root.DeadlineService.Deadline(client))).SessionState;
            _result = state.Result;
            return state;
        }

        public void StartDownload()
        {
            _downloadState.State = EState.Downloading;
            Task.Run(() => downloadAsync(_download.Token));
        }

        public DownloadState GetDownloadState() => _downloadState;

        public void StopDownload() => _download.Cancel();

        public void Stop()
        {
            if (_sessionId != null)
                _root.Grpc.Execute((ExportService.ExportServiceClient client) => client.StopSession(
                    new StopSessionRequest { SessionId = _sessionId }, null, _root.DeadlineService.Deadline(client)));
        }

        public void Dispose()
        {
            _download.Cancel();
            if (_sessionId == null)
                return;
            try
            {
                _root.Grpc.Execute((ExportService.ExportServiceClient client) => client.DestroySession(
                    new DestroySessionRequest { SessionId = _sessionId }, null, _root.DeadlineService.Deadline(client)));
            }
            catch (Exception e)
            {
                Log.Error(e, "Export session could not be removed");
            }
        }

        private async Task downloadAsync(CancellationToken token)
        {
            try
            {
                var files = new List<Result.Types.File>();
                var total = _result.Files.Aggregate(0UL, (sum, file) => sum + file.Size);
                var received = 0UL;
                foreach (var file in _result.Files)
                {
                    var path = _exportFilePath + (files.Count > 0 ? "_" + files.Count : "") + Path.GetExtension(file.Path);
                    using (var output = File.Create(path))
                    using (var call = _root.Grpc.GetStreamingCall((IGrpcClient<ExportService.ExportServiceClient> grpc) => grpc.Client.DownloadFile(
                               new DownloadFileRequest { SessionId = _sessionId, FilePath = file.Path, ChunkSizeKb = CHUNK_SIZE_KB }, null, grpc.Deadline, token),
                               _root.DeadlineService, token, out var channelId))
                    {
                        while (await _root.Grpc.MoveNext(channelId, call).ConfigureAwait(false))
                        {
                            call.ResponseStream.Current.Data.WriteTo(output);
                            received += (ulong)call.ResponseStream.Current.Data.Length;
                            _downloadState.Progress = total == 0 ? 100 : (int)(received * 100 / total);
                        }
                    }
                    files.Add(new Result.Types.File(file) { Path = path });
                }
                _downloadState.Files = files;
                _downloadState.State = EState.Completed;
            }
            catch (Exception e)
            {
                Log.Error(e, "Export download failed");
                _downloadState.Aborted = true;
            }
        }
    }
}
