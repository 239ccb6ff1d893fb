/*
 * XML record for one saved camera preset. It holds a label, absolute pan, tilt and zoom integers,
 * and a 0/1 flag. SavedOnDevice exposes that flag and reads any non-zero value as true.
 */
using System.Xml.Serialization;
namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.DeviceConfiguration
{
    public class PresetInfo
    {
        [XmlElement("label")]
        public string label;

        [XmlElement("savedOnDevice")]
        public int savedOnDevice;

        [XmlElement("absolutePan")]
        public int absolutePan;

        [XmlElement("absoluteTilt")]
        public int absoluteTilt;

        [XmlElement("absoluteZoom")]
        public int absoluteZoom;

        [XmlIgnore]
        public bool SavedOnDevice
        {
            get { return savedOnDevice != 0; }
            set { savedOnDevice = (value ? 1 : 0); }
        }
    }
}
