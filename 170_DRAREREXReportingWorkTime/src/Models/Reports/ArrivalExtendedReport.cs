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
    /// Report of the arrival, leaving, lateness and worked time of the selected staff per day, from procedure rows
    /// of WorkTimeStorageNew.GetArrivalExtendedReportData (ArrivalReport's rows with the worked time); written on the pattern of
    /// GeneralOperativeByHMReport. Period, PersonsOrDepartments and GetListSelectedPersons come from BaseURVReport.
    /// </summary>
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, Guid = "9E4B3A1D-6C2F-4E8A-B5D7-3F1A2C4E6B80")]
    internal class ArrivalExtendedReport : BaseURVReport
    {
        public const string REPORT_NAME = "Worktime/ArrivalExtendedReport";
        private const string TEMPLATE = "Templates.arrival_extended_report.rst";

        private IWorkTimeStorage _storage;

        public ArrivalExtendedReport(IWorkTimeStorage storage)
            : base(PluginType.WorkTime, "IE")
        {
            _storage = storage;
        }

        protected ArrivalExtendedReport(SerializationInfo info, StreamingContext context)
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

        private List<ArrivalExtendedReportData> getReportData(DateTime from, DateTime to)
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

        public IReportSource GetReportSource(DateTime generateDate)
        {
            var from = Period.GetFrom(generateDate);
            var to = Period.GetTo(generateDate);
            var data = getReportData(from, to);

            IDictionary<string, object> parameters = new Dictionary<string, object>
            {
                { "MainData", data.Select(r => new { Row = r, FullName = fullName(r.PersonId) }).ToList() },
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

            using (var creator = new OpenXmlCreator(stream, SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Data"), new List<int> { 15, 35, 15, 15, 15, 15 }))
            {
                creator.OpenRow();
                creator.addMergeCellElement(1, 0, 6);
                creator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Menu", REPORT_NAME), 12, 1);
                creator.CloseRow();
                creator.OpenRow();
                creator.AddCell(string.Format(Resources.DateIntervalFromTo, from.ToString(DateTimeFormat.Date), to.ToString(DateTimeFormat.Date)), 13, 6);
                creator.CloseRow();
                creator.OpenRow();
                foreach (var header in new[] { Resources.Date, Resources.FullName, Resources.ArrivalTime, Resources.Leaving,
                                               Resources.LatenessTime, Resources.WorkedHours })
                    creator.AddHeaderCell(header, 9, 1);
                creator.CloseRow();
                foreach (var item in data)
                {
                    creator.OpenRow();
                    foreach (var cell in GetRowCells(item, fullName(item.PersonId)))
                        creator.AddCell(cell, 2, 1);
                    creator.CloseRow();
                }
            }
        }
    }
}
