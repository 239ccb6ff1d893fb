using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace garvito.ngp.Common.Serialization
{
    /// <summary>
    /// Keeps one object (an event body, say) in XML: an &lt;object type="..."&gt; element naming its type, around the
    /// object's XmlSerializer form. Reading it back needs no type from the caller.
    /// </summary>
    public static class ObjectSerializer
    {
        public static void Serialize(object obj, Stream stream)
        {
            using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Indent = true, CloseOutput = false }))
            {
                writer.WriteStartElement("object");
                writer.WriteAttributeString("type", obj.GetType().AssemblyQualifiedName);
                new XmlSerializer(obj.GetType()).Serialize(writer, obj);
                writer.WriteEndElement();
            }
        }

        public static object Deserialize(Stream stream)
        {
            using (XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null, CloseInput = false }))
            {
                reader.MoveToContent();
                Type type = Type.GetType(reader.GetAttribute("type"), true);
                reader.ReadStartElement("object");
                reader.MoveToContent();
                return new XmlSerializer(type).Deserialize(reader);
            }
        }
    }
}
