/*
 * XML record for one device microphone: display id, numeric id, enabled flag, and public and meta
 * parameter lists.
 */
using System.Xml.Serialization;
namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.DeviceConfiguration
{
    #region Using Directives

    using Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration;
    using garvito.ngp.Common.Config;

    #endregion Using Directives

    public class MicrophoneConfig
    {
        [XmlElement("displayId")]
        public uint displayId;

        [XmlElement("id")]
        public int id;

        /// <summary>
        /// Marked XmlIgnore so this plain mirror of id is not written twice; only the "id" element
        /// is saved.
        /// </summary>
        [XmlIgnore]
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        [XmlElement("enabled")]
        public int enabled;

        /// <summary>
        /// Any non-zero stored value reads as enabled. A new instance starts at 0, so it is
        /// disabled.
        /// </summary>
        [XmlIgnore]
        public bool Enabled
        {
            get { return enabled != 0; }
            set { enabled = (value ? 1 : 0); }
        }

        [XmlElement("publicParams")]
        public BoostVector<DetectorParams> publicParams = new BoostVector<DetectorParams>();

        [XmlElement("metaParams")]
        public BoostVector<DetectorParams> metaParams = new BoostVector<DetectorParams>();
    }
}
