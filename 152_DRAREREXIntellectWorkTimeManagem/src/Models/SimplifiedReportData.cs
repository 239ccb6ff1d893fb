using System;

namespace DRAREREX.Intellect.WorkTimeManagement.Models
{
    /// <summary>
    /// One day row of the simplified timesheet: schedule times, actual in and out times, worked
    /// time, lateness and early leaving, all nullable where the query may return nothing.
    /// </summary>
    public class SimplifiedReportData
    {
        /// <summary>
        /// Отдел
        /// </summary>
        public string department_name { get; set; }

        /// <summary>
        /// Код пропуска
        /// </summary>
        public string Tabnum { get; set; }

        /// <summary>
        /// График
        /// </summary>
        public string schedule_name { get; set; }

        /// <summary>
        /// Имя
        /// </summary>
        public string PersonName { get; set; }

        /// <summary>
        /// Рабочий день с
        /// </summary>
        public DateTime Day { get; set; }

        /// <summary>
        /// Отработанно времени
        /// </summary>
        public int? time_worked { get; set; }

        /// <summary>
        /// Начало
        /// </summary>
        public DateTime? StartTime { get; set; }

        /// <summary>
        /// Конец
        /// </summary>
        public DateTime? EndTime { get; set; }

        /// <summary>
        /// Опоздания
        /// </summary>
        public int? lateness { get; set; }

        /// <summary>
        /// Преждевременный уход
        /// </summary>
        public int? prematurely { get; set; }

        /// <summary>
        /// Время входа
        /// </summary>
        public DateTime? time_in { get; set; }

        /// <summary>
        /// Время выхода
        /// </summary>
        public DateTime? time_out { get; set; }

    }
}
