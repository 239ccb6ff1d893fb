/*
 * Plain mutable record with no behavior, combining person, department and card fields.
 */
using System;


namespace DRAREREX.Intellect.WorkTimeManagement.Models
{
    public class NoCommeEmployees
    {
        public Int32 PersonId { get; set; }

        public Int32 DepartmentId { get; set; }

        public string DepartmentName { get; set; }

        public string PersonName { get; set; }

        public string Surname { get; set; }

        public string Patronymic { get; set; }

        public string Card { get; set; }

        /// <summary>
        /// LastDate is a non-nullable DateTime, so an unset value reads as DateTime.MinValue.
        /// </summary>
        public DateTime LastDate { get; set; }

        public string Tabnum { get; set; }
    }
}
