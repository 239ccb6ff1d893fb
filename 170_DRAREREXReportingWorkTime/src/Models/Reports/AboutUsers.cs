/*
 * Defines a work-time report that lists, for each selected person, every pass in a period with its
 * time, pass point, direction and region. The person list, period and UniquePass flag are saved
 * through ISerializable, and they round-trip through the Values dictionary of BaseReportViewModel
 * in GetReportModel and SetReportViewModel. Pass data comes from
 * WorkTimeStorageNew.GetReportByInAndOutData. It is either rendered through an embedded template
 * into a report document or, for xlsx, written row by row as an OpenXML table. The rendered
 * document is named from the localized menu title and the current time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.DataTypes.TableModels;
using DRAREREX.Intellect.WorkTimeManagement;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Reporting.BaseURV.Models.Reports;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using DRAREREX.Reporting.WorkTime.Code;
using PerpetuumSoft.Reporting.Components;
using System.Runtime.Serialization;
using DRAREREX.Utility;
using Newtonsoft.Json;
using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;
using DRAREREX.Localization;

namespace DRAREREX.Reporting.WorkTime.Models.Reports
{
    /// <summary>
    /// Marked serializable so saved report settings can be restored through the protected
    /// constructor below.
    /// </summary>
    [Serializable]
    [ReportMetadata(Name = AboutUsers.REPORT_NAME, Guid = "D0ECCBE4-0788-499E-8545-9167EA0AFFD6")]
    class AboutUsers : BaseURVReport
    {
        public const string REPORT_NAME = "Worktime/AboutUsers";
        /// <summary>
        /// Resolved by LocalizationHelper.GetTemplateContent as an embedded resource, after the
        /// namespace prefix is added.
        /// </summary>
        const string TEMPLATE1 = "Templates.about_users.rst";

        /// <summary>
        /// Comes from the public constructor or, on deserialization, from the StreamingContext's
        /// Context.
        /// </summary>
        private readonly IWorkTimeStorage _storage;

        /// <summary>
        /// Gets or sets a value indicating whether [unique pass].
        /// </summary>
        /// <value><c>true</c> if [unique pass]; otherwise, <c>false</c>.</value>
        [LocalizedDisplayName("AccessManager/AboutUsers", "UniquePass")]
        [PropertyEditor(ViewDataKey = "UniquePasses", TemplateName = "Boolean")]
        public Boolean UniquePass { get; set; }
        
        /// <summary>
        /// New reports start with UniquePass set to true.
        /// </summary>
        public AboutUsers(IWorkTimeStorage storage)
            : base(PluginType.WorkTime, "IE")
        {
            _storage = storage;
            UniquePass = true;
        }

        #region Serialization/Deserialization methods
        /// <summary>
        /// Deserialization requires the StreamingContext to carry an IWorkTimeStorage in Context,
        /// and the cast throws if it carries another type. UniquePass is read under the same
        /// member-name key that GetObjectData writes, so the two must change together.
        /// </summary>
        protected AboutUsers(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _storage = (IWorkTimeStorage)context.Context;
            UniquePass = (Boolean)info.GetValue(ReflectionUtility.GetMemberName(() => UniquePass), typeof(Boolean));
        }

        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            // Written after the base data under the property's name, which is the key the
            // deserialization constructor reads.
            si.AddValue(ReflectionUtility.GetMemberName(() => UniquePass), UniquePass);
        }

        #endregion
        
        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);

            // The key matches ViewDataKey on the UniquePass property, so its Boolean editor gets
            // the current value.
            data.Add("UniquePasses", UniquePass);
        }

        /// <summary>
        /// Gets the report model.
        /// </summary>
        /// <param name="generateDate"> </param>
        /// <returns></returns>
        public override BaseReportViewModel GetReportModel(DateTime generateDate)
        {
            // Packs the report settings into Values so SetReportViewModel can restore them, then
            // adds a JSON copy and the rendered report.
            BaseReportViewModel result = new BaseReportViewModel();
            result.ReportName = REPORT_NAME;
            result.Values = new Dictionary<string, object>();

            // Selected ids are joined with commas, and SetReportViewModel splits them on the same
            // separator.
            result.Values.Add("PersonsOrDepartments", string.Join(",", PersonsOrDepartments));
            // Dates use the sortable s format, yyyy-MM-ddTHH:mm:ss, a culture-neutral form that
            // DateTime.Parse reads back in SetReportViewModel.
            result.Values.Add("From", Period.GetFrom(generateDate).ToString("s"));
            result.Values.Add("To", Period.GetTo(generateDate).ToString("s"));
            result.Values.Add("CurrentPeriodType", Period.CurrentPeriodType.ToString());
            result.Values.Add("UniquePass", UniquePass);

            // Json is serialized before Report is set, so it holds the name and values but a null
            // report.
            result.Json = JsonConvert.SerializeObject(result);
            result.Report = GetReportSource(generateDate);
            return result;
        }

        public override void SetReportViewModel(BaseReportViewModel model)
        {
            // Restores the settings written by GetReportModel. The period type parse ignores case,
            // and UniquePass must arrive as a boxed Boolean for the cast to succeed.
            PersonsOrDepartments = model.Values["PersonsOrDepartments"].ToString().Split(',');
            Period.SetFrom(DateTime.Parse(model.Values["From"].ToString()));
            Period.SetTo(DateTime.Parse(model.Values["To"].ToString()));
            Period.CurrentPeriodType = (DatePeriodType)Enum.Parse(typeof(DatePeriodType), model.Values["CurrentPeriodType"].ToString(), true);
            UniquePass = (Boolean)model.Values["UniquePass"];
        }

        protected override DatePeriodType? getAvailablePeriodTypes()
        {
            // Only day, week, month and user-defined periods are offered for this report.
            return DatePeriodType.Day |
                    DatePeriodType.Week |
                    DatePeriodType.Month |
                    DatePeriodType.UserDefinedPeriod;
        }

        public IReportSource GetReportSource(DateTime generateDate)
        {
            // Both period bounds are resolved relative to generateDate.
            var from = Period.GetFrom(generateDate);
            var to = Period.GetTo(generateDate);
            var ids = GetListSelectedPersons();
            return _getReportSource(ids, @from, to);
        }

        private IReportSource _getReportSource(List<string> ids, DateTime from, DateTime to)
        {
            // Fetches pass rows for the chosen ids and period, with the UniquePass setting handed
            // to the query.
            var data = WorkTimeStorageNew.GetInstance().GetReportByInAndOutData(ids.ToArray(), from, to, UniquePass);
            // MainData pairs the pass list with only those persons who have at least one row in
            // it, so people without passes get no section. NoData tells the template that the list
            // is empty.
            var parameters = new Dictionary<string, object>
            {
                {"MainData", new { list = data, persons = PD.GetPersons(PluginType.WorkTime).Where(q => data.Select(s => s.PersonID).Contains(q.Id)) } },
                {"VersionData", new { Version = this.GetProductVersion() } },
                {"Parameters", new TemplateParameters
                {
                    CurrentDate = DateTime.Now,
                    StartDate = from,
                    EndDate = to,
                    NoData = data.Count == 0,
                }},
            };

            // Template text is read from the assembly's embedded resource.
            string templateContent = LocalizationHelper.GetTemplateContent(TEMPLATE1);

            // The renderer is disposed when the using block ends, after the document has been
            // named and returned.
            using (ReportDocumentRenderer renderer = new ReportDocumentRenderer())
            {
                var result = renderer.RenderDocument(templateContent, parameters);
                result.Document.Name = _getDocumentTitle();
                return result;
            }
        }

        /// <summary>
        /// Generates the specified stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="reportFormat">The report format.</param>
        /// <param name="generateDate"> </param>
        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            var from = Period.GetFrom(generateDate);
            var to = Period.GetTo(generateDate);
            var report = GetReportSource(generateDate);

            // Every format except xlsx is exported from the rendered document; xlsx is instead
            // written as a table straight from the pass data.
            if (reportFormat != ReportFormat.Xlsx)
            {
                var exporter = new ReportExporter();
                exporter.Export(report.Document, stream, reportFormat.Name);
            }
            else
            {
                var ids = GetListSelectedPersons();
                generateReportXlsxTable(stream, ids, from, to);
            }
        }

        /// <summary>
        /// Widths for the four table columns, in order: time, pass point, direction and region.
        /// </summary>
        public List<int> getColumnWidth()
        {
            return new List<int>(new int[] { 30, 45, 35, 45 }); 
        }

        /// <summary>
        /// Gets the title of the document.
        /// </summary>
        /// <returns></returns>
        private string _getDocumentTitle()
        {
            // The title is the localized menu name followed by the current time in the file-name
            // date format.
            return string.Format("{0} {1}", SharpShooterMultiLanguage.GetInstance().GetString("Menu", REPORT_NAME), DateTime.Now.ToString(DateTimeFormat.DateTimeInFileName));
        }

        /// <summary>
        /// Writes the xlsx sheet: a merged title row, the date interval row and a date row. For
        /// each person it then adds a header with name and access levels, a column header row and
        /// one row per pass.
        /// </summary>
        public void generateReportXlsxTable(Stream stream, List<string> ids, DateTime from, DateTime to)
        {
            var data = WorkTimeStorageNew.GetInstance().GetReportByInAndOutData(ids.ToArray(), from, to, UniquePass);
            var users = PD.GetPersons(PluginType.WorkTime).Where(q => data.Select(s => s.PersonID).Contains(q.Id));
            using (var oxml = new OpenXmlCreator(stream, SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Data"), getColumnWidth()))
            {
                oxml.OpenRow();
                oxml.addMergeCellElement(1, 0, 7);
                oxml.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Menu", REPORT_NAME), 6, 1);
                oxml.CloseRow();
                oxml.OpenRow();
                oxml.AddCell(String.Format(Resources.DateIntervalFromTo, from.ToString(DateTimeFormat.Date), to.ToString(DateTimeFormat.Date)), (int)OpenXmlCreator.Style.Text_Black_InBorder_Wrap_10pt, 7);
                oxml.CloseRow();
                oxml.OpenRow();
                // This Date row shows the end of the period, not the time of generation.
                oxml.AddCell(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Date") + ": " + to.ToString(DateTimeFormat.DateAndTime), (int)OpenXmlCreator.Style.Text_Black_InBorder_Wrap_10pt, 7);
                oxml.CloseRow();

                foreach (var user in users)
                {
                    oxml.OpenRow();
                    oxml.AddHeaderCell(user.FullName, 1, 1);
                    // Access level names are joined with commas into one header cell.
                    oxml.AddHeaderCell(T("GridColumn", "LevelAccessColumn") + ": " + string.Join(",", user.Levels.Select(s => s.Name)), 1, 3);
                    oxml.CloseRow();
                    oxml.OpenRow();
                    oxml.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("AccessManager/AboutUsers", "TimePass"), 1, 1);
                    oxml.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("AccessManager/AboutUsers", "PointPass"), 1, 1);
                    oxml.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("AccessManager/AboutUsers", "DirectionPass"), 1, 1);
                    oxml.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Region"), 1, 1);
                    oxml.CloseRow();
                    // Rows for this person, in the order the storage returned them.
                    var list = data.Where(q => q.PersonID == user.Id).ToList();
                    foreach (var item in list)
                    {
                        oxml.OpenRow();
                        // A pass without a scan time gets an empty cell.
                        oxml.AddCell(item.Scantime.HasValue ? item.Scantime.Value.ToString(DateTimeFormat.DateShortAndTime) : "", (int)OpenXmlCreator.Style.TimeFromToValue_8pt_Center_NoBold_Border, 1);
                        oxml.AddCell(item.PassPoint, (int)OpenXmlCreator.Style.TimeFromToValue_8pt_Center_NoBold_Border, 1);
                        oxml.AddCell(item.DirectionPass, (int)OpenXmlCreator.Style.TimeFromToValue_8pt_Center_NoBold_Border, 1);
                        oxml.AddCell(item.RegionName, (int)OpenXmlCreator.Style.TimeFromToValue_8pt_Center_NoBold_Border, 1);
                        oxml.CloseRow();
                    }
                }
            }
        }
    }
}
