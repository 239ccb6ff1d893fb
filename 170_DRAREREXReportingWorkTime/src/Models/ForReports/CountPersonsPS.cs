/*
 * Holds one report row of person counts for a department and field across up to seven days, filled
 * slot by slot through SetDay.
 */
using System;

namespace DRAREREX.Reporting.WorkTime.Models.ForReports
{
    public class CountPersonsPS
    {
        public String DepartmentId { get; set; }
        public String DepartmentName { get; set; }
        public String Field { get; set; }
        public Int32 Order { get; set; }
        /// <summary>
        /// Day1 always holds a value, while days 2 to 7 are nullable, so unused slots stay null
        /// when a row covers fewer than seven days.
        /// </summary>
        public DateTime Day1 { get; set; }
        public Int32 CountPersons1 { get; set; }
        public DateTime? Day2 { get; set; }
        public Int32 CountPersons2 { get; set; }
        public DateTime? Day3 { get; set; }
        public Int32 CountPersons3 { get; set; }
        public DateTime? Day4 { get; set; }
        public Int32 CountPersons4 { get; set; }
        public DateTime? Day5 { get; set; }
        public Int32 CountPersons5 { get; set; }
        public DateTime? Day6 { get; set; }
        public Int32 CountPersons6 { get; set; }
        public DateTime? Day7 { get; set; }
        public Int32 CountPersons7 { get; set; }

        public CountPersonsPS()
        {
            Day2 = null;
            Day3 = null;
            Day4 = null;
            Day5 = null;
            Day6 = null;
            Day7 = null;
            // Rows start at order 1 unless a caller sets another value.
            Order = 1;
        }

        /// <summary>
        /// Stores the date and count in the slot named by the 1-based numberDay; for example,
        /// SetDay(3, d, 12) sets Day3 to d and CountPersons3 to 12.
        /// </summary>
        public void SetDay(Int32 numberDay, DateTime day, Int32 countPersons)
        {
            switch (numberDay)
            {
                case 1:
                    Day1 = day;
                    CountPersons1 = countPersons;
                    break;
                case 2:
                    Day2 = day;
                    CountPersons2 = countPersons;
                    break;
                case 3:
                    Day3 = day;
                    CountPersons3 = countPersons;
                    break;
                case 4:
                    Day4 = day;
                    CountPersons4 = countPersons;
                    break;
                case 5:
                    Day5 = day;
                    CountPersons5 = countPersons;
                    break;
                case 6:
                    Day6 = day;
                    CountPersons6 = countPersons;
                    break;
                case 7:
                    Day7 = day;
                    CountPersons7 = countPersons;
                    break;
                // A numberDay outside 1 to 7 is ignored and leaves the row unchanged.
                default:
                    break;
            }
        }
    }
}
