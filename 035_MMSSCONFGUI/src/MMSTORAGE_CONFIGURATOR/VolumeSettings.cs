using System;
using System.Xml;
using System.Xml.Serialization;

namespace MMSTORAGE_CONFIGURATOR
{
    /// <summary>
    /// One volume of the storage: the file or device it lives in and its size in bytes.
    /// </summary>
    public class VolumeSettings
    {
        [XmlElement("path")]
        public string Path = "";
        [XmlElement("size")]
        public UInt64 Size;
    }

    /// <summary>
    /// One object-storage volume. The configurator has no page for these: it keeps each one's elements as loaded.
    /// </summary>
    public class ObjecStorageVolumeSettings
    {
        [XmlAnyElement]
        public XmlElement[] Elements = new XmlElement[0];
    }
}
