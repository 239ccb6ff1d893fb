// Stand-in for the server's configuration manager (backup and restore of its configuration): CollectBackup streams
// the configuration the stand-in holds (its cameras and layouts, as one JSON text) in chunks; RestoreBackup takes
// such a stream back and puts its cameras and layouts in place of the held ones.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Google.Protobuf;
using Grpc.Core;
using Newtonsoft.Json.Linq;
using Norvivio.Bl.Domain;
using Norvivio.Bl.Layout;
using Norvivio.Bl.Maintenance;

namespace NgpServer
{
    internal class ConfigurationManagerImpl : ConfigurationManager.ConfigurationManagerBase
    {
        private static readonly JsonParser Parser = new JsonParser(JsonParser.Settings.Default.WithIgnoreUnknownFields(true));
        private readonly State _state;

        public ConfigurationManagerImpl(State state)
        {
            _state = state;
        }

        public override async Task CollectBackup(CollectBackupRequest request, IServerStreamWriter<CollectBackupResponse> responseStream, ServerCallContext context)
        {
            if (request.Node != _state.Node.Status.NodeName)
                throw new RpcException(new Status(StatusCode.NotFound, $"No node '{request.Node}'"));
            byte[] data;
            lock (_state.Lock)
                data = Encoding.UTF8.GetBytes(new JObject { ["cameras"] = JObject.Parse(JsonFormatter.Default.Format(_state.Cameras)),
                    ["layouts"] = JObject.Parse(JsonFormatter.Default.Format(_state.Layouts)) }.ToString());
            int chunk = (int)Math.Max(1, request.ChunkSizeKb) * 1024;
            for (int i = 0; i * chunk < data.Length; i++)
            {
                await responseStream.WriteAsync(new CollectBackupResponse
                {
                    TotalSizeBytes = i == 0 ? (ulong)data.Length : 0,
                    ChunkIndex = (uint)i,
                    ChunkData = ByteString.CopyFrom(data, i * chunk, Math.Min(chunk, data.Length - i * chunk))
                });
            }
        }

        public override async Task<RestoreBackupResponse> RestoreBackup(IAsyncStreamReader<RestoreBackupRequest> requestStream, ServerCallContext context)
        {
            var data = new MemoryStream();
            while (await requestStream.MoveNext())
                requestStream.Current.ChunkData.WriteTo(data);
            JObject backup;
            try
            {
                backup = JObject.Parse(Encoding.UTF8.GetString(data.ToArray()));
            }
            catch (Exception e)
            {
                throw new RpcException(new Status(StatusCode.InvalidArgument, "Not a backup: " + e.Message));
            }
            var cameras = Parser.Parse<ListCamerasResponse>(backup["cameras"].ToString());
            var layouts = Parser.Parse<ListLayoutsResponse>(backup["layouts"].ToString());
            lock (_state.Lock)
            {
                _state.Cameras.Items.Clear();
                _state.Cameras.Items.Add(cameras.Items);
                _state.Layouts.Items.Clear();
                _state.Layouts.Items.Add(layouts.Items);
            }
            return new RestoreBackupResponse();
        }
    }
}
