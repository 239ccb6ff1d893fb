/*
 * Opens an existing file by name and reads the serialized list of file records through the stream
 * parser. A missing file makes FileMode.Open throw FileNotFoundException, and the list is fully
 * read before the file closes.
 */
using System.Collections.Generic;
using System.IO;

namespace DRAREREX.LanriNix.Support.FileInformationChecker
{
	/// <summary>
	/// Класс для чтения из XML файла информации о файлах.
	/// </summary>
	internal class FileInformationXmlFileParser
	{
		private readonly string _inputFileName;

		public FileInformationXmlFileParser(string inputFileName)
		{
			_inputFileName = inputFileName;
		}

		public IEnumerable<FileInformation> Parse()
		{
			using (FileStream inputFile = new FileStream(_inputFileName, FileMode.Open))
			{
				FileInformationXmlStreamParser streamParser = new FileInformationXmlStreamParser(inputFile);
				return streamParser.Load();
			}
		}
	}
}
