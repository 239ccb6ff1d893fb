using System;
using System.Xml.Serialization;
using garvito.ngp.Common.Config;

namespace MMSS_CONF_GUI
{
    /// <summary>
    /// Settings of a camera object taken from another video system's host: "-" stands for an empty host, type or
    /// event channel, and Compressed is the compression level or -1 for none.
    /// </summary>
    public class IntellectCam_Config : BoostConfig
    {
        [XmlElement("cam_host")]
        public string CamHost = "-";
        [XmlElement("obj_type")]
        public string ObjType = "-";
        [XmlElement("obj_id")]
        public UInt16 ObjId = 1;
        [XmlElement("speed")]
        public UInt16 Speed = 0;
        [XmlElement("compressed")]
        public int Compressed = -1;
        [XmlElement("event_channel")]
        public string EventChannel = "-";
    }
}
