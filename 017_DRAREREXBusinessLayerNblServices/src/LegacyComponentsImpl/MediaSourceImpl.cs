/*
 * Base for media sources that maps a live address onto archive storage sources through the archive
 * bindings, then queries the root container's archive service. History and calendar requests first
 * resolve the storage source: the exact address is tried, then an unqualified match. Archive
 * borders are cached per archive name. A cached value is returned at once and refreshed in the
 * background. Refreshes are throttled to one per second, and a per-entry semaphore allows only one
 * refresh at a time.
 */
using Norvivio.Bl.Archive;
using Norvivio.Bl.Domain;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl
{
   /// <summary>
   /// Кэш для хранения границ архива с информацией о времени обновления
   /// </summary>
   internal class ArchiveBorderCacheEntry
   {
      /// <summary>
      /// The border from the last completed refresh. It may hold the default value if that refresh
      /// returned no intervals.
      /// </summary>
      public TimeRange CachedValue { get; set; }
      /// <summary>
      /// MinValue marks an entry that has never been refreshed. Any age computed from it is huge,
      /// so the throttle check always lets the first refresh through.
      /// </summary>
      public DateTime LastUpdateTime { get; set; } = DateTime.MinValue;
      /// <summary>
      /// A single-slot semaphore that serializes refreshes of this entry. Background refreshes only
      /// try it and give up if it is busy.
      /// </summary>
      public SemaphoreSlim UpdateSemaphore { get; } = new SemaphoreSlim(1, 1);
   }

   /// <summary>
   /// Базовый класс для медиа-источников
   /// </summary>
   public abstract class MediaSourceImpl : IMediaSource
   {
      #region const

      /// <summary>
      /// Интервал ограничения частоты обновления кэша границ архива
      /// </summary>
      private static readonly TimeSpan CacheUpdateThrottleInterval = TimeSpan.FromSeconds(1);

      #endregion

      #region fields

      private readonly IEnumerable<ArchiveBinding> _bindings;

      #endregion

      #region properties

      /// <summary>
      /// A new context logger is obtained on each access.
      /// </summary>
      protected ILogger Log => Framework.BaseUtils.Logging.Log.WithContext(this);

      #endregion

      #region constructor

      protected MediaSourceImpl(string origin, string liveAddress, IEnumerable<ArchiveBinding> bindings, IRootContainer root)
      {
         Name = origin;
         // The live address is stored in its qualified form. Storage lookups match against it
         // first as given, and then unqualified.
         LiveAddress = root.Qualify(liveAddress).ToString();
         _bindings = bindings;
         Root = root;
      }

      #endregion

      #region public members

      /// <inheritdoc />     
      public IRootContainer Root { get; }

      /// <inheritdoc />     
      public string LiveAddress { get; }

      /// <inheritdoc />     
      public virtual string Name { get; }

      /// <inheritdoc />
      public async Task<(GetHistory2Response.Types.EResult, IEnumerable<TimeRange>)> QueryArchive2Async(IArchiveDataSource archive, TimeRange range, GetHistory2Request.Types.EScanMode mode, int limit, TimeSpan minimalGap, CancellationToken token)
      {
         // Failures are reported as Ok with no intervals. This happens when the source cannot be
         // resolved, on cancellation and on exceptions, so callers cannot tell them apart from a
         // genuinely empty archive.
         var result = (GetHistory2Response.Types.EResult.Ok, Enumerable.Empty<TimeRange>());
         if (!TryGetStorageSource(archive, out var storageSource) || token.IsCancellationRequested)
         {
            return result;
         }

         var query = $"params: scanMod:{mode}, archive:'{storageSource}', range:{range.ToLocalTime().ToShortString()}";
         Log.Trace($"QueryArchive2Async request {query}");
         try
         {
            var response = await Root.ArchiveService.QueryArchive2Async(storageSource, range, mode, limit, minimalGap, token).ConfigureAwait(false);
            if (token.IsCancellationRequested)
            {
               Log.Trace($"QueryArchive2Async cancelled, {query}");
               return result;
            }

            // The response sequence is enumerated again for Any, Count, First and Last.
            Log.Trace(response.Item2.Any()
               ? $"QueryArchive2Async completed {response.Item1}, {query}. Response intervals:{response.Item2.Count()}, first: {response.Item2.First().ToShortString()}, last: {response.Item2.Last().ToShortString()}"
               : $"QueryArchive2Async completed {response.Item1}, {query}. Response intervals: empty");

            return (response.Item1, response.Item2);
         }
         catch (Exception e)
         {
            // A gRPC Cancelled status or a cancelled token is logged at trace level only. Every
            // other exception is logged as an error, and then the method falls through to the
            // default result.
            if (e is RpcException { StatusCode: StatusCode.Cancelled } || token.IsCancellationRequested)
            {
               Log.Trace($"QueryArchive2Async cancelled, {query}");
            }
            else
            {
               Log.Error(e, $"QueryArchive2Async failed, {query}");
            }
         }

         return result;
      }

      /// <summary>
      /// Keyed by archive name; entries are added on first use and never removed.
      /// </summary>
      private readonly ConcurrentDictionary<string, ArchiveBorderCacheEntry> _archiveBorderCache = new ConcurrentDictionary<string, ArchiveBorderCacheEntry>();

      /// <summary>
      /// Запрашивает границы архива с кэшированием результатов
      /// На время запроса разрешаем отдавать значения из кэша
      /// </summary>
      /// <param name="archive">Источник данных архива</param>
      /// <param name="token">Токен отмены</param>
      /// <param name="forceRefresh">Принудительное обновление кэша</param>
      /// <returns>Диапазон границ архива</returns>
      public async Task<TimeRange> QueryArchiveBorderAsync(IArchiveDataSource archive, CancellationToken token, bool forceRefresh = false)
      {
         // A null archive, or one without a name, yields the default TimeRange without a query.
         if (archive == null || string.IsNullOrEmpty(archive.Name))
         {
            Log.Warn("QueryArchiveBorderAsync called with null or empty archive");
            return default;
         }

         string archiveKey = archive.Name;
         ArchiveBorderCacheEntry cacheEntry = _archiveBorderCache.GetOrAdd(archiveKey, _ => new ArchiveBorderCacheEntry());

         TimeSpan timeSinceLastUpdate = DateTime.UtcNow - cacheEntry.LastUpdateTime;
         TimeRange cachedValue = cacheEntry.CachedValue;
         // The cache is served only if it holds a non-empty value, has been refreshed at least
         // once, and no refresh is forced. Otherwise the caller waits for a refresh.
         if (!cachedValue.IsEmpty() && cacheEntry.LastUpdateTime != DateTime.MinValue && !forceRefresh)
         {
            Log.Trace($"QueryArchiveBorderAsync returning cached value for '{archiveKey}', range: {cacheEntry.CachedValue.ToLocalTime().ToShortString()}");
            // The staleness threshold is half the throttle interval, 0.5 s. For an entry refreshed
            // 0.7 s ago, the cached value is returned and a background refresh starts, but that
            // refresh's one-second throttle check returns without querying. At 1.5 s a real query
            // runs.
            if (timeSinceLastUpdate > TimeSpan.FromSeconds(CacheUpdateThrottleInterval.TotalSeconds / 2))
            {
               // Fire-and-forget: the task is not awaited, and its exceptions are caught and
               // logged inside the helper.
               UpdateArchiveBorderInBackgroundAsync(archive, cacheEntry); // no await
            }

            return cacheEntry.CachedValue;
         }

         return await UpdateArchiveBorderCacheAsync(archive, cacheEntry, token).ConfigureAwait(false);
      }

      private async Task UpdateArchiveBorderInBackgroundAsync(IArchiveDataSource archive, ArchiveBorderCacheEntry cacheEntry)
      {
         try
         {
            // Runs with no token and with forceUpdate set, so it never waits for the semaphore and
            // cannot be cancelled.
            await UpdateArchiveBorderCacheAsync(archive, cacheEntry, CancellationToken.None, true).ConfigureAwait(false);
         }
         catch (Exception e)
         {
            Log.Error(e, $"Background update border failed for archive '{archive.Name}'");
         }
      }

      private async Task<TimeRange> UpdateArchiveBorderCacheAsync(IArchiveDataSource archive, ArchiveBorderCacheEntry cacheEntry, CancellationToken token, bool forceUpdate = false)
      {
         if (forceUpdate)
         {
            // A zero timeout only tries to take the semaphore. If another refresh holds it, the
            // current cached value is returned immediately.
            if (!await cacheEntry.UpdateSemaphore.WaitAsync(0, token).ConfigureAwait(false))
            {
               return cacheEntry.CachedValue;
            }
         }
         else
         {
            // A foreground caller waits for any refresh in progress. The throttle check below then
            // usually hands back the value that refresh just stored.
            await cacheEntry.UpdateSemaphore.WaitAsync(token).ConfigureAwait(false);
         }

         try
         {
            // The throttle is re-checked under the semaphore, so callers that queued behind a
            // refresh do not query again.
            if (DateTime.UtcNow - cacheEntry.LastUpdateTime < CacheUpdateThrottleInterval)
            {
               return cacheEntry.CachedValue;
            }

            // The range runs from the archive begin limiter to one day past the local current
            // time.
            var requestRange = new TimeRange(GlobalConsts.ARCHIVE_BEGIN_LIMITER, DateTime.Now.AddDays(1));
            const int maxAttempts = 10;

            (GetHistory2Response.Types.EResult, IEnumerable<TimeRange>) result = (GetHistory2Response.Types.EResult.Empty, Enumerable.Empty<TimeRange>());
            int attempt = 0;
            const int retryDelayMs = 3000;
            // The whole span of the request is passed as the minimal gap, with limit 1 in
            // approximate scan mode. The first returned interval is taken as the archive border.
            TimeSpan minGap = requestRange.End - requestRange.Begin;
            // Up to 10 attempts, with a 3 s pause after each non-Ok result, so about 30 s of delay
            // before giving up. QueryArchive2Async reports its own failures as Ok, so those end
            // the loop after one attempt.
            while (attempt < maxAttempts && !token.IsCancellationRequested && result.Item1 != GetHistory2Response.Types.EResult.Ok)
            {
               attempt++;
               result = await QueryArchive2Async(archive, requestRange, GetHistory2Request.Types.EScanMode.SmApproximate, 1, minGap, token).ConfigureAwait(false);
               if (result.Item1 != GetHistory2Response.Types.EResult.Ok)
               {
                  // Cancellation during the delay throws out of this method. The finally block
                  // still releases the semaphore, and the cache entry is left unchanged.
                  await Task.Delay(retryDelayMs, token).ConfigureAwait(false);
               }
            }

            if (result.Item1 != GetHistory2Response.Types.EResult.Ok && !token.IsCancellationRequested)
            {
               Log.Error($"QueryArchive2Async return not FULL result for EScanMode.SmApproximate mode, archive '{archive.Name}'");
            }

            // An empty result stores the default TimeRange and still stamps the update time, which
            // throttles retries for one second.
            var firstEntry = result.Item2.FirstOrDefault();
            cacheEntry.CachedValue = firstEntry;
            cacheEntry.LastUpdateTime = DateTime.UtcNow;

            return firstEntry;
         }
         finally
         {
            cacheEntry.UpdateSemaphore.Release();
         }
      }

      /// <inheritdoc />
      public async Task<IEnumerable<DateTime>> QueryCalendarAsync(IArchiveDataSource archive, TimeRange range, CancellationToken token)
      {
         // An archive that cannot be resolved, or a cancelled token, yields an empty calendar
         // without a service call.
         if (!TryGetStorageSource(archive, out string accessPoint) || token.IsCancellationRequested)
         {
            return Enumerable.Empty<DateTime>();
         }

         var result = await Root.ArchiveService.QueryCalendarAsync(accessPoint, range, token).ConfigureAwait(false);
         if (token.IsCancellationRequested)
         {
            return Enumerable.Empty<DateTime>();
         }

         // An empty calendar is only logged; it is still returned as is.
         if (!result.Any())
         {
            Log.Debug($"QueryCalendar returned empty Calendar for {accessPoint}");
         }

         return result;
      }

      // поиск ссылки на ардхив в биндовках с возможностью, перед сравнением, удаления квалификации с mediaSource
      private string findStorageSource(IArchiveDataSource archive, string mediaSource, bool unQualify)
      {
         // Only bindings whose archive access point equals the archive's name are searched, across
         // all of their sources.
         var allSources = _bindings
            .Where(binding => binding.Archive.AccessPoint == archive.Name)
            .SelectMany(binding => binding.Sources);

         // With unQualify, both the searched address and each source's media source are normalized
         // through GetMediaSource before comparing. The match returns that source's AccessPoint,
         // or an empty string if none matches.
         string searchSource = unQualify ? GetMediaSource(mediaSource) : mediaSource;
         return allSources.FirstOrDefault(source => (unQualify ? GetMediaSource(source.MediaSource) : source.MediaSource) == searchSource)?.AccessPoint ?? string.Empty;
      }

      /// <inheritdoc />
      public virtual bool TryGetStorageSource(IArchiveDataSource archive, out string storageSource)
      {
         // ReSharper disable once TailRecursiveCall
         return TryGetStorageSource(archive, LiveAddress, out storageSource);
      }

      /// <summary>
      /// Same lookup, but the found storage source is returned qualified through the root
      /// container.
      /// </summary>
      public bool TryGetStorageSourceQualified(IArchiveDataSource archive, out string storageSource)
      {
         if (!TryGetStorageSource(archive, out storageSource))
         {
            return false;
         }

         storageSource = Root.Qualify(storageSource).ToString();
         return true;
      }

      protected bool TryGetStorageSource(IArchiveDataSource archive, string accessPoint, out string storageSource)
      {
         storageSource = null;

         // The exact address is tried first. For example, a qualified live address stored
         // unqualified in the bindings is found only by the second, unqualified pass.
         string result = findStorageSource(archive, accessPoint, false);
         if (!result.IsNullOrEmpty())
         {
            storageSource = result;
            return true;
         }

         result = findStorageSource(archive, accessPoint, true);
         if (string.IsNullOrEmpty(result))
         {
            return false;
         }

         storageSource = result;
         return true;
      }

      /// <summary>
      /// Virtual, so subclasses can change how addresses are normalized for the unqualified match.
      /// </summary>
      protected virtual string GetMediaSource(string accessPoint)
      {
         return Root.Unqualify(accessPoint).ToString();
      }

      #endregion
   }
}
