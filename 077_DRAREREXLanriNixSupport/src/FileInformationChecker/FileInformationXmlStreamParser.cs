/*
 * Deserializes a list of file records from XML on a stream supplied by the caller.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace DRAREREX.LanriNix.Support.FileInformationChecker
{
	internal class FileInformationXmlStreamParser
	{
		private readonly Stream _inputStream;

		public FileInformationXmlStreamParser(Stream inputStream)
		{
			_inputStream = inputStream;
		}

		public IEnumerable<FileInformation> Load()
		{
			XmlSerializer serializer = new XmlSerializer(typeof(List<FileInformation>));
			// Because DTDs are prohibited and no resolver is set, a document that contains a DTD
			// fails with XmlException and no external resource is fetched.
			XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
			using (XmlReader reader = XmlReader.Create(_inputStream, settings))
				return (List<FileInformation>) serializer.Deserialize(reader);
		}
	}
}
