/*
 * Reports that a file from the expected set is absent. It formats one line that names the file by
 * its full path only.
 */
namespace DRAREREX.LanriNix.Support.FileInformationChecker
{
	/// <summary>
	/// Разница в файле: файл удалён.
	/// </summary>
	internal class FileInformationRemovedDiff : IFileInformationDiff
	{
		private const string FILE_REMOVED_FORMAT =
			"File removed: FileName='{0}'";

		private readonly FileInformation _removedFile;

		public FileInformationRemovedDiff(FileInformation removedFile)
		{
			_removedFile = removedFile;
		}

		public string GetFormattedDifferences()
		{
			return string.Format(FILE_REMOVED_FORMAT, _removedFile.FullPath);
		}
	}
}
