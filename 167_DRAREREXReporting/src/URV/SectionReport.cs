namespace DRAREREX.Reporting.URV {
	/// <summary>
	/// Chooses the data source in init: AM uses the access manager storage, WT the work time
	/// storage.
	/// </summary>
	public enum SectionReport {
		AM = 1, // Предоставление доступа
		WT = 2, // Учет рабочего времени
	}
}
