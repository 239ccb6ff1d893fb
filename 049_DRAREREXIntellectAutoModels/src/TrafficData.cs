/*
 * Holds one aggregated traffic measurement for a device lane between DataTime and DataTimeEnd. The
 * per-vehicle-type figures come in two forms: raw text in VehicleTypesData and parsed entries in
 * VehicleTypesList. This class does not fill the list from the text.
 */
using System;
using System.Collections.Generic;

namespace DRAREREX.Intellect.Auto.Models
{
    /// <summary>
    /// Модель данных БД
    /// </summary>
    public class TrafficData
    {
        public Guid TrafficDataID { get; set; }
        public DateTime DataTime { get; set; }
        public DateTime DataTimeEnd { get; set; }
        public Guid DeviceID { get; set; }
        public Guid LaneID { get; set; }
        /// <summary>
        /// Период агрегации в секундах
        /// </summary>
        public int DataPeriod { get; set; }
        public double AvSpeed { get; set; }
        public double VehicleQty { get; set; }
        public double Dencity { get; set; }
        public double Occupancy { get; set; }
        public string VehicleTypesData { get; set; }
        public  List<TrafficDataByVehicleType> VehicleTypesList { get; set; }
    }
}
