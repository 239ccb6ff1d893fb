/*
 * Builds a report of pass records for the selected persons and the chosen pass kinds over a
 * period, and renders it through a template or as an Xlsx sheet. The pass-kind list comes from an
 * IWorkTimeStorage at construction. After deserialization that storage is taken from
 * StreamingContext.Context, so the caller must put it there. _getData fetches rows and copies
 * person details onto them, and both GetReportSource and generateReportXlsxTable depend on it. The
 * dropdown offers an "all" item with value "-1", which _getData turns into an empty string before
 * querying.
 */
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.DataTypes.Enums;
using DRAREREX.Intellect.AccessManager;
using DRAREREX.Intellect.AccessManager.Models;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Reporting.AccessManager.Code;
using DRAREREX.Reporting.AccessManager.ViewModels;
using DRAREREX.Reporting.BaseURV.Models.Reports;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.SharedFunctionality;
using DRAREREX.Reporting.Utility;
using DRAREREX.Intellect.DataTypes.Extensions;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.DOM;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Web.Mvc;
using DRAREREX.Utility;

using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;
namespace DRAREREX.Reporting.AccessManager.Models.Reports
{
    [ReportMetadata(Name = REPORT_NAME, Guid = "57970FED-714A-4742-98C2-8EB8CEDD489C", 
        AccessKey = "EnablePasskindReport")]
    [Serializable]
    class PasskindReport : BaseURVReport
    {
        public const string REPORT_NAME = "AccessManager/PasskindReport";

        private const string TEMPLATE = "Templates.passkind_report2.rst";
        /// <summary>
        /// Storage given to the constructor or recovered from the streaming context; it supplies
        /// the pass kinds.
        /// </summary>
        private IWorkTimeStorage _storage;
        /// <summary>
        /// Pass kinds loaded once per instance and used only to build the dropdown items.
        /// </summary>
        private IEnumerable<string> _typePasskind;

        [DropDownListView(ViewDataKey = "Type_Passkind", IsMultiSelect = true)]
        [LocalizedDisplayName("TypePasskind", ResourceType = typeof(Resources))]
        public IEnumerable<string> TypePasskind { get; set; }

        /// <summary>
        /// Overridden to attach an editor bound to "AvailablePeriodTypes", the key filled in
        /// InitializeAdditionalViewData.
        /// </summary>
        [PropertyEditor(ViewDataKey = "AvailablePeriodTypes")]
        [LocalizedDisplayName("AccessManager/PasskindReport", "Period")]
        public override DateTimePeriod Period { get; set; }

        public PasskindReport(IWorkTimeStorage storage, string browser = "IE")
            : base(PluginType.AccessManager, "IE")
        {
            _storage = storage;
            // Queries the storage immediately, so storage must not be null.
            _typePasskind = _storage.GetTypePasskind();
        }

