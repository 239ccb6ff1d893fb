using System;

namespace DRAREREX.Intellect.WorkTimeManagement.Models
{
    /// <summary>
    /// Результат о детализированной статистике явок
    /// </summary>
    public class GeneralDetailData
    {
        /// <summary>
        /// Отдел
        /// </summary>
        public string department_name { get; set; }

        /// <summary>
        /// Фио
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// Код отдела
        /// </summary>
        public string department_id { get; set; }

        /// <summary>
        /// Общее количество
        /// </summary>
        public int total_count { get; set; }

        /// <summary>
        /// Сколько присутствует
        /// </summary>
        public int present { get; set; }

        /// <summary>
        /// Время прихода
        /// </summary>
        public DateTime datetime_in { get; set; }

        /// <summary>
        /// Kept as a string; the code shown never parses it.
        /// </summary>
        public string avto { get; set; }
    }
}
