/*
 * Defines XML-serialized settings: a camera source given by id and name, and a BoostConfig that
 * adds a keep-days count, a path and a BoostVector of such sources. Fields left unset default to
 * "-" or 0.
 */
using System.Xml.Serialization;
using garvito.ngp.Common.Config;

namespace VMDA_GUI
{
    public class DataSourceConfig {
        [XmlElement("cameraId")]
        public string cameraId = "-";
        [XmlElement("cameraName")]
        public string cameraName = "-";

        public DataSourceConfig() { }
        public DataSourceConfig(string cameraId, string cameraName) {
            this.cameraId = cameraId; this.cameraName = cameraName;
        }
    }

    public class BoostVMDADBConfig : BoostConfig {
        [XmlElement("days_keep")]
        public int daysKeep = 0;
        [XmlElement("path")]
        public string path = "-";
        [XmlElement("sources")]
        public BoostVector<DataSourceConfig> sources = new BoostVector<DataSourceConfig>();
    }
}
