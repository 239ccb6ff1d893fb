/*
 * Newest device configuration format. It adds the latest text-event-source type, a meta parameter
 * list and a tree of device nodes to the shared base. Its constructor stamps the inherited version
 * field with VERSION, which sets it apart from BoostDeviceConfig_v5.
 */
using System.Xml.Serialization;
using Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration;
using garvito.ngp.Common.Config;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.DeviceConfiguration
{
    public class BoostDeviceConfigLatest : BoostDeviceConfig_base
    {
        public const string VERSION = "13";
		
        [XmlElement("textEventSources")]
        public garvito.ngp.Common.Config.BoostVector<TextEventSourceConfigLatest> textEventSources = new garvito.ngp.Common.Config.BoostVector<TextEventSourceConfigLatest>();

        [XmlElement("metaParams")]
        public BoostVector<DetectorParams> metaParams = new BoostVector<DetectorParams>();
        [XmlElement("deviceNodes")] 
        public BoostVector<DeviceNodeConfig> deviceNodes = new BoostVector<DeviceNodeConfig>();

        public BoostDeviceConfigLatest()
        {
            this.version = VERSION;
        }
    }
}
