/*
 * Builds a report of object creations, changes and deletions read from storage, filtered by
 * period, object types, operators and the Create and Delete flags. Settings travel two ways:
 * through ISerializable (the protected constructor and GetObjectData) and through a flat JSON view
 * model (GetReportModel and SetReportViewModel), whose keys must match. Every output reads its
 * rows through _getReportData, which queries storage and attaches a localized action name.
 * GetReportSource fills an embedded template to make the rendered document, which Generate exports
 * as PDF, while CSV and XLSX are built directly from the rows. The view data methods feed the
 * settings editor with the flags and the operator and object trees.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;
using System.ComponentModel.DataAnnotations;

using DRAREREX.Intellect.CommonPluginDataSource.Contracts;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Localization;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.CommonPlugin.Code;
using DRAREREX.Reporting.CommonPlugin.Resources;
using DRAREREX.Reporting.Utility;
using Newtonsoft.Json;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.DOM;
using DRAREREX.Reporting.SharedFunctionality;
using DRAREREX.Intellect.CommonPluginDataSource.Common;
using DRAREREX.Utility;
using TemplateParameters = DRAREREX.Reporting.CommonPlugin.Code.TemplateParameters;

using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;
namespace DRAREREX.Reporting.CommonPlugin.Models.Reports
{
    /// <summary>
    /// Отчет "Протокол структурированных изменений"
    /// </summary>
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, Guid = "294FE5A5-5FEB-4C34-9500-D460416EDFA8")]
    internal class UpdateReport : ObjStatesReport
    {
        /// <summary>
        /// Resource key for the report name, reused as the model's ReportName and as the key of the
        /// XLSX title, so changing it changes all three lookups.
        /// </summary>
        private const string REPORT_NAME = "Common/UpdateReport"; //Имя отчёта (в ресурсах)
        /// <summary>
        /// Relative resource key of the render template used by GetReportSource, and through it by
        /// the PDF export.
        /// </summary>
        private const string TEMPLATE_FILE_PATH = "Templates.updateprotocol.rst";

        /// <summary>
        /// Shared key for the operator tree: the view data entry, the TreeView attribute on
        /// Operators and the JSON model value all use it, so they must stay equal.
        /// </summary>
        private const string OPERATORS_VIEWDATA_KEY = "OperatorsList";

        #region Properties

        /// <summary>
        /// Список операторов для отчета
        /// </summary>
        [TreeView(OPERATORS_VIEWDATA_KEY, IsRequired = true, StaticSearch = true,
            HowReturnData = HowReturnDataEnum.OnlyId)]
        [Display(ResourceType = typeof(Resources.Resources), Name = "Operators_id")]
        public IEnumerable<string> Operators { get; set; }

        /// <summary>
        /// Удалён ли объект
        /// </summary>
        [Display(ResourceType = typeof(Resources.Resources), Name = "Delete")]
        [PropertyEditor(ViewDataKey = "DeleteFlag", TemplateName = "Boolean")]
        public Boolean Delete { get; set; }

        /// <summary>
        /// Создавался ли объект
        /// </summary>
        [PropertyEditor(ViewDataKey = "CreateFlag", TemplateName = "Boolean")]
        [Display(ResourceType = typeof(Resources.Resources), Name = "Create")]
        public Boolean Create { get; set; }

        #endregion

        /// <summary>
        /// Инициализирует экземпляр класса.
        /// </summary>
        /// <param name="storage">Источник данных</param>
        public UpdateReport(IStorage storage) : base(storage)
        {
            // A new report starts with both flags on, so creations and deletions are included
            // until the user clears them; Operators stays null, which the operator tree treats as
            // everything selected.
            Delete = true;
            Create = true;
        }

        /// <summary>
        /// Each value is read back under the same member-derived name that GetObjectData wrote it
        /// under, so renaming a property changes the stored key, and GetValue throws when a name is
        /// absent.
        /// </summary>
        protected UpdateReport(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            Operators = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => Operators), typeof(IEnumerable<string>));
            Delete = (bool)info.GetValue(ReflectionUtility.GetMemberName(() => Delete), typeof(bool));
            Create = (bool)info.GetValue(ReflectionUtility.GetMemberName(() => Create), typeof(bool));
        }

        /// <summary>
        /// Writes the base state first, then the three properties of this report; any property
        /// added here must also be read in the protected constructor.
        /// </summary>
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            si.AddValue(ReflectionUtility.GetMemberName(() => Operators), Operators);
            si.AddValue(ReflectionUtility.GetMemberName(() => Delete), Delete);
            si.AddValue(ReflectionUtility.GetMemberName(() => Create), Create);
        }

        /// <summary>
        /// The two flag keys match the ViewDataKey values on the Delete and Create properties, so
        /// the editors find their values, and the operator tree is built from the current users.
        /// </summary>
        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            data.Add("DeleteFlag", Delete);
            data.Add("CreateFlag", Create);
            data.Add(OPERATORS_VIEWDATA_KEY, getOperatorsList());
            // This offers the period selector every period type (the set this report once named,
            // PeriodForReportUpdateProtocol, is declared nowhere).
            data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY, DatePeriodType.Any);
        }

        /// <summary>
        /// Получает модель отчета для сериализации.
        /// </summary>
        public override BaseReportViewModel GetReportModel(DateTime generateDate)
        {
            // Packs the settings into a flat dictionary for JSON; SetReportViewModel reads back
            // exactly these keys, so both methods must change together.
            BaseReportViewModel model = new BaseReportViewModel();
            model.ReportName = REPORT_NAME;
            model.Values = new Dictionary<string, object>();
            // The "s" sortable pattern (yyyy-MM-ddTHH:mm:ss) keeps the text independent of culture
            // so DateTime.Parse can read it back, though fractional seconds are dropped.
            model.Values.Add("From", Period.GetFrom(generateDate).ToString("s"));
            model.Values.Add("To", Period.GetTo(generateDate).ToString("s"));
            model.Values.Add("CurrentPeriodType", Period.CurrentPeriodType.ToString());
            model.Values.Add("DeleteFlag", Delete);
            model.Values.Add("CreateFlag", Create);
            // Lists are flattened to comma-joined strings and split on ',' on restore, so an ID
            // containing a comma comes back as two entries, and an empty list comes back as one
            // empty string.
            model.Values.Add(OPERATORS_VIEWDATA_KEY, string.Join(",", Operators));
            model.Values.Add(OBJECTS_VIEWDATA_KEY, string.Join(",", Objects));
            // Json is produced before Report is assigned, so the serialized text never includes
            // the rendered source.
            model.Json = JsonConvert.SerializeObject(model);
            model.Report = GetReportSource(generateDate);
            return model;
        }

        /// <summary>
        /// Восстанавливает модель отчета из объекта, десериализованного из Json.
        /// </summary>
        public override void SetReportViewModel(BaseReportViewModel model)
        {
            // Reverses GetReportModel: the period is restored from the From and To texts, and
            // CurrentPeriodType is parsed ignoring case from the ToString text written there.
            Period.SetFrom(DateTime.Parse(model.Values["From"].ToString()));
            Period.SetTo(DateTime.Parse(model.Values["To"].ToString()));
            Period.CurrentPeriodType = (DatePeriodType)Enum.Parse(typeof(DatePeriodType), model.Values["CurrentPeriodType"].ToString(), true);
            Delete = (bool)(model.Values["DeleteFlag"]);
            Create = (bool)(model.Values["CreateFlag"]);
            Operators = model.Values[OPERATORS_VIEWDATA_KEY].ToString().Split(',');
            Objects = model.Values[OBJECTS_VIEWDATA_KEY].ToString().Split(',');
        }

        /// <summary>
        /// Builds the operator tree from storage users. The "*" user is shown under the localized
        /// Admin label, and an item is selected when no operator list exists yet or when the list
        /// contains its ID. Select is not materialized, so Operators is read when the tree is
        /// enumerated.
        /// </summary>
        protected IEnumerable<SelectTreeItem2> getOperatorsList()
        {
            return _storage.GetIntellectUsers().Select(s =>
                new SelectTreeItem2
                {
                    id = s.Id,
                    text = s.Id == "*" ? Resources.Resources.Admin : s.FullName,
                    state = new Dictionary<string, bool> { { "selected", Operators != null ? Operators.Contains(s.Id) : true } }
                });
        }

        /// <summary>
        /// Object-type tree sorted by display text. With no saved selection every type is selected
        /// and children is simply true; otherwise each type gets its children from
        /// GetObjectsChildren and is selected only if it is listed in Objects.
        /// </summary>
        protected override IEnumerable<SelectTreeItem2> getAvailableObjects()
        {
            return CommonObjects.GetInstance().ObjectTypes.Select(d => new SelectTreeItem2
            {
                id = d.Objtype,
                text = d.Name,
                children = Objects != null ? GetObjectsChildren(d.Objtype) : true,
                state = new Dictionary<string, bool> { { "selected", Objects != null ? Objects.Contains(d.Objtype) : true } }
            }).OrderBy(s => s.text).ToList();
        }

        /// <summary>
        /// Single data source for all three outputs: it fetches rows for the resolved period and
        /// filters, then sets actionName on each row. The splitter is passed to storage unchanged:
        /// GetReportSource passes a newline, and the CSV and XLSX exports pass two spaces.
        /// </summary>
        private List<UpdateProtocolData> _getReportData(DateTime generateDate, string splitter)
        {
            DateTime from = Period.GetFrom(generateDate);
            DateTime to = Period.GetTo(generateDate);

            // Filters go to storage as comma-joined strings of the selected object types and
            // operator IDs.
            string objtypesString = string.Join(",", GetListSelectedObjects().ToArray());
            string operatorsString = string.Join(",", Operators);

            CommonReportConfigurationManager manager = new CommonReportConfigurationManager();
            // Three configuration flags about level columns are read on every call and handed to
            // storage along with the filters.
            CommonPluginConfigSettings settings = new CommonPluginConfigSettings(manager.ParseLevelsInUpdateReportProtocol, manager.CombineLevelsColumnsInUpdateReportProtocol, manager.AddPermanentLevelsAccessColumnInUpdateReportProtocol);

            List<UpdateProtocolData> reportData = _storage.GetUpdateReportData(from, to, objtypesString, operatorsString, Delete, Create, settings, splitter);

            foreach (UpdateProtocolData item in reportData)
            {
                string action;
                // Action code mapping: 0 is Create, 1 is the Chanage resource key, and any other
                // value, such as 2 or -1, falls through to Delete.
                if (item.action == 0)
                    action = SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.CommonPlugin", "Create");
                else if (item.action == 1)
                    action = SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.CommonPlugin", "Chanage");
                else
                    action = SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.CommonPlugin", "Delete");
                item.actionName = action;
            }

            return reportData;
        }

        public override IReportSource GetReportSource(DateTime generateDate)
        {
            // The rendered document uses a newline as the splitter.
            List<UpdateProtocolData> reportData = _getReportData(generateDate, "\n");

			// MainData holds the rows; NoData carries the localized message and a flag that is
			// true only for zero rows; Parameters holds the period bounds.
			var documentCollection = new Dictionary<string, object>
			         {
			             { "MainData", new { List = reportData } },
			             { "NoData", new { HasData = reportData.Count == 0, Message = SharpShooterMultiLanguage.GetInstance().GetString("Shared", "NoData") } },
			             { "Parameters", new TemplateParameters { StartDate = Period.GetFrom(generateDate), EndDate = Period.GetTo(generateDate) } }
			         };

            using (var renderer = new ReportDocumentRenderer())
            {
                string templateString = this.getTemplateContent(TEMPLATE_FILE_PATH);
                IReportSource result = renderer.RenderDocument(templateString, documentCollection);
                // Slashes in the display name become dashes, so "A/B" becomes "A-B".
                result.Document.Name = DisplayName.Replace('/', '-');
                return result;
            }
        }

        /// <summary>
        /// Reads the whole template as text. If no resource has that name,
        /// GetManifestResourceStream returns null and the StreamReader constructor throws
        /// ArgumentNullException.
        /// </summary>
        private string getTemplateContent(string templateKey)
        {
            // The manifest resource name is the assembly's root namespace followed by the template
            // key, for example "DRAREREX.Reporting.CommonPlugin.Templates.updateprotocol.rst".
            var templateFile = "DRAREREX.Reporting.CommonPlugin." + templateKey;
	     
		 Assembly executingAssembly = Assembly.GetExecutingAssembly();
		 Stream stream = executingAssembly.GetManifestResourceStream(templateFile);
	     
		 var streamReader = new StreamReader(stream);
		 string result = streamReader.ReadToEnd();
		
		 return result;
        }

        protected override IEnumerable<IReportFormat> GetAvailableFormats()
        {
            // Only these three formats are offered, and Generate has a branch for each.
            return new[] { ReportFormat.Pdf, ReportFormat.Csv, ReportFormat.Xlsx };
        }

        /// <summary>
        /// PDF goes through the rendered document, whose name is replaced by getDocumentTitle after
        /// GetReportSource set it from DisplayName. CSV and XLSX skip rendering and build their
        /// output from the rows directly. A format other than these three writes nothing to the
        /// stream.
        /// </summary>
        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            using (var renderer = new ReportDocumentRenderer())
                if (reportFormat == ReportFormat.Pdf)
                {
                    IReportSource source = this.GetReportSource(generateDate);
                    var exporter = new ReportExporter();
                    source.Document.Name = this.getDocumentTitle();
                    exporter.Export(source.Document, stream, reportFormat.Name);
                }
                else if (reportFormat == ReportFormat.Csv)
                {
                    this.generateCsv(stream, generateDate);
                }
                else if (reportFormat == ReportFormat.Xlsx)
                {
                    this.generateXLS(stream, generateDate);
                }
        }

        /// <summary>
        /// Writes a semicolon-separated table: a header of seven localized captions, then one line
        /// per row, with each cell followed by ';' so every line ends with a trailing separator.
        /// </summary>
        private void generateCsv(Stream stream, DateTime generateDate)
        {
            DateTime from = Period.GetFrom(generateDate);
            DateTime to = Period.GetTo(generateDate);
            var reportData = _getReportData(generateDate, "  ");

            StringBuilder strReport = new StringBuilder();

            strReport.Append(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "SourceDescriptor") + ";");
            strReport.Append(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "ObjName") + ";");
            strReport.Append(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Event") + ";");
            strReport.Append(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Information") + ";");
            strReport.Append(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "DateTime") + ";");
            strReport.Append(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Computer") + ";");
            strReport.Append(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Changes") + ";");
            strReport.Append(Environment.NewLine);

            foreach (var row in reportData)
            {
                strReport.Append(row.objtype + ";");
                strReport.Append(row.objname + ";");
                string action;
                // The action text is recomputed with the same 0/1/other mapping as _getReportData
                // rather than read from actionName.
                if (row.action == 0)
                    action = SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.CommonPlugin", "Create");
                else if (row.action == 1)
                    action = SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.CommonPlugin", "Chanage");
                else
                    action = SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.CommonPlugin", "Delete");
                strReport.Append(action + ";");
                strReport.Append(row.userid + ";");
                strReport.Append(row.date.ToString(DateTimeFormat.DateShortAndTime) + ";");
                strReport.Append(row.owner + ";");
                
                var chanageData = row.chanage;

                // A null or empty change text is appended as is, which gives an empty last cell.
                if (!string.IsNullOrEmpty(chanageData))
                {
                    // Bracketed runs of ten or more Base64-alphabet characters become "[image]",
                    // and semicolons become '|' so the text cannot add columns. Text longer than
                    // 2000 characters is cut to 2000 plus "...", so 2500 characters leave 2003.
                    chanageData = Regex.Replace(chanageData, "<[A-Za-z0-9+\\/=]{10,}>", "[image]");
                    chanageData = Regex.Replace(chanageData, ";", "|");
                    if (chanageData.Length > 2000)
                        chanageData = chanageData.Substring(0, 2000) + "...";
                }

                strReport.Append(chanageData + ";");
                strReport.Append(Environment.NewLine);
            }

            // Encoding.Default is used, and GetBytes writes no byte-order mark; the stream is left
            // open for the caller.
            byte[] buffer = Encoding.Default.GetBytes(strReport.ToString());
            stream.Write(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Seven widths, one per column of the XLSX table; the count must match the seven header
        /// cells in generateXLS.
        /// </summary>
        List<int> getColumnWidth()
        {
            return new List<int>(){ 30, 30, 30, 30, 30, 40, 40 };
        }

        /// <summary>
        /// Builds the sheet in order: a title row, a period row, an empty spacer row, the header,
        /// one row per data item and a final count row. Each row is opened and closed around its
        /// cells.
        /// </summary>
        private void generateXLS(Stream stream, DateTime generateDate)
        {
            DateTime from = Period.GetFrom(generateDate);
            DateTime to = Period.GetTo(generateDate);
            List<UpdateProtocolData> reportData = _getReportData(generateDate, "  ");

            using (var openXmlCreator = new OpenXmlCreator(stream, SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Data"), getColumnWidth()))
            {
                openXmlCreator.OpenRow();
                    openXmlCreator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Menu", REPORT_NAME), 12, 6);
                openXmlCreator.CloseRow();

                openXmlCreator.OpenRow();
                    openXmlCreator.AddCell(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Period") + " " +
                                           string.Format(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Period2"), from.ToString(DateTimeFormat.DateAndTime),
                                                         to.ToString(DateTimeFormat.DateAndTime)), 13, 6);
                openXmlCreator.CloseRow();

                openXmlCreator.OpenRow();
                openXmlCreator.CloseRow();

                //Header
                openXmlCreator.OpenRow();
                    openXmlCreator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "SourceDescriptor"), 9, 1);
                    openXmlCreator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "ObjName"), 9, 1);
                    openXmlCreator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Event"), 9, 1);
                    openXmlCreator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.CommonPlugin", "UserId"), 9, 1);
                    openXmlCreator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "DateTime"), 9, 1);
                    openXmlCreator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Computer"), 9, 1);
                    openXmlCreator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Changes"), 9, 1);
                openXmlCreator.CloseRow();
                
                string disabled = SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Disabled");

                int fontSize = 11;

                CommonReportConfigurationManager manager = new CommonReportConfigurationManager();

                foreach (var row in reportData)
                {
                    openXmlCreator.OpenRow();
                    openXmlCreator.AddCell(row.objtype, fontSize);
                    openXmlCreator.AddCell(row.objname, fontSize);
                    string action;
                    if (row.action == 0)
                        action = SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.CommonPlugin", "Create");
                    else if (row.action == 1)
                        action = SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.CommonPlugin", "Chanage");
                    else
                        action = SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.CommonPlugin", "Delete");
                    openXmlCreator.AddCell(action, fontSize);

                    openXmlCreator.AddCell(row.userid, fontSize);
                    openXmlCreator.AddCell(row.date.ToString(DateTimeFormat.DateShortAndTime), fontSize);
                    openXmlCreator.AddCell(row.owner, fontSize);

                    var chanageData = row.chanage;

                    if (!string.IsNullOrEmpty(chanageData))
                    {
                        chanageData = Regex.Replace(chanageData, "<[A-Za-z0-9+\\/=]{10,}>", "[image]");
                        chanageData = Regex.Replace(chanageData, ";", "|");
                        // Unlike the CSV, the 2000-character cut here happens only when
                        // CutDataInExcelInUpdateReportProtocol is on; otherwise the full text is
                        // written.
                        if (chanageData.Length > 2000 && manager.CutDataInExcelInUpdateReportProtocol)
                            chanageData = chanageData.Substring(0, 2000) + "...";
                    }

                    openXmlCreator.AddCell(chanageData, fontSize);
                    openXmlCreator.CloseRow();

                    // Font size alternates per data row: the first is 11, the second 10, the third
                    // 11, and so on.
                    fontSize = (fontSize == 11) ? 10 : 11;
                }

                openXmlCreator.OpenRow();
                openXmlCreator.AddCell(SharpShooterMultiLanguage.GetInstance().GetString("DRAREREX.Reporting.CommonPlugin", "Count"), 20, 3);
                // Count of data rows, equal to the number of rows written above.
                openXmlCreator.AddCell(reportData.Count(), 14, 4);
                openXmlCreator.CloseRow();
            }
        }
    }
}
