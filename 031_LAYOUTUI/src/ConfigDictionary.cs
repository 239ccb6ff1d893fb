/*
 * Defines the XML shape of a layout's stored configuration: LayoutConfig wraps a string-to-string
 * dictionary that writes itself as a sequence of object elements, each holding a name child and a
 * config child, and LayoutUserConfig holds a single user element. Both root types map to a
 * configuration root element.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace LAYOUT_UI
{
    public class ConfigDictionary : Dictionary<string, string>, IXmlSerializable
    {

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // A self-closing objects element has no end tag, so it is consumed here and reading
            // stops; the ReadEndElement below would fail on it.
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }
            reader.ReadStartElement();
            while (reader.NodeType==XmlNodeType.Element && reader.Name == "object")
            {
                // Read steps past the object start tag so the two content reads take name and then
                // config, in that order, and ReadEndElement then closes object.
                reader.Read();
                string key = reader.ReadElementContentAsString();
                string config = reader.ReadElementContentAsString();
                reader.ReadEndElement();
                // Add throws on a duplicate name, so a document listing the same object twice does
                // not load.
                this.Add(key, config);
            }
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            foreach (string key in this.Keys)
            {
                writer.WriteStartElement("object");

                writer.WriteStartElement("name");
                writer.WriteString(key);
                writer.WriteEndElement();

                writer.WriteStartElement("config");
                writer.WriteString(this[key]);
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
        }
    }

    [XmlRoot("configuration")]
    public class LayoutUserConfig
    {
        [XmlElement("user")]
        public string user;
    }

    [XmlRoot("configuration")]
    public class LayoutConfig
    {

        [XmlElement("objects")]
        public ConfigDictionary configDictionary;

        public LayoutConfig()
        {
            configDictionary = new ConfigDictionary();
        }
    }
}
