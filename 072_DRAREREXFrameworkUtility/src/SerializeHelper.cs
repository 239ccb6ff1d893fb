using System.IO.Compression;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using Newtonsoft.Json;

namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// Writes objects to streams and strings and reads them back, for the configuration stores and for copies.
    /// The binary and XML formatters keep the objects' own types; JSON writes them as $type where they differ
    /// from the declared type, so an object read back as its interface comes back as its class.
    /// </summary>
    public static class SerializeHelper
    {
        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };

        /// <summary>
        /// The object written in the format, in a stream positioned at its start.
        /// </summary>
        public static MemoryStream SerializeObject(this object value, SerializationFormat format = SerializationFormat.Default)
        {
            var stream = new MemoryStream();
            switch (format)
            {
                case SerializationFormat.XmlFormatter:
                    new NetDataContractSerializer().Serialize(stream, value);
                    break;
                case SerializationFormat.Json:
                    var writer = new StreamWriter(stream, new UTF8Encoding(false));
                    JsonSerializer.Create(JsonSettings).Serialize(writer, value, typeof(object));
                    writer.Flush();
                    break;
                case SerializationFormat.Gzip:
                    using (var zip = new GZipStream(stream, CompressionMode.Compress, true))
                        new BinaryFormatter().Serialize(zip, value);
                    break;
                default:
                    new BinaryFormatter().Serialize(stream, value);
                    break;
            }
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Reads an object that SerializeObject wrote in the same format, from the stream's start (a kept snapshot, as
        /// 038's MapCollection holds for each cancel, reads back each time).
        /// </summary>
        public static T DeserializeObject<T>(this Stream stream, SerializationFormat format = SerializationFormat.Default)
        {
            stream.Position = 0;
            switch (format)
            {
                case SerializationFormat.XmlFormatter:
                    return (T)new NetDataContractSerializer().Deserialize(stream);
                case SerializationFormat.Json:
                    using (var reader = new StreamReader(stream, Encoding.UTF8, true, 1024, true))
                        return (T)JsonSerializer.Create(JsonSettings).Deserialize(reader, typeof(T));
                case SerializationFormat.Gzip:
                    using (var zip = new GZipStream(stream, CompressionMode.Decompress, true))
                        return (T)new BinaryFormatter().Deserialize(zip);
                default:
                    return (T)new BinaryFormatter().Deserialize(stream);
            }
        }

        public static object DeserializeObject(this Stream stream)
        {
            return stream.DeserializeObject<object>();
        }

        /// <summary>
        /// The object as JSON text, read back by DeserializeObject from a string.
        /// </summary>
        public static string SerializeToString(object value)
        {
            return JsonConvert.SerializeObject(value, typeof(object), JsonSettings);
        }

        public static T DeserializeObject<T>(string text)
        {
            return JsonConvert.DeserializeObject<T>(text, JsonSettings);
        }

        /// <summary>
        /// A copy of the object and of everything it refers to, made through the binary formatter.
        /// </summary>
        public static T DeepCopy<T>(T value)
        {
            using (var stream = value.SerializeObject(SerializationFormat.BinaryFormatter))
                return stream.DeserializeObject<T>(SerializationFormat.BinaryFormatter);
        }
    }
}
