namespace DRAREREX.LanriNix.Support.Wizard
{
	/// <summary>
	/// Класс настроек сбора логов для старта.
	/// </summary>
	public class CollectionLogsStateSettings
	{
		/// <summary>
		/// Разрешить сбор дампов процессов Obvetix.
		/// </summary>
		public bool AllowObvetixProcessDumpCollection { get; }

		/// <summary>
		/// Разрешить сбор журнала событий системы Obvetix.
		/// </summary>
		public bool AllowObvetixSystemEventLogCollection { get; }

		/// <summary>
		/// Разрешить сбор журнала безопасности Windows.
		/// </summary>
		public bool AllowSecurityLogCollection { get; }

		/// <summary>
		/// Разрешить сбор файле диагностики.
		/// </summary>
		public bool AllowSelfAnalyzeDataCollection { get; }

		/// <summary>
		/// Конструктор со всем необходимыми параметрами.
		/// </summary>
		public CollectionLogsStateSettings(
			bool allowObvetixProcessDumpCollection, bool allowObvetixSystemEventLogCollection,
			bool allowSecurityLogCollection, bool allowSelfAnalyzeDataCollection)
		{
			AllowObvetixProcessDumpCollection = allowObvetixProcessDumpCollection;
			AllowObvetixSystemEventLogCollection = allowObvetixSystemEventLogCollection;
			AllowSecurityLogCollection = allowSecurityLogCollection;
			AllowSelfAnalyzeDataCollection = allowSelfAnalyzeDataCollection;
		}
	}
}
