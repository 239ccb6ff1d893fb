using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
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
    /// Report of the arrival, leaving and presence time of the selected staff per day and zone, from procedure
    /// rows of WorkTimeStorageNew.GetArrivalPresenceWithZoneReportData; written on the pattern of
    /// GeneralOperativeByHMReport. Period, PersonsOrDepartments and GetListSelectedPersons come from BaseURVReport.
    /// </summary>
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, Guid = "5C0F7C64-2A36-4C53-9F0B-7A0D1F3E6B21")]
    internal class ArrivalPresenceWithZoneReport : StaffTableReport<ArrivalPresenceWithZoneReportData>
    {
        public const string REPORT_NAME = "Worktime/ArrivalPresenceWithZoneReport";

        public ArrivalPresenceWithZoneReport(IWorkTimeStorage storage) : base(storage) { }

        protected ArrivalPresenceWithZoneReport(SerializationInfo info, StreamingContext context) : base(info, context) { }

        protected override string Template { get { return "Templates.ZoneReportTemplates.arrival_presence_with_zone_report.rst"; } }
        protected override List<int> Widths { get { return new List<int> { 15, 35, 30, 25, 25, 15, 15, 15 }; } }
        protected override string[] Headers
        {
            get
            {
                return new[] { Resources.Date, Resources.FullName, Resources.Department, Resources.Position, Resources.zone_id,
                               Resources.ArrivalTime, Resources.Leaving, Resources.TimeOfPresence };
            }
        }

        /// <summary>
        /// The cells of one row in the column order of the sheet: date, full name, department, position, zone,
        /// arrival, leaving (empty while the person is still in), presence time.
        /// </summary>
        protected override string[] RowCells(ArrivalPresenceWithZoneReportData item)
        {
            return new[]
            {
                item.Day.ToString(DateTimeFormat.Date), item.FullName, item.DepartmentName, item.Post, item.ZoneName,
                item.Start.ToString(DateTimeFormat.Timepicker),
                item.End.HasValue ? item.End.Value.ToString(DateTimeFormat.Timepicker) : "",
                OperationsDateTime.ToTimeString(item.PresenceTime)
            };
        }

        protected override List<ArrivalPresenceWithZoneReportData> GetRows(DateTime from, DateTime to)
        {
            return WorkTimeStorageNew.GetInstance().GetArrivalPresenceWithZoneReportData(from, to, GetListSelectedPersons().ToArray())
                .OrderBy(r => r.FullName).ThenBy(r => r.Day).ThenBy(r => r.Start).ToList();
        }
    }
}
