using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.WorkTimeManagement;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Intellect.WorkTimeManagement.Models;
using DRAREREX.Localization;
using DRAREREX.Reporting.BaseURV.Models.Reports;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.SharedFunctionality;
using DRAREREX.Reporting.Utility;
using DRAREREX.Reporting.WorkTime.Code;
using Newtonsoft.Json;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.DOM;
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
    internal class ArrivalPresenceWithZoneReport : BaseURVReport
    {
        public const string REPORT_NAME = "Worktime/ArrivalPresenceWithZoneReport";
        private const string TEMPLATE = "Templates.ZoneReportTemplates.arrival_presence_with_zone_report.rst";

        private IWorkTimeStorage _storage;

        public ArrivalPresenceWithZoneReport(IWorkTimeStorage storage)
            : base(PluginType.WorkTime, "IE")
        {
            _storage = storage;
        }

        protected ArrivalPresenceWithZoneReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _storage = (IWorkTimeStorage)context.Context;
        }

        public override BaseReportViewModel GetReportModel(DateTime generateDate)
        {
            var result = new BaseReportViewModel
            {
                ReportName = REPORT_NAME,
                Values = new Dictionary<string, object>()
            };
            result.Values.Add("PersonsOrDepartments", string.Join(",", PersonsOrDepartments));
            result.Values.Add("From", Period.GetFrom(generateDate).ToString("s"));
            result.Values.Add("To", Period.GetTo(generateDate).ToString("s"));
            result.Values.Add("CurrentPeriodType", Period.CurrentPeriodType.ToString());

            result.Json = JsonConvert.SerializeObject(result);
            result.Report = GetReportSource(generateDate);
            return result;
        }

        public override void SetReportViewModel(BaseReportViewModel model)
        {
            PersonsOrDepartments = model.Values["PersonsOrDepartments"].ToString().Split(',');
            Period.SetFrom(DateTime.Parse(model.Values["From"].ToString()));
            Period.SetTo(DateTime.Parse(model.Values["To"].ToString()));
            Period.CurrentPeriodType = (DatePeriodType)Enum.Parse(typeof(DatePeriodType), model.Values["CurrentPeriodType"].ToString(), true);
        }

        /// <summary>
        /// The cells of one row in the column order of the sheet: date, full name, department, position, zone,
        /// arrival, leaving (empty while the person is still in), presence time.
        /// </summary>
        internal static string[] GetRowCells(ArrivalPresenceWithZoneReportData item)
        {
            return new[]
            {
                item.Day.ToString(DateTimeFormat.Date), item.FullName, item.DepartmentName, item.Post, item.ZoneName,
                item.Start.ToString(DateTimeFormat.Timepicker),
                item.End.HasValue ? item.End.Value.ToString(DateTimeFormat.Timepicker) : "",
                OperationsDateTime.ToTimeString(item.PresenceTime)
            };
        }

        private List<ArrivalPresenceWithZoneReportData> getReportData(DateTime from, DateTime to)
        {
            return WorkTimeStorageNew.GetInstance().GetArrivalPresenceWithZoneReportData(from, to, GetListSelectedPersons().ToArray())
                .OrderBy(r => r.FullName).ThenBy(r => r.Day).ThenBy(r => r.Start).ToList();
        }

        public IReportSource GetReportSource(DateTime generateDate)
        {
            var from = Period.GetFrom(generateDate);
            var to = Period.GetTo(generateDate);
            var data = getReportData(from, to);

            IDictionary<string, object> parameters = new Dictionary<string, object>
            {
                { "MainData", data },
                { "VersionData", new XmlData<string>(GetProductVersion()) },
                { "Parameters", new TemplateParameters
                    {
                        CurrentDate = from,
                        StartDate = from,
                        EndDate = to,
                        NoData = data.Count == 0,
                        MessageIfEmpty = data.Count == 0 ? SharpShooterMultiLanguage.GetInstance().GetString("Shared", "NoData") : ""
                    } }
            };
            string docText = LocalizationHelper.GetTemplateContent(TEMPLATE);
            using (var builder = new ReportDocumentRenderer())
            {
                var reportSource = builder.RenderDocument(docText, parameters);
                reportSource.Document.Name = getDocumentTitle();
                return reportSource;
            }
        }

        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            if (reportFormat == ReportFormat.Xlsx)
            {
                generateReportXlsxTable(stream, generateDate);
                return;
            }
            var reportSource = GetReportSource(generateDate);
            new ReportExporter().Export(reportSource.Document, stream, reportFormat.Name);
        }

        public void generateReportXlsxTable(Stream stream, DateTime generateDate)
        {
            var from = Period.GetFrom(generateDate);
            var to = Period.GetTo(generateDate);
            var data = getReportData(from, to);

            using (var creator = new OpenXmlCreator(stream, SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Data"), new List<int> { 15, 35, 30, 25, 25, 15, 15, 15 }))
            {
                creator.OpenRow();
                creator.addMergeCellElement(1, 0, 8);
                creator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Menu", REPORT_NAME), 12, 1);
                creator.CloseRow();
                creator.OpenRow();
                creator.AddCell(string.Format(Resources.DateIntervalFromTo, from.ToString(DateTimeFormat.Date), to.ToString(DateTimeFormat.Date)), 13, 8);
                creator.CloseRow();
                creator.OpenRow();
                foreach (var header in new[] { Resources.Date, Resources.FullName, Resources.Department, Resources.Position, Resources.zone_id,
                                               Resources.ArrivalTime, Resources.Leaving, Resources.TimeOfPresence })
                    creator.AddHeaderCell(header, 9, 1);
                creator.CloseRow();
                foreach (var item in data)
                {
                    creator.OpenRow();
                    foreach (var cell in GetRowCells(item))
                        creator.AddCell(cell, 2, 1);
                    creator.CloseRow();
                }
            }
        }
    }
}
