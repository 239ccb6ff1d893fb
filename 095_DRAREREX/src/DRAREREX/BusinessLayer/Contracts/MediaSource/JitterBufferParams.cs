/*
 * Immutable pair of TimeSpan bounds for a jitter buffer. TimeSpans is only an alias for
 * System.TimeSpan.
 */
using System;

using TimeSpans=System.TimeSpan;

namespace DRAREREX.BusinessLayer.Contracts.MediaSource
{
    public struct JitterBufferParams
    {
        public readonly TimeSpans LowerBound;
        public readonly TimeSpans UpperBound;

        public JitterBufferParams(TimeSpan lower, TimeSpan upper)
        {
            LowerBound = lower;
            UpperBound = upper;
        }
    }
}
