using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace garvito.ngp.Common.Config
{
    /// <summary>
    /// Writes and reads the parts of a boost XML collection: &lt;count&gt;, &lt;item_version&gt; and one
    /// element per item, each through an XmlSerializer rooted at the element's name.
    /// </summary>
    internal static class BoostArchiveItems
    {
        private static readonly Dictionary<string, XmlSerializer> _serializers = new Dictionary<string, XmlSerializer>();

        private static XmlSerializer SerializerFor(Type type, string elementName)
        {
            string key = type.AssemblyQualifiedName + "|" + elementName;
            lock (_serializers)
            {
                XmlSerializer serializer;
                if (!_serializers.TryGetValue(key, out serializer))
                {
                    serializer = new XmlSerializer(type, new XmlRootAttribute(elementName));
                    _serializers.Add(key, serializer);
                }
                return serializer;
            }
        }

        public static void WriteHeader(XmlWriter writer, int count, string itemVersion = "0")
        {
            writer.WriteElementString("count", count.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteElementString("item_version", itemVersion);
        }

        public static void WriteValue(XmlWriter writer, string elementName, Type type, object value)
        {
            XmlDocument document = new XmlDocument();
            using (XmlWriter valueWriter = document.CreateNavigator().AppendChild())
            {
                SerializerFor(type, elementName).Serialize(valueWriter, value, BoostConfig.NoNamespaces);
            }
            document.DocumentElement.WriteTo(writer);
        }

        public static object ReadValue(XmlElement element, Type type)
        {
            return SerializerFor(type, element.LocalName).Deserialize(new XmlNodeReader(element));
        }

        /// <summary>Reads the collection element the reader stands on, end tag included, and returns its item elements.</summary>
        public static List<XmlElement> ReadItems(XmlReader reader)
        {
            XmlNode node = new XmlDocument().ReadNode(reader);
            List<XmlElement> items = new List<XmlElement>();
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child is XmlElement && child.LocalName == "item")
                {
                    items.Add((XmlElement)child);
                }
            }
            return items;
        }

        public static XmlElement Child(XmlElement item, string name)
        {
            foreach (XmlNode child in item.ChildNodes)
            {
                if (child is XmlElement && child.LocalName == name)
                {
                    return (XmlElement)child;
                }
            }
            throw new XmlException("Collection item has no <" + name + ">");
        }
    }
}
