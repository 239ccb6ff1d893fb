/*
 * XML-serializable VMDA settings with database, profile and source fields, a nested tracker
 * section, and the iit_config tuning numbers inside that section. Every field has an initializer,
 * so a new object already holds defaults.
 */
namespace Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration.VMDA
{
    using System.Xml.Serialization;
    using garvito.ngp.Common.Config;

    public class BoostVMDAConfig : BoostConfig
    {
        /**
         * Boostable params
         */
        [XmlElement("database")]
        public string database = "";

        [XmlElement("profile_name")]
        public string profileName = "";

        [XmlElement("source_id")]
        public string sourceId = "";

        [XmlElement("source_name")]
        public string sourceName = "";

        /// <summary>
        /// This field has no XmlElement attribute, so its element takes the field name, tracker.
        /// </summary>
        public TrackerConfig tracker = new TrackerConfig();
    }

    public class TrackerConfig
    {
        /// <summary>
        /// Bool view over default_state: any stored text except 0 reads as true, and setting it
        /// writes 1 or 0.
        /// </summary>
        [XmlIgnore]
        public bool defaultState 
        {
            get
            {
                return default_state != "0";
            }
            set
            {
                default_state = value ? "1" : "0";
            }
        }

        [XmlElement("default_state")]
        public string default_state = "1";

        [XmlElement("vendor")]
        public string vendor = "";

        [XmlElement("module")]
        public string module = "";

        /// <summary>
        /// The element is named iit_config, after the field name.
        /// </summary>
        public IITConfig iit_config = new IITConfig();
    }

    public class IITConfig
    {
        [XmlElement("noise_level")]
        public int noiseLevel = 8;

        [XmlElement("velocity")]
        public int velocity = 32;

        [XmlElement("filter_time")]
        public int filterTime = 7;
    }
}
