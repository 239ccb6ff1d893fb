/*
 * Holds XML-serialized tracker settings: a default on/off state kept as a string, vendor and
 * module names, and a nested block of three integer tuning values.
 */
namespace VMDA_GUI
{
    public class TrackerConfig
    {
        /// <summary>
        /// Maps true to "1" and false to "0"; any stored text other than "0" reads as true.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool defaultState { set { default_state = value ? "1" : "0"; } get { return default_state != "0"; } }
        [System.Xml.Serialization.XmlElement("default_state")]
        public string default_state = "1";
        [System.Xml.Serialization.XmlElement("vendor")]
        public string vendor = "";
        [System.Xml.Serialization.XmlElement("module")]
        public string module = "";


        /// <summary>
        /// With no attribute, XmlSerializer names this element after the field, iit_config.
        /// </summary>
        public IITConfig iit_config = new IITConfig();
    }
    public class IITConfig
    {
        [System.Xml.Serialization.XmlElement("noise_level")]
        public int noiseLevel = 8;
        [System.Xml.Serialization.XmlElement("velocity")]
        public int velocity = 32;
        [System.Xml.Serialization.XmlElement("filter_time")]
        public int filterTime = 7;
    }
}
