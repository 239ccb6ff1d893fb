/*
 * Entity mapped to the ZoneLane table: a named lane inside a road zone, keyed by ZoneLaneID and
 * matched to Intellect through IntellectLaneID. It links to current and past traffic records, road
 * events and devices.
 */
using System;
using System.Collections.Generic;using System.ComponentModel.DataAnnotations;using System.Linq;using System.Data.Entity;
namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.TrafficDB
{
    [Table("ZoneLane")]
    public class ZoneLane
    {
        public ZoneLane()
        {
            // Empty sets let code add related rows to a new lane straight away without null
            // checks.
            ActualTrafficData = new HashSet<ActualTrafficData>();
            RoadEvent = new HashSet<RoadEvent>();
            TrafficData = new HashSet<TrafficData>();
            Device = new HashSet<Device>();
        }

        public Guid ZoneLaneID { get; set; }
        public Guid RoadZoneID { get; set; }
        [Required][StringLength(32)]
        public string IntellectLaneID { get; set; }
        [Required][StringLength(64)]
        public string Name { get; set; }

        public virtual ICollection<ActualTrafficData> ActualTrafficData { get; set; }
        public virtual ICollection<RoadEvent> RoadEvent { get; set; }
        public virtual RoadZone RoadZone { get; set; }
        public virtual ICollection<TrafficData> TrafficData { get; set; }
        public virtual ICollection<Device> Device { get; set; }
    }
}
