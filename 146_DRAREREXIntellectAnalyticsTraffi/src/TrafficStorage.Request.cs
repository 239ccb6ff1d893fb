namespace DRAREREX.Intellect.Analytics.Traffic
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using DRAREREX.Intellect.Analytics.Contract;
    using DRAREREX.Intellect.Analytics.Contract.RequestCriteria;
    using DRAREREX.Intellect.Analytics.Contract.RequestResampling;
    using DRAREREX.Intellect.Analytics.Contract.Utils;

    public partial class TrafficStorage
    {
        /// <summary>
        /// The samples one request asks for. With AverageDownsampling: the rows of the requested
        /// lanes or zones in the time range, averaged per interval. Otherwise (a point of time): one
        /// sample per road zone, each lane's values interpolated linearly between its last row at or
        /// before the time and its first row after it, then joined like one averaging interval.
        /// </summary>
        private IEnumerable<TrafficSample> prepareRequest(TrafficContext context, Request request)
        {
            ProtocolCriterion criterion = request.GetCriterion<ProtocolCriterion>();
            bool withRoadZone = criterion != null && criterion.Protocols
                .Any(p => p.SourceType == LinearInterpolationWithGroupingBySource.TypeOfRoadZone);
            IQueryable<TrafficData> data = context.TrafficData.WhereMatch(criterion, withRoadZone);

            var averaging = request.Resampling as AverageDownsampling;
            if (averaging != null)
            {
                return data.WhereBetween(request.GetCriterion<TimeRange>()).AverageDownsampling(averaging);
            }

            DateTime time = request.GetCriterion<PointOfTime>().Time;
            var lanes = data.Where(d => d.LaneID != null)
                .Select(d => new { RoadZoneId = d.ZoneLane.RoadZoneID, LaneId = d.LaneID.Value })
                .Distinct().ToList();

            var laneSamples = lanes.Select(lane =>
            {
                var laneData = data.Where(d => d.LaneID == lane.LaneId);
                TrafficData before = laneData.Where(d => d.DataTime <= time).OrderByDescending(d => d.DataTime).FirstOrDefault();
                TrafficData after = laneData.Where(d => d.DataTime > time).OrderBy(d => d.DataTime).FirstOrDefault();
                return interpolate(lane.RoadZoneId, lane.LaneId, time, before ?? after, after ?? before);
            });

            return laneSamples.GroupBy(s => s.RoadZoneId).Select(zone =>
            {
                double count = zone.Sum(s => s.Count);
                return new TrafficSample
                {
                    RoadZoneId = zone.Key,
                    DateTime = time,
                    Count = count,
                    Speed = count != 0d ? zone.Sum(s => s.Speed * s.Count) / count : TrafficSample.DefaultSpeed,
                    Density = count != 0d ? zone.Sum(s => s.Density * s.Count) / count : TrafficSample.DefaultDensity,
                    Occupancy = count != 0d ? zone.Sum(s => s.Occupancy * s.Count) / count : TrafficSample.DefaultOccupancy
                };
            }).ToList();
        }

        /// <summary>
        /// Values at time on the straight line between two rows; the same row twice gives its own
        /// values.
        /// </summary>
        private static TrafficSample interpolate(Guid roadZoneId, Guid laneId, DateTime time, TrafficData first, TrafficData second)
        {
            double span = (second.DataTime - first.DataTime).TotalMilliseconds;
            double weight = span > 0d ? (time - first.DataTime).TotalMilliseconds / span : 0d;
            Func<double, double, double> line = (a, b) => a + (b - a) * weight;

            return new TrafficSample
            {
                RoadZoneId = roadZoneId,
                LaneId = laneId,
                DateTime = time,
                Count = line(first.VehicleQty, second.VehicleQty),
                Speed = line(first.AvSpeed, second.AvSpeed),
                Density = line(first.Dencity, second.Dencity),
                Occupancy = line(first.Occupancy, second.Occupancy)
            };
        }
    }
}
