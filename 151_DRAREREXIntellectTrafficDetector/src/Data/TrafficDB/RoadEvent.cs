/*
 * An event recorded in a RoadZone at a time, with its type, optional lane, vehicle number and
 * paths to an image and a video.
 */
namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.TrafficDB
{
    using System;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Зафиксированное событие на дорожном участке
    /// </summary>
    [Table("RoadEvent")]
    public class RoadEvent
    {
        /// <summary>
        /// There is no Key attribute; RoadEventID is the key by the class name plus ID convention.
        /// </summary>
        public Guid RoadEventID { get; set; }

        public DateTime RoadEventTime { get; set; }

        /// <summary>
        /// Foreign key to RoadEventType, set in the context because its name differs from
        /// RoadEventTypeID.
        /// </summary>
        public Guid EventTypeID { get; set; }

        public Guid RoadZoneID { get; set; }

        public Guid? LaneID { get; set; }

        [StringLength(32)]
        public string VehicleNumber { get; set; }

        [StringLength(256)]
        public string ImagePath { get; set; }

        [StringLength(256)]
        public string VideoPath { get; set; }

        public virtual RoadEventType RoadEventType { get; set; }

        public virtual RoadZone RoadZone { get; set; }

        public virtual ZoneLane ZoneLane { get; set; }
    }
}
