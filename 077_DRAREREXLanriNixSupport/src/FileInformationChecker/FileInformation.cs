using System;

namespace DRAREREX.LanriNix.Support.FileInformationChecker
{
	/// <summary>
	/// Информация о файле.
	/// </summary>
	public class FileInformation: IComparable<FileInformation>
	{
		private const string FILE_PROPERTIES_FORMAT =
			"CreationTimeUtc={0}; Version='{1}'; Size={2}";

		internal FileInformation() { }

		public FileInformation(string fullPath, string version, long size, DateTime creationTimeUtc)
		{
			FullPath = fullPath;
			Version = version;
			Size = size;
			CreationTimeUtc = creationTimeUtc;
		}

		/// <summary>
		/// Путь к файлу до него включая имя на диске.
		/// </summary>
		public string FullPath { get; set; }

		/// <summary>
		/// Версия файла.
		/// </summary>
		public string Version { get; set; }

		/// <summary>
		/// Размер файла.
		/// </summary>
		public long Size { get; set; }

		/// <summary>
		/// Дата создания файла.
		/// </summary>
		public DateTime CreationTimeUtc { get; set; }

		public string GetFormattedProperties()
		{
			return string.Format(FILE_PROPERTIES_FORMAT, CreationTimeUtc, Version, Size);
		}

		public bool Equals(FileInformation other)
		{
			return CompareTo(other) == 0;
		}

		public int CompareTo(FileInformation other)
		{
			if (other == null)
				return 1;

			int cmp = FullPath.CompareTo(other.FullPath);
			if (cmp != 0)
				return cmp;

			cmp = Version.CompareTo(other.Version);
			if (cmp != 0)
				return cmp;

			cmp = Size.CompareTo(other.Size);
			if (cmp != 0)
				return cmp;

			cmp = CreationTimeUtc.CompareTo(other.CreationTimeUtc);
			if (cmp != 0)
				return cmp;

			return 0;
		}
	}
}
