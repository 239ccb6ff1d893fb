/*
 * XML-serializable device configuration derived from BoostConfig. It records how the device is
 * identified (by default the MAC address), its MAC and IP address and port, an event channel, a
 * retranslate flag, PTZ and patrol settings, authentication, video and audio settings keyed by an
 * int, and a list of relay contacts. Address and channel strings start as "-", and the port starts
 * at 80.
 */
using System.Xml.Serialization;
using garvito.ngp.Common.Config;
using RelayConfiguratorTool;

namespace MMSS_CONF_GUI {
    public class AxisConfig : BoostConfig {
        [XmlElement("identified_by")]
        public string identifiedBy = "mac_address";
        [XmlElement("mac_address")]
        public string macAddress = "-";
        [XmlElement("ip_address")]
        public string ipAddress = "-";
        [XmlElement("port")]
        public uint port = 80;

        [XmlElement("event_channel")]
        public string eventChannel = "-";

        [XmlElement("retranslate")]
        public int retranslate = 1;

        [XmlElement("enablePTZ")]
        public int enablePTZ;
        [XmlElement("patrolMode")]
        public int patrolMode;
        [XmlElement("patrol_timeout")]
        public int patrolTimeout;

        [XmlElement("authentication")]
        public AuthenticationConfig authentication
            = new AuthenticationConfig();

        /// <summary>
        /// Created empty so the maps exist before any channel is added; each entry's key is paired
        /// with one VideoConfig or AudioConfig.
        /// </summary>
        [XmlElement("video")]
        public BoostMap<int,VideoConfig> video
            = new BoostMap<int,VideoConfig>();
        [XmlElement("audio")]
        public BoostMap<int,AudioConfig> audio
            = new BoostMap<int,AudioConfig>();

        /// <summary>
        /// Relay contacts are kept as an ordered vector rather than a keyed map.
        /// </summary>
        [XmlElement("relay")]
        public BoostVector<ContactConfig> relay
            = new BoostVector<ContactConfig>();
    }
}