        protected PasskindReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Deserialization relies on the context object being an IWorkTimeStorage. If it is
            // absent, the call on the next line fails.
            _storage = (IWorkTimeStorage)context.Context;
            _typePasskind = _storage.GetTypePasskind();
            TypePasskind = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => TypePasskind), typeof(IEnumerable<string>));
        }

        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);

            si.AddValue(ReflectionUtility.GetMemberName(() => TypePasskind), TypePasskind);
        }

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);

            // The "-1" item is placed first and preselected, followed by one item per stored pass
            // kind, with the kind as both value and text.
            data.Add("Type_Passkind", new[] { new SelectListItem { Value = "-1", Text = Resources.AllListItems, Selected = true } }
                                        .Union(_typePasskind.Select(x => new SelectListItem { Value = x, Text = x }))
                                        .ToArray());

            data.Add("AvailablePeriodTypes", getAvailablePeriodTypes());
        }

        protected override DatePeriodType? getAvailablePeriodTypes()
        {
            // Flags of allowed period types; Any is not among them, unlike in other reports.
            return DatePeriodType.LastDay |
                    DatePeriodType.CurrentDay |
                    DatePeriodType.LastWeek |
                    DatePeriodType.CurrentWeek |
                    DatePeriodType.LastMonth |
                    DatePeriodType.CurrentMonth |
                    DatePeriodType.PreviousQuarter |
                    DatePeriodType.CurrentQuarter |
                    DatePeriodType.LastYear |
                    DatePeriodType.CurrentYear |
                    DatePeriodType.UserDefinedPeriod;
        }

        /// <summary>
        /// The initializer evaluates PasskindTypes before Report. PasskindTypes therefore holds the
        /// selection as it was, including any "-1", while building Report rewrites TypePasskind.
        /// </summary>
        public PasskindViewModel GetReport(DateTime generateDate)
        {
            var startDate = Period.GetFrom(generateDate);
            var endDate = Period.GetTo(generateDate);

            return new PasskindViewModel
            {
                StartDate = startDate,
                EndDate = endDate,
                PersonIds = GetListSelectedPersons(),
                PasskindTypes = TypePasskind.ToList(),
                Report = GetReportSource(generateDate)
            };
        }

        private List<PasskindReportData> _getData(DateTime generateDate)
        {
            var startDate = Period.GetFrom(generateDate);
            var endDate = Period.GetTo(generateDate);
            // Overwrites the property itself, so later calls see the mapped list: ["-1", "A"]
            // becomes ["", "A"]. A null selection throws here.
            TypePasskind = TypePasskind.Select(s => s == "-1" ? "" : s).ToList();
            // The query uses the selected persons, the mapped pass kinds and the period bounds
            // resolved from generateDate.
            var repData = AccessManagerStorage.GetInstance().GetPasskindReportData(GetListSelectedPersons().ToArray(), TypePasskind.ToArray(), startDate, endDate);

            foreach (var repObj in repData)
            {
                // SingleOrDefault throws if two persons share an id. If no person matches, person
                // stays null for the assignments below.
                var person = ReportBase.PD.GetPersons(PluginType.AccessManager).SingleOrDefault(s => s.Id == repObj.PersonId);
                repObj.PersonFullName = person.FullName;
                repObj.ParentDepartmentName = person.RootDepartmentName;
                repObj.Post = person.Post;
                repObj.DepartmentId = person.DepartmentId;
                repObj.DepartmentName = person.DepartmentName;
                repObj.LevelsAccess = person.LevelAccess;
            }

            return repData;
        }

        public IReportSource GetReportSource(DateTime generateDate)
        {
            var startDate = Period.GetFrom(generateDate);
            var endDate = Period.GetTo(generateDate);
            // Bounds are resolved here for the template parameters; _getData resolves the same
            // bounds again for its query.
            var data = _getData(generateDate);

            var repModel = new Dictionary<string, object>
            {
                {"MainData", data},
                {"VersionData", new XmlData<string>(GetProductVersion())},
                {"Parameters", new TemplateParameters       {CurrentDate = generateDate,
                                                            StartDate = startDate,
                                                            EndDate = endDate,
                                                            NoData = data.Count == 0}},
            };
            var content = LocalizationHelper.GetTemplateContent(TEMPLATE);

            using (ReportDocumentRenderer render = new ReportDocumentRenderer())
            {
                IReportSource reportSource = render.RenderDocument(content, repModel);
                reportSource.Document.Name = this.getDocumentTitle();

                return reportSource;
            }   
        }

        /// <summary>
        /// Xlsx goes straight to generateReportXlsxTable; other formats render the template and
        /// export it by format name.
        /// </summary>
        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            if (reportFormat != ReportFormat.Xlsx)
            {
                IReportSource reportSource = GetReportSource(generateDate);
                ReportExporter exporter = new ReportExporter();
                exporter.Export(reportSource.Document, stream, reportFormat.Name);
            }
            else
            {
                generateReportXlsxTable(stream, generateDate);
            }
        }

        /// <summary>
        /// Nine widths, one for each column written in generateReportXlsxTable.
        /// </summary>
        private List<int> _getColumnWidth()
        {
            return new List<int> { 25, 25, 25, 30, 30, 30, 30, 30, 30 };
        }

        public void generateReportXlsxTable(Stream stream, DateTime generateDate)
        {
            // Fetching data first also applies the "-1" to "" mapping of TypePasskind before the
            // sheet is written.
            var repData = _getData(generateDate);
            var startDate = Period.GetFrom(generateDate);
            var endDate = Period.GetTo(generateDate);
            
            using (OpenXmlCreator printer = new OpenXmlCreator(stream,
                Localization.SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Data"),
                _getColumnWidth()))
            {
                printer.OpenRow();
                printer.addMergeCellElement(1, 0, 9);
                printer.AddHeaderCell(Localization.SharpShooterMultiLanguage.GetInstance().GetString("Menu", REPORT_NAME), 12, 1);
                printer.CloseRow();

                printer.OpenRow();
                // The DateIntervalFromTo format receives the start date as {0} and the end date as
                // {1}.
                printer.AddCell(string.Format(Resources.DateIntervalFromTo,
                        startDate.ToString(DateTimeFormat.Date),
                        endDate.ToString(DateTimeFormat.Date)), 13, 9);
                printer.CloseRow();

                // Header captions come in the same order as the nine cells of each data row below.
                printer.OpenRow();
                printer.AddHeaderCell(T(REPORT_NAME, "TypePasskind"), 9, 1);
                printer.AddHeaderCell(T(REPORT_NAME, "DateOfIssue"), 9, 1);
                printer.AddHeaderCell(T(REPORT_NAME, "DatePasskind"), 9, 1);
                printer.AddHeaderCell(T(REPORT_NAME, "IssuedTo"), 9, 1);
                printer.AddHeaderCell(T(REPORT_NAME, "Company"), 9, 1);
                printer.AddHeaderCell(T(REPORT_NAME, "Department"), 9, 1);
                printer.AddHeaderCell(T("GridColumn", "Post"), 9, 1);
                printer.AddHeaderCell(T(REPORT_NAME, "IssuedBy"), 9, 1);
                printer.AddHeaderCell(T(REPORT_NAME, "StatusPasskind"), 9, 1);
                printer.CloseRow();

                // Data rows alternate style indices 11 and 10, starting with 11.
                var colorIndex = 11;
                foreach (var obj in repData)
                {
                    printer.OpenRow();
                        printer.AddCell(obj.PassType, colorIndex, 1);
                        printer.AddCell(obj.PassStartDate, colorIndex, 1);
                        printer.AddCell(obj.PassEndDate, colorIndex, 1);
                        printer.AddCell(obj.PersonFullName, colorIndex, 1);
                        printer.AddCell(obj.ParentDepartmentName, colorIndex, 1);
                        printer.AddCell(obj.DepartmentName, colorIndex, 1);
                        printer.AddCell(obj.Post, colorIndex, 1);
                        printer.AddCell(obj.IssuedBy, colorIndex, 1);
                        // Status is written through DisplayName with REPORT_NAME rather than as
                        // its raw value.
                        printer.AddCell(obj.Status.DisplayName(REPORT_NAME), colorIndex, 1);
                    printer.CloseRow();

                    colorIndex = (colorIndex == 11) ? 10 : 11;
                }
            }
        }
    }
}
