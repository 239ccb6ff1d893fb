/*
 * Plain XML record of pan, tilt, zoom and mask integers, each written as its own element without
 * conversion.
 */
using System.Xml.Serialization;
namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.DeviceConfiguration
{
    public class PtzPointConfig
    {
        [XmlElement("pan")]
        public int pan;
        [XmlElement("tilt")]
        public int tilt;
        [XmlElement("zoom")]
        public int zoom;
        [XmlElement("mask")]
        public int mask;
    }
}
