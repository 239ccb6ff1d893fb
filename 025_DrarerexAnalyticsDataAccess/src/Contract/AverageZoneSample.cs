/*
 * A single averaged zone value paired with the time it belongs to.
 */
using System;

namespace Drarerex.Analytics.DataAccess.Contract
{
    public class AverageZoneSample
    {
        public DateTime Time { get; set; }
        public double Value { get; set; }
    }
}
