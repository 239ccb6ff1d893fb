/*
 * Persists heat-map configuration and sample messages through one Storage context that lives as
 * long as the service. A configuration write upserts the domain, server, area and region
 * directories, then the detector, its snapshot and its zones, saves them together and detaches the
 * detector. A detector or zone message inserts one sample row. Three per-instance dictionaries
 * keyed by source Uid cache database ids and last-seen times; each is filled from the database on
 * the first message for a Uid and updated after a successful save. Change detection and validation
 * are off except while a configuration write runs.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Infrastructure;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Avgx.Bugslayer.Logging;
using Drarerex.Analytics.DataAccess.Model;
using Drarerex.Analytics.DataAccess.Model.HeatMap;
using Drarerex.Analytics.DataContract;
using Drarerex.Analytics.DataContract.Exceptions;
using Drarerex.Analytics.DataContract.HeatMap;
using Drarerex.Analytics.DataContract.Messaging;

namespace Drarerex.Analytics.DataAccess.BL
{
    public class HeatMapDataWriterService : IHeatMapDataWriterService, IDisposable
    {
        /// <summary>
        /// Source Uid to database id, filled on the first message for a Uid; detector and zone
        /// writes share this map.
        /// </summary>
        private Dictionary<System.Guid, int> _sourceUid2IdMap = new Dictionary<System.Guid, int>();

        /// <summary>
        /// Last accepted configuration time per source, in UTC, used to reject older configuration
        /// messages.
        /// </summary>
        private Dictionary<System.Guid, System.DateTime> _sourceUid2LastConfigMap = new Dictionary<System.Guid, System.DateTime>();
        /// <summary>
        /// Last written sample time per source, in local time as stored; detector and zone writes
        /// share this map too.
        /// </summary>
        private Dictionary<System.Guid, System.DateTime> _sourceUid2LastMessageMap = new Dictionary<System.Guid, System.DateTime>();

        private Storage _storage;

        /// <summary>
        /// The context is created once here and reused by every write until Dispose.
        /// </summary>
        public HeatMapDataWriterService(IDbContextFactory<Storage> db)
        {
            _storage = db.Create();
            // With lazy loading, proxies, automatic change detection and save validation off, Add
            // and SaveChanges on sample rows skip scanning the tracked entities.
            _storage.Configuration.LazyLoadingEnabled = false;
            _storage.Configuration.ProxyCreationEnabled = false;
            _storage.Configuration.AutoDetectChangesEnabled = false;
            _storage.Configuration.ValidateOnSaveEnabled = false;
        }

        private bool _disposed;

        /// <summary>
        /// Only the first call acts; a call from the finalizer (disposing false) leaves the context
        /// alone.
        /// </summary>
        private void dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing && _storage != null)
                {
                    _storage.Dispose();
                    _storage = null;
                    
                }

                _disposed = true;
            }
        }

        public void Dispose()
        {
            dispose(true);
            System.GC.SuppressFinalize(this);
        }

        ~HeatMapDataWriterService()
        {
            dispose(false);
        }

        /// <summary>
        /// Rejects stale configurations, then upserts the directory hierarchy, the detector, its
        /// snapshot and its zones in one SaveChanges.
        /// </summary>
        public void Write(ConfigurationMessage conf)
        {
            Trace.Assert(_storage != null, "Storage must be not null.");
            Trace.Assert(conf.Source is Drarerex.Analytics.DataContract.HeatMap.Detector, "conf.Source should be Drarerex.Analytics.DataContract.HeatMap.Detector");
            try
            {
                // Turned on only for this write; the finally block turns both off again so later
                // sample writes run without them.
                _storage.Configuration.AutoDetectChangesEnabled = true;
                _storage.Configuration.ValidateOnSaveEnabled = true;

                // Проверяем время конфигурации
                if (!_sourceUid2LastConfigMap.TryGetValue(conf.Source.Uid, out DateTime lastConfigTime))
                {
                    // On a cache miss the stored ModifiedDate is read; with no stored row
                    // FirstOrDefault gives DateTime.MinValue, so a new source always passes the
                    // check.
                    lastConfigTime = _storage.Sources.Where(source => source.Uid == conf.Source.Uid).Select(source => source.ModifiedDate).FirstOrDefault();
                }
                // Equal times pass. Example: stored 10:00 UTC, message at 09:59 UTC gives
                // OldMessageException; a message at 10:00 is written again.
                if (conf.Time.UtcDateTime < lastConfigTime)
                {
                    throw new OldMessageException("new ConfigurationMessage's time is less than stored in database.");
                }

                // Записываем домен
                _storage.Directories.AddOrUpdate(
                    null, // сервер-родитель от домена всегда пустой.
                    conf.Domain,
                    conf.Time);
                // Записываем сервер
                _storage.Directories.AddOrUpdate(
                    conf.Domain, // домен-родитель
                    conf.Server,
                    conf.Time);
                // Записываем область
                _storage.Directories.AddOrUpdate(
                    conf.Domain, // домен-родитель
                    conf.Area,
                    conf.Time);
                // Записываем регион
                _storage.Directories.AddOrUpdate(
                    conf.Area, // область-родитель
                    conf.Region,
                    conf.Time);

                var detector = conf.Source as Drarerex.Analytics.DataContract.HeatMap.Detector;

                // Записываем детектор
                var dbDetector = _storage.HeatMapDetectors.AddOrUpdate(
                    conf.Server,
                    conf.Region,
                    detector,
                    conf.Time);

                // Обновляем снимок детектора
                _storage.HeatMapSnapshots.AddOrUpdate(
                    detector.Snapshot,
                    dbDetector);

                // Обновляем зоны на детекторе
                if (detector.Zones != null)
                {
                    foreach (var zone in detector.Zones)
                    {
                        dbDetector.Zones.AddOrUpdate(
                            zone,
                            conf.Time);
                    }
                }

                // A single save commits directories, detector, snapshot and zones together, so a
                // failure here leaves none of them saved.
                _storage.SaveChanges();

                // Detaching after the save keeps the detector graph from staying tracked by the
                // long-lived context.
                _storage.DetachDetector(dbDetector);

                // The cache moves forward only after the save succeeded; a failed write leaves the
                // previous time in place.
                _sourceUid2LastConfigMap[conf.Source.Uid] = conf.Time.UtcDateTime;
            }
            catch (OldMessageException)
            {
                // Stale-message errors reach the caller unchanged; any other failure is logged and
                // wrapped in DbException.
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Writing of ConfigurationMessage failed. ");
                throw new DbException("Write ConfigurationMessage unknown fail", ex);
            }
            finally
            {
                _storage.Configuration.AutoDetectChangesEnabled = false;
                _storage.Configuration.ValidateOnSaveEnabled = false;
            }
        }

        /// <summary>
        /// Resolves the source id, checks ordering, then inserts one DetectorSample row.
        /// </summary>
        public void Write(DetectorMessage s)
        {
            if (!_sourceUid2IdMap.TryGetValue(s.SourceUid, out int sourceUid2Id))
            {
                sourceUid2Id = _storage.HeatMapDetectors.GetSourceId(s.SourceUid);
                // An id of 0 means the Uid is unknown: the message is logged and dropped, and
                // nothing is cached, so the next message for that Uid queries again.
                if (sourceUid2Id == 0)
                {
                    Log.Error($"ATTENTION!!! DATABASE IS CORRUPTED: new DetectorMessage's " +
                              $"SourceUid ({s.SourceUid}) is not found in database. message time ({s.Time}).");
                    return;
                }

                _sourceUid2IdMap.Add(s.SourceUid, sourceUid2Id);
            }

            // Проверяем время измерения
            if (!_sourceUid2LastMessageMap.TryGetValue(s.SourceUid, out DateTime lastmessageTime))
            {
                // Latest stored sample time for the source, or DateTime.MinValue when it has none.
                lastmessageTime = _storage.HeatMapDetectorSamples
                    .Where(sample => sample.Source_Id == sourceUid2Id)
                    .OrderByDescending(sample => sample.Time)
                    .Select(sample => sample.Time)
                    .FirstOrDefault();
            }
            // Ordering is only logged, never enforced: a duplicate or older sample is still
            // inserted.
            if (s.Time.LocalDateTime <= lastmessageTime)
            {
                Log.Error($"new DetectorMessage's sample time ({s.Time})is less than stored in database ({lastmessageTime}).");
            }

            // Записываем измерение
            try
            {
                // Sample times are stored in the local time zone, unlike configuration times,
                // which are compared in UTC.
                var sample = new DetectorSample()
                {
                    Source_Id = sourceUid2Id,
                    Time = s.Time.LocalDateTime,
                    Value = s.Value
                };

                _storage.HeatMapDetectorSamples.Add(sample);
                // The sample is detached after saving, failed or not, so tracked entities do not
                // pile up in the shared context.
                try
                {
                    _storage.SaveChanges();
                }
                finally
                {
                    _storage.Detach(sample);
                }

                // Set to this sample's time even when it is older. Example: cached 12:00, new
                // sample 11:59 is logged, written, and the cache becomes 11:59.
                _sourceUid2LastMessageMap[s.SourceUid] = sample.Time;
            }
            catch(Exception ex)
            {
                // Unlike configuration writes, failures here are wrapped without being logged.
                throw new DbException("Write DetectorMessage fail", ex);
            }
        }

        /// <summary>
        /// Two uppercase hex digits per byte, high nibble first. Example: {0x3A, 0x0F} gives
        /// "3A0F"; an empty array gives "".
        /// </summary>
        public static string ByteArrayToHexString(byte[] Bytes)
        {
            StringBuilder Result = new StringBuilder(Bytes.Length * 2);
            string HexAlphabet = "0123456789ABCDEF";

            foreach (byte B in Bytes)
            {
                Result.Append(HexAlphabet[(int)(B >> 4)]);
                Result.Append(HexAlphabet[(int)(B & 0xF)]);
            }

            return Result.ToString();
        }


        /// <summary>
        /// Same flow as the detector message, for zone samples. Because the id and time maps are
        /// shared, a Uid cached here is also seen by detector writes.
        /// </summary>
        public void Write(ZoneMessage s)
        {
            if (!_sourceUid2IdMap.TryGetValue(s.SourceUid, out int sourceUid2Id))
            {
                // As for detectors, 0 means the zone Uid is not stored; the message is logged and
                // skipped without caching.
                sourceUid2Id = _storage.HeatMapZones.GetSourceId(s.SourceUid);
                if (sourceUid2Id == 0)
                {
                    Log.Error($"ATTENTION!!! DATABASE IS CORRUPTED: new ZoneMessage's " +
                              $"SourceUid ({s.SourceUid}) is not found in database. message time ({s.Time}).");
                    return;
                }

                _sourceUid2IdMap.Add(s.SourceUid, sourceUid2Id);
            }

            // Проверяем время измерения
            if (!_sourceUid2LastMessageMap.TryGetValue(s.SourceUid, out DateTime lastMessageTime))
            {
                lastMessageTime = _storage.HeatMapZoneSamples
                    .Where(sample => sample.Source_Id == sourceUid2Id)
                    .OrderByDescending(sample => sample.Time)
                    .Select(sample => sample.Time)
                    .FirstOrDefault();
            }
            // Out-of-order zone samples are logged and still written, and the cache then takes the
            // older time.
            if (s.Time.LocalDateTime <= lastMessageTime)
            {
                Log.Error($"new ZoneMessage's sample time ({s.Time})is less than stored in database ({lastMessageTime}).");
            }
            
            // Записываем измерение
            try
            {
                var sample = new ZoneSample()
                {
                    Source_Id = sourceUid2Id,
                    Time = s.Time.LocalDateTime,
                    Value = s.Value
                };

                _storage.HeatMapZoneSamples.Add(sample);
                try
                {
                    _storage.SaveChanges();
                }
                finally
                {
                    _storage.Detach(sample);
                }

                _sourceUid2LastMessageMap[s.SourceUid] = sample.Time;
            }
            catch (Exception ex)
            {
                throw new DbException("Write ZoneMessage fail", ex);
            }
        }
    }
}
