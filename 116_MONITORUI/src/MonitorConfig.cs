/*
 * Maps XML with root element configuration to lists of video and audio source strings plus a
 * network transport string.
 */
using System.Xml.Serialization;

namespace MONITOR_UI
{
    [XmlRoot("configuration")]
    public class MonitorConfig
    {
        [XmlElement("sources")]
        public MonitorSources sources;
        public NetworkConfig networkConfig;
    }

    public class MonitorSources
    {
        /// <summary>
        /// IsNullable=false makes XmlSerializer omit a null array rather than write it with
        /// xsi:nil.
        /// </summary>
        [XmlArray("video", IsNullable = false), XmlArrayItem("source", IsNullable = false)]
        public string[] video;
        [XmlArray("audio", IsNullable = false), XmlArrayItem("source", IsNullable = false)]
        public string[] audio;
    }    
    public class NetworkConfig
    {
        public string transport;
    }
}
