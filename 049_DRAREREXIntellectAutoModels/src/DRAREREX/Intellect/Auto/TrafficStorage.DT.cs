using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using DRAREREX.Intellect.Auto.Models;
using DRAREREX.Intellect.DataTypes;

namespace DRAREREX.Intellect.Auto
{
    public partial class TrafficStorage
    {
        /// <summary>
        /// Counts the detector's protocol over the period, per lane and vehicle class, for the chosen
        /// lanes: events 6 to 11 are vehicles, 2 opposite traffic, 0 overspeed, 3 stops, 1 jams; speed
        /// and occupancy are averaged (0 where none was measured). The detector is the DT server's id,
        /// as GetLanes gives it; a class below SmallTruck is small, SmallTruck middle, above it large.
        /// </summary>
        public List<InternalStatisticDT> GetDetectorStaticticDT(DateTime start, DateTime end, string detectorId, int[] lanes)
        {
            if (lanes.Length == 0)
            {
                return new List<InternalStatisticDT>();
            }

            var parameters = new List<SqlParameter>
            {
                new SqlParameter("detectorId", detectorId ?? ""),
                new SqlParameter("start", start),
                new SqlParameter("end", end)
            };
            parameters.AddRange(lanes.Select((lane, i) => new SqlParameter("lane" + i, lane)));

            string query = @"select p.LANE_ID as LaneId,
                                    p.CLASS as Class,
                                    case when p.CLASS = 2 then 1 when p.CLASS < 2 then 0 else 2 end as GroupType,
                                    cast(null as nvarchar(100)) as LaneName,
                                    cast(null as nvarchar(100)) as GroupName,
                                    cast(null as nvarchar(100)) as ClassName,
                                    sum(case when e.EVENT between 6 and 11 then 1 else 0 end) as [Count],
                                    cast(isnull(avg(cast(p.VELOCITY as bigint)), 0) as bigint) as AverageSpeed,
                                    sum(case when e.EVENT = 2 then 1 else 0 end) as OppositeTrafficCount,
                                    sum(case when e.EVENT = 0 then 1 else 0 end) as OverspeedCount,
                                    sum(case when e.EVENT = 3 then 1 else 0 end) as StopsCount,
                                    isnull(avg(p.OCCUPANCY), 0) as AverageOccupancy,
                                    sum(case when e.EVENT = 1 then 1 else 0 end) as JamCount
                             from DT_PROTOCOL p
                             inner join DT_EVENTS e on e.PROTOCOL_GUID = p.GUID
                             inner join DT_SERVERS ds on ds.GUID = p.DT_ID
                             where ds.id = @detectorId and p.TIME between @start and @end
                                   and p.CLASS is not null
                                   and p.LANE_ID in (" + string.Join(",", lanes.Select((lane, i) => "@lane" + i)) + @")
                             group by p.LANE_ID, p.CLASS";

            using (var context = new DRAREREX_DBContext(DBSettings.DtDB))
            {
                return context.Database.SqlQuery<InternalStatisticDT>(query, parameters.ToArray()).ToList();
            }
        }
    }
}
