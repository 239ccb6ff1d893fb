/*
 * XML-serializable settings for one video stream: an enabled flag stored as an integer, an id, a
 * name and two parameter lists. The name is read and written through BoostConfigHelper rather than
 * directly.
 */
using System;
using Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration;
using System.Xml.Serialization;
using garvito.ngp.Common.Config;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.DeviceConfiguration
{
    public class VideoStreamingConfig
    {
        [XmlElement("enabled")]
        public Int32 enabled;

        [XmlIgnore]
        public bool Enabled
        {
            get { return enabled != 0; }
            set { enabled = value ? 1 : 0; }
        }

        [XmlElement("id")]
        public Int32 id;

        [XmlIgnore]
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// A new stream is named "-" until a value is set or deserialized.
        /// </summary>
        [XmlElement("name")]
        public string name = "-";

        [XmlIgnore]
        public string Name
        {
            // The field is passed by reference, so the helper can both read and replace the stored
            // name.
            get { return BoostConfigHelper.SmartGet(ref name); }
            set { BoostConfigHelper.SmartSet(ref name, value); }
        }

        [XmlElement("publicParams")]
        public BoostVector<DetectorParams> publicParams = new BoostVector<DetectorParams>();

        [XmlElement("metaParams")]
        public BoostVector<DetectorParams> metaParams = new BoostVector<DetectorParams>();

    }

}
