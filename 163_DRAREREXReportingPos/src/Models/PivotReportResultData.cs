/*
 * Carries one settable DataSet result, with no logic of its own.
 */
using System.Data;

namespace DRAREREX.Reporting.Pos.Models
{
    public class PivotReportResultData
    {
        /// <summary>
        /// Stays null until a caller assigns it.
        /// </summary>
        public DataSet Data { get; set; }
    }
}
