/*
 * Video settings for one channel, serialized to XML elements named after the fields. The numeric
 * image settings start at 0, and VideoChannelProperties clamps them to 0..100. The string settings
 * start as "*", which the grid editors list as their first choice.
 */
using System.Xml.Serialization;

namespace MMSS_CONF_GUI
{
    public class VideoConfig
    {
        [XmlElement("brightness")]
        public int brightness;
        [XmlElement("contrast")]
        public int contrast;
        [XmlElement("hue")]
        public int hue;
        [XmlElement("saturation")]
        public int saturation;
        [XmlElement("sharpness")]
        public int sharpness;
        [XmlElement("rotation")]
        public string rotation = "*";
        [XmlElement("codec")]
        public string codec = "*";
        [XmlElement("tv_standard")]
        public string tv_standard = "*";
        [XmlElement("resolution")]
        public string resolution = "*";
    }

}
