/*
 * Represents one video input placed in a RoadZone, which it requires through RoadZoneID. It owns
 * its ActualTrafficData and TrafficData rows and links to lanes many-to-many through the
 * DeviceLanes table.
 */
namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.TrafficDB
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Устройство ввода видео на дорожный участок
    /// </summary>
    [Table("Device")]
    public class Device
    {
        public Device()
        {
            this.ActualTrafficData = new HashSet<ActualTrafficData>();
            this.TrafficData = new HashSet<TrafficData>();
            this.ZoneLane = new HashSet<ZoneLane>();
        }

        public Guid DeviceID { get; set; }

        public Guid RoadZoneID { get; set; }

        /// <summary>
        /// Required and at most 32 characters; validation on save rejects null or longer values.
        /// </summary>
        [StringLength(32)]
        [Required]
        public string IntellectDeviceID { get; set; }

        public virtual ICollection<ActualTrafficData> ActualTrafficData { get; set; }

        public virtual RoadZone RoadZone { get; set; }

        public virtual ICollection<TrafficData> TrafficData { get; set; }

        public virtual ICollection<ZoneLane> ZoneLane { get; set; }
    }
}
