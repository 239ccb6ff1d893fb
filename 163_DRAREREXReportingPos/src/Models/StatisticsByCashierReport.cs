/*
 * Writes an Xlsx workbook of per-cashier statistics for the report period. Generate accepts only
 * the Xlsx format. It then calls generate, which opens an OpenXmlCreator on the stream and writes
 * the header rows: report name, period, and a status filter row when one resolves. Next it writes
 * the statistics table built from the DataSet that storage returns for the period, then saves. For
 * serialization, GetObjectData stores Period under its member name, and the serialization
 * constructor reads it back under that name. That constructor takes the storage from the
 * StreamingContext and forces the format to Xlsx.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Web;
using System.Web.Mvc;
using DocumentFormat.OpenXml.Spreadsheet;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.Pos.Contracts;
using DRAREREX.Localization;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Resources;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Pos.Code;
using DRAREREX.Reporting.Pos.ViewModels;
using DRAREREX.Utility;
using MoreLinq;
using CellValues = DocumentFormat.OpenXml.Spreadsheet.CellValues;
using ReportResources = DRAREREX.Reporting.Pos.Resources.Resources;

namespace DRAREREX.Reporting.Pos.Models
{
    /// <summary>
    /// Отчет статистика по кассирам
    /// </summary>
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, DisplayName = "statistics_by_cashier", ResourceType = typeof(Resources.Resources))]
    [AllowRole(Name = "PosOperator")]
    [AllowRole(Name = "PosReviewer")]
    public class StatisticsByCashierReport : PosConsolidatedReportBase
    {
        /// <summary>
        /// Имя отчета
        /// </summary>
        public const string REPORT_NAME = "Pos/statistics-by-cashier";

        /// <summary>
        /// Held separately from the base so header and data queries can use it after
        /// deserialization.
        /// </summary>
        private readonly IPosStorage _storage;

        private const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";
        private const DatePeriodType AVAILABLE_PERIOD_TYPES = AvailablePeriodTypes.ConsolidateReport;

        /// <summary>
        /// Choices come from the "StatusFilters" view data; the field is shown only for automatic
        /// reports and cannot be typed into.
        /// </summary>
        [DropDownListView(ViewDataKey = "StatusFilters", IsEditable = false, VisibleInAutoReportsOnly = true)]
        [LocalizedDisplayName("StatusFilter", ResourceType = typeof(Resources.Resources))]

        public override string StatusFilter { get; set; }


        public StatisticsByCashierReport(IPosStorage storage)
            : base(storage)
        {
            _storage = storage;
            // Starts with a fresh DateTimePeriod so Period is never null before the form binds it.
            Period = new DateTimePeriod();
        }

        protected StatisticsByCashierReport(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // The caller must deserialize with an IPosStorage as the StreamingContext's Context;
            // otherwise the cast fails.
            _storage = (IPosStorage)context.Context;

            Format = ReportFormat.Xlsx;

            // Reads under the same key that GetObjectData writes, so renaming Period changes both
            // sides together.
            Period = (DateTimePeriod)info.GetValue(ReflectionUtility.GetMemberName(() => Period), typeof(DateTimePeriod));
        }

        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);


            si.AddValue(ReflectionUtility.GetMemberName(() => Period), Period);
        }

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            // Offering only Xlsx matches the format check in Generate.
            var formats = new[] { ReportFormat.Xlsx };
            data.Add("Formats", new ReportFormatSelectList(formats, Format).ToArray());
            data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY, AVAILABLE_PERIOD_TYPES);
        }

        [PropertyEditor(ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY)]
        [LocalizedDisplayName("Period", ResourceType = typeof(PluginResources))]
        public override DateTimePeriod Period { get; set; }


        internal override DataSet GetReportData(DateTime generateDate)
        {
            var from = Period.GetFrom(generateDate);
            var to = Period.GetTo(generateDate);

            var pivotView = _storage.GetCashiersStatistics(from, to);

            return pivotView;
        }
        internal override IEnumerable<String> GetTreeValues()
        {
            return new String[0];
        }

        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            // Compared by reference, so only the ReportFormat.Xlsx instance itself is accepted.
            if (!ReferenceEquals(reportFormat, ReportFormat.Xlsx))
                Guard.ThrowValueNotSupported(reportFormat, "reportFormat");

            generate(stream, DisplayName, generateDate, writer =>
            {
                generateOpenXmlTable(writer, GetReportData(generateDate), DisplayName);
            });
        }

        /// <summary>
        /// The header is written before generateData so data rows follow it. Save runs inside the
        /// using block, before the creator is disposed.
        /// </summary>
        protected void generate(Stream stream, String reportName, DateTime generateDate,
                                Action<OpenXmlCreator> generateData)
        {
            using (var creator = new OpenXmlCreator(stream, reportName))
            {
                generateHeader(creator, reportName, generateDate);
                generateData(creator);

                creator.Save();
            }
        }

        /// <summary>
        /// Returns at most one row. An empty StatusFilter, a value that is not a GUID, or a GUID
        /// with no matching filter gives an empty list and so no extra header row.
        /// </summary>
        protected virtual List<Tuple<String, String>> getXLSHeaderFields()
        {
            var result = new List<Tuple<string, string>>(4);
            Guid filterGuid;

            if (!string.IsNullOrEmpty(StatusFilter) && Guid.TryParse(StatusFilter, out filterGuid))
            {
                IPosEventStatusFilter statusFilter = _storage.GetEventStatusFilterList().FirstOrDefault(f => f.StatusFilterID == filterGuid);
                if (statusFilter != null)
                {
                    result.Add(
                        new Tuple<string, string>(ReportResources.StatusFilter,
                            statusFilter.GetLocalizedName()));
                }
            }

            return result;
        }

        /// <summary>
        /// Layout: row 1 is the report name in a header cell two columns wide; row 2 holds the
        /// period label and the formatted from–to range; each extra field gets its own row.
        /// </summary>
        private void generateHeader(OpenXmlCreator creator, String reportName, DateTime generateDate)
        {
            creator.AddNewRow();
            creator.AddHeaderCell(reportName, width: 2);
            creator.AddNewRow();

            creator.AddHeaderCell(ReportResources.current_date_periodType);
            creator.AddCell(
                String.Format(ReportResources.DateIntervalFromTo, Period.GetFrom(generateDate),
                              Period.GetTo(generateDate)));

            foreach (var tuple in getXLSHeaderFields())
            {
                creator.AddNewRow();
                creator.AddHeaderCell(tuple.Item1);
                creator.AddCell(tuple.Item2);
            }
        }

        /// <summary>
        /// The columns are Title, Total, then one per model name. Each data row holds the row name,
        /// its Total as a numeric cell, then each item's Count written as a string cell.
        /// </summary>
        private static void generateOpenXmlTable(OpenXmlCreator creator, DataSet data, String reportName)
        {
            // The view model is used here only to turn the DataSet into Names and Rows.
            var model = new ReportStatisticsDataViewModel(null)
            {
                Model = new PivotReportResultData() { Data = data },
                ReportName = reportName
            };

            creator.AddNewRow();
            creator.AddHeaderCell(ReportResources.Title);
            creator.AddHeaderCell(ReportResources.Total);
            foreach (var name in model.Names)
            {
                creator.AddHeaderCell(name.Name);
            }
            foreach (var model_row in model.Rows)
            {
                creator.AddNewRow();
                creator.AddCell(model_row.Name);
                creator.AddCell(model_row.Total, CellValues.Number);

                foreach (var item in model_row.Items)
                {
                    creator.AddCell(item.Count, CellValues.String);
                }
            }
        }
    }
}
