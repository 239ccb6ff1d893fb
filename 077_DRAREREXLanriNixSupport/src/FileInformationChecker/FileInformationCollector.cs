/*
 * Gathers file records from directory trees. Each call scans a directory recursively for every
 * mask and stores one FileInformation per full path, reading its version, size and UTC creation
 * time. CollectedFiles then yields the records ordered by path.
 */
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace DRAREREX.LanriNix.Support.FileInformationChecker
{
	/// <summary>
	/// Класс для сбора информации о файлах.
	/// </summary>
	internal class FileInformationCollector
	{
		/// <summary>
		/// The list is keyed by full path, so a file found by several masks or directories is
		/// stored once and the first record is kept.
		/// </summary>
		private readonly SortedList<string, FileInformation> _files =
			new SortedList<string, FileInformation>();

		/// <summary>
		/// Добавить в коллекцию информацию о файлах.
		/// </summary>
		/// <param name="directory">Директория.</param>
		/// <param name="fileMasks">Маска поиска файлов.</param>
		public void AppendToCollection(string directory, string[] fileMasks)
		{
			// A missing directory throws. In the multi-directory overload this stops the loop, but
			// directories processed earlier stay collected.
			if (!Directory.Exists(directory))
				throw new DirectoryNotFoundException($"[FileInformationCollector]: Directory not found: '{directory}");

			DirectoryInfo directoryInfo = new DirectoryInfo(directory);

			foreach (string fileMask in fileMasks)
			{
				FileInfo[] fileInfos = directoryInfo.GetFiles(fileMask, SearchOption.AllDirectories);

				foreach (FileInfo fileInfo in fileInfos)
				{
					if (!_files.ContainsKey(fileInfo.FullName))
						_files.Add(fileInfo.FullName, createFileInformationObject(fileInfo));
				}
			}
		}

		private static FileInformation createFileInformationObject(FileInfo file)
		{
			return new FileInformation(file.FullName, getFileVersion(file), file.Length, file.CreationTimeUtc);
		}

		/// <summary>
		/// Добавить в коллекцию информацию о файлах.
		/// </summary>
		/// <param name="directories">Директории.</param>
		/// <param name="fileMasks">Маска поиска файлов.</param>
		public void AppendToCollection(IEnumerable<string> directories, string[] fileMasks)
		{
			foreach(string directory in directories)
				AppendToCollection(directory, fileMasks);
		}

		/// <summary>
		/// Собранные данные.
		/// </summary>
		public IEnumerable<FileInformation> CollectedFiles
		{
			get
			{
				return _files.Values;
			}
		}

		private static string getFileVersion(FileInfo file)
		{
			// A file without version resources gets an empty version string, not null.
			string version = FileVersionInfo.GetVersionInfo(file.FullName).FileVersion ?? string.Empty;
			return replaceHexadecimalSymbols(version);
		}

		private static string replaceHexadecimalSymbols(string txt)
		{
			// Removes UTF-16 surrogate code units (Unicode category Cs) from the version string.
			const string PATTERN = @"\p{Cs}";
			return Regex.Replace(txt, PATTERN, "", RegexOptions.Compiled);
		}
	}
}
