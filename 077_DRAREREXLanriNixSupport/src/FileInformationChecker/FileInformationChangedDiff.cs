/*
 * Holds the expected and actual records for the same file. It formats one report line that names
 * the file by its expected path and shows both property sets (creation time, version, size),
 * separated by tabs.
 */
namespace DRAREREX.LanriNix.Support.FileInformationChecker
{
	/// <summary>
	/// Разница в файле: файл изменился.
	/// </summary>
	internal class FileInformationChangedDiff : IFileInformationDiff
	{
		private const string FILE_CHANGED_FORMAT =
			"File changed: FileName='{0}';\t ExpectedProperties: '{1}';\t ActualProperties: '{2}'";

		private readonly FileInformation _expectedFile;
		private readonly FileInformation _actualFile;

		public FileInformationChangedDiff(FileInformation expectedFile, FileInformation actualFile)
		{
			_expectedFile = expectedFile;
			_actualFile = actualFile;
		}

		public string GetFormattedDifferences()
		{
			return string.Format(
				FILE_CHANGED_FORMAT,
				_expectedFile.FullPath,
				_expectedFile.GetFormattedProperties(),
				_actualFile.GetFormattedProperties());
		}
	}
}
