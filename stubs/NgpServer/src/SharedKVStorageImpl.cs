// Stand-in for the server's shared key-value storage, where the client keeps its settings: records by prefix and
// key, each with a revision that a change must name (else the commit conflicts), kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Google.Protobuf;
using Grpc.Core;
using Norvivio.Bl.Config;

namespace NgpServer
{
    internal class SharedKVStorageImpl : SharedKVStorageService.SharedKVStorageServiceBase
    {
        private readonly Dictionary<string, Dictionary<string, SharedKVRecord>> _records = new Dictionary<string, Dictionary<string, SharedKVRecord>>();

        public override Task<ListRecordsResponse> ListRecords(ListRecordsRequest request, ServerCallContext context)
        {
            lock (_records)
                return Task.FromResult(new ListRecordsResponse { Items = { select(request.Prefix, request.View, null) } });
        }

        public override Task<BatchGetRecordsResponse> BatchGetRecords(BatchGetRecordsRequest request, ServerCallContext context)
        {
            lock (_records)
                return Task.FromResult(new BatchGetRecordsResponse { Items = { select(request.Prefix, request.View, request.Items) } });
        }

        /// <summary>Each record goes as chunks of at most ChunkSizeKb kilobytes (all of it at once when 0).</summary>
        public override async Task GetRecordsStream(GetRecordsStreamRequest request, IServerStreamWriter<GetRecordsStreamResponse> responseStream, ServerCallContext context)
        {
            List<SharedKVRecord> records;
            lock (_records)
                records = select(request.Prefix, request.View, request.Items).ToList();
            foreach (var record in records)
            {
                var value = record.Value.ToByteArray();
                var chunk = request.ChunkSizeKb > 0 ? (int)request.ChunkSizeKb * 1024 : Math.Max(value.Length, 1);
                for (int index = 0, offset = 0; index == 0 || offset < value.Length; index++, offset += chunk)
                {
                    await responseStream.WriteAsync(new GetRecordsStreamResponse
                    {
                        Info = new SharedKVRecordInfo { Key = record.Key, Revision = record.Revision },
                        TotalSizeBytes = (ulong)value.Length,
                        ChunkIndex = (ulong)index,
                        ChunkData = ByteString.CopyFrom(value, offset, Math.Min(chunk, value.Length - offset))
                    });
                }
            }
        }

        public override Task<SharedKVCommitResponse> Commit(SharedKVCommitRequest request, ServerCallContext context)
        {
            lock (_records)
            {
                if (!_records.TryGetValue(request.Prefix, out var records))
                    _records[request.Prefix] = records = new Dictionary<string, SharedKVRecord>();
                string revision(string key) => records.TryGetValue(key, out var stored) ? stored.Revision : "";
                if (request.Set.Any(r => r.Revision != revision(r.Key)) || request.Removed.Any(r => r.Revision != revision(r.Key)))
                    return Task.FromResult(new SharedKVCommitResponse { ErrorCode = SharedKVCommitResponse.Types.EErrorCode.Econflict });

                var response = new SharedKVCommitResponse();
                foreach (var record in request.Set)
                {
                    records[record.Key] = new SharedKVRecord { Key = record.Key, Revision = Guid.NewGuid().ToString("N"), Value = record.Value };
                    response.Updated.Add(new SharedKVRecordInfo { Key = record.Key, Revision = records[record.Key].Revision });
                }
                foreach (var record in request.Removed)
                    records.Remove(record.Key);
                return Task.FromResult(response);
            }
        }

        /// <summary>
        /// The records of the prefix: all, or those of items whose revision is empty or differs from the stored one;
        /// the stripped view leaves the values out.
        /// </summary>
        private IEnumerable<SharedKVRecord> select(string prefix, ESharedKVRecordView view, ICollection<SharedKVRecordInfo> items)
        {
            if (!_records.TryGetValue(prefix, out var records))
                return Enumerable.Empty<SharedKVRecord>();
            var selected = items == null || items.Count == 0
                ? records.Values
                : items.Where(i => records.TryGetValue(i.Key, out var r) && (i.Revision == "" || i.Revision != r.Revision)).Select(i => records[i.Key]);
            return selected.Select(r => view == ESharedKVRecordView.EshkvStripped ? new SharedKVRecord { Key = r.Key, Revision = r.Revision } : r.Clone()).ToList();
        }
    }
}
