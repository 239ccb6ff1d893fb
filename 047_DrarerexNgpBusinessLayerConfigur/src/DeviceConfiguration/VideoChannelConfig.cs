/*
 * XML-serializable configuration of one video channel: its identifiers, an enabled flag stored as
 * an integer, parameter lists, streamings and embedded detectors. The PascalCase wrappers are
 * XmlIgnore, so each value is serialized once, through its field.
 */
using System;
using garvito.ngp.Common.Config;
using garvito.ngp.Common.Logging;
using System.Collections.Generic;
using Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration;
using System.Xml.Serialization;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.DeviceConfiguration
{
    public class VideoChannelConfig
    {
        [XmlElement("displayId")]
        public uint displayId;

        [XmlElement("id")]
        public int id;

        [XmlIgnore]
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        [XmlElement("enabled")]
        public Int32 enabled;

        [XmlIgnore]
        public bool Enabled
        {
            // Any nonzero stored value reads as enabled; setting true stores 1.
            get { return enabled != 0; }
            set { enabled = value ? 1 : 0; }
        }

        [XmlElement("publicParams")]
        public BoostVector<DetectorParams> publicParams = new BoostVector<DetectorParams>();

        /// <summary>
        /// A const is static, so XmlSerializer does not write it as an element.
        /// </summary>
        public const string CHANNEL_CUSTOM_NAME = "channelCustomName";

        [XmlElement("metaParams")]
        public BoostVector<DetectorParams> metaParams = new BoostVector<DetectorParams>();

        [XmlElement("streamings")]
        public BoostVector<VideoStreamingConfig> streamings = new BoostVector<VideoStreamingConfig>();

        [XmlElement("detectors")]
        public BoostVector<EmbeddedDetectorConfig> detectors = new BoostVector<EmbeddedDetectorConfig>();

        /// <summary>
        /// XmlIgnore keeps this list out of the XML; it exists only in memory and starts empty.
        /// </summary>
        [XmlIgnore]
        public List<string> removedDetectors = new List<string>();
    }
}
