using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace garvito.ngp.Common.Config
{
    /// <summary>
    /// Base of the service configurations that the platform's native services read and write as boost
    /// XML archives:
    /// <code>
    /// &lt;boost_serialization signature="serialization::archive" version="9"&gt;
    ///   &lt;config class_id="0" tracking_level="0" version="6"&gt; ...fields by their XmlElement names... &lt;/config&gt;
    /// &lt;/boost_serialization&gt;
    /// </code>
    /// The class version of the root object travels in its version attribute (the version field);
    /// BoostVector and BoostMap fields take the archive's count/item form.
    /// </summary>
    public abstract class BoostConfig
    {
        internal const string ArchiveElement = "boost_serialization";
        internal const string RootElement = "config";

        /// <summary>Class version of this configuration, written as the root object's version attribute.</summary>
        [XmlIgnore]
        public string version = "0";

        /// <summary>Archive signature, written as the signature attribute of the archive element.</summary>
        [XmlIgnore]
        public string signature = "serialization::archive";

        internal static readonly XmlSerializerNamespaces NoNamespaces = CreateNoNamespaces();

        private static XmlSerializerNamespaces CreateNoNamespaces()
        {
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
            namespaces.Add(string.Empty, string.Empty);
            return namespaces;
        }

        /// <summary>Writes the archive to the stream and leaves the stream open.</summary>
        public void Serialize(Stream stream)
        {
            XmlDocument fields = new XmlDocument();
            using (XmlWriter writer = fields.CreateNavigator().AppendChild())
            {
                new XmlSerializer(GetType(), new XmlRootAttribute(RootElement)).Serialize(writer, this, NoNamespaces);
            }

            XmlDocument archive = new XmlDocument();
            archive.AppendChild(archive.CreateXmlDeclaration("1.0", "UTF-8", "yes"));
            archive.AppendChild(archive.CreateDocumentType(ArchiveElement, null, null, null));
            XmlElement top = archive.CreateElement(ArchiveElement);
            top.SetAttribute("signature", signature);
            top.SetAttribute("version", "9");
            archive.AppendChild(top);
            XmlElement root = (XmlElement)archive.ImportNode(fields.DocumentElement, true);
            root.RemoveAllAttributes();
            root.SetAttribute("class_id", "0");
            root.SetAttribute("tracking_level", "0");
            root.SetAttribute("version", version);
            top.AppendChild(root);

            XmlWriterSettings settings = new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true, CloseOutput = false };
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                archive.Save(writer);
            }
        }

        /// <summary>Reads an archive into a new object of configType, which derives from BoostConfig.</summary>
        public static object Deserialize(Stream stream, Type configType)
        {
            XmlElement root = ReadRoot(stream);
            BoostConfig config = (BoostConfig)new XmlSerializer(configType, new XmlRootAttribute(root.LocalName)).Deserialize(new XmlNodeReader(root));
            if (root.HasAttribute("version"))
            {
                config.version = root.GetAttribute("version");
            }
            return config;
        }

        public static T Deserialize<T>(Stream stream) where T : BoostConfig
        {
            return (T)Deserialize(stream, typeof(T));
        }

        /// <summary>Class version of the archived object, read before choosing the type to read it as.</summary>
        public static string DeserializeVersion(Stream stream)
        {
            XmlElement root = ReadRoot(stream);
            return root.HasAttribute("version") ? root.GetAttribute("version") : "0";
        }

        /// <summary>The archived object's element; a document that is not an archive is taken as the object itself.</summary>
        private static XmlElement ReadRoot(Stream stream)
        {
            XmlDocument document = new XmlDocument();
            XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null, CloseInput = false };
            using (XmlReader reader = XmlReader.Create(stream, settings))
            {
                document.Load(reader);
            }
            XmlElement top = document.DocumentElement;
            if (top.LocalName != ArchiveElement)
            {
                return top;
            }
            foreach (XmlNode child in top.ChildNodes)
            {
                if (child is XmlElement)
                {
                    return (XmlElement)child;
                }
            }
            throw new XmlException("The archive holds no object");
        }
    }
}
