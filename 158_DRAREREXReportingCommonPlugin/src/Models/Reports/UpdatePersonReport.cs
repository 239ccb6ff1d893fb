/*
 * Builds a report of create, change and delete events on person records made by chosen operators
 * over a period, with the user picking which person fields to show. The chosen operator ids, a
 * JSON list of column entries and the period are kept as properties. They travel through binary
 * serialization and through a string dictionary in the view model. GetReportSource fetches a
 * DataSet from the storage and renders an embedded template chosen by the number of enabled
 * columns. Generate exports that document, or for Xlsx writes a spreadsheet row by row with an old
 * and new value pair per column. Both constructors query the storage for users, so it must be
 * supplied before anything else runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Web;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Localization;
using DRAREREX.Reporting.CommonPlugin.Code;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.SharedFunctionality;
using Newtonsoft.Json;
using DRAREREX.Reporting.Utility;
using System.IO;
using DRAREREX.Intellect.CommonPluginDataSource.Common;
using System.Data;
using PerpetuumSoft.Reporting.Export;
using PerpetuumSoft.Reporting.Components;
using DRAREREX.Utility;
using DRAREREX.Intellect.CommonPluginDataSource.Contracts;
using PerpetuumSoft.Reporting.DOM;
using ObjectName = DRAREREX.Reporting.CommonPlugin.Resources.Resources;
using DRAREREX.Reporting.CommonPlugin.Resources;

using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;
namespace DRAREREX.Reporting.CommonPlugin.Models.Reports
{
    /// <summary>
    /// The class keeps its state in properties and rebuilds it in the serialization constructor, so
    /// new state needs handling in both that constructor and GetObjectData.
    /// </summary>
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, Guid = "6A3C0725-6D6F-4218-AFD0-32338E3E6D82")]
    class UpdatePersonReport : ReportBaseWithTree
    {
        /// <summary>
        /// The same name serves as the metadata name, the view model ReportName and the key for the
        /// spreadsheet title under the "Menu" resource group.
        /// </summary>
        private const string REPORT_NAME = "Common/UpdatePersonReport";
        protected const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";

        private const string OPERATORS_VIEWDATA_KEY = "OperatorsList";
        private const string COLUMNS_VIEWDATA_KEY = "ColumnsList";
        /// <summary>
        /// Prefix, enabled-column count and suffix make the resource key, so three enabled columns
        /// give "Templates.updatepersonprotocol.updatepersonprotocol_columns3.rst".
        /// </summary>
        private const string TEMPLATE_FILE_PREFIX = "Templates.updatepersonprotocol.updatepersonprotocol_columns";
        private const string TEMPLATE_FILE_SUFFIX = ".rst";

        protected IStorage _storage;
        private IEnumerable<IPerson> _operators;
        /// <summary>
        /// The storage is queried at once, so a null storage fails here; Period starts as a fresh
        /// DateTimePeriod while Operators and Columns stay null until set.
        /// </summary>
        public UpdatePersonReport(IStorage storage)
            : base(PluginType.Common, "IE")
        {
            this._storage = storage;
            Period = new DateTimePeriod();
            _operators = _storage.GetIntellectUsers();
        }

        /// <summary>
        /// The storage comes from StreamingContext.Context, so the caller that deserializes must
        /// put an IStorage there or the cast throws.
        /// </summary>
        protected UpdatePersonReport(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            this._storage = (IStorage)context.Context;
            this._operators = _storage.GetIntellectUsers();

            // Keys come from the same member-name lambdas that GetObjectData uses, which keeps the
            // read and write names in step.
            Operators = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => Operators), typeof(IEnumerable<string>));
            Columns = (string)info.GetValue(ReflectionUtility.GetMemberName(() => Columns), typeof(string));
            Period = (DateTimePeriod)info.GetValue(ReflectionUtility.GetMemberName(() => Period), typeof(DateTimePeriod));
        }

        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            // The selected columns are read from the Columns property.
            var columns = Columns;
            // The base data is written first, then the three report properties under their member
            // names.
            base.GetObjectData(si, context);
            si.AddValue(ReflectionUtility.GetMemberName(() => Columns), columns);
            si.AddValue(ReflectionUtility.GetMemberName(() => Operators), Operators);
            si.AddValue(ReflectionUtility.GetMemberName(() => Period), Period);
        }

        /// <summary>
        /// The tree returns only the ids of the chosen users, so Operators holds id strings.
        /// </summary>
        [Display(Name = "Operators_id", ResourceType = typeof(Resources.Resources))]
        [DRAREREX.Reporting.Plugin.Templating.TreeView(OPERATORS_VIEWDATA_KEY, IsRequired = true, StaticSearch = true, HowReturnData = HowReturnDataEnum.OnlyId)]
        public IEnumerable<string> Operators { get; set; }


        /// <summary>
        /// Holds a JSON array of CheckListWithDescriptionData; the scheduler rebuilds the list
        /// through the method named here.
        /// </summary>
        [Display(Name = "Columns_id", ResourceType = typeof(Resources.Resources))]
        [DRAREREX.Reporting.Plugin.Templating.CheckListWithDescription(COLUMNS_VIEWDATA_KEY, IsRequired = true, MethodGetDataForSheduler = "getColumnsList")]
        public string Columns { get; set; }


        [PropertyEditor(ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY)]
        [LocalizedDisplayName("Period")]
        public DateTimePeriod Period { get; set; }

        #region ReportBase
        /// <summary>
        /// Each key added here feeds the editor attribute that names it: the operator tree, the
        /// column checklist and the allowed period types.
        /// </summary>
        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            data.Add(OPERATORS_VIEWDATA_KEY, getOperatorsList());
            data.Add(COLUMNS_VIEWDATA_KEY, getColumnsList());
            data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY, DatePeriodType.Any);
        }

        /// <summary>
        /// Every value is stored as a string, with dates in the sortable "s" format and lists
        /// joined by commas. Operators and PersonsOrDepartments must be non-null, because
        /// string.Join throws on null. Json is taken before Report is assigned, so the rendered
        /// report is not part of it.
        /// </summary>
        public override BaseReportViewModel GetReportModel(DateTime generateDate)
        {
            BaseReportViewModel model = new BaseReportViewModel();
            model.ReportName = REPORT_NAME;
            model.Values = new Dictionary<string, object>();
            model.Values.Add("From", Period.GetFrom(generateDate).ToString("s"));
            model.Values.Add("To", Period.GetTo(generateDate).ToString("s"));
            model.Values.Add("CurrentPeriodType", Period.CurrentPeriodType.ToString());
            model.Values.Add(OPERATORS_VIEWDATA_KEY, string.Join(",", Operators));
            model.Values.Add(COLUMNS_VIEWDATA_KEY, Columns);
            model.Values.Add("PersonsOrDepartments", string.Join(",", this.PersonsOrDepartments));
            model.Json = JsonConvert.SerializeObject(model);
            model.Report = this.GetReportSource(generateDate);

            return model;
        }

        /// <summary>
        /// Reverses GetReportModel, so the keys and formats must match it. An empty joined list
        /// splits into one empty string, not an empty array.
        /// </summary>
        public override void SetReportViewModel(BaseReportViewModel model)
        {
            Period.SetFrom(DateTime.Parse(model.Values["From"].ToString()));
            Period.SetTo(DateTime.Parse(model.Values["To"].ToString()));
            // The period type name is parsed ignoring case.
            Period.CurrentPeriodType = (DatePeriodType)Enum.Parse(typeof(DatePeriodType), model.Values["CurrentPeriodType"].ToString(), true);
            Operators = model.Values[OPERATORS_VIEWDATA_KEY].ToString().Split(',');
            Columns = model.Values[COLUMNS_VIEWDATA_KEY].ToString();
            this.PersonsOrDepartments = model.Values["PersonsOrDepartments"].ToString().Split(',');
        }
        #endregion

        /// <summary>
        /// Lists every available person column and marks one enabled only if the current Columns
        /// has an entry with the same Name that is enabled. With Columns null, all are disabled.
        /// IsChanged is always reset to false.
        /// </summary>
        protected string getColumnsList()
        {
            var columns = Columns == null ? null : JsonConvert.DeserializeObject<List<CheckListWithDescriptionData>>(Columns);

            return JsonConvert.SerializeObject(
                PersonsAndDepartments.GetInstance()
                                     .GetPersonColumns()
                                     .Select(s => new CheckListWithDescriptionData()
                                     {
                                         Name = s.Name,
                                         Description = s.Description,
                                         IsEnabled = columns == null ? false : columns.Any(c => c.Name == s.Name && c.IsEnabled),
                                         IsChanged = false
                                     }));
        }

        /// <summary>
        /// Queries the storage afresh, so the tree shows its current users.
        /// </summary>
        protected IEnumerable<SelectTreeItem2> getOperatorsList()
        {
            var operators = _storage.GetIntellectUsers();
            // The user with id "*" is shown with the Admin resource text. While Operators is null,
            // every item starts selected.
            return operators.Select(s => new SelectTreeItem2()
            {
                id = s.Id,
                text = s.Id == "*" ? Resources.Resources.Admin : s.FullName,
                state = new Dictionary<string, bool>() { { "selected", Operators != null ? Operators.Contains(s.Id) : true } }
            });
        }

        /// <summary>
        /// Collects the query inputs. Person ids are prefixed with "PERSON|" and comma-joined, so
        /// ids 5 and 7 become "PERSON|5,PERSON|7". Operator ids are comma-joined and only enabled
        /// columns are passed. Three flags from the configuration manager shape how access levels
        /// appear in the result. The splitter is forwarded unchanged.
        /// </summary>
        private DataSet _getReportData(DateTime generateDate, string splitter)
        {
            DateTime startDate = Period.GetFrom(generateDate);
            DateTime endDate = Period.GetTo(generateDate);
            // Columns must hold valid JSON here; a null or empty value gives no list and the Where
            // call then throws.
            var allcolums = JsonConvert.DeserializeObject<List<CheckListWithDescriptionData>>(Columns);
            var enabledColumns = allcolums.Where(c => c.IsEnabled).ToList();
            var persons = this.GetListSelectedPersons().Select(p => "PERSON|" + p).ToList();
            var operators = string.Join(",", Operators);

            CommonReportConfigurationManager manager = new CommonReportConfigurationManager();
            CommonPluginConfigSettings settings = new CommonPluginConfigSettings(manager.ParseLevelsInUpdateReportPerson, manager.CombineLevelsColumnsInUpdateReportPerson, manager.AddPermanentLevelsAccessColumnInUpdateReportPerson);

            var result = _storage.GetUpdatePersonReportData(startDate, endDate, string.Join(",", persons), operators, enabledColumns.ToList(), settings, splitter);

            return result;
        }

        /// <summary>
        /// Fetches the data, builds the named inputs the template reads and renders the embedded
        /// template whose number equals the count of enabled columns.
        /// </summary>
        public IReportSource GetReportSource(DateTime generateDate)
        {
            IReportSource reportSource;
            var reportDate = _getReportData(generateDate, "\n");
            // This takes only the enabled entries in Columns. Its length picks the
            // template, so the number of entries must match an embedded template.
            var enabledColumns = JsonConvert.DeserializeObject<List<CheckListWithDescriptionData>>(Columns).Where(c => c.IsEnabled).ToArray();
            // An entry with an empty Description falls back to its Name for the heading.
            var columnsDescription = enabledColumns.Select(e => e.Description == "" ? e.Name : e.Description).ToList();

            // These keys are the names the template binds to, so renaming one breaks the rendered
            // layout.
            IDictionary<string, object> reportData = new Dictionary<string, object>
            {
                {"MainData", new Intersect<DataSet>(reportDate)},
                {"ColumnsData", new Intersect<List<string>, int>(columnsDescription, columnsDescription.Count)},
                {"ColumnsRows", new ColumnsRowsData<string>(string.Join(",", enabledColumns.Select(e => e.Name).ToList()))},
                {"NoData", new NoDataInfo<bool, string>(reportDate.Tables[0].Rows.Count==0, SharpShooterMultiLanguage.GetInstance(null).GetString("Shared" , "NoData"))},
                { "Parameters", new TemplateParameters
                {
                    StartDate = Period.GetFrom(generateDate),
                    EndDate = Period.GetTo(generateDate)
                }
            }
            };

            using (var renderer = new ReportDocumentRenderer())
            {
                // If no template resource exists for that count, GetManifestResourceStream returns
                // null and the StreamReader constructor throws.
                string templatePath = getTemplatePath(enabledColumns.Length);
                var template = getTemplateContent(templatePath);
                reportSource = renderer.RenderDocument(template, reportData);
                // Slashes become hyphens, so a display name "a/b" becomes "a-b".
                reportSource.Document.Name = DisplayName.Replace('/', '-');
                return reportSource;
            }
        }

        private string getTemplatePath(int templateNumber)
        {
            return TEMPLATE_FILE_PREFIX + templateNumber.ToString() + TEMPLATE_FILE_SUFFIX;
        }
        private string getTemplateContent(string templateKey)
        {
            // The lookup prepends the plugin's namespace to form the full manifest resource name.
            var resourcePath = "DRAREREX.Reporting.CommonPlugin." + templateKey;
            var currentAssembly = Assembly.GetExecutingAssembly();
            var reportTemplateStream = currentAssembly.GetManifestResourceStream(resourcePath);
            return new StreamReader(reportTemplateStream).ReadToEnd();
        }

        /// <summary>
        /// PDF is the only format offered to the user.
        /// </summary>
        protected override IEnumerable<IReportFormat> GetAvailableFormats()
        {
            return new[] { ReportFormat.Pdf };
        }

        /// <summary>
        /// The report source is rendered first in every case and renamed with the document title.
        /// Xlsx then leaves through generateXLS, which fetches the data again. Any other format is
        /// exported by name.
        /// </summary>
        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            using (var renderer = new ReportDocumentRenderer())
            {
                var reportSource = this.GetReportSource(generateDate);
                var exporter = new ReportExporter();
                reportSource.Document.Name = getDocumentTitle();
                if(reportFormat == ReportFormat.Xlsx)
                {
                    generateXLS(stream, generateDate);
                    return;
                }
                exporter.Export(reportSource.Document, stream, reportFormat.Name);
            }
        }

        /// <summary>
        /// Gives the column widths in order: 40, 40, 30, 40, then 30 for each later column.
        /// </summary>
        private List<int> getColumnWidth()
        {
            return new List<int> { 40, 40, 30, 40, 30, 30, 30, 30, 30, 30, 30,30,30,30,30,30,30,30 };
        }

        /// <summary>
        /// Writes a title row, a period row, an empty row, a header row, one row per result record
        /// and a closing count row. The loop's cells must follow the header order.
        /// </summary>
        private void generateXLS(Stream stream, DateTime generateDate)
        {
            var startDate = Period.GetFrom(generateDate);
            var endDate = Period.GetTo(generateDate);
            var reportDate = _getReportData(generateDate, "\n");
            using (var writer = new OpenXmlCreator(stream, SharpShooterMultiLanguage.GetInstance(null).GetString("GridColumn", "Data"), getColumnWidth()))
            {
                writer.OpenRow();
                writer.AddHeaderCell(SharpShooterMultiLanguage.GetInstance(null).GetString("Menu", REPORT_NAME), 12, 6);
                writer.CloseRow();

                writer.OpenRow();
                // The "Period2" resource is a format string taking the start and end dates as its
                // two arguments.
                writer.AddCell(SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Period") + " " +
                               string.Format(SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Period2"),
                                   startDate.ToString(DateTimeFormat.DateAndTime), endDate.ToString(DateTimeFormat.DateAndTime)), 13, 6);
                writer.CloseRow();

                writer.OpenRow();
                writer.CloseRow();

                // The four fixed headers match the first four cells written for each data row.
                writer.OpenRow();
                writer.AddHeaderCell(SharpShooterMultiLanguage.GetInstance(null).GetString("DRAREREX.Reporting.CommonPlugin", "UserId"), 9, 1);
                writer.AddHeaderCell(SharpShooterMultiLanguage.GetInstance(null).GetString("DRAREREX.Reporting.CommonPlugin", "ObjectName"), 9, 1);
                writer.AddHeaderCell(SharpShooterMultiLanguage.GetInstance(null).GetString("DRAREREX.Reporting.CommonPlugin", "Event"), 9, 1);
                writer.AddHeaderCell(SharpShooterMultiLanguage.GetInstance(null).GetString("DRAREREX.Reporting.CommonPlugin", "DateTime"), 9, 1);

                var enabledColumns = JsonConvert.DeserializeObject<List<CheckListWithDescriptionData>>(Columns).Where(c => c.IsEnabled).ToArray();
                var columnsDescription = enabledColumns.Select(e => e.Description == "" ? e.Name : e.Description).ToList();
                var oldCell = SharpShooterMultiLanguage.GetInstance(null).GetString("DRAREREX.Reporting.CommonPlugin", "OldPersonChange");
                var newCell = SharpShooterMultiLanguage.GetInstance(null).GetString("DRAREREX.Reporting.CommonPlugin", "NewPersonChange");

                // Each enabled column adds two headers, old then new. This is the same order the
                // data loop writes its values in.
                foreach (string s in columnsDescription)
                {
                    writer.AddHeaderCell(string.Format("{0} {1}", s, oldCell), 9, 1);
                    writer.AddHeaderCell(string.Format("{0} {1}", s, newCell), 9, 1);
                }
                writer.CloseRow();

                // The style number passed to each data cell alternates between 11 and 10 row by
                // row, starting with 11.
                int i = 11;
                foreach (DataRow row in reportDate.Tables[0].Rows)
                {
                    writer.OpenRow();
                    writer.AddInlineCell(row["userid"].ToString(), i, 1);
                    writer.AddInlineCell(string.Format("{0} [{1}]", row["objname"].ToString(), row["objid"].ToString()), i, 1);
                    // Action "0" maps to the Create text, "1" to the Chanage text and any other
                    // value to Delete.
                    var action = row["action"].ToString() == "0" ? SharpShooterMultiLanguage.GetInstance(null).GetString("DRAREREX.Reporting.CommonPlugin", "Create") : (row["action"].ToString() == "1" ? SharpShooterMultiLanguage.GetInstance(null).GetString("DRAREREX.Reporting.CommonPlugin", "Chanage") : SharpShooterMultiLanguage.GetInstance(null).GetString("DRAREREX.Reporting.CommonPlugin", "Delete"));
                    writer.AddInlineCell(action, i, 1);
                    // A null date gives an empty cell rather than a formatted value.
                    DateTime? dt = row.Field<DateTime?>("date");
                    var date = dt.HasValue ? dt.Value.ToString(DateTimeFormat.DateAndTime) : "";
                    writer.AddInlineCell(date, i, 1);
                    foreach(CheckListWithDescriptionData c in enabledColumns)
                    {
                        // The result table must contain "<name>_old" and "<name>_new" columns for
                        // every enabled entry in Columns, or this indexer throws.
                        writer.AddInlineCell(row[c.Name + "_old"].ToString(), i, 1);
                        writer.AddInlineCell(row[c.Name + "_new"].ToString(), i, 1);
                    }
                    
                    writer.CloseRow();
                    i = i == 11 ? 10 : 11;
                }

                writer.OpenRow();
                writer.AddCell(SharpShooterMultiLanguage.GetInstance(null).GetString("DRAREREX.Reporting.CommonPlugin", "Count"), 20, 3);
                // The total is the row count of the first table, the same rows written above.
                writer.AddCell(reportDate.Tables[0].Rows.Count, 14, 4);
                writer.CloseRow();

            }
        }
    }
}
