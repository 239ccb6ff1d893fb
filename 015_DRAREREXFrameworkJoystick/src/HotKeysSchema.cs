using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace DRAREREX.Framework.Joystick
{
    /// <summary>
    /// Hot key settings file: the devices, each with its commands and the key code bound to each.
    /// </summary>
    [XmlRoot("HotKeys")]
    public class HotKeysSchema
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(HotKeysSchema));

        [XmlElement("Device")]
        public List<HotKeysSchemaDevice> Items { get; set; } = new List<HotKeysSchemaDevice>();

        public static HotKeysSchema LoadFromFile(string filePath)
        {
            using (var stream = File.OpenRead(filePath))
            {
                return (HotKeysSchema)Serializer.Deserialize(stream);
            }
        }

        public void SaveToFile(string filePath)
        {
            using (var stream = File.Create(filePath))
            {
                Serializer.Serialize(stream, this);
            }
        }
    }

    public class HotKeysSchemaDevice
    {
        [XmlAttribute]
        public string SchemaVersion { get; set; }

        [XmlAttribute]
        public string DeviceName { get; set; }

        [XmlAttribute]
        public string DeviceVisibleName { get; set; }

        [XmlAttribute]
        public string DeviceTypeName { get; set; }

        [XmlElement("Command")]
        public List<HotKeysSchemaDeviceCommands> Commands { get; set; } = new List<HotKeysSchemaDeviceCommands>();
    }

    public class HotKeysSchemaDeviceCommands
    {
        [XmlAttribute]
        public string CommandName { get; set; }

        [XmlAttribute]
        public string HotKey { get; set; }

        [XmlAttribute]
        public string Sensitivity { get; set; }

        [XmlElement("Param")]
        public List<Param> Parameters { get; set; }
    }

    /// <summary>
    /// One named parameter of a command, e.g. the Id of the macro a macro command runs.
    /// </summary>
    public class Param
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Value { get; set; }
    }
}
