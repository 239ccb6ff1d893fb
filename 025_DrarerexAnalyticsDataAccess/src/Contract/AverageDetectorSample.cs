/*
 * Averaged detector result, carried as raw snapshot bytes and raw value bytes.
 */
using System;

namespace Drarerex.Analytics.DataAccess.Contract
{
    public class AverageDetectorSample
    {
        public Byte[] Snapshot { get; set; }
        public Byte[] Value { get; set; }
    }
}
