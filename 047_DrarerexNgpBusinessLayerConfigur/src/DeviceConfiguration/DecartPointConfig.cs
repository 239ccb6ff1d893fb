/*
 * XML-bound pair of double coordinates, read by XmlSerializer from the child elements "x" and "y".
 */
using System.Xml.Serialization;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.DeviceConfiguration
{
    public class DecartPointConfig
    {
        [XmlElement("x")]
        public double x;
        [XmlElement("y")]
        public double y;
    }
}
