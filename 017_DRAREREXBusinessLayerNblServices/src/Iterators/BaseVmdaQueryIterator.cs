/*
 * Runs a VMDA query in pages by splitting the requested time range into sub-ranges and passing
 * them one at a time to a derived class through SetRequestRange. The sub-ranges wait on a stack.
 * MoveToNextPageToken pops the next one into _requestRange, and SetPageToken hands that range on
 * and then clears it until the next pop. Each response is yielded as a single item.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Norvivio.Bl.Vmda;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.NblServices.Iterators
{
    internal abstract class BaseVmdaQueryIterator<TRequest>
        : BaseAsyncStreamingIterator<ExecuteQueryResponse, TRequest, ExecuteQueryResponse>
    {
        protected const string VMDA_SCHEMA_ID = "vmda_schema";
        
        private readonly ConcurrentStack<TimeRange> _rangeStack;

        private TimeRange _requestRange = TimeRange.Empty;
        private int _batchIndex;

        protected BaseVmdaQueryIterator(IBaseRootContainer root, TimeRange timeRange, TimeSpan rangeSeparator, string vmdaSource,
            TRequest request, CancellationToken token)
            : base(root, request, token)
        {
            // Sorted by descending Begin because the stack pushes in enumeration order, which
            // leaves the earliest range on top; hourly pieces of 00:00–03:00 would pop 00:00–01:00
            // first.
            _rangeStack = new ConcurrentStack<TimeRange>(timeRange.Split(rangeSeparator).OrderByDescending(r => r.Begin));
            // Loads the first range so a page is ready before any paging step runs.
            MoveToNextPageToken();

            LogTrace($"Create request: range={timeRange.ToShortString()}, separator={rangeSeparator.TotalMinutes}m, paging.Count={_rangeStack.Count}, vmdaSource={vmdaSource}");
        }

        protected override bool EndOfReader()
        {
            // Reading ends only when the base reader is done and no range is left, whether still
            // queued or popped but not yet sent.
            return base.EndOfReader() && _rangeStack.IsEmpty && _requestRange.IsEmpty();
        }

        protected override void SetPageToken()
        {
            _batchIndex++;
            SetRequestRange(_requestRange);
            _requestRange = TimeRange.Empty;
        }

        /// <summary>
        /// An empty string signals that no further page remains.
        /// </summary>
        protected override string NextPageToken => _requestRange == TimeRange.Empty ? "" : _requestRange.ToShortString();

        protected override bool MoveToNextPageToken()
        {
            _requestRange = _rangeStack.TryPop(out var range) ? range : TimeRange.Empty;
            return _requestRange != TimeRange.Empty;
        }

        protected override void LogMoveNext()
        {
            LogTrace($"MoveNext completed: paging.Index={_batchIndex}, items={Response.Intervals.Count}, progress={Response.Progress}");
        }

        protected abstract void SetRequestRange(TimeRange range);

        protected override IEnumerable<ExecuteQueryResponse> CurrentItems => new[] {Response};
    }
}
