using System.IO;
using System.Xml.Serialization;

namespace DRAREREX.Reporting.Utility.Serialization
{
    /// <summary>
    /// Turns an object into XML text and back with XmlSerializer, e.g. a schedule item's repeat
    /// strategy kept in a database column.
    /// </summary>
    public static class XmlHelper
    {
        public static string Serialize<T>(T value)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var writer = new StringWriter())
            {
                serializer.Serialize(writer, value);
                return writer.ToString();
            }
        }

        public static T DeSerialize<T>(string xml)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var reader = new StringReader(xml))
            {
                return (T)serializer.Deserialize(reader);
            }
        }
    }
}
