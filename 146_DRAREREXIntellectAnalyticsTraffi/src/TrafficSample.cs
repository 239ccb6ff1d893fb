/*
 * Holds one traffic reading for a zone and lane at a moment, with double measures that can be read
 * by property name.
 */
namespace DRAREREX.Intellect.Analytics.Traffic
{
    using System;

    class TrafficSample
    {
        public const int DefaultCount = 0;
        public const double DefaultSpeed = 60;
        public const double DefaultDensity = 0;
        public const double DefaultOccupancy = 0;

        public Guid RoadZoneId { get; set; }
        public Guid LaneId { get; set; }
        public DateTime DateTime { get; set; }
        public double Speed { get; set; }
        public double Density { get; set; }
        public double Occupancy { get; set; }
        public double Count { get; set; }

        /// <summary>
        /// Reads a property by name through reflection, e.g. "Speed"; a name that matches no public
        /// property makes GetProperty return null and the call throws.
        /// </summary>
        public double GetValue(string name)
        {
            return (double)GetType().GetProperty(name).GetValue(this, null);
        }
    }
}
