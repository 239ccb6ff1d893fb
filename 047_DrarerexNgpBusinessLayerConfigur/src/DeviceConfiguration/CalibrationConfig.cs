/*
 * XML-serializable calibration entry holding two point objects, bound by XmlSerializer to the
 * child elements "decart_point" and "ptz_point".
 */
using System.Xml.Serialization;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.DeviceConfiguration
{
    public class CalibrationConfig
    {
        [XmlElement("decart_point")]
        public DecartPointConfig decart_point;

        [XmlElement("ptz_point")]
        public PtzPointConfig ptz_point;
    }
}
