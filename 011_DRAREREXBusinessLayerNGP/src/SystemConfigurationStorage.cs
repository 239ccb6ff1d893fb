/*
 * Keeps system configuration as serialized node values in the shared key-value storage, under one
 * root prefix, using optimistic revisions. The constructor first tries to move keys from legacy
 * top-level names into AppData. If that fails, it picks the first existing root among AppData,
 * INTELLECTX and the obsolete name. Reads deserialize a record and cache its revision in
 * _recordRevisions. Saves fill each record's revision from that cache or from the server, commit
 * under a lock, and cache the revisions the commit returns. Background saves are counted,
 * conflicts are retried with refreshed revisions, async failures raise
 * CommittingDeferredChangesFailed, and Dispose cancels pending work.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.SharedStorage;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.NGP
{
    public partial class SystemConfigurationStorage : ISystemConfigurationStorage, IDisposable
    {
        private const string OBSOLETE_SYSTEM_NAME = "LANRINIX";
        private const string ROOT_NAME = "AppData";
        private const string NGP_SERVICES_SETTINGS = "NgpServicesSettings";

        /// <summary>
        /// Scoped to the chosen root name, so node keys are relative to it.
        /// </summary>
        private readonly DRAREREX.BusinessLayer.Contracts.SharedStorage.IStorage _storage;
        private readonly CancellationTokenSource _cancellationToken;

        /// <summary>
        /// Maps node key to its last known revision. It is filled by successful reads, by commit
        /// results and by refreshRevisions, and it is read when revisions are stamped onto records
        /// before a commit.
        /// </summary>
        private readonly ConcurrentDictionary<string, string> _recordRevisions = new ConcurrentDictionary<string, string>();
        private bool _isDisposed;
        /// <summary>
        /// Serializes commits, so stamping revisions and committing happen as one step across
        /// concurrent saves.
        /// </summary>
        private readonly object _storageSync = new object();
        /// <summary>
        /// Changed only through Interlocked by SaveBatchAsync and read by
        /// AnyIncompleteDeferredSaveChanges.
        /// </summary>
        private int _activeSaveTaskCount;
        private readonly IRootContainer _root;



        public string Domain
        {
            get { return _root.DomainName; }
        }

        /// <summary>
        /// The rename returns true when there was nothing to move or the move was committed, and
        /// the root then stays AppData. RootPath adds "roles/" in front of the root name, for
        /// example "roles/AppData", while the storage prefix is the bare name.
        /// </summary>
        public SystemConfigurationStorage(IRootContainer root)
        {
            _root = Guard.ArgumentNotNull(root, nameof(root));

            var rootName = ROOT_NAME;
            var renameRoot = renameLegacyStorageName();
            if (!renameRoot)
            {
                var storage = getSharedStorage("");
                var roots = storage.GetNames(true).ToList();
                rootName = new[] {ROOT_NAME, "IntellectX".ToUpper(), OBSOLETE_SYSTEM_NAME}.FirstOrDefault(name => roots.Contains(name)) ?? ROOT_NAME;
            }
            RootPath = $"roles/{rootName}";

            _storage = getSharedStorage(rootName);

            _cancellationToken = new CancellationTokenSource();
        }

        public string RootPath { get; }

        private IStorage getSharedStorage(string parent)
        {
            return new SharedKVStorage(_root, parent);
        }

        /// <summary>
        /// Every top-level name other than NgpServicesSettings and AppData counts as an old prefix.
        /// All records are read with values, and each key outside AppData and NgpServicesSettings
        /// is deleted and re-set under AppData; for example "LANRINIX/x/y" becomes "AppData/x/y".
        /// Any exception, including a commit conflict, is logged and returns false.
        /// </summary>
        private bool renameLegacyStorageName()
        {
            try
            {
                var storage = getSharedStorage("");
                var roots = storage.GetNames(true).ToList();
                // Longest first, so the lookup below matches the longest old prefix of a key.
                var droOldPrefixes = roots.Except(new[] { NGP_SERVICES_SETTINGS, ROOT_NAME })
                    .OrderByDescending(name => name.Length).ToList();

                if (!droOldPrefixes.Any())
                    return true;

                var keyValueRecords = storage.Get().ToList();
                // Existing AppData records, indexed by key so a moved record can take over the
                // revision of the record it replaces.
                var newDroRecords =
                    keyValueRecords.Where(record => record.Key.StartsWith(ROOT_NAME + "/"))
                        .ToDictionary(r => r.Key, r => r);
                var deleted = new List<RecordInfo>();
                var updated = new Dictionary<string, Record>();

                foreach (var record in keyValueRecords.Where(record =>
                    !record.Key.StartsWith(ROOT_NAME) && !record.Key.StartsWith(NGP_SERVICES_SETTINGS)))
                {
                    deleted.Add(new RecordInfo { Key = record.Key, Revision = record.Revision });
                    var oldPrefix = droOldPrefixes.First(name => record.Key.StartsWith(name));
                    // Only the leading old prefix is swapped; later occurrences in the key are kept.
                    record.Key = ROOT_NAME + record.Key.Substring(oldPrefix.Length);
                    // Taking the existing record's revision lets the commit overwrite it; an empty
                    // revision is used when no record exists under the new key.
                    record.Revision = newDroRecords.TryGetValue(record.Key, out var newDroRecord)
                        ? newDroRecord.Revision
                        : "";
                    // Keyed by the new key, so if "LANRINIX/a" and "INTELLECTX/a" both map to
                    // "AppData/a", the later record wins while both old keys are still deleted.
                    updated[record.Key] = record;
                }

                // Deletions and moved records go in one commit.
                storage.Commit(updated.Values, deleted);
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Renaming legacy storage name failed. No changes was made");
            }

            return false;
        }

        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<SystemConfigurationStorage>();

        public event EventHandler CommittingDeferredChangesFailed;

        /// <summary>
        /// The flag makes repeated calls do nothing. Cancelling stops retry loops and Task.Run work
        /// that has not started.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }

            _cancellationToken.Cancel();
            _cancellationToken.Dispose();
            _isDisposed = true;
        }

        public bool AnyIncompleteDeferredSaveChanges()
        {
            return _activeSaveTaskCount > 0;
        }

        public bool TryGetValue<T>(string node, SerializationFormat serializationFormat, out T value)
        {
            return tryGetRecordValue(node, serializationFormat, out _, out value);
        }

        /// <summary>
        /// The first record returned for the key is used, and an empty revision is treated as not
        /// found. Exceptions, including an empty result, are logged and give false.
        /// </summary>
        private bool tryGetRecord(string node, out Record record)
        {
            try
            {
                record = _storage.Get(new[] { node }).First();
                return record.Revision != string.Empty;
            }
            catch (Exception exception)
            {
                Log.Warn(exception, $"Cannot get storage record with key '{node}'");
            }
            record = null;
            return false;
        }

        /// <summary>
        /// Serializes with Gzip by default and, unless saveSync is set, saves in the background
        /// without awaiting.
        /// </summary>
        public void SaveNodeValue(string node, object value, bool saveSync = false, SerializationFormat serializationFormat = SerializationFormat.Gzip)
        {
            SaveNodeStream(node, value.SerializeObject(serializationFormat), saveSync);
        }

        /// <summary>
        /// The value stays default on any failure. The revision is cached only after
        /// deserialization succeeds.
        /// </summary>
        private bool tryGetRecordValue<T>(string node, SerializationFormat serializationFormat, out Record record, out T value)
        {
            value = default(T);

            if (!tryGetRecord(node, out record))
                return false;

            try
            {
                // Wraps the record's byte array read-only rather than copying it.
                using (var stream = new MemoryStream(record.Value, 0, record.Value.Length, false, true))
                {
                    value = stream.DeserializeObject<T>(serializationFormat);
                    _recordRevisions[node] = record.Revision;
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Warn(ex, $"Error occurred while trying to deserialize {node}");
            }

            return false;
        }

        public void SaveNodeStream(string node, Stream stream, bool saveSync = false)
        {
            var batch = BeginSave();
            batch.Put(node, stream);
            if (saveSync)
            {
                SaveBatch(batch);
            }
            else
            {
                // Not awaited; failures surface through CommittingDeferredChangesFailed instead of
                // this call.
                SaveBatchAsync(batch);
            }
        }

        public SaveBatch BeginSave()
        {
            return new SaveBatch();
        }

        /// <summary>
        /// The count rises before the task starts and falls in finally, so it stays accurate on
        /// failure. Cancellation before Task.Run starts is also caught and reported as a failed
        /// deferred commit.
        /// </summary>
        public async Task SaveBatchAsync(SaveBatch batch, bool overwrite = false)
        {
            Interlocked.Increment(ref _activeSaveTaskCount);

            try
            {
                await Task.Run(() => { saveBatchInternal(batch, overwrite); }, _cancellationToken.Token);
            }
            catch (Exception exception)
            {
                onCommitingDeferredChangesFailed(exception);
            }
            finally
            {
                Interlocked.Decrement(ref _activeSaveTaskCount);
            }
        }

        private void onCommitingDeferredChangesFailed(Exception exception)
        {
            Log.Error(exception, $"Committing deferred changes failed");
            CommittingDeferredChangesFailed.Call(this);
        }

        public void SaveBatch(SaveBatch batch, bool overwrite = false)
        {
            saveBatchInternal(batch, overwrite);
        }


        /// <summary>
        /// An empty batch returns at once. Each attempt checks cancellation, stamps revisions and
        /// commits inside the lock. On XConflict it retries up to three times, with revisions
        /// refreshed from the server and a 100 ms wait, so at most four commits are tried before
        /// the conflict is rethrown.
        /// </summary>
        private void saveBatchInternal(SaveBatch batch, bool overwrite)
        {
            if (batch.IsEmpty())
                return;

            var overwriteNow = overwrite;
            var retryCount = 0;
            do
            {
                try
                {
                    lock (_storageSync)
                    {
                        if (_cancellationToken.IsCancellationRequested)
                            break;
                        // Put and delete records are both Record objects, so stamping revisions
                        // here changes the same objects passed to Commit.
                        var modifiedRecodes = batch.PutRecords.Concat(batch.DeleteRecords).ToList();
                        setCurrentRevision(modifiedRecodes, overwriteNow);
                        _storage.Commit(batch.PutRecords, batch.DeleteRecords.Select(d => new RecordInfo {Key = d.Key, Revision = d.Revision} )).ForEach(rec => _recordRevisions[rec.Key] = rec.Revision);
                    }
                }
                catch (XConflict)
                {
                    if (retryCount < 3)
                    {
                        retryCount++;
                        overwriteNow = true;
                        Log.Trace($"Trying reload SharedKVStorage to get new revision and continue save transaction. Attempt {retryCount}");
                        // Returns early when the token is cancelled, and the loop condition then
                        // ends the retries.
                        _cancellationToken.Token.WaitHandle.WaitOne(100);
                        continue;
                    }
                    throw;
                }
                catch (InvalidSponsorHostException e)
                {
                    Log.Error(e, "Invalid sponsor host error");
                    throw;
                }
                break;
            } while (!_cancellationToken.IsCancellationRequested);
        }

        /// <summary>
        /// With overwrite, revisions for all keys are fetched from the server first. Without it,
        /// cached revisions are used and only keys missing from the cache are fetched, in one call.
        /// A key still unknown after that is given an empty revision.
        /// </summary>
        private void setCurrentRevision(List<Record> records, bool overwrite)
        {
            if (overwrite)
            {
                refreshRevisions(records.Select(r => r.Key));
            }

            var missingRecords = new List<Record>();
            records.ForEach(record =>
            {
                if (_recordRevisions.TryGetValue(record.Key, out var revision))
                {
                    record.Revision = revision;
                    return;
                }
                record.Revision = string.Empty;
                missingRecords.Add(record);
            });
            
            if (!overwrite && missingRecords.Count > 0)
            {
                refreshRevisions(missingRecords.Select(rec => rec.Key));
                missingRecords.ForEach(rec => rec.Revision = _recordRevisions.TryGetValue(rec.Key, out var revision) ?  revision : string.Empty);
            }
        }

        /// <summary>
        /// A key the server does not return keeps whatever revision was cached for it before.
        /// </summary>
        private void refreshRevisions(IEnumerable<string> keys)
        {
            _storage.GetRevisions(keys).ForEach(rec => _recordRevisions[rec.Key] = rec.Revision);
        }
    }
}
