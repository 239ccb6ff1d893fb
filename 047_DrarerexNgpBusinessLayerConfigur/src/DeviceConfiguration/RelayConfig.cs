/*
 * XML record for one relay of an I/O device. It is laid out like RayConfig, with the id written
 * under the element "contact".
 */
using System.Xml.Serialization;
namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.DeviceConfiguration
{
    public class RelayConfig
    {
        [XmlElement("displayId")]
        public uint displayId;

        [XmlElement("contact")]
        public int id;

        [XmlElement("enabled")]
        public int enabled;

        [XmlElement("normalState")]
        public int normalState;

        [XmlIgnore]
        public bool NormalState
        {
            get { return normalState != 0; }
            set { normalState = (value ? 1 : 0); }
        }

        [XmlIgnore]
        public bool Enabled
        {
            get { return enabled != 0; }
            set { enabled = (value ? 1 : 0); }
        }

        public RelayConfig()
        {
        }

        /// <summary>
        /// Flags go through the bool setters, so RelayConfig(1, false, true) stores id 1, enabled 0
        /// and normalState 1. displayId stays 0.
        /// </summary>
        public RelayConfig(int id_, bool enabled_, bool normalState_)
        {
            this.id = id_;
            this.Enabled = enabled_;
            this.NormalState = normalState_;
        }
    }
}
