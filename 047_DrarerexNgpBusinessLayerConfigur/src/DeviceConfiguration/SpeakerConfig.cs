/*
 * XML record for one device speaker: display id, numeric id, enabled flag, and public, private and
 * meta parameter lists.
 */
using System.Xml.Serialization;
namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.DeviceConfiguration
{
    #region Using Directives

    using Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration;
    using garvito.ngp.Common.Config;

    #endregion Using Directives

    public class SpeakerConfig
    {
        [XmlElement("displayId")]
        public uint displayId;

        [XmlElement("id")]
        public int id;

        /// <summary>
        /// Mirror of id marked XmlIgnore, so only the "id" element is written.
        /// </summary>
        [XmlIgnore]
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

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

        /// <summary>
        /// Parameterless form for XmlSerializer. Every numeric field starts at 0.
        /// </summary>
        public SpeakerConfig()
        {
        }

        /// <summary>
        /// Sets only id. enabled stays 0, so a speaker built this way is disabled until Enabled is
        /// set, and displayId stays 0.
        /// </summary>
        public SpeakerConfig(int id_)
        {
            this.id = id_;
        }
    }
}
