/*
 * XML-serializable tracker settings: a data source, a list of calibration entries, and two timing
 * values. A newly constructed instance starts at 500 and 1000, so those values remain whenever
 * deserialization supplies no element.
 */
using garvito.ngp.Common.Config;
using garvito.ngp.Common.Logging;
using Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration;
using System.Xml.Serialization;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.DeviceConfiguration
{
    public class TrackerConfig
    {
        [XmlElement("data_source")]
        public string data_source;
        [XmlElement("calibration_info")]
        public BoostVector<CalibrationConfig> calibration_infos = new BoostVector<CalibrationConfig>();

        [XmlElement("prediction_time")]
        public uint prediction_time = 500;

        [XmlElement("time_between_PTZ_commands")]
        public uint time_between_PTZ_commands = 1000;
    }
}
