using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DRAREREX.Intellect.WorkTimeManagement;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Intellect.WorkTimeManagement.Models;
using DRAREREX.Localization;
using DRAREREX.Reporting.Plugin.Attributes;
using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;

namespace DRAREREX.Reporting.WorkTime.Models.Reports
{
	/// <summary>
	/// Report of the pass errors in one zone over a period (an entry without an exit or an exit without an
	/// entry); a zone report as GeneralOperativeByPersonReport, the error types shown as ErrorsReport does.
	/// </summary>
	[Serializable]
    [ReportMetadata(Name = REPORT_NAME, Guid = "EFD0708F-66CB-4DBD-87FB-5143B6626DA7", AccessKey = "EnableZoneReports")]
	internal class ErrorsInZoneReport : ZoneTableReport<ErrorsInZoneData>
	{
		public const string REPORT_NAME = "Worktime/ErrorsInZoneReport";

		public ErrorsInZoneReport(IWorkTimeStorage storage) : base(storage) { }

		protected ErrorsInZoneReport(SerializationInfo info, StreamingContext context) : base(info, context) { }

		protected override string Template { get { return "Templates.ZoneReportTemplates.errors_in_zone_report.rst"; } }

		protected override List<ErrorsInZoneData> GetRows(DateTime from, DateTime to)
		{
			return WorkTimeStorageNew.GetInstance().GetErrorsInZoneReport(from, to, Zone);
		}

        /// <summary>
        /// Error type 1 is an entry without an exit; any other value an exit without an entry (as in ErrorsReport).
        /// </summary>
        internal static string ErrorTypeText(int errorType)
        {
            return errorType == 1 ? Resources.OnlyEntry : Resources.OnlyLeaving;
        }

		protected override string[] Headers
		{
			get
			{
				return new[] { SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Date"), SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "IdJalnotec"),
				               Resources.PointOfPassage, Resources.Time, Resources.ErrorType };
			}
		}

		protected override string[] RowCells(ErrorsInZoneData item)
		{
			return new[] { item.Day.ToString(DateTimeFormat.Date), item.Surname, item.EntryPoint, item.Time.ToString(DateTimeFormat.Timepicker), ErrorTypeText(item.ErrorType) };
		}
	}
}
