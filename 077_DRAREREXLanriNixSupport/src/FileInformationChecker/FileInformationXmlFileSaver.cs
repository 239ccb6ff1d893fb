/*
 * Writes file records to a named XML file, creating or overwriting it. The serializer writes
 * straight to the writer's underlying stream, and disposing the writer closes the file.
 */
using System.Collections.Generic;
using System.IO;

namespace DRAREREX.LanriNix.Support.FileInformationChecker
{
	/// <summary>
	/// Класс для сохранение в XML информации о файлах.
	/// </summary>
	internal class FileInformationXmlFileSaver
	{
		private readonly string _outputXmlFileName;

		public FileInformationXmlFileSaver(string outputXmlFileName)
		{
			_outputXmlFileName = outputXmlFileName;
		}

		public void Save(IEnumerable<FileInformation> files)
		{
			using (StreamWriter outputFile = new StreamWriter(_outputXmlFileName))
			{
				FileInformationXmlStreamSaver streamSaver = new FileInformationXmlStreamSaver(outputFile.BaseStream);
				streamSaver.Save(files);
			}
		}
	}
}
