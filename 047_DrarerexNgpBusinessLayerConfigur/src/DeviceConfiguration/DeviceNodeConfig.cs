/*
 * XML record for one node in a device's node tree. It holds public, private and meta parameter
 * lists, plus child nodes of the same type, so the tree can nest to any depth.
 */
using System.Xml.Serialization;
using Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration;
using garvito.ngp.Common.Config;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.DeviceConfiguration
{
    public class DeviceNodeConfig
    {
        [XmlElement("id")]
        public uint id;

        [XmlIgnore]
        public bool Enabled
        {
            get => enabled != 0;
            set => enabled = value ? 1 : 0;
        }

        /// <summary>
        /// Joins deviceNodeId and id with a dot. For example, deviceNodeId "cam" and id 3 give
        /// "cam.3", and the field defaults give ".0".
        /// </summary>
        [XmlIgnore]
        public string Uid => string.Join(".", this.deviceNodeId, this.id);

        [XmlIgnore]
        public string FriendlyName { get; set; }

        [XmlElement("deviceNodeId")]
        public string deviceNodeId = "";

        /// <summary>
        /// Defaults to 1, so a new node is enabled. Enabled treats any non-zero value as on.
        /// </summary>
        [XmlElement("enabled")]
        public int enabled = 1;

        [XmlElement("publicParams")]
        public BoostVector<DetectorParams> publicParams = new BoostVector<DetectorParams>();

        [XmlElement("privateParams")]
        public BoostVector<DetectorParams> privateParams = new BoostVector<DetectorParams>();

        [XmlElement("metaParams")]
        public BoostVector<DetectorParams> metaParams = new BoostVector<DetectorParams>();

        [XmlElement("children")]
        public BoostVector<DeviceNodeConfig> children = new BoostVector<DeviceNodeConfig>();
    }
}
