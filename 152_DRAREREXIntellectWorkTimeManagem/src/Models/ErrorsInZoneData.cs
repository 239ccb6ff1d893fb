using System;

namespace DRAREREX.Intellect.WorkTimeManagement.Models
{
    /// <summary>
    /// Результат выбора об ошибках в зоне
    /// </summary>
    public class ErrorsInZoneData
        {
        /// <summary>
        /// One pass error in a zone, with the person, the entry point and an integer error type.
        /// </summary>
        public DateTime Day { get; set; }

        public DateTime Time { get; set; }

        public String PersonId { get; set; }

        public String Surname { get; set; }

        public String EntryPoint { get; set; }

        /// <summary>
        /// Тип ошибки
        /// </summary>
        public int ErrorType { get; set; }
    }
}
