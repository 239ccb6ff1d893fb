/*
 * Produces a report of replication runs for a chosen period, as a view model with JSON data for
 * the web page or as an XLSX or other exported document. _getReportData loads rows from POS
 * storage for the period and rewrites each row's message into one of three localization keys,
 * keeping the raw text as error text only for failures. GetReportData, GetReportSource and
 * generateReportXlsxTable each call it afresh, so every output reads storage again. The Period
 * property is the only state beyond the base class and is carried through custom serialization.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Web.Script.Serialization;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Pos.Code;
using DRAREREX.Reporting.Pos.Models;
using DRAREREX.Reporting.Pos.Models.ReportByWeight;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.DOM;
using DRAREREX.Intellect.Pos;
using DRAREREX.Logging;
using DRAREREX.Intellect.Pos.Models;
using Newtonsoft.Json;
using OpenXmlCreator = DRAREREX.Reporting.Plugin.Templating.OpenXmlCreator;

namespace DRAREREX.Reporting.Pos.Reports
{
    /// <summary>
    /// Marked serializable and paired with a serialization constructor and GetObjectData that must
    /// use the same key for Period.
    /// </summary>
    [Serializable]
    [ReportMetadata(
        Name = REPORT_NAME,
        Guid = "E10BBABD-D6B1-4BFE-B5D8-1B07276C5728")]
    internal class ReplicationReport : ReportBase
    {
        #region Constants

        /// <summary>
        /// Report name used in metadata, as the Menu localization key for the XLSX title, and in
        /// report URLs built by the plugin.
        /// </summary>
        public const string REPORT_NAME = "Pos/report_by_replication";
        /// <summary>
        /// Resource name of the template loaded through LocalizationHelper for non-XLSX output.
        /// </summary>
        private const string TEMPLATE = "Templates.report_by_replication.rst";
        /// <summary>
        /// Key that links the Period editor attribute to the period type list added in
        /// InitializeAdditionalViewData.
        /// </summary>
        private const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";

        #endregion

        #region Constructor
         /// <summary>
        /// Constructor
        /// </summary>
        public ReplicationReport()
        {
            // A new report starts with a default period so Period is never null before GetFrom and
            // GetTo are called.
            Period = new DateTimePeriod();
        }

        /// <summary>
        /// Serialization constructor
        /// </summary>
        /// <param name="info">Serialized data</param>
        /// <param name="context">Context</param>
        protected ReplicationReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Reads Period under the key made from the property name, the same key GetObjectData
            // writes.
            Period = (DateTimePeriod)info.GetValue(ReflectionUtility.GetMemberName(() => Period), typeof(DateTimePeriod));
        }

        #endregion

        #region Properties

        /// <summary>
        /// Selected period
        /// </summary>
        [LocalizedDisplayName("Period")]
        [PropertyEditor(ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY)]
        public virtual DateTimePeriod Period { get; set; }
		
		#endregion

        #region Overrides of ReportBase

        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            // The key comes from the property name, so renaming Period changes the stored key for
            // both writing and reading.
            si.AddValue(ReflectionUtility.GetMemberName(() => Period), Period);
        }

        #endregion

        #region Overrides of ReportBase

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            // Supplies the allowed period kinds to the period editor under the key named in its
            // attribute.
            data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY, getAvailablePeriodTypes());
        }
  #endregion

        #region Helper methods

        /// <summary>
        /// Combines the flags so the editor offers day, week, month and a user-defined range.
        /// </summary>
        protected DatePeriodType? getAvailablePeriodTypes()
        {
            return DatePeriodType.Day
                   | DatePeriodType.Week
                   | DatePeriodType.Month
                   | DatePeriodType.UserDefinedPeriod;
        }

        /// <summary>
        /// Period bounds are resolved against generateDate, so a relative period such as a day
        /// depends on the date passed in.
        /// </summary>
        private List<ReplicationData> _getReportData(DateTime generateDate)
        {
            var from = Period.GetFrom(generateDate);
            var to = Period.GetTo(generateDate);
            var data = PosStorage.GetInstance().GetReplicationData(from, to);

            foreach (var row in data)
            {
                // Matching is by exact text; for example "Replication succeeded!" becomes
                // "Replication_succeeded", while any other text such as "timeout" becomes
                // "Replication_fail".
                var messageUnlocalized = row.Message == "Replication skipped! (No changes)"
                                    ? "Replication_skipped"
                                    : row.Message == "Replication succeeded!"
                                          ? "Replication_succeeded"
                                          : "Replication_fail";
                // Raw text is kept as error text only for failures, so a failed row with "timeout"
                // ends with ErrorText "timeout" and Message "Replication_fail".
                row.ErrorText = messageUnlocalized == "Replication_fail" ? row.Message : "";
                // Rows are changed in place and the same list is returned.
                row.Message = messageUnlocalized;

            }

            return data;
        }

        public ReplicationReportViewModel GetReportData(DateTime generateDate)
        {
            var data = _getReportData(generateDate);

            // Filter choices use the same three message keys that _getReportData writes, with
            // localized labels.
            var selectStatuses = new Dictionary<string, string>();
            selectStatuses.Add("", T("Shared", "All"));
            selectStatuses.Add("Replication_succeeded", T("Messages", "Replication_succeeded"));
            selectStatuses.Add("Replication_skipped", T("Messages", "Replication_skipped"));
            selectStatuses.Add("Replication_fail", T("Messages", "Replication_fail"));

            var jsSerializer = new JavaScriptSerializer();

            // Start and End are resolved from Period again with the same generateDate, so they
            // match the range used to load the rows.
            return new ReplicationReportViewModel()
            {
                ReportName = DisplayName,
                Start = Period.GetFrom(generateDate),
                End = Period.GetTo(generateDate),
                JsonTable = JsonConvert.SerializeObject(
                    data,
                    Formatting.Indented),
                JsonSelectStatus = jsSerializer.Serialize(selectStatuses),
            };
        }

        /// <summary>
        /// Creates report document
        /// </summary>
        /// <param name="generateDate">Generate date</param>
        /// <returns>Report source</returns>
        public IReportSource GetReportSource(DateTime generateDate)
        {
            var from = Period.GetFrom(generateDate);
            var to = Period.GetTo(generateDate);
            var data = _getReportData(generateDate);

            // Template data sources; NoData is true when the period has no replication rows.
            var dataSources = new Dictionary<string, object>
                                  {
                                      { "MainData", data },
                                      { "VersionData", new XmlData<string>(GetProductVersion()) },
                                      { "Parameters", new TemplateParameters
                                                          {
                                                              CurrentDate = DateTime.Now,
                                                              StartDate = from,
                                                              EndDate = to,
                                                              NoData = data.Count == 0
                                                          }
                                      }
                                  };

            var template = LocalizationHelper.GetTemplateContent(TEMPLATE);
            // The source is returned from inside the using block, so the renderer is disposed as
            // the method returns.
            using (var renderer = new ReportDocumentRenderer())
            {
                var source = renderer.RenderDocument(template, dataSources);
                // The document title is set after rendering so it applies to the exported file.
                source.Document.Name = getDocumentTitle();

                return source;
            }
        }
        
        protected override IEnumerable<IReportFormat> GetAvailableFormats()
        {
            return new[]
                       {
                           ReportFormat.Xlsx,
                           ReportFormat.Pdf,
                       };
        }

        /// <summary>
        /// Xlsx and Excel97 are built directly as a spreadsheet table; every other format renders
        /// the template and exports it by format name.
        /// </summary>
        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            if (reportFormat == ReportFormat.Xlsx || reportFormat == ReportFormat.Excel97)
            {
                generateReportXlsxTable(stream, generateDate);

            }
            else

           {
                var source = GetReportSource(generateDate);
                var exporter = new ReportExporter();
                exporter.Export(source.Document, stream, reportFormat.Name);
            }
        }

        public List<int> getColumnWidth()
        {
            // Three column widths passed to the spreadsheet creator.
            return new List<int>() { 25, 35, 35 };
        }

        protected void generateReportXlsxTable(Stream stream, DateTime generateDate)
        {
            var data = _getReportData(generateDate);

            using (var creator = new OpenXmlCreator(stream, T("GridColumn","Data"), getColumnWidth()))
            {
                creator.OpenRow();
                creator.addMergeCellElement((uint)1, 0, 3);
                // Title row shows the localized report name under the Menu group.
                creator.AddHeaderCell(T("Menu",REPORT_NAME), 12, 1);
                creator.CloseRow();

                creator.OpenRow();
                // Header order must match the cell order written for each data row below.
                creator.AddHeaderCell(T("GridColumn", "Server"), 9, 1);
                creator.AddHeaderCell(T("GridColumn", "StartTime"), 9, 1);
                creator.AddHeaderCell(T("GridColumn", "FinishTime"), 9, 1);
                creator.AddHeaderCell(T("GridColumn", "EventCount"), 9, 1);
                creator.AddHeaderCell(T("GridColumn", "MasterCount"), 9, 1);
                creator.AddHeaderCell(T("GridColumn", "DetailCount"), 9, 1);
                creator.AddHeaderCell(T("GridColumn", "Message"), 9, 1);
                creator.AddHeaderCell(T("GridColumn", "ErrorText"), 9, 1);
                creator.CloseRow();

                // The style value alternates by row, 11 for the first row, 10 for the second, 11
                // for the third, and so on.
                var ind = 11;
                foreach (var row in data)
                {
                    creator.OpenRow();
                    creator.AddCell(row.Source, ind, 1);
                    creator.AddCell(row.StartTime, ind, 1);
                    // A missing finish time is written as a single space so the column keeps its
                    // place.
                    if (row.FinishTime != null)
                        creator.AddCell(row.FinishTime.Value, ind, 1);
                    else
                        creator.AddCell(" ", ind, 1);
                    // Missing counts are written as 0.
                    if (row.EventCount != null)
                        creator.AddCell(row.EventCount.Value, ind, 1);
                    else
                        creator.AddCell(0, ind, 1);
                    if (row.MasterCount != null)
                        creator.AddCell(row.MasterCount.Value, ind, 1);
                    else
                        creator.AddCell(0, ind, 1);
                    if (row.DetailCount != null)
                        creator.AddCell(row.DetailCount.Value, ind, 1);
                    else
                        creator.AddCell(0, ind, 1);
                    creator.AddCell(row.Message, ind, 1);
                    creator.AddCell(row.ErrorText, ind, 1);
                    creator.CloseRow();
                    ind = ind == 11 ? 10 : 11;
                }
            }
        }
        #endregion
    }
}
