/*
 * Maps object keys to configuration strings and gives the XML roots used to exchange them. Each
 * entry is written as an object element that holds a name element and then a config element, and
 * it is read back in that same order.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;

namespace LAYOUT_CONFIGURATOR {
	public class ConfigDictionary : Dictionary<string,string>, IXmlSerializable {
		public XmlSchema GetSchema() {
			return null;
		}
		/// <summary>
		/// Reads the name and config children by position, not by tag, so their order inside each
		/// object element must match WriteXml. An empty root element produces no entries, and a
		/// repeated name makes Add throw.
		/// </summary>
		public void ReadXml(System.Xml.XmlReader reader) {
			if (reader.IsEmptyElement) {
				reader.Read();
				return;
			}
			reader.ReadStartElement ();
			// The loop stops at the first node that is not an object element, and the
			// ReadEndElement after it then consumes the closing tag.
			while (reader.NodeType == XmlNodeType.Element && reader.Name == "object") {
				reader.Read();
				string objectName = reader.ReadElementContentAsString();
				string config = reader.ReadElementContentAsString();
				reader.ReadEndElement();
				this.Add(objectName, config);
			}
			reader.ReadEndElement();
		}
		public void WriteXml(System.Xml.XmlWriter writer) {
			foreach (string objectName in this.Keys) {
				writer.WriteStartElement ("object");
				writer.WriteStartElement ("name");
				writer.WriteString (objectName);
				writer.WriteEndElement ();
				writer.WriteStartElement ("config");
				writer.WriteString (this [objectName]);
				writer.WriteEndElement ();
				writer.WriteEndElement ();
			}
		}
	}

	/// <summary>
	/// Both roots share the name configuration, so a stream is told apart only by the serializer
	/// used to read it.
	/// </summary>
	[XmlRoot("configuration")]
	public class LayoutUserConfig {
		[XmlElement("user")]
		public string user;
	}

	[XmlRoot("configuration")]
	public class LayoutConfig {
		[XmlElement("objects")]
		public ConfigDictionary configDictionary;

		public LayoutConfig() {
			configDictionary = new ConfigDictionary();
		}

	}
}
