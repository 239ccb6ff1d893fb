using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.WorkTimeManagement;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Intellect.WorkTimeManagement.Models;
using DRAREREX.Reporting.Plugin.Attributes;
using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;

namespace DRAREREX.Reporting.WorkTime.Models.Reports
{
	/// <summary>
	/// Report of the card passes into and out of one zone on one day, from the period's start, in the columns of
	/// GeneralOperativeByPersonReport.
	/// </summary>
	[Serializable]
    [ReportMetadata(Name = REPORT_NAME, Guid = "249887E6-EA5C-4B22-98E7-95DB62079CAE", AccessKey = "EnableZoneReports")]
	internal class CardByDateReport : ZoneTableReport<GeneralZonePassData>
	{
		public const string REPORT_NAME = "Worktime/CardByDateReport";

		public CardByDateReport(IWorkTimeStorage storage) : base(storage) { }

		protected CardByDateReport(SerializationInfo info, StreamingContext context) : base(info, context) { }

		protected override string Template { get { return "Templates.ZoneReportTemplates.card_by_date_report.rst"; } }
		protected override string[] Headers { get { return TableReport.PassHeaders(); } }
		protected override string[] RowCells(GeneralZonePassData item) { return TableReport.PassCells(item); }

		/// <summary>
		/// One day: the report reads the period's start only.
		/// </summary>
		protected override DatePeriodType? getAvailablePeriodTypes()
		{
			return DatePeriodType.CurrentDay | DatePeriodType.LastDay | DatePeriodType.SpecificDay;
		}

		protected override List<GeneralZonePassData> GetRows(DateTime from, DateTime to)
		{
			return WorkTimeStorageNew.GetInstance().GetCardByDateReport(from, Zone);
		}

		protected override string DateLine(DateTime from, DateTime to)
		{
			return from.ToString(DateTimeFormat.Date);
		}
	}
}
