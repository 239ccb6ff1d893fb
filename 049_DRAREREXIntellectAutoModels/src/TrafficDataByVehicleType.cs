/*
 * Holds per-vehicle-type figures read from the AverageSpeed, Count and Name attributes of an XML
 * element. DateTime is never set by the XML constructor.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Globalization;

namespace DRAREREX.Intellect.Auto.Models
{
    /// <summary>
    /// Модель данных БД
    /// </summary>
    public class TrafficDataByVehicleType
    {
        public string AutoTransport { get; set; }
        public double AverageSpeed { get; set; }
        public int Count { get; set; }
        public DateTime DateTime { get; set; }

        public TrafficDataByVehicleType() { }
        
        public TrafficDataByVehicleType(XElement element)
        {
            double dData = 0;
            // Speed is parsed with the invariant culture, so "42.5" gives 42.5 whatever the
            // machine locale. On failure TryParse writes 0, so an unparseable value becomes 0. A
            // missing attribute makes Attribute return null, and reading Value then throws.
            double.TryParse(element.Attribute("AverageSpeed").Value, NumberStyles.Any, CultureInfo.InvariantCulture, out dData);
            AverageSpeed = dData;
            int intData = 0;
            // Count uses the current culture; a non-numeric value such as "abc" leaves Count at 0.
            int.TryParse(element.Attribute("Count").Value, out intData);
            Count = intData;
            AutoTransport = element.Attribute("Name").Value;
        }
    }
}
