/*
 * Entity mapped to the TrafficData table: one measurement of speed, count, density and occupancy
 * from a device over DataPeriod, starting at DataTime.
 */
using System;
using System.Collections.Generic;using System.ComponentModel.DataAnnotations;using System.Linq;using System.Data.Entity;

namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data.TrafficDB
{
    [Table("TrafficData")]
    public class TrafficData
    {
        public Guid TrafficDataID{get;set;}
        public DateTime DataTime{get;set;}
        public Guid DeviceID{get;set;}
        /// <summary>
        /// Nullable, so a record may belong to no lane, leaving ZoneLane null.
        /// </summary>
        public Guid? LaneID{get;set;}
        public int DataPeriod{get;set;}
        public double AvSpeed{get;set;}
        public double VehicleQty{get;set;}
        public double Dencity{get;set;}
        public double Occupancy{get;set;}
        /// <summary>
        /// Stored as an SQL xml column, so the text must be well-formed XML.
        /// </summary>
        [Column(TypeName = "xml")]
        public string VehicleTypesData{get;set;}
        public virtual Device Device{get;set;}
        public virtual ZoneLane ZoneLane{get;set;}
    }
}
