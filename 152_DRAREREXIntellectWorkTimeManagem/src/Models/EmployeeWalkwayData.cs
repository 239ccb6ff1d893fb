/*
 * Plain record of one pass event per person, with every field text except the nullable time.
 */
using System;

namespace DRAREREX.Intellect.WorkTimeManagement.Models
{
    /// <summary>
    /// Результат выбора о проходе
    /// </summary>
    public class EmployeeWalkwayData
    {
        /// <summary>
        /// Код персоны
        /// </summary>
        public String PersonId { get; set; }

        public String ObjId { get; set; }

        /// <summary>
        /// System.DateTime is qualified here because the property's own name hides the type.
        /// </summary>
        public System.DateTime? DateTime { get; set; }

        public String Action { get; set; }

        public String Objtype { get; set; }

        public String Temperature { get; set; }

        public String Direction { get; set; }
    }
}
