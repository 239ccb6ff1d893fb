/*
 * Lists three QoS modes, written to and read from XML as the strings "0", "1" and "2".
 */
using System.Xml.Serialization;

namespace DETECTOR_CONFIGURATOR
{
    public enum EQoSType
    {
        [XmlEnum("0")] ALL = 0,
        [XmlEnum("1")] NONE = 1,
        [XmlEnum("2")] KEYFRAME = 2
    }
}
