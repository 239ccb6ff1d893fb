/*
 * Holds one detector measurement for a device at a moment: average speed, vehicle count, density,
 * occupancy and an XML breakdown by vehicle type. The context makes Device required and the lane
 * optional through LaneID.
 */
namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.TrafficDB
{
    using System;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Фактические данные с детектора трафика
    /// </summary>
    [Table("ActualTrafficData")]
    public class ActualTrafficData
    {
        [Key]
        public Guid DataID { get; set; }

        public Guid DeviceID { get; set; }

        /// <summary>
        /// Null when the reading is not tied to a lane.
        /// </summary>
        public Guid? LaneID { get; set; }

        public DateTime DataTime { get; set; }

        public int DataPeriod { get; set; }

        public double AvSpeed { get; set; }

        public double VehicleQty { get; set; }

        public double Dencity { get; set; }

        public double Occupancy { get; set; }

        [Column(TypeName = "xml")]
        public string VehicleTypesData { get; set; }

        public virtual Device Device { get; set; }

        public virtual ZoneLane ZoneLane { get; set; }
    }
}
