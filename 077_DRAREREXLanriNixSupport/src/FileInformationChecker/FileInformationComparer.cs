/*
 * Compares a baseline set of file records with a current set by full path. Each expected file
 * missing from the current set gives a removed entry, and each one present but differing gives a
 * changed entry.
 */
using System;
using System.Collections.Generic;

namespace DRAREREX.LanriNix.Support.FileInformationChecker
{
	/// <summary>
	/// Статический класс для сравнения информации о файлах.
	/// </summary>
	internal static class FileInformationComparer
	{
		public static IEnumerable<IFileInformationDiff> Compare(
			IEnumerable<FileInformation> expectedFiles,
			IEnumerable<FileInformation> actualFiles)
		{
			IDictionary<string, FileInformation> actualFileDictionary = createActualFileDictionary(actualFiles);

			List<IFileInformationDiff> differences = new List<IFileInformationDiff>();
			foreach (FileInformation expectedFile in expectedFiles)
			{
				// Files that appear only in the actual set produce no difference.
				if (actualFileDictionary.TryGetValue(expectedFile.FullPath, out FileInformation actualFile))
				{
					// Equality covers path, version, size and creation time, so a change in any
					// one of them is reported.
					if (!actualFile.Equals(expectedFile))
						differences.Add(new FileInformationChangedDiff(expectedFile, actualFile));
				}
				else
				{
					differences.Add(new FileInformationRemovedDiff(expectedFile));
				}
			}

			return differences;
		}

		private static IDictionary<string, FileInformation> createActualFileDictionary(
			IEnumerable<FileInformation> actualFiles)
		{
			Dictionary<string, FileInformation> fileDictionary = new Dictionary<string, FileInformation>();
			foreach (FileInformation info in actualFiles)
				fileDictionary[info.FullPath] = info;

			return fileDictionary;
		}
	}
}
