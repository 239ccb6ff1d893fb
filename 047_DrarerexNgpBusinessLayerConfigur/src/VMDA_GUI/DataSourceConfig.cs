/*
 * Camera identifier and name stored as XML elements; both default to "-" when the parameterless
 * constructor, which XmlSerializer needs, is used.
 */
using System.Xml.Serialization;
namespace VMDA_GUI
{
    public class DataSourceConfig
    {
        [XmlElement("cameraId")]
        public string cameraId = "-";
        [XmlElement("cameraName")]
        public string cameraName = "-";
        public DataSourceConfig()
        {
        }

        public DataSourceConfig(string cameraId, string cameraName)
        {
            this.cameraId = cameraId;
            this.cameraName = cameraName;
        }
    }
}
