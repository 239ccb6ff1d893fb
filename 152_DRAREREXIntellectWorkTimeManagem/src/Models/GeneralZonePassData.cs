using System;

namespace DRAREREX.Intellect.WorkTimeManagement.Models
{
    /// <summary>
    /// Данные по проходу Зоны
    /// </summary>
    public class GeneralZonePassData
    {
        /// <summary>
        /// Дата
        /// </summary>
        public DateTime Day { get; set; }

        /// <summary>
        /// Время входа
        /// </summary>
        public DateTime TimeIn { get; set; }

        /// <summary>
        /// Время выхода
        /// </summary>
        public DateTime TimeOut { get; set; }

        /// <summary>
        /// Код пропуска
        /// </summary>
        public string PersonId { get; set; }

        /// <summary>
        /// Фио
        /// </summary>
        public string Surname { get; set; }

        /// <summary>
        /// Точка прохода при входе
        /// </summary>
        public string PassPointOnEnter { get; set; }

        /// <summary>
        /// Точка прохода при выходе
        /// </summary>
        public string PassPointOnExit { get; set; }

        /// <summary>
        /// Зона
        /// </summary>
        public string ZoneName { get; set; }
                
    }
}
