using System;

namespace DRAREREX.Reporting.AutoPlugin.Models
{
	/// <summary>
	/// Flag values are powers of two, so they combine without clashing: EntranceTime | TimeInArea =
	/// 5, and both TimeSearchType values = 3. ChartAndTable = 3 equals Chart | Table, so
	/// HasFlag(Chart) is also true for it.
	/// </summary>
	public static class Constants
	{
		/// <summary>
		/// The source type name used for traffic data records.
		/// </summary>
		public const string SourceProtocolSourceType = "TrafficData";

		/// <summary>
		/// Критерий сортировки таблицы выбранных карточек.
		/// </summary>
		[Flags]
		public enum SortResultsBy
		{
		    /// <summary>
		    /// Сортировать по времени входа.
		    /// </summary>
		    EntranceTime = 1,

            /// <summary>
            /// Сортировать по времени выхода.
            /// </summary>
		    ExitTime = 2,

            /// <summary>
            /// Сортировать по времени в зоне детектора.
            /// </summary>
		    TimeInArea = 4
		};

        /// <summary>
        /// Критерий отбора выбранных карточек.
        /// </summary>
	    [Flags]
	    public enum TimeSearchType
	    {
            /// <summary>
            /// Искать карточки с временем в зоне больше порога.
            /// </summary>
	        TimeInZoneMoreThanThreshold = 1,

            /// <summary>
            /// Искать карточки с временем в зоне меньше порога.
            /// </summary>
            TimeInZoneLessThanThreshold = 2

	    };

        /// <summary>
        /// Вид представления данных
        /// </summary>
        [Flags]
	    public enum ResultsViewStyle
	    {
            /// <summary>
            /// Отображать как график.
            /// </summary>
            Chart = 1, 

            /// <summary>
            /// Отображать как таблицу.
            /// </summary>
            Table = 2, 

            /// <summary>
            /// Отображать как график и таблицу.
            /// </summary>
            ChartAndTable = 3
	    }
	};
}
