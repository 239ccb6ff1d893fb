/*
 * Serializes file records as an XML list to a stream supplied by the caller, which is left open.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace DRAREREX.LanriNix.Support.FileInformationChecker
{
	internal class FileInformationXmlStreamSaver
	{
		private readonly Stream _outputStream;

		public FileInformationXmlStreamSaver(Stream outputStream)
		{
			_outputStream = outputStream;
		}

		public void Save(IEnumerable<FileInformation> files)
		{
			// The input is copied into a List because the serializer is built for
			// List<FileInformation>.
			List<FileInformation> fileList = new List<FileInformation>(files);
			XmlSerializer serializer = new XmlSerializer(typeof(List<FileInformation>));
			serializer.Serialize(_outputStream, fileList);
		}
	}
}
