/*
 * Record of one person count for a department and date, with CountByField carrying an extra text
 * value.
 */
using System;

namespace DRAREREX.Intellect.WorkTimeManagement.Models
{
    /// <summary>
    /// Результат выбора о количестве персон
    /// </summary>
    public class CountPersons
    {
        public string DepartmentId { get; set; }
        public string DepartmentName { get; set; }
        public int Count { get; set; }
        public DateTime Date { get; set; }
        public string CountByField { get; set; }
    }
}
