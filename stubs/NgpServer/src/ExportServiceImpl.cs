// Stand-in for the server's export service: a session exports at once, in memory, to one file named after its format
// (<session>/export.mp4, .avi, .mkv, .exe, .axv, .jpg or .pdf); there is no media here, so the file holds a line of
// text naming each exported camera and the interval, except a JPEG snapshot: the frame the client sent with it, else a
// picture (320x240) naming the camera and the moment, as the media stand-in draws its frames. An archive export whose interval holds nothing recorded in the
// cameras' storages (ArchiveServiceImpl's intervals) fails, as the server's does. The file is downloaded in chunks.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Google.Protobuf;
using Grpc.Core;
using Norvivio.Bl.Mmexport;

namespace NgpServer
{
    internal class ExportServiceImpl : ExportService.ExportServiceBase
    {
        private static readonly Dictionary<StreamType.Types.EFormat, string> StreamExtensions = new Dictionary<StreamType.Types.EFormat, string>
        {
            { StreamType.Types.EFormat.Mkv, ".mkv" }, { StreamType.Types.EFormat.Avi, ".avi" }, { StreamType.Types.EFormat.Exe, ".exe" },
            { StreamType.Types.EFormat.Mp4, ".mp4" }, { StreamType.Types.EFormat.Native, ".axv" }
        };
        private readonly State _state;
        private readonly ArchiveServiceImpl _archive;
        /// <summary>Session id to its state and its file's content.</summary>
        private readonly Dictionary<string, (Norvivio.Bl.Mmexport.State State, byte[] Content)> _sessions =
            new Dictionary<string, (Norvivio.Bl.Mmexport.State, byte[])>();

        public ExportServiceImpl(State state, ArchiveServiceImpl archive)
        {
            _state = state;
            _archive = archive;
        }

        public override Task<StartSessionResponse> StartSession(StartSessionRequest request, ServerCallContext context)
        {
            var options = request.SessionOptions;
            var id = Guid.NewGuid().ToString("N");
            var extension = options.Snapshot != null ? (options.Snapshot.Format == SnapshotType.Types.EFormat.Pdf ? ".pdf" : ".jpg")
                : StreamExtensions.TryGetValue(options.Stream?.Format ?? StreamType.Types.EFormat.Default, out var streamExtension) ? streamExtension : ".mp4";
            var text = options.Archive != null
                ? $"Export of {string.Join(", ", options.Archive.Sources.Select(s => s.Origin))} from {options.Archive.StartTimestamp} to {options.Archive.EndTimestamp} (UTC)"
                : $"Export of {string.Join(", ", options.Live?.Sources.Select(s => s.Origin) ?? new string[0])} live";
            var content = options.Snapshot?.Format == SnapshotType.Types.EFormat.Jpeg ? snapshot(options) : Encoding.UTF8.GetBytes(text + "\n");
            var succeeded = options.Archive == null || options.Archive.Sources.Any(recorded(options.Archive));
            var result = new Result { Succeeded = succeeded };
            if (succeeded)
                result.Files.Add(new Result.Types.File { Path = id + "/export" + extension, Size = (ulong)content.Length, MimeType = "application/octet-stream",
                    MinTimestamp = options.Archive?.StartTimestamp ?? "", MaxTimestamp = options.Archive?.EndTimestamp ?? "" });
            lock (_sessions)
                _sessions[id] = (new Norvivio.Bl.Mmexport.State { State_ = EState.SCompleted, LastFrameTimestamp = options.Archive?.EndTimestamp ?? "", Result = result }, content);
            return Task.FromResult(new StartSessionResponse { StartedSessionId = id });
        }

        public override Task<GetSessionStateResponse> GetSessionState(GetSessionStateRequest request, ServerCallContext context)
        {
            return Task.FromResult(new GetSessionStateResponse { SessionState = session(request.SessionId).State });
        }

        public override Task<StopSessionResponse> StopSession(StopSessionRequest request, ServerCallContext context)
        {
            session(request.SessionId);
            return Task.FromResult(new StopSessionResponse());
        }

        public override Task<DestroySessionResponse> DestroySession(DestroySessionRequest request, ServerCallContext context)
        {
            lock (_sessions)
                _sessions.Remove(request.SessionId);
            return Task.FromResult(new DestroySessionResponse());
        }

        public override async Task DownloadFile(DownloadFileRequest request, IServerStreamWriter<FileChunk> responseStream, ServerCallContext context)
        {
            var (state, content) = session(request.SessionId);
            if (state.Result.Files.All(file => file.Path != request.FilePath))
                throw new RpcException(new Status(StatusCode.NotFound, "No such file: " + request.FilePath));
            var size = (int)Math.Max(1, request.ChunkSizeKb) * 1024;
            for (var index = (int)request.StartFromChunkIndex; index * size < content.Length; index++)
                await responseStream.WriteAsync(new FileChunk { Index = (ulong)index, Data = ByteString.CopyFrom(content, index * size, Math.Min(size, content.Length - index * size)) });
        }

        /// <summary>The JPEG of a snapshot: the frame the client sent, else a picture naming the camera and the moment.</summary>
        private static byte[] snapshot(Options options)
        {
            var sent = options.Snapshot.Settings.FirstOrDefault(setting => setting.Snapshot != null)?.Snapshot.Image;
            if (sent != null && !sent.IsEmpty)
                return sent.ToByteArray();
            var sources = options.Archive?.Sources.Select(source => source.Origin) ?? options.Live?.Sources.Select(source => source.Origin) ?? new string[0];
            using (var picture = new Bitmap(320, 240))
            using (var graphics = Graphics.FromImage(picture))
            using (var stream = new MemoryStream())
            {
                graphics.Clear(Color.FromArgb(32, 32, 96));
                graphics.DrawString(string.Join("\n", sources) + "\n" + (options.Archive?.StartTimestamp ?? DateTime.UtcNow.ToString("yyyyMMdd'T'HHmmss.ffffff")) + " (UTC)",
                    SystemFonts.DefaultFont, Brushes.White, new RectangleF(8, 8, 304, 224));
                picture.Save(stream, ImageFormat.Jpeg);
                return stream.ToArray();
            }
        }

        /// <summary>Whether the archive holds a recorded frame of the source's camera, in one of its storages, within
        /// the export's interval (a snapshot's: its moment).</summary>
        private Func<ArchiveMode.Types.Source, bool> recorded(ArchiveMode mode)
        {
            long time(string text) => (DateTime.ParseExact(text, "yyyyMMdd'T'HHmmss.ffffff", CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal) - new DateTime(1970, 1, 1)).Ticks / 10;
            var begin = time(mode.StartTimestamp);
            var end = mode.EndTimestamp == "" ? begin : time(mode.EndTimestamp);
            return source => _state.Cameras.Items.SelectMany(camera => camera.ArchiveBindings)
                .Where(binding => source.Storages.Contains(binding.Archive.AccessPoint)).SelectMany(binding => binding.Sources)
                .Any(storageSource => storageSource.MediaSource == source.Origin && _archive.IsRecorded(storageSource.AccessPoint, begin, end));
        }

        private (Norvivio.Bl.Mmexport.State State, byte[] Content) session(string id)
        {
            lock (_sessions)
                return _sessions.TryGetValue(id, out var found) ? found : throw new RpcException(new Status(StatusCode.NotFound, "No such session: " + id));
        }
    }
}
