/*
 * XML record for one ray of an I/O device. Its enabled and normal-state flags are stored as 0/1
 * integers and exposed as bools.
 */
using System.Xml.Serialization;
namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.DeviceConfiguration
{
    #region Using Directives


    #endregion Using Directives

    public class RayConfig
    {
        [XmlElement("displayId")]
        public uint displayId;

        /// <summary>
        /// The field is named id but is written under the element "contact".
        /// </summary>
        [XmlElement("contact")]
        public int id;

        [XmlElement("enabled")]
        public int enabled;

        [XmlIgnore]
        public bool Enabled
        {
            get { return enabled != 0; }
            set { enabled = (value ? 1 : 0); }
        }

        [XmlElement("normalState")]
        public int normalState;

        [XmlIgnore]
        public bool NormalState
        {
            get { return normalState != 0; }
            set { normalState = (value ? 1 : 0); }
        }

        public RayConfig()
        {
        }

        /// <summary>
        /// For example, RayConfig(2, true, false) gives id 2, enabled 1 and normalState 0.
        /// displayId stays 0.
        /// </summary>
        public RayConfig(int id_, bool enabled_, bool normalState_)
        {
            this.id = id_;
            this.Enabled = enabled_;
            this.NormalState = normalState_;
        }
    }
}
