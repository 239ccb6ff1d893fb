/*
 * A detection zone, optionally on a Road, that groups the devices, lanes and events recorded for
 * it; all three require their zone and are not deleted with it.
 */
namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.TrafficDB
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Дорожная зона, для которой проводится детектирование трафика
    /// </summary>
    [Table("RoadZone")]
    public class RoadZone
    {
        public RoadZone()
        {
            this.Device = new HashSet<Device>();
            this.RoadEvent = new HashSet<RoadEvent>();
            this.ZoneLane = new HashSet<ZoneLane>();
        }

        public Guid RoadZoneID { get; set; }

        /// <summary>
        /// Null leaves the zone unattached to any road.
        /// </summary>
        public Guid? RoadID { get; set; }

        /// <summary>
        /// Required and capped at 32 characters, checked when changes are saved.
        /// </summary>
        [Required]
        [StringLength(32)]
        public string IntellectZoneID { get; set; }

        [StringLength(128)]
        public string Description { get; set; }

        public virtual ICollection<Device> Device { get; set; }

        public virtual Road Road { get; set; }

        public virtual ICollection<RoadEvent> RoadEvent { get; set; }

        public virtual ICollection<ZoneLane> ZoneLane { get; set; }
    }
}
