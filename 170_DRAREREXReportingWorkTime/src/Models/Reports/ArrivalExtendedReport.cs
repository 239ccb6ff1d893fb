using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.WorkTimeManagement;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Intellect.WorkTimeManagement.Models;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using Resources = DRAREREX.Reporting.WorkTime.Resources;
using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;

namespace DRAREREX.Reporting.WorkTime.Models.Reports
{
    /// <summary>
    /// Report of the arrival, leaving, lateness and worked time of the selected staff per day, from procedure rows
    /// of WorkTimeStorageNew.GetArrivalExtendedReportData (ArrivalReport's rows with the worked time); written on the pattern of
    /// GeneralOperativeByHMReport. Period, PersonsOrDepartments and GetListSelectedPersons come from BaseURVReport.
    /// </summary>
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, Guid = "9E4B3A1D-6C2F-4E8A-B5D7-3F1A2C4E6B80")]
    internal class ArrivalExtendedReport : StaffTableReport<ArrivalExtendedReportData>
    {
        public const string REPORT_NAME = "Worktime/ArrivalExtendedReport";

        public ArrivalExtendedReport(IWorkTimeStorage storage) : base(storage) { }

        protected ArrivalExtendedReport(SerializationInfo info, StreamingContext context) : base(info, context) { }

        protected override string Template { get { return "Templates.arrival_extended_report.rst"; } }
        protected override List<int> Widths { get { return new List<int> { 15, 35, 15, 15, 15, 15 }; } }
        protected override string[] Headers
        {
            get { return new[] { Resources.Date, Resources.FullName, Resources.ArrivalTime, Resources.Leaving, Resources.LatenessTime, Resources.WorkedHours }; }
        }

        protected override string[] RowCells(ArrivalExtendedReportData item)
        {
            return GetRowCells(item, fullName(item.PersonId));
        }

        protected override object MainData(List<ArrivalExtendedReportData> rows)
        {
            return rows.Select(r => new { Row = r, FullName = fullName(r.PersonId) }).ToList();
        }

        /// <summary>
        /// The cells of one row in the column order of the sheet: date, full name, arrival, leaving (empty while the
        /// person is still in), lateness and worked time. Lateness is counted as ArrivalReport counts it: only when
        /// an entry time after 01:00 exists and the arrival is later, in whole minutes.
        /// </summary>
        internal static string[] GetRowCells(ArrivalExtendedReportData item, string fullName)
        {
            int? lateSeconds = null;
            if (item.TimeIn != null && item.TimeIn.Value.Hour > 0 && item.Start.TimeOfDay > item.TimeIn.Value.TimeOfDay)
            {
                var delta = item.Start.TimeOfDay - item.TimeIn.Value.TimeOfDay;
                lateSeconds = (delta.Hours * 60 + delta.Minutes) * 60;
            }
            return new[]
            {
                item.Day.ToString(DateTimeFormat.Date), fullName,
                item.Start.ToString(DateTimeFormat.Timepicker),
                item.End.HasValue ? item.End.Value.ToString(DateTimeFormat.Timepicker) : "",
                OperationsDateTime.ToTimeString(lateSeconds),
                OperationsDateTime.ToTimeString(item.Worktime)
            };
        }

        protected override List<ArrivalExtendedReportData> GetRows(DateTime from, DateTime to)
        {
            return WorkTimeStorageNew.GetInstance().GetArrivalExtendedReportData(from, to, GetListSelectedPersons().ToArray())
                .OrderBy(r => fullName(r.PersonId)).ThenBy(r => r.Day).ThenBy(r => r.Start).ToList();
        }

        private Dictionary<string, string> _names;

        private string fullName(string personId)
        {
            if (_names == null)
                _names = ReportBase.PD.GetPersons(PluginType.WorkTime).GroupBy(p => p.Id).ToDictionary(g => g.Key, g => g.First().FullName);
            string name;
            return _names.TryGetValue(personId, out name) ? name : personId;
        }
    }
}
