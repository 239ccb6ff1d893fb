/*
 * Pages through a camera's archive over a fixed time range by calling QueryArchive2Async
 * repeatedly and exposing each returned batch of intervals as Current. The class is its own
 * enumerable and enumerator, so one instance can be enumerated only once, and only the
 * constructor's token controls cancellation. Each MoveNextAsync call waits 10 seconds if the
 * previous result was Busy, then queries the remaining range. processResponse clips the batch and
 * moves the request start to the last interval's end. Iteration stops once the result is Ok or the
 * token is cancelled.
 */
using Norvivio.Bl.Archive;
using Grpc.Core;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.BusinessLayer.NblServices.Archive;

/// <summary>
/// Represents an asynchronous iterator for archive interval rows.
/// </summary>
public class QueryArchive2Iterator : IAsyncEnumerable<IEnumerable<TimeRange>>, IAsyncEnumerator<IEnumerable<TimeRange>>
{
    /// <summary>
    /// Pause before retrying after a Busy result, passed to Task.Delay as milliseconds.
    /// </summary>
    private const int TRY_LATER_TIMEOUT_MS = 10_000;
    private readonly string _traceId;
    private readonly CancellationToken _token;
    private readonly ICameraAdapter _camera;
    private readonly IEnumerable<IArchiveDataSource> _archives;
    private readonly bool _hasEmbedded;
    private readonly GetHistory2Request.Types.EScanMode _scanMode;
    private readonly TimeRange _totalRange;
    private readonly int _limit;
    private readonly TimeSpan _minGap;

    private int _iterationIndex;
    private TimeRange _requestRange;
    /// <summary>
    /// Starts as Busy with no intervals so the first MoveNextAsync call does not stop at once; the
    /// wait is skipped because _iterationIndex is still 0.
    /// </summary>
    private (GetHistory2Response.Types.EResult Result, IEnumerable<TimeRange> Intervals) 
        _response = (GetHistory2Response.Types.EResult.Busy, Enumerable.Empty<TimeRange>());

    public IEnumerable<TimeRange> Current { get; private set; } = Enumerable.Empty<TimeRange>();

    public QueryArchive2Iterator(ICameraAdapter camera, string traceId,
        IEnumerable<IArchiveDataSource> archives, 
        GetHistory2Request.Types.EScanMode scanMode, TimeRange range, int limit, TimeSpan minGap,
        CancellationToken token)
    {
        _camera = camera;
        _traceId = traceId;
        _token = token;
        _archives = archives;
        _scanMode = scanMode;
        _totalRange = range;
        _limit = limit;
        _minGap = minGap;

        _requestRange = range;

        _hasEmbedded = archives.Any(a => a.IsEmbedded);

        logDebug($"Param camera:{camera.Name}, scanMode:{scanMode}, range:{range.ToShortString()}, embedded: {_hasEmbedded}, limit:{limit}, minGap:{minGap}");
    }

    /// <summary>
    /// Advances the iterator to the next intervals.
    /// </summary>
    /// <returns>True if the iterator has more items; otherwise false.</returns>
    public async ValueTask<bool> MoveNextAsync()
    {
        // An Ok result marks the whole range as covered, either from the archive or set by
        // processResponse.
        if(_token.IsCancellationRequested || _response.Result == GetHistory2Response.Types.EResult.Ok) return false;

        await waitIfNeededBeforeAttempt().ConfigureAwait(false);

        // Checked again because waitIfNeededBeforeAttempt swallows the cancellation of its delay.
        if(_token.IsCancellationRequested) return false;

        _iterationIndex++;
        logDebug($"Execute({_iterationIndex}) for range:{_requestRange.ToShortString()}");
        // Cleared so that a cancelled or failed attempt does not expose the previous batch again.
        Current = Enumerable.Empty<TimeRange>();
        try
        {
            _response = (await _camera.QueryArchive2Async(_archives, _scanMode, _requestRange, _limit, _minGap, _token).ConfigureAwait(false));

            if(_token.IsCancellationRequested)
            {
                logDebug("Execution was cancelled for range:" + _requestRange.ToShortString());
            }
            else
            {
                processResponse();
            }
        }
        catch(RpcException e)
        {
            // A cancelled RPC is swallowed, and _response keeps its previous value, so a later
            // call retries the same range.
            if(e.Status.StatusCode == StatusCode.Cancelled)
            {
                logDebug("Execution cancelled for range:" + _requestRange.ToShortString());
            }
            else
            {
                logError(e, "Execution failed");
                throw;
            }
        }

        // Returns true even when the batch is empty, for example on Busy, so callers can receive
        // empty batches between retries.
        return !_token.IsCancellationRequested;
    }

    /// <summary>
    /// Returns this instance, so the cancellationToken argument is ignored.
    /// </summary>
    public IAsyncEnumerator<IEnumerable<TimeRange>> GetAsyncEnumerator(CancellationToken cancellationToken = default)
    {
        return this;
    }

    public ValueTask DisposeAsync()
    {
        return default;
    }

    private async Task waitIfNeededBeforeAttempt()
    {
        try
        {
            // The delay applies only after at least one attempt has returned Busy.
            if(_iterationIndex > 0 && _response.Result == GetHistory2Response.Types.EResult.Busy)
            {
                logWarn($"Wait {TRY_LATER_TIMEOUT_MS}ms for next attempt");
                await Task.Delay(TRY_LATER_TIMEOUT_MS, _token).ConfigureAwait(false);
            }
        }
        catch(OperationCanceledException)
        {
            logDebug("Execution was cancelled");
        }
    }

    private void processResponse()
    {
        var intervals = _response.Intervals
            .Where(interval => interval.IsIntersectWith(_totalRange))
            .Select(interval =>
            {
                // Only the start is clipped. With a total range from 10:00, the interval
                // 09:50–10:05 becomes 10:00–10:05. Ends past _totalRange.End are left as they are.
                if(interval.Begin < _totalRange.Begin)
                {
                    return new TimeRange(_totalRange.Begin, interval.End);
                }

                return interval;
            }
        ).ToList();

        if(intervals.Count > 0)
        {
            Current = intervals;

            // The next request starts where this batch ended. If the last interval ends at 10:30,
            // the next query covers 10:30 to the original end.
            _requestRange.Begin = Current.Last().End;

            logDebug($"Execution({_iterationIndex}) completed with EResult: {_response.Result}. Response intervals:{intervals.Count()}, first:{intervals.First().ToShortString()}, last:{intervals.Last().ToShortString()}");

            // Once the covered part reaches the end of the total range, the result is forced to Ok
            // so the next MoveNextAsync returns false.
            if (_requestRange.Begin >= _totalRange.End)
            {
                _response.Result = GetHistory2Response.Types.EResult.Ok;
            }
        }
        else if(_response.Result == GetHistory2Response.Types.EResult.Part)
        {
            // A Part result with no data would otherwise re-query the same unchanged range
            // forever.
            logDebug("Archive returned Partial without data. Marking as Full to prevent infinite loop.");
            _response.Result = GetHistory2Response.Types.EResult.Ok;
        }
    }

    #region Logging
    private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<QueryArchive2Iterator>();

    private void logDebug(string message)
    {
        Log.Debug(logMessage(message));
    }

    private void logWarn(string message)
    {
        Log.Warn(logMessage(message));
    }

    private void logError(Exception e, string message)
    {
        Log.Error(e, logMessage(message));
    }

    /// <summary>
    /// Prefixes every message with the trace id so log lines from one query can be grouped.
    /// </summary>
    private string logMessage(string message)
    {
        return _traceId + " " + message;
    }
    #endregion
}
