/*
 * Produces the simplified summary work-time report for the selected persons over a period, either
 * as a templated document or as an Xlsx sheet written directly. The period and selection come from
 * the base report. GetReportModel flattens them into string values and SetReportViewModel restores
 * them. GetReportSource reads the rows from the WorkTimeStorageNew singleton and renders them
 * through the template, and Generate exports that document for every format except Xlsx. For Xlsx,
 * generateReportXlsxTable writes a nine-column table itself from the same data.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections;
using System.Linq;
using System.Resources;
using System.Runtime.Serialization;
using System.Reflection.Emit;
using System.Linq.Expressions;
using System.Web.Mvc;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.DataTypes.TableModels;
using DRAREREX.Reporting;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using DRAREREX.Reporting.WorkTime.Code;
using DRAREREX.Localization;
using DRAREREX.Intellect.WorkTimeManagement;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Intellect.WorkTimeManagement.Models;
using PerpetuumSoft.Reporting.DOM;
using PerpetuumSoft.Reporting.Components;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.BaseURV.Models.Reports;
using Newtonsoft.Json;
using PerpetuumSoft.Reporting.Export;
using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;

namespace DRAREREX.Reporting.WorkTime.Models.Reports
{
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, Guid = "8E0B98EB-D722-4090-935B-66CFD54F1E15")]
    class SummarySimplifiedReport : BaseURVReport

    {
        #region Constants

        public const string REPORT_NAME = "Worktime/SummarySimplifiedReport";
        /// <summary>
        /// Template resource name passed to LocalizationHelper.GetTemplateContent in
        /// GetReportSource; the rendered document is what non-Xlsx exports are built from.
        /// </summary>
        private const string TEMPLATE = "Templates.summary_simplified.rst";

        #endregion
        #region Fields

        /// <summary>
        /// Storage comes from the caller or, after deserialization, from the streaming context; the
        /// report rows themselves are read through WorkTimeStorageNew, not through this field.
        /// </summary>
        private IWorkTimeStorage _storage;

        #endregion

        #region Constructors

        public SummarySimplifiedReport(IWorkTimeStorage storage)
            : base(PluginType.WorkTime, "IE")
        {
            sectionReport = PluginType.WorkTime;
            _storage = storage;
        }

        /// <summary>
        /// Deserialization path: the other constructor does not run, so sectionReport is set again
        /// here, and StreamingContext.Context must be an IWorkTimeStorage or null, since any other
        /// object makes the cast throw.
        /// </summary>
        protected SummarySimplifiedReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            sectionReport = PluginType.WorkTime;
            _storage = (IWorkTimeStorage)context.Context;
        }

        #endregion

        #region Report

        public override BaseReportViewModel GetReportModel(DateTime generateDate)
        {
            // Values are kept as strings so SetReportViewModel can parse them back: persons joined
            // by commas, dates in the sortable "s" form that DateTime.Parse reads, and the period
            // type by enum name.
            var model = new BaseReportViewModel
            {
                ReportName = REPORT_NAME,
                Values = new Dictionary<string, object>
                {
                    { "PersonsOrDepartments", string.Join(",", PersonsOrDepartments) },
                    { "From", Period.GetFrom(generateDate).ToString("s") },
                    { "To", Period.GetTo(generateDate).ToString("s") },
                    { "CurrentPeriodType", Period.CurrentPeriodType.ToString() }
                }
            };
            // Serialized before Report and Json are assigned, so at this point the model holds
            // only the report name and parameter values.
            model.Json = JsonConvert.SerializeObject(model);
            model.Report = GetReportSource(generateDate);
            return model;
        }

        public override void SetReportViewModel(BaseReportViewModel model)
        {
            // Inverse of GetReportModel; each key must be present or the dictionary indexer throws
            // KeyNotFoundException, and the period type name is parsed ignoring case.
            PersonsOrDepartments = model.Values["PersonsOrDepartments"].ToString().Split(',');
            Period.SetFrom(DateTime.Parse(model.Values["From"].ToString()));
            Period.SetTo(DateTime.Parse(model.Values["To"].ToString()));
            Period.CurrentPeriodType = (DatePeriodType)Enum.Parse(typeof(DatePeriodType), model.Values["CurrentPeriodType"].ToString(), true);
        }
        #endregion
        #region Methods

        public IReportSource GetReportSource(DateTime generateDate)
        {
            var from = Period.GetFrom(generateDate);
            var to = Period.GetTo(generateDate);
            var data = WorkTimeStorageNew.GetInstance().GetSummarySimplifiedReportData(GetListSelectedPersons(), from, to);
            // MessageIfEmpty gets the localized Shared/NoData text only when no rows came back,
            // otherwise an empty string; CurrentDate is the render time, not generateDate.
            IDictionary<string, object> values = new Dictionary<string, object>
                {
                    { "MainData", data },
                    { "VersionData", new { ProductVersion = GetProductVersion() } },
                    { "Parameters", new TemplateParameters()
                        {
                            CurrentDate = DateTime.Now,
                            StartDate = from,
                            EndDate = to,
                            MessageIfEmpty = data.Count == 0 ? SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "NoData") : ""
                        }
                    }
                };
            // The renderer is disposed when the block ends, but the returned result keeps its
            // Document, which is titled via getDocumentTitle before it is handed back.
            using (var renderer = new ReportDocumentRenderer())
            {
                var result = renderer.RenderDocument(LocalizationHelper.GetTemplateContent(TEMPLATE), values);
                result.Document.Name = getDocumentTitle();
                return result;
            }
        }
        #endregion
        protected override DatePeriodType? getAvailablePeriodTypes()
        {
            return DatePeriodType.Day |
                DatePeriodType.Week |
                DatePeriodType.Month |
                DatePeriodType.Quarter |
                DatePeriodType.Year |
                DatePeriodType.UserDefinedPeriod;
        }

        /// <summary>
        /// Nine widths, one per column written by generateReportXlsxTable, in the order of its
        /// header cells; full name is widest at 20, schedule next at 15.
        /// </summary>
        private List<int> _getColumnWidth()
        {
            return new List<int>()
            {
                10, 10, 20, 15, 10, 10, 10, 10, 10
            };
        }

        public override void Generate(System.IO.Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            var from = Period.GetFrom(generateDate);
            var to = Period.GetTo(generateDate);
            // Every format other than Xlsx goes through the rendered template and ReportExporter,
            // chosen by format name; Xlsx skips the template and writes the table directly, the
            // only branch that uses from and to.
            if (reportFormat != ReportFormat.Xlsx)
            {
                var reportSource = GetReportSource(generateDate);
                var export = new ReportExporter();
                export.Export(reportSource.Document, stream, reportFormat.Name);
            }
            else
            {
                generateReportXlsxTable(stream, GetListSelectedPersons(), from, to);
            }
        }
        public void generateReportXlsxTable(System.IO.Stream stream, List<string> personsIds, DateTime from, DateTime to)
        {
            var data = WorkTimeStorageNew.GetInstance().GetSummarySimplifiedReportData(personsIds, from, to);
            using (var writer = new OpenXmlCreator(stream, 
                SharpShooterMultiLanguage.GetInstance(null).GetString("GridColumn", "Data"),
                _getColumnWidth()))
            {
                // First row: the localized report title from the Menu resources, in a cell merged
                // across all nine columns.
                writer.OpenRow();
                writer.addMergeCellElement(1, 0, 9);
                writer.AddHeaderCell(SharpShooterMultiLanguage.GetInstance(null).GetString("Menu", REPORT_NAME), 12, 1);
                writer.CloseRow();
                writer.OpenRow();
                // Second row shows the period bounds as dates only, passing 9 as the last argument
                // where the per-row cells pass 1.
                string dateRange = string.Format(Resources.DateIntervalFromTo
                    , from.ToString(DateTimeFormat.Date)
                    , to.ToString(DateTimeFormat.Date));
                writer.AddCell(dateRange, 13, 9);
                writer.CloseRow();
                writer.OpenRow();
                writer.AddHeaderCell(Resources.Date, 9, 1);
                writer.AddHeaderCell(Resources.EmployeeNumber, 9, 1);
                writer.AddHeaderCell(Resources.FullName, 9, 1);
                writer.AddHeaderCell(Resources.Schedule, 9, 1);
                writer.AddHeaderCell(Resources.WorkedHours, 9, 1);
                writer.AddHeaderCell(Resources.Arrival, 9, 1);
                writer.AddHeaderCell(Resources.Leaving, 9, 1);
                writer.AddHeaderCell(Resources.ComingLate, 9, 1);
                writer.AddHeaderCell(Resources.UntimelyLeaving, 9, 1);
                writer.CloseRow();
                // Data rows start at style id 11 and switch after each row, so row one gets 11,
                // row two 10, row three 11.
                int cellStyleId = 11;
                foreach (var row in data)
                {
                    writer.OpenRow();
                    writer.AddCell(OperationsDateTime.ToDateString(row.Day), cellStyleId, 1);
                    writer.AddCell(row.Tabnum, cellStyleId, 1);
                    writer.AddCell(row.PersonName, cellStyleId, 1);
                    writer.AddCell(row.schedule_name, cellStyleId, 1);
                    writer.AddCell(OperationsDateTime.ToTimeString(row.time_worked), cellStyleId, 1);
                    // Arrival and leaving go through getTime, so a null time leaves the cell empty
                    // and a time on another day than row.Day also shows its date.
                    writer.AddCell(getTime(row.StartTime, row.Day), cellStyleId, 1);
                    writer.AddCell(getTime(row.EndTime, row.Day), cellStyleId, 1);
                    writer.AddCell(OperationsDateTime.ToTimeString(row.lateness), cellStyleId, 1);
                    writer.AddCell(OperationsDateTime.ToTimeString(row.prematurely), cellStyleId, 1);
                    writer.CloseRow();
                    cellStyleId = cellStyleId == 11 ? 10 : 11;
                }
            }
        }
        /// <summary>
        /// Formats a timestamp against its row day: if either is null the result is empty; on the
        /// same calendar date only the time is shown, such as 9:05:00 since H has no leading zero;
        /// otherwise, for example leaving after midnight, DateShortAndTime adds the date. Non-null
        /// values must be DateTime or the casts throw.
        /// </summary>
        private string getTime(object dateAndTime, object curDate)
        {
            if (dateAndTime == null || curDate == null)
                return string.Empty;
            DateTime date = (DateTime)dateAndTime;
            if(date.Date == ((DateTime)curDate).Date)
                return date.ToString("H:mm:ss");
            return date.ToString(DateTimeFormat.DateShortAndTime);
        }

    }
}
