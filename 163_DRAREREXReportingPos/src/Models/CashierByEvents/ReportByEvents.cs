/*
 * Builds a consolidated xlsx report of events per cashier, filtered by the chosen function
 * numbers, the period and the status filter inherited from the base class. The selected function
 * numbers survive serialization and, on load, are cut down to those the storage still returns.
 * Generate replaces the base layout: it fetches the DataSet through GetReportData and writes its
 * own header, then one sheet row per FunctionTable row with one column per function, sized from
 * the ListFunctions table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web.Mvc;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.Pos.Contracts;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Pos.Code;
using DRAREREX.Utility;
using DocumentFormat.OpenXml.Spreadsheet;

namespace DRAREREX.Reporting.Pos.Models.CashierByEvents
{
	[Serializable]
	[ReportMetadata(Name = REPORT_NAME, DisplayName = "report_by_events", ResourceType = typeof(Resources))]
	public class ReportByEvents : PosConsolidatedReportBase
	{
		public const string REPORT_NAME = "Pos/report-by-events";
        private const DatePeriodType AVAILABLE_PERIOD_TYPES = (DatePeriodType)38285;
		private const string FUNCTIONS_PROPERTY_NAME = "FunctionList";

		[TreeView(FUNCTIONS_PROPERTY_NAME)]
		[LocalizedDisplayName("FunctionFilter", ResourceType = typeof(Resources))]
		public IEnumerable<string> Functions { get; set; }

		protected ReportByEvents(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
            // The base deserialization constructor has already run and taken the storage from the
            // streaming context, so functions can be read here. Intersect keeps only saved numbers
            // that still exist: saved {"1","5"} with storage functions 1 and 2 yields {"1"}. A
            // null saved list stays null.
            var functions = gi.GetFunctions().ToList();
			Functions = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => Functions), typeof(IEnumerable<string>));
		    if (functions != null && Functions != null)
		        Functions = Functions.Intersect(functions.Select(c => c.FunctionNumber.ToString())).ToArray();
		}

		internal ReportByEvents(IPosStorage storage) : base(storage)
		{
		}

		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo si, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(si, context);
			si.AddValue(ReflectionUtility.GetMemberName(() => Functions), Functions);
		}

		protected override void InitializeAdditionalViewData(AdditionalViewData data)
		{
			base.InitializeAdditionalViewData(data);

            data.Add("AvailablePeriodTypes", (DatePeriodType?)AVAILABLE_PERIOD_TYPES);
			data.Add(FUNCTIONS_PROPERTY_NAME, new SelectFunctionList(FUNCTIONS_PROPERTY_NAME, gi.GetFunctions(), Functions));
		}

		internal override System.Data.DataSet GetReportData(DateTime generateDate)
		{
			// Both period bounds are resolved against generateDate, and a StatusFilter that is
			// empty or not a GUID is passed as null.
			return gi.GetCashierByEventsReportData(Period.GetFrom(generateDate), Period.GetTo(generateDate), Functions, GetStatusFilterGuid());
		}

		internal override IEnumerable<string> GetTreeValues()
		{
			return Functions;
		}

		public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
		{
			if (reportFormat != ReportFormat.Xlsx)
			{
				Guard.ThrowValueNotSupported(reportFormat, "reportFormat");
			}

			generateExcelReport(stream, generateDate);
		}

		/// <summary>
		/// Заполнят документ Xlsx данными по операторам
		/// </summary>
		/// <param name="stream">Поток для записи документа xlsx</param>
		/// <param name="generateDate">Дата генерации документа</param>
		private void generateExcelReport(Stream stream, DateTime generateDate)
		{
			var dataReport = GetReportData(generateDate);

			using (var creator = new OpenXmlCreator(stream, DisplayName, getColumnWidth(dataReport.Tables["ListFunctions"].Rows.Count)))
			{
				//Заголовок
				creator.AddNewRow();
				creator.AddHeaderCell(DisplayName, 4);
				creator.AddNewRow();
				creator.AddHeaderCell(Resources.current_date_periodType, 1);
				creator.AddCell(
                    string.Format(Resources.DateIntervalFromTo, Period.GetFrom(generateDate),
                                  Period.GetTo(generateDate)), 4);

				creator.AddNewRow();
				creator.AddNewRow();

				//8. Таблица. Заголовок
				//8.1 Столбцы функций
				creator.AddHeaderCell(Resources.Code, 1);
				creator.AddHeaderCell(Resources.Title, 1);
				creator.AddHeaderCell(Resources.Total, 1);

				var functions = gi.GetFunctions().ToList();
				// Function columns of FunctionTable start at index 4. Each header is the name of
				// the function whose number equals the column name, or empty when none matches.
				// SingleOrDefault throws if two functions share that number.
				for (var i = 4; i < dataReport.Tables["FunctionTable"].Columns.Count; i++)
				{
                    var fc = functions.SingleOrDefault(f => f.FunctionNumber.ToString() == dataReport.Tables["FunctionTable"].Columns[i].ColumnName);
					creator.AddHeaderCell(fc != null ? fc.FunctionName : "", 1);
				}

				//9. Таблица. Данные

				var temp = 0U;
                foreach (DataRow row in dataReport.Tables["FunctionTable"].Rows)
				{
					creator.AddNewRow();
					creator.AddCell(row["CashierNumber"].ToString(), 1, CellValues.String, temp);
					creator.AddCell(row["CashierName"].ToString(), 1, CellValues.String, temp);
					creator.AddCell(row["Total"].ToString(), 1, CellValues.Number, temp);
					for (var i = 4; i < row.ItemArray.Length; i++)
						creator.AddCell(row.ItemArray[i].ToString(), 1, CellValues.Number, temp == 0 ? 2U : 3U);
					temp = temp == 0 ? 4U : 0U;
				}
				creator.Save();
			}
		}

		/// <summary>
		/// Gives three fixed widths followed by a width of 20 per function. For example,
		/// countFunctions 2 gives [15, 25, 10, 20, 20], and 0 or less gives only the fixed three.
		/// </summary>
		private List<int> getColumnWidth(int countFunctions)
		{
			var result = new List<int> { 15, 25, 10 };
			for (int i = 1; i <= countFunctions; i++)
			{
				result.Add(20);
			}
			return result;
		}
	}
}
