/*
 * Builds a report of employees' access levels for the selected persons, with a NoReaders flag
 * passed to the work-time storage query. Generate always renders a template from the storage
 * dataset, the product version and the period dates. For Xlsx it then writes the data as a
 * three-column table. For any other format it exports the rendered document. The storage comes
 * from the constructor or, after deserialization, from the streaming context, and NoReaders is
 * carried through serialization under one key.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Localization;
using DRAREREX.Reporting.AccessManager.Code;
using DRAREREX.Reporting.BaseURV.Models.Reports;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using DRAREREX.Reporting.BaseURV.Models;
using DRAREREX.Reporting.URV;
using DRAREREX.Intellect.AccessManager;
using PerpetuumSoft.Reporting.Components;

using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;
namespace DRAREREX.Reporting.AccessManager.Models.Reports
{
    /// <summary>
    /// Отчет "Отчет по уровням доступа сотрудников"
    /// </summary>
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, Guid = "E5B1B6FF-293E-456F-92E3-5C71A0B08804")]
    class AccessLevelsUsers : BaseURVReport
    {
        public const string REPORT_NAME = "AccessManager/AccessLevelsUsers";
        private const string SHARP_SHOOTER_TEMPLATE_RESOURCE = "Templates.access_levels_users.rst";

        private IWorkTimeStorage _storage;

        public AccessLevelsUsers(IWorkTimeStorage storage)
            : base(Intellect.DataTypes.PluginType.AccessManager, "IE")
        {
            this._storage = storage;
        }

        protected AccessLevelsUsers(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // The deserialization context must carry an IWorkTimeStorage: a different object makes
            // this cast throw, and a null context leaves the storage null.
            this._storage = (IWorkTimeStorage)context.Context;
            // This key must match the one written in GetObjectData, or reading fails.
            this.NoReaders = info.GetBoolean("NoReaders");
        }

        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            si.AddValue("NoReaders", this.NoReaders);
        }

        protected override Intellect.DataTypes.DatePeriodType? getAvailablePeriodTypes()
        {
            // Only a monthly period is offered for this report.
            return Intellect.DataTypes.DatePeriodType.Month;
        }

        [LocalizedDisplayName("DRAREREX.URV.AccessLevelsUsers", "NoReaders")]
        public bool NoReaders { get; set; }

        public DataSet GetReportData(DateTime generateDate)
        {
            // Passes the selected persons and the flag straight to storage and returns the dataset
            // unchanged.
            return _storage.GetAccessLevelsUsersReportData(GetListSelectedPersons(), this.NoReaders);
        }

        public IReportSource GetReportSource(DateTime generateDate)
        {
            DateTime from = Period.GetFrom(generateDate);
            DateTime to = Period.GetTo(generateDate);
            return _getReportSource(GetListSelectedPersons(), from, to);
        }

        private IReportSource _getReportSource(List<string> ids, DateTime from, DateTime to)
        {
            // The template is rendered against these three named resources: the access-level
            // dataset, the product version and the current date with the period bounds.
            IDictionary<string, object> resources = new Dictionary<string, object>()
            {
                {"MainData", _storage.GetAccessLevelsUsersReportData(ids, this.NoReaders)},
                {"VersionData", new { Version = GetProductVersion() }},
                {
                    "Parameters", new TemplateParameters()
                    {
                        CurrentDate = DateTime.Now,
                        StartDate = from,
                        EndDate = to
                    }
                }
            };
            string template = LocalizationHelper.GetTemplateContent(SHARP_SHOOTER_TEMPLATE_RESOURCE);
            using (ReportDocumentRenderer renderer = new ReportDocumentRenderer())
            {
                IReportSource source = renderer.RenderDocument(template, resources);
                // Names the document after the localized report name and the current time, through
                // _getDocumentTitle.
                source.Document.Name = _getDocumentTitle();
                return source;
            }
        }

        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            DateTime from = Period.GetFrom(generateDate);
            DateTime to = Period.GetTo(generateDate);
            var reportRenderer = GetReportSource(generateDate);

            // For Xlsx, the rendered document is not exported. The data is fetched again and
            // written as a table.
            if (reportFormat == ReportFormat.Xlsx)
            {
                generateReportXlsxTable(stream, _storage.GetAccessLevelsUsersReportData(GetListSelectedPersons(), NoReaders), from, to);
            }
            else
            {
                var reportExporter = new ReportExporter();
                // All other formats export the rendered document, chosen by the format's name.
                reportExporter.Export(reportRenderer.Document, stream, reportFormat.Name);
            }
        }
        
       /// <summary>
       /// Widths for the three table columns, in order: full name 30, access 45, readers 50.
       /// </summary>
       public List<int> getColumnWidth()
        {
            List<int> colsWidth = new List<int>();
            colsWidth.Add(30);
            colsWidth.Add(45);
            colsWidth.Add(50);
            return colsWidth;
        }

        private string _getDocumentTitle()
        {
            // The localized menu name and the current time in a file-name format, separated by a
            // space.
            return string.Format("{0} {1}", SharpShooterMultiLanguage.GetInstance(null).GetString("Menu", REPORT_NAME), DateTime.Now.ToString(DateTimeFormat.DateTimeInFileName));
        }

        public void generateReportXlsxTable(Stream stream, DataSet data, DateTime from, DateTime to)
        {
            // The sheet is named with the localized "Data" grid-column string and uses the widths
            // above. The using block closes the creator after the last row.
            using ( OpenXmlCreator openXmlCreator = new OpenXmlCreator(stream, SharpShooterMultiLanguage.GetInstance(null).GetString("GridColumn", "Data"), getColumnWidth()))
            {
                openXmlCreator.OpenRow();
                openXmlCreator.addMergeCellElement(1, 0, 7);
                openXmlCreator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance(null).GetString("Menu", REPORT_NAME), 6, 1);
                openXmlCreator.CloseRow();

                openXmlCreator.OpenRow();
                // Period line, for example "from" and "to" dates formatted as plain dates.
                openXmlCreator.AddCell(string.Format(Resources.DateIntervalFromTo, from.ToString(DateTimeFormat.Date), to.ToString(DateTimeFormat.Date)), 7, 7);
                openXmlCreator.CloseRow();

                openXmlCreator.OpenRow();
                // Header order must match the column indexes read in the row loop below.
                openXmlCreator.AddHeaderCell(Resources.FullName, 1, 1);
                openXmlCreator.AddHeaderCell(Resources.Access_String, 1, 1);
                openXmlCreator.AddHeaderCell(Resources.Readers_String, 1, 1);
                openXmlCreator.CloseRow();

                // The storage dataset must contain a table named "data". If it does not, Tables
                // returns null and this loop throws. An empty table yields only the title, period
                // and header rows.
                foreach (DataRow row in data.Tables["data"].Rows)
                {
                    openXmlCreator.OpenRow();
                    // Column 3 holds the full name, 5 the access level and 6 the readers.
                    openXmlCreator.AddCell(row.ItemArray[3].ToString(), 2, 1);
                    // An access value of "*" is shown as the localized full-access text. Any other
                    // value, such as a level name, is written as is.
                    openXmlCreator.AddCell(row.ItemArray[5].ToString() == "*" ? Resources.FullAccess : row.ItemArray[5].ToString(), 2, 1);
                    openXmlCreator.AddCell(row.ItemArray[6].ToString(), 2, 1);
                    openXmlCreator.CloseRow();
                }
            }
        }
    }
}
