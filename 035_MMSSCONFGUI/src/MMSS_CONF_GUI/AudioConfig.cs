/*
 * Audio settings that map to XML elements of the same lowercase names; volume and mute start at
 * zero, codec and rate as "*".
 */
using System.Xml.Serialization;

namespace MMSS_CONF_GUI
{
    public class AudioConfig
    {
        [XmlElement("volume")]
        public int volume;
        [XmlElement("mute")]
        public int mute;
        [XmlElement("codec")]
        public string codec = "*";
        [XmlElement("rate")]
        public string rate = "*";
    }

}
