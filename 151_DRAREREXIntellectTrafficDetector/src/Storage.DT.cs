using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Intellect.TrafficDetectorDataSource.Contract;
using DRAREREX.Intellect.TrafficDetectorDataSource.Data;

namespace DRAREREX.Intellect.TrafficDetectorDataSource
{
    public partial class Storage
    {
        private const int FirstVehicleEvent = 6;
        private const int LastVehicleEvent = 11;
        private const int OverspeedEvent = 0;
        private const int JamEvent = 1;
        private const int OppositeTrafficEvent = 2;
        private const int StopEvent = 3;

        /// <summary>
        /// выборка из базы детектора (DT_PROTOCOL, DT_EVENTS) необходимой статистики: events of the
        /// detector's chosen lanes in the period, per lane and per category (vehicle class, or its
        /// size: below SmallTruck small, SmallTruck middle, above it large). Events 6 to 11 count
        /// vehicles, 2 opposite traffic, 0 overspeed, 3 stops, 1 jams; speed and occupancy are
        /// averaged over the lane's or category's events.
        /// </summary>
        private DetectorStatistic getDetectorStatisticDT(Request request)
        {
            List<int> lanes = request.Lanes.ToList();
            bool bySize = request.CategorizationCriterion != CategorizationCriterion.ByVehicleClass;

            using (var db = new DTContext(_trafficDetectorConnectionString))
            {
                db.Database.CommandTimeout = _commandTimeout;
                var rows = (from p in db.DT_PROTOCOL
                            join e in db.DT_EVENTS on p.GUID equals e.PROTOCOL_GUID
                            where p.DT_ID == request.DetectorId
                                  && p.TIME >= request.From && p.TIME <= request.To
                                  && p.LANE_ID.HasValue && lanes.Contains(p.LANE_ID.Value)
                                  && p.CLASS.HasValue
                            select new { Lane = p.LANE_ID.Value, Class = p.CLASS.Value, e.EVENT, p.VELOCITY, p.OCCUPANCY })
                           .ToList()
                           .Where(r => Enum.IsDefined(typeof(VehicleClass), r.Class))
                           .Select(r => new { r.Lane, Category = bySize ? (int)getDTVehicleSize((VehicleClass)r.Class) : r.Class, r.EVENT, r.VELOCITY, r.OCCUPANCY })
                           .Where(r => !bySize || request.Categories == null || request.Categories.Contains(r.Category))
                           .ToList();

                var laneStatistics = rows.GroupBy(r => r.Lane).OrderBy(g => g.Key).Select(lane =>
                {
                    var categories = lane.GroupBy(r => r.Category).OrderBy(g => g.Key).Select(category =>
                    {
                        var statistic = new CategoryStatistic
                        {
                            Category = category.Key,
                            CategoryName = bySize ? ((VehicleSize)category.Key).ToString() : ((VehicleClass)category.Key).ToString()
                        };
                        fillDT(statistic, category.Select(r => r.EVENT), category.Select(r => r.VELOCITY), category.Select(r => r.OCCUPANCY));
                        return statistic;
                    }).ToList();

                    var laneStatistic = new LaneStatistic { LaneId = lane.Key, Categories = categories };
                    fillDT(laneStatistic, lane.Select(r => r.EVENT), lane.Select(r => r.VELOCITY), lane.Select(r => r.OCCUPANCY));
                    return laneStatistic;
                }).ToList();

                var detectorStatistic = new DetectorStatistic { Lanes = laneStatistics };
                fillDT(detectorStatistic, rows.Select(r => r.EVENT), rows.Select(r => r.VELOCITY), rows.Select(r => r.OCCUPANCY));
                return detectorStatistic;
            }
        }

        private static void fillDT(Statistic statistic, IEnumerable<int> events, IEnumerable<int?> velocities, IEnumerable<int?> occupancies)
        {
            List<int> eventList = events.ToList();
            statistic.Count = eventList.Count(e => e >= FirstVehicleEvent && e <= LastVehicleEvent);
            statistic.OppositeTrafficCount = eventList.Count(e => e == OppositeTrafficEvent);
            statistic.OverspeedCount = eventList.Count(e => e == OverspeedEvent);
            statistic.StopsCount = eventList.Count(e => e == StopEvent);
            statistic.JamCount = eventList.Count(e => e == JamEvent);
            statistic.AverageSpeed = velocities.Average(v => (double?)v);
            statistic.AverageOccupancy = occupancies.Average(o => (double?)o);
        }

        private static VehicleSize getDTVehicleSize(VehicleClass vehicleClass)
        {
            return vehicleClass == VehicleClass.SmallTruck
                       ? VehicleSize.Middle
                       : (vehicleClass < VehicleClass.SmallTruck ? VehicleSize.Small : VehicleSize.Large);
        }
    }
}
