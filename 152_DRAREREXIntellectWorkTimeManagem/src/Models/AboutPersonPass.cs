using System;

namespace DRAREREX.Intellect.WorkTimeManagement.Models
{
    /// <summary>
    /// One pass of a person through a zone, with entry, exit and next entry points; TypePass 1 is
    /// an error pass and 2 a successful one.
    /// </summary>
    public class AboutPersonPass
    {
        /// <summary>
        /// Код персоны
        /// </summary>
        public string PersonID { get; set; }
        /// <summary>
        /// Время прихода
        /// </summary>
        public DateTime HasCome { get; set; }
        /// <summary>
        /// Время ухода
        /// </summary>
        public DateTime? HasLeft { get; set; }
        /// <summary>
        /// Зона доступа
        /// </summary>
        public string Region { get; set; }
        /// <summary>
        /// Точка прохода на вход
        /// </summary>
        public string PassPointOnEnter { get; set; }
        /// <summary>
        /// Следующий проход
        /// </summary>
        public string NextPassPointOnEnter { get; set; }
        /// <summary>
        /// Точка прохода на выход
        /// </summary>
        public string PassPointOnExit { get; set; }
        /// <summary>
        /// Тип прохода 1 - ошибочный, 2 - успешный
        /// </summary>
        public int? TypePass { get; set; }
    }
}
