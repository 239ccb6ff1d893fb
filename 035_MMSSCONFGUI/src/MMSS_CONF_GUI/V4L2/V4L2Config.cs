/*
 * Holds the V4L2 grabber settings for XML serialization, a wrapper over a device's offered
 * properties, and the factory that the attribute ties to the "V4L2Grabber" object type. V4L2Offer
 * either copies its properties from a trading offer or builds placeholders for a given device
 * number and input count.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

using omg.org.CosTrading;

using garvito.ngp.Common.Config;
using garvito.ngp.Component;

using ConfiguratorInterface;
using SAA7134_GUI;

namespace MMSS_CONF_GUI.V4L2
{
    class V4L2Offer
    {
        private Dictionary<String, Object> m_props;

        public V4L2Offer(Offer offer)
        {
            m_props = Trading.ExtractProperties(offer);
        }

        /// <summary>
        /// Builds placeholder properties when no offer is available. With nDevice 2 and nInputs 3
        /// it holds the inputs "Unknown Input 0" to "Unknown Input 2" and prints as "[2] Unknown
        /// device".
        /// </summary>
        public V4L2Offer(int nDevice, int nInputs)
        {
            m_props = new Dictionary<string, object>();
            m_props["device_number"] = nDevice;
            m_props["device_name"] = "Unknown device";

            String[] inputs = new String[nInputs];
            for (int i = 0; i < inputs.Length; ++i)
            {
                inputs[i] = "Unknown Input " + i;
            }
            m_props["video_inputs"] = inputs;
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for a name that is not present.
        /// </summary>
        public Object GetProperty(String name)
        {
            return m_props[name];
        }

        public override String ToString()
        {
            return "[" + m_props["device_number"].ToString() + "] " + m_props["device_name"];
        }
    }

    public class V4L2Config : garvito.ngp.Common.Config.BoostConfig
    {
        [XmlElement("device_number")]
        public int nDevice;

        [XmlElement("video_input")]
        public int nInput;

        [XmlElement("need_umux")]
        public int bNeedUmux;

        [XmlElement("mux_channel")]
        public int nMuxChannel;

        [XmlElement("tuner_freq")]
        public long nTunerFreq;

        [XmlElement("access_method")]
        public int eMethod;

        [XmlElement("video")]
        public TVADCGrabberConfig sVideo;

        public V4L2Config()
        {
            nDevice = 0;
            nInput = 0;
            nTunerFreq = 0;
            bNeedUmux = 0;
            // The mux channel starts at 1, while the other numeric fields start at 0.
            nMuxChannel = 1;
            eMethod = 0;
            sVideo = new TVADCGrabberConfig();
        }

        public void SetNeedUmux(bool s)
        {
            bNeedUmux = (s) ? 1 : 0;
        }

        /// <summary>
        /// The flag is stored as an int for serialization, and only the exact value 1 reads as
        /// true; any other number counts as false.
        /// </summary>
        public bool GetNeedUmux()
        {
            if (bNeedUmux != 1)
                return false;

            return true;
        }
    }

    [ConfiguratorFactory(ObjectTypeName = "V4L2Grabber")]
    public class V4L2GrabberConfFactory : IConfiguratorFactory
    {

        #region IConfiguratorFactory Members

        public IConfigurator CreateConfigurator(IManager mgr, String uid)
        {
            return new V4L2GUI(mgr, uid);
        }

        #endregion
    }
}
