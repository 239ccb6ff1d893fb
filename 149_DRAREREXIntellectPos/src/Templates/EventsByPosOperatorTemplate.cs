/*
 * Builds two lookup tables for the operator events report from a single detail result: a list of
 * distinct POS operators and a list of functions with their summed event counts. Rows are read
 * once in ascending function order. A set tracks which operators were already added, and a
 * dictionary keeps each function's running total alongside its row. The detail table is only
 * renamed to Data and kept, so the returned set holds Data, PosOperator and Function.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DRAREREX.Intellect.Pos.Properties;
using DRAREREX.Logging;

namespace DRAREREX.Intellect.Pos.Templates
{
	/// <summary>
	/// <c>Template</c> for generating report about count by pos operators's and functions type categories and events count
	/// </summary>
	internal class EventsByPosOperatorTemplate : ReportTemplate
	{

		/// <summary>
		/// Template id
		/// </summary>
		public static readonly Guid TEMPLATE_ID = new Guid("E9D5D47E-0D8F-480E-9D08-899FDC779B3C");

		public EventsByPosOperatorTemplate(string name)
			: base(TEMPLATE_ID, name)
		{ }

		/// <summary>
		/// Preparing source data for template's use
		/// </summary>
		/// <param name="dataSet">source data</param>
		/// <returns>prepared data for template</returns>
		public override DataSet PrepareData(DataSet dataSet)
		{
			if (dataSet.Tables.Count <= 0)
			{
				Log.Error("[EventsByPosOperatorTemplate]: Cannot prepare data. The dataset is empty.");
				return dataSet;
			}

			var dataTable = dataSet.Tables[0];
			dataTable.TableName = "Data";

			var posOperatorTable = new DataTable("PosOperator");
			var functionTable = new DataTable("Function");
			var idColumn = new DataColumn("Id") { DataType = typeof(string) };
			var nameColumn = new DataColumn("Name") { DataType = typeof(string) };
			var functionIdColumn = new DataColumn("Id") { DataType = typeof(string) };
			var functionNameColumn = new DataColumn("Name") { DataType = typeof(string)};
			var functonTotalColumn = new DataColumn("Total") { DataType = typeof(int) };

			dataSet.Tables.AddRange(new[] { posOperatorTable, functionTable });
			posOperatorTable.Columns.AddRange(new[] { idColumn, nameColumn });
			functionTable.Columns.AddRange(new[] { functionIdColumn, functionNameColumn, functonTotalColumn });

			var added = new HashSet<string>();

			var totalsPerFunction = new Dictionary<string, int>();

			foreach (DataRow row in dataTable.Select(string.Empty, "FunctionNumber ASC"))
			{
				string posOperatorId = Convert.ToString(row["PosOperatorID"]),
					posOperatorName = Convert.ToString(row["PosOperatorName"]),
					functionNumber = Convert.ToString(row["FunctionNumber"]),
					functionName = Convert.ToString(row["FunctionName"]);

				// A null count is treated as zero, so it adds nothing to the function total.
				var count = row["Count"] is DBNull ? 0 : Convert.ToInt32(row["Count"]);

				// Each operator id is listed once, and rows whose id converts to an empty string,
				// as a DBNull value does, are not listed.
				if (!added.Contains(posOperatorId) && !string.IsNullOrEmpty(posOperatorId))
				{
					added.Add(posOperatorId);
					posOperatorTable.Rows.Add(posOperatorId, posOperatorName);
				}

				int functionTotal;
				// The first row of a function creates its Function row with that row's count, and
				// later rows add to it, so counts 2 then 5 for function 3 leave Total 7.
				if (!totalsPerFunction.TryGetValue(functionNumber, out functionTotal))
				{
					totalsPerFunction.Add(functionNumber, count);
					functionTable.Rows.Add(functionNumber, functionName, count);
				}
				else
				{
					// Single quotes are doubled so the id can sit inside the quoted filter
					// expression. The row is found because it was added on the function's first
					// occurrence.
					DataRow functionRow = functionTable.Select(string.Format("Id = '{0}'", functionNumber.Replace("'", "''")))[0];
					int newTotal = functionTotal + count;
					totalsPerFunction[functionNumber] = newTotal;
					functionRow["Total"] = newTotal;
				}
			}

			return dataSet;
		}
	}
}
