/*
 * Exposes a gRPC shared key-value service as an IStorage scoped to one key prefix. Writes go
 * through one unary Commit call that carries the records to set and the records to remove, each
 * with its revision, and a Conflict reply is turned into XConflict. Every read goes through
 * getRecords, which runs a server stream synchronously and rebuilds whole records from chunks. A
 * chunk with index 0 starts a new record and later chunks append to it. The Full view is used
 * where values are read and NamesOnly where only keys and revisions are read.
 */
using Norvivio.Bl.Config;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Connection;
using DRAREREX.BusinessLayer.Contracts.SharedStorage;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.NGP
{
    public class SharedKVStorage : IStorage
    {
        /// <summary>
        /// Sent as ChunkSizeKb in every stream request, so the server is asked for chunks of up to
        /// 1024 KB.
        /// </summary>
        private const ulong CHUNK_SIZE_KB = 1024;

        /// <summary>
        /// Sent as Prefix in every request; SystemConfigurationStorage passes an empty string to
        /// address the top level.
        /// </summary>
        private readonly string _parent;
        private readonly IRootContainer _root;

        public SharedKVStorage(IRootContainer root, string parent)
        {
            _root = root;
            _parent = parent;
        }


        /// <summary>
        /// Each record to set is sent with its value copied into a ByteString. The returned list
        /// holds the key and new revision of every record the server reports as updated.
        /// </summary>
        public IEnumerable<RecordInfo> Commit(IEnumerable<Record> set, IEnumerable<RecordInfo> remove)
        {
            var req = new SharedKVCommitRequest { Prefix = _parent };

            set.ForEach(r => req.Set.Add(new SharedKVRecord
            {
                Key = r.Key,
                Revision = r.Revision,
                Value = Google.Protobuf.ByteString.CopyFrom(r.Value)
            }));

            remove.ForEach(r => req.Removed.Add(new SharedKVRecordInfo { Key = r.Key, Revision = r.Revision }));

            var res = _root.Grpc.Execute<SharedKVStorageService.SharedKVStorageServiceClient,
                SharedKVCommitResponse>(
                client => client.Commit(req, deadline: _root.DeadlineService.Deadline(client, req)));

            // SystemConfigurationStorage catches XConflict in its save loop and retries with
            // refreshed revisions.
            if (res.ErrorCode == SharedKVCommitResponse.Types.EErrorCode.Conflict)
                throw new XConflict("Server rejected provided changes.");

            return res.Updated.Select(u => new RecordInfo { Key = u.Key, Revision = u.Revision }).ToList();
        }

        public IEnumerable<Record> Get()
        {
            return getRecords(ESharedKVRecordView.Full);
        }

        /// <summary>
        /// Keys are sent with empty revisions.
        /// </summary>
        public IEnumerable<Record> Get(IEnumerable<string> keys)
        {
            return getRecords(ESharedKVRecordView.Full, toRecordInfos(keys));
        }

        /// <summary>
        /// Passes the caller's key and revision pairs on to the server as request items.
        /// </summary>
        public IEnumerable<Record> GetIfChanged(IEnumerable<RecordInfo> recInfo)
        {
            return getRecords(ESharedKVRecordView.Full, recInfo);
        }

        /// <summary>
        /// With stopOnSeparator, only the first '/' segment of each key is kept, without
        /// duplicates; for example "AppData/a/b" and "AppData/c" give just "AppData".
        /// </summary>
        public IEnumerable<string> GetNames(bool stopOnSeparator)
        {
            var names = from r in getRecords(ESharedKVRecordView.NamesOnly) select r.Key;

            if (!stopOnSeparator)
                return names;

            const char separator = '/';
            return (from k in names select k.Split(separator)[0] into pres select pres).Distinct();
        }

        public IEnumerable<RecordInfo> GetRevisions(IEnumerable<string> keys)
        {
            return getRecords(ESharedKVRecordView.NamesOnly, toRecordInfos(keys))
                .Select(r => new RecordInfo { Key = r.Key, Revision = r.Revision }).ToList();
        }




        /// <summary>
        /// Blocks the caller until the stream is fully read. A null items leaves the request's
        /// Items empty.
        /// </summary>
        private IEnumerable<Record> getRecords( ESharedKVRecordView view, IEnumerable<RecordInfo> items = null)
        {
            return CallHelper.RunSynchronously(() => getRecordsAsync(view, items));
        }

        private async Task<IEnumerable<Record>> getRecordsAsync(ESharedKVRecordView view, IEnumerable<RecordInfo> items)
        {
            var req = new GetRecordsStreamRequest { Prefix = _parent, View = view, ChunkSizeKb = CHUNK_SIZE_KB };
            items?.ForEach(r => req.Items.Add(new SharedKVRecordInfo { Key = r.Key, Revision = r.Revision }));

            var result = new List<Record>();
            string currentKey = null;
            string currentRevision = null;
            MemoryStream currentStream = null;

            try
            {
                GrpcChannelIdentity identity = null;
                using (var call = _root.Grpc.GetStreamingCall<SharedKVStorageService.SharedKVStorageServiceClient, GetRecordsStreamResponse>(
                          grpc => grpc.Client.GetRecordsStream(req, deadline: grpc.Deadline), _root.DeadlineService,
                          CancellationToken.None, out identity))
                {
                    while (await _root.Grpc.MoveNext(identity, call).ConfigureAwait(false))
                    {
                        var response = call.ResponseStream.Current;

                        // The first message, or any chunk with index 0, closes the record being
                        // built and starts the next one.
                        if (currentKey == null || response.ChunkIndex == 0)
                        {
                            addRecord(result, currentKey, currentRevision, currentStream);

                            currentKey = response.Info?.Key;
                            currentRevision = response.Info?.Revision;

                            // The buffer is preallocated only when TotalSizeBytes fits in an int.
                            // For example, 3,000,000 gives that capacity, while 0 or a value above
                            // int.MaxValue gives 0 and the stream grows as chunks arrive.
                            var capacity = response.TotalSizeBytes > 0 && response.TotalSizeBytes <= int.MaxValue
                                ? (int) response.TotalSizeBytes
                                : 0;
                            currentStream = new MemoryStream(capacity);
                        }

                        if (response.ChunkData != null && response.ChunkData.Length > 0)
                            response.ChunkData.WriteTo(currentStream);
                    }
                }

                // The last record has no following index-0 chunk to flush it, so it is added here.
                addRecord(result, currentKey, currentRevision, currentStream);
            }
            finally
            {
                // Its bytes were already copied out by ToArray in addRecord.
                currentStream?.Dispose();
            }

            return result;
        }

        /// <summary>
        /// A null key is skipped, which covers the call made before any message has arrived. A null
        /// stream gives an empty value.
        /// </summary>
        private static void addRecord(ICollection<Record> result, string key, string revision, MemoryStream data)
        {
            if (key == null)
                return;

            result.Add(new Record
            {
                Key = key,
                Revision = revision,
                Value = data != null ? data.ToArray() : Array.Empty<byte>()
            });
        }

        /// <summary>
        /// Each key becomes a RecordInfo with an empty revision.
        /// </summary>
        private static IEnumerable<RecordInfo> toRecordInfos(IEnumerable<string> keys)
        {
            return keys.Select(k => new RecordInfo { Key = k, Revision = string.Empty });
        }
    }
}
