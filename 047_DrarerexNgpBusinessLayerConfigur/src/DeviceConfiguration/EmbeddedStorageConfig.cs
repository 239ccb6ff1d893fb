/*
 * XML record for one built-in storage of a device. It holds a display id, an enabled flag stored
 * as an int, and public, private and meta parameter lists.
 */
using Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration;
using garvito.ngp.Common.Config;
using System.Xml.Serialization;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.DeviceConfiguration
{
    public class EmbeddedStorageConfig
    {
        /// <summary>
        /// Parameterless form needed by XmlSerializer. It leaves enabled at 0, so the storage
        /// starts disabled.
        /// </summary>
        public EmbeddedStorageConfig()
        {
        }

        /// <summary>
        /// Sets the flag through Enabled, so true stores 1 and false stores 0.
        /// </summary>
        public EmbeddedStorageConfig(bool enabled_)
        {
            this.Enabled = enabled_;
        }

        [XmlElement("displayId")]
        public uint displayId;

        [XmlElement("enabled")]
        public int enabled;

        [XmlIgnore]
        public bool Enabled
        {
            get { return enabled != 0; }
            set { enabled = (value ? 1 : 0); }
        }

        [XmlElement("publicParams")]
        public BoostVector<DetectorParams> publicParams = new BoostVector<DetectorParams>();

        [XmlElement("privateParams")]
        public BoostVector<DetectorParams> privateParams = new BoostVector<DetectorParams>();

        [XmlElement("metaParams")]
        public BoostVector<DetectorParams> metaParams = new BoostVector<DetectorParams>();
    }
}
