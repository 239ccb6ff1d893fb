/*
 * Wraps the archive gRPC service for the business layer, turning local time ranges and
 * access-point strings into protobuf requests and mapping the responses back. Each method sends
 * its call through the root container's gRPC executor and takes its deadline from the root's
 * deadline service. Resizing polls until the service stops reporting progress, clearing fans out
 * one call per access point, and the query methods convert timestamps both ways through the two
 * private helpers. Apart from the shared root container and the static logger, no state is kept
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.DeadlineService;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using BlArchiveTypes = Norvivio.Bl.Archive;
using static Norvivio.Bl.Archive.ArchiveService;
using static Norvivio.Bl.Archive.GetHistory2Response.Types;

namespace DRAREREX.BusinessLayer.NblServices.Archive
{
    public class ArchiveServiceProxy : IArchiveServiceProxy
    {
        /// <summary>
        /// Source of both the gRPC executor and the deadline service; every remote call in this
        /// class goes through it.
        /// </summary>
        private readonly IRootContainer _root;
        /// <summary>
        /// Static and shared by all instances, so log lines are tagged with this class as their
        /// context.
        /// </summary>
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<ArchiveServiceProxy>();

        public ArchiveServiceProxy (IRootContainer root)
        {
            _root = root;
        }

        /// <summary>
        /// Resizes object storage to a specified size.
        /// </summary>
        public async Task<BlArchiveTypes.ResizeResponse.Types.EStatusCode> ResizeObjectStorageAsync(
            string storageAccessPoint,
            string volumeId,
            ulong newSize,
            CancellationToken token = default)
        {
            // Stays at the enum default if cancellation comes before the first response, and that
            // default is what the method returns.
            var statusCode = default(BlArchiveTypes.ResizeResponse.Types.EStatusCode);

            // Polls at most 1800 times with a 2-second pause after each InProgress answer, so the
            // pauses alone add up to about an hour. Each single call may also run up to its own
            // 30-minute deadline.
            for (int i = 0; i < 1800; i++)
            {
                if (token.IsCancellationRequested)
                {
                    break;
                }

                try
                {
                    var response = await _root.Grpc
                        .ExecuteAsync(
                            (ArchiveServiceClient client) => client.ResizeAsync(
                                new BlArchiveTypes.ResizeRequest
                                {
                                    AccessPoint = storageAccessPoint,
                                    VolumeId = volumeId,
                                    NewSize = newSize
                                },
                                null,
                                _root.DeadlineService.Deadline(TimeSpan.FromMinutes(30)),
                                token
                            )
                        ).ConfigureAwait(false);

                    statusCode = response.StatusCode;

                    if (statusCode == BlArchiveTypes.ResizeResponse.Types.EStatusCode.InProgress)
                    {
                        // The delay also observes the token, so cancelling while waiting throws
                        // OperationCanceledException, which the catch below turns into a break.
                        await Task.Delay(TimeSpan.FromSeconds(2), token).ConfigureAwait(false);
                        continue;
                    }

                    // Any status other than InProgress, success or failure, ends the polling at
                    // once.
                    return statusCode;
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is not passed on to the caller; the last status seen is
                    // returned instead.
                    break;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "ResizeObjectStorage operation failed.");
                    // Other errors are logged and rethrown, so a single failed attempt stops the
                    // polling instead of being retried.
                    throw;
                }
            }

            // Reached only on cancellation or after all 1800 attempts still returned InProgress,
            // so the value is either the default or InProgress.
            return statusCode;
        }

        public async Task<(BlArchiveTypes.GetHistory2Response.Types.EResult, IEnumerable<TimeRange>)> QueryArchive2Async(
            string archiveAccessPoint, TimeRange range, BlArchiveTypes.GetHistory2Request.Types.EScanMode mode, int limit,
            TimeSpan minimalGap, CancellationToken token = default)
        {
            rangeToLong(range, out long beginTime, out long endTime);

            // MinGapMs drops the fractional part of the gap, so 1.9 ms is sent as 1.
            var archive = await _root.Grpc.ExecuteAsync((ArchiveServiceClient client) => client.GetHistory2Async(new BlArchiveTypes.GetHistory2Request
            {
                AccessPoint = archiveAccessPoint,
                BeginTime = beginTime,
                EndTime = endTime,
                MaxCount = (uint)limit,
                MinGapMs = (ulong)minimalGap.TotalMilliseconds,
                ScanMode = mode
            },
            null, _root.DeadlineService.Deadline(client, EServiceOpertions.Read), token)).ConfigureAwait(false);

            // The intervals are copied into an array here, so the result does not depend on the
            // response object after this returns.
            return (archive.Result, archive.Intervals.Select(interval => getRange(interval.BeginTime, interval.EndTime)).ToArray());
        }

        public async Task<IEnumerable<DateTime>> QueryCalendarAsync(string archiveAccessPoint, TimeRange range, CancellationToken token = default)
        {
            rangeToLong(range, out long beginTime, out long endTime);
            var archive = await _root.Grpc.ExecuteAsync((ArchiveServiceClient client) => client.GetCalendarAsync(
                new BlArchiveTypes.GetCalendarRequest
                {
                    AccessPoint = archiveAccessPoint,
                    BeginTime = beginTime,
                    EndTime = endTime
                },
                null, _root.DeadlineService.Deadline(client, EServiceOpertions.Read), token)).ConfigureAwait(continueOnCapturedContext: false);
            // Left as a deferred Select, so each enumeration converts the day values again.
            return archive.Days.Select(day => ((ulong)day).FromTimestampQword());
        }

        public async Task ClearIntervalAsync(
            IEnumerable<string> archiveAccessPoints,
            TimeRange interval,
            CancellationToken token = default)
        {
            // The bounds are formatted once and reused by every per-access-point request.
            string begin = interval.Begin.ToPosixString();
            string end = interval.End.ToPosixString();

            // Each access point gets its own task with its own catch blocks. A failure on one
            // point is logged and does not stop the others, and none of these errors reaches the
            // caller.
            var tasks = archiveAccessPoints.Select(async accessPoint =>
            {
                try
                {
                    await _root.Grpc.ExecuteAsync((ArchiveServiceClient client) => client.ClearIntervalAsync(
                        new BlArchiveTypes.ClearIntervalRequest
                        {
                            AccessPoint = accessPoint,
                            BeginTime = begin,
                            EndTime = end
                        },
                        null, _root.DeadlineService.Deadline(client, EServiceOpertions.Write), token)
                    ).ConfigureAwait(continueOnCapturedContext: false);

                    Log.Trace($"Successfully cleared interval for {accessPoint}, interval={interval.ToShortString()}");
                }
                catch (Grpc.Core.RpcException ex) when (ex.StatusCode == Grpc.Core.StatusCode.DeadlineExceeded)
                {
                    Log.Warn(ex, $"Timeout while clearing interval for {accessPoint}, interval={interval.ToShortString()}");
                }
                catch (Grpc.Core.RpcException ex) when (ex.StatusCode == Grpc.Core.StatusCode.Cancelled)
                {
                    Log.Warn($"Operation canceled for {accessPoint}, interval={interval.ToShortString()}");
                }
                catch (Grpc.Core.RpcException ex)
                {
                    Log.Error(ex, $"gRPC error {accessPoint}, interval={interval.ToShortString()}, status={ex.Status.StatusCode})");
                }
                catch (OperationCanceledException) when (token.IsCancellationRequested)
                {
                    Log.Warn($"Operation canceled for for {accessPoint}, interval={interval.ToShortString()}");
                }
                catch (Exception ex)
                {
                    Log.Error(ex, $"Unexpected error for {accessPoint}, interval={interval.ToShortString()}");
                }
            });

            try
            {
                // Enumerating the lazy Select here is what starts all the calls, so they run at
                // the same time.
                await Task.WhenAll(tasks).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // Count() enumerates the access points again just to build the log message.
                Log.Error(ex, $"An error occurred while processing the ClearIntervalAsync, accessPoints.Count={archiveAccessPoints.Count()}, interval={interval.ToShortString()}");
            }
        }

        public async Task<bool> CheckArchiveRandomRecordingSupportAsync(string archive, CancellationToken token = default)
        {
            try
            {
                var archiveTraits = await _root.Grpc.ExecuteAsync((ArchiveServiceClient client) => client.GetArchiveTraitsAsync(
                new BlArchiveTypes.GetArchiveTraitsRequest
                {
                    AccessPoint = archive,
                },
                null, _root.DeadlineService.Deadline(client, EServiceOpertions.Read), token)
                ).ConfigureAwait(continueOnCapturedContext: false);

                // Returns true only when the traits list contains RandomRecordUnavailable.
                return archiveTraits.Traits.Contains(BlArchiveTypes.EArchiveTrait.RandomRecordUnavailable);
            }
            catch (Grpc.Core.RpcException ex)
            {
                if (ex.StatusCode == Grpc.Core.StatusCode.Unimplemented)
                {
                    // A service without this call counts as true; every other RPC error is
                    // rethrown.
                    return true;
                }

                throw;
            }
        }

        /// <summary>
        /// Turns both range ends into the service's timestamp form and casts them from ulong to
        /// long, as the request fields require.
        /// </summary>
        private void rangeToLong(TimeRange range, out long beginTime, out long endTime)
        {
            beginTime = (long)range.Begin.ToTimestampQword();
            endTime = (long)range.End.ToTimestampQword();
        }

        private TimeRange getRange(long beginTime, long endTime)
        {
            // Reverses rangeToLong by casting back to ulong before converting each end to a
            // DateTime.
            return new TimeRange(((ulong)beginTime).FromTimestampQword(), ((ulong)endTime).FromTimestampQword());
        }
    }
}
