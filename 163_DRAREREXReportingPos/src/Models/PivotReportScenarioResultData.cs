/*
 * Holds a DataSet as the result data of a pivot report scenario.
 */
using System.Data;

namespace DRAREREX.Reporting.Pos.Models
{
	public class PivotReportScenarioResultData
	{
		public DataSet Data { get; set; }

	}
}
