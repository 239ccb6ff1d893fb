/*
 * Pairs a Request with the time series it produced. Each Sample holds a timestamp and a double
 * value.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace DRAREREX.Intellect.Analytics.Contract
{
    public class Response
    {
        public Request Request { get; set; }

        public IEnumerable<Sample> Data { get; set; }

    }

    [DebuggerDisplay("{DateTime} - {Value}")]
    public class Sample
    {
        public DateTime DateTime;

        public double Value;

    }
}
