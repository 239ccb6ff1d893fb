/*
 * Declares the XML-serialized settings for SAA7134 grabbers, a fake grabber and an OV variant. All
 * of them share TVADCGrabberConfig for image parameters, and the string "-" is the default for an
 * unset event or PCI channel.
 */
using System.Xml;
using System.Xml.Serialization;

using garvito.ngp.Common.Config;

namespace SAA7134_GUI
{
    public class BoostSAA7134Config : BoostConfig
    {
        [XmlElement("pci_channel")]
        public int nPciChannel = 0;

        [XmlElement("mux_channel")]
        public int nMuxChannel = 1;

        /// <summary>
        /// This field has no XmlElement attribute, so XmlSerializer names its element after the
        /// field itself, grabber_tvadc.
        /// </summary>
        public TVADCGrabberConfig grabber_tvadc = new TVADCGrabberConfig();

        [XmlElement("event_channel")]
        public string sEventChannel = "-";

        [XmlElement("relay")]
        public BoostVector<RelayConfiguratorTool.ContactConfig> relay = new BoostVector<RelayConfiguratorTool.ContactConfig>();
    }

    public class BoostFakeGrabberConfig : BoostConfig
    {
        [XmlElement("mark_count")]
        public int nMarkCount = 1;

        public TVADCGrabberConfig grabber_tvadc = new TVADCGrabberConfig();
    }

    public class BoostSAA7134OVConfig : BoostConfig
    {
        [XmlElement("pci_channel")]
        public string sPciChannel = "-";

        /// <summary>
        /// Keeps a separate image configuration for each mux channel number, in place of the single
        /// grabber_tvadc used by BoostSAA7134Config.
        /// </summary>
        [XmlElement("mux_channels")]
        public BoostMap<int, TVADCGrabberConfig> muxChannels = new BoostMap<int, TVADCGrabberConfig>();

        [XmlElement("event_channel")]
        public string sEventChannel = "-";

        [XmlElement("relay")]
        public BoostVector<RelayConfiguratorTool.ContactConfig> relay = new BoostVector<RelayConfiguratorTool.ContactConfig>();
    }

    /// <summary>
    /// Image parameters are stored as plain ints, and the field initializers give the values a new
    /// grabber config starts with.
    /// </summary>
    public class TVADCGrabberConfig
    {
        [XmlElement("signal_type")]
        public int signal_type = 0;

        [XmlElement("resolution")]
        public int resolution = 0x04;

        [XmlElement("pixel_format")]
        public int pixel_format = 0x01;

        [XmlElement("brightness")]
        public int brightness = 128;

        [XmlElement("contrast")]
        public int contrast = 68;

        [XmlElement("saturation")]
        public int saturation = 64;

        [XmlElement("hue")]
        public int hue = 0;

        [XmlElement("autoAdjust")]
        public int autoAdjust = 0;
    }
}
