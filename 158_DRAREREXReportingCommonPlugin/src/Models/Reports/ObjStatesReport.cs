/*
 * Builds a report of state changes for selected objects over a period and writes it as PDF, CSV or
 * XLSX. The chosen object ids and the period are saved and restored through custom serialization,
 * and the storage is recovered from the streaming context. For the parameter form, view data
 * supplies a tree of object types and objects, plus delegates the tree calls to load children and
 * to search. When the report is generated, type-level choices are expanded into "type|id" strings
 * and storage is queried in batches of 50. PDF goes through an embedded template, while CSV and
 * XLSX are written row by row from the same data.
 */
#region usings

using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.ComponentModel;
using System.Runtime.Serialization;

using Newtonsoft.Json;
using DRAREREX.Localization;
using DRAREREX.Utility;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.DOM;
using PerpetuumSoft.Reporting.Export.Csv;
using PerpetuumSoft.Reporting.Export.OpenXml;

using DRAREREX.Reporting.CommonPlugin.Resources;
using DRAREREX.Intellect.CommonPluginDataSource;
using DRAREREX.Intellect.CommonPluginDataSource.Contracts;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Reporting.CommonPlugin.Code;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using DRAREREX.Reporting.SharedFunctionality;

using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;
#endregion

namespace DRAREREX.Reporting.CommonPlugin.Models.Reports
{
    /// <summary>
    /// Отчет по событиям объектов.   
    /// </summary>
    [Serializable]
    [ReportMetadata(Name = "Common/ObjStatesReport", Guid = "51B26D3E-D46F-42AC-BF33-EE53A1831FB8")]
    internal class ObjStatesReport : ReportBase
    {
        /// <summary>
        /// Also used as the localization key under "Menu" for the XLSX title cell.
        /// </summary>
        private const string REPORT_NAME = "Common/ObjStatesReport";

        /// <summary>
        /// Ключ для доступа к элементам в ViewData, обозначающим  "Объекты"
        /// </summary>
        protected const string OBJECTS_VIEWDATA_KEY = "ObjectTypes";

        /// <summary>
        /// Ключ для доступа к элементам в ViewData, обозначающим  "Доступные типы отчетных периодов"
        /// </summary>
        protected const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";

        /// <summary>
        /// Путь к файлу шаблона.
        /// </summary>
        private const string TEMPLATE_FILE_PATH = "Templates.objectstates.rst";

        #region Fields

        /// <summary>
        /// Supplies object lists and state data; after deserialization it comes from the streaming
        /// context, so the caller must pass the IStorage there.
        /// </summary>
        protected IStorage _storage;

        #endregion

        #region ctor

        /// <summary>
        /// Objects starts null, which the tree methods treat as "everything selected"; the period
        /// defaults to the NMinutesAgo type.
        /// </summary>
        public ObjStatesReport(IStorage storage)
        {
            _storage = storage;
            Period = new DateTimePeriod();
            Period.CurrentPeriodType = DatePeriodType.NMinutesAgo;
        }

        /// <summary>
        /// Reads the same member-name keys GetObjectData writes; a non-null context that is not an
        /// IStorage makes the cast throw.
        /// </summary>
        protected ObjStatesReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _storage = (IStorage)context.Context;
            Objects = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => Objects), typeof(IEnumerable<string>));
            Period = (DateTimePeriod)info.GetValue(ReflectionUtility.GetMemberName(() => Period), typeof(DateTimePeriod));
        }


        #endregion

        #region Сериализация

        /// <summary>
        /// Keys come from the property names, so renaming Objects or Period changes the stored keys
        /// and must stay in step with the deserialization constructor.
        /// </summary>
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);

            si.AddValue(ReflectionUtility.GetMemberName(() => Objects), Objects);
            si.AddValue(ReflectionUtility.GetMemberName(() => Period), Period);
        }

        #endregion

        #region Свойства
        /// <summary>
        /// Получает и задает список идентификаторов объектов.
        /// </summary>
        [LocalizedDisplayName("Objects", ResourceType = typeof(Resources.Resources))]
        [TreeView(OBJECTS_VIEWDATA_KEY, IsRequired = true, LoadOnDemand = true, SearchMethod = "FindObjects", LoadOnDemandMethod = "GetObjectsChildren", TextKeySearchPlaceholder = "SearchByObjects", TextKeySearchNotFound = "ObjectsNotFound")]
        public IEnumerable<string> Objects { get; set; }

        /// <summary>
        /// Получает и задает отчетный период 
        /// </summary>
        [PropertyEditor(ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY)]
        [LocalizedDisplayName("Period")]
        public DateTimePeriod Period { get; set; }

        #endregion

        #region Методы

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);

            // With no saved selection the entry is null and the tree is filled through
            // GetObjectsChildren instead of being built up front.
            data.Add(OBJECTS_VIEWDATA_KEY, Objects != null ? getAvailableObjects() : null);
            // NMinutesAgo is the only period type offered to the editor.
            data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY, DatePeriodType.NMinutesAgo);
            // These keys match the LoadOnDemandMethod and SearchMethod names in the TreeView
            // attribute on Objects, so both must be renamed together.
            data.Add("GetObjectsChildren", new Func<string, IEnumerable<SelectTreeItem2>>(GetObjectsChildren));
            data.Add("FindObjects", new Func<string, IEnumerable<SelectTreeItem2>>(FindObjects));
        }

        /// <summary>
        /// "#" requests the root level of type nodes; any other value is an object type whose
        /// objects become leaf nodes. For type "PERSON" and object id 5 the node id is "PERSON|5"
        /// and its text is the name followed by "   (5)". A leaf is selected when Objects contains
        /// its id, or whenever Objects is null.
        /// </summary>
        public IEnumerable<SelectTreeItem2> GetObjectsChildren(string type)
        {
            if (type == "#")//root
            {
                return getAvailableObjects().ToList();
            }
            return CommonObjects.GetInstance().ObjectNames.Where(s=>s.Objtype==type).Select(i => new SelectTreeItem2
            {
                text = type == "PERSON" ? String.Format("{0}   ({1})"
                        ,i.Name,i.Objid)
                    : i.Name,
                id = i.Objtype + "|" + i.Objid,
                children = null,
                type = "file",
                state = new Dictionary<string, bool> { { "selected", Objects != null ? Objects.Contains(i.Objtype + "|" + i.Objid) : true } }
            }).ToList();
        }

        /// <summary>
        /// Matches object names by case-sensitive substring and groups the hits under one parent
        /// node per object type, so only matching objects appear. All nodes start unselected;
        /// SingleOrDefault requires at most one type entry per Objtype.
        /// </summary>
        public IEnumerable<SelectTreeItem2> FindObjects(string searchStr)
        {
            var sels = CommonObjects.GetInstance().ObjectNames.Where(q => q.Name != null && q.Name.Contains(searchStr)).ToList();

            var groups = sels.GroupBy(g => g.Objtype).ToList();

            List<SelectTreeItem2> sel2s = new List<SelectTreeItem2>();

            foreach (var group in groups)
            {
                var groupKey = group.Key;

                SelectTreeItem2 SelectTreeItem2 = new SelectTreeItem2
                {
                    text = CommonObjects.GetInstance().ObjectTypes.SingleOrDefault(s => s.Objtype == groupKey).Name,
                    id = groupKey,
                    state = new Dictionary<string, bool> { { "selected", false } }
                };

                var subItems = new List<SelectTreeItem2>();

                foreach (var node in group)
                {
                    subItems.Add(new SelectTreeItem2
                    {
                        text = node.Name,
                        id = node.Objtype + "|"+node.Objid,
                        children = null,
                        state = new Dictionary<string, bool> { { "selected", false } }
                    });
                }
                // Parent nodes get their children filled here, so search results arrive fully
                // expanded instead of loading on demand.
                SelectTreeItem2.children = subItems;

                sel2s.Add(SelectTreeItem2);
            }

            return sel2s;
        }

        /// <summary>
        /// A bare type such as "CAM" expands to every object of that type from storage plus a
        /// "CAM|*" entry; "type|id" entries pass through unchanged. If storage returns ids 1 and 2
        /// for CAM, ["CAM", "PERSON|5"] becomes ["CAM|1", "CAM|2", "CAM|*", "PERSON|5"]. Objects
        /// must be non-null here, since the loop does not check it.
        /// </summary>
        protected List<string> GetListSelectedObjects()
        {
            List<string> selectedObjects = new List<string>();

            foreach (string s in Objects)
            {
                if (!s.Contains("|"))
                {
                    selectedObjects.AddRange(_storage.GetObjectsByType(s).Select(i=>i.ObjectType+"|"+i.Id));
                    selectedObjects.Add(s + "|*"); 
                }
                else
                {
                    selectedObjects.Add(s); 
                }
            }

            return selectedObjects;
        }



        /// <summary>
        /// Type nodes come from types that have states and are sorted by display text. With a saved
        /// selection, children are built right away so selected leaves can be shown; without one,
        /// true is put in place of a child list and the per-type selection defaults to true.
        /// </summary>
        protected virtual IEnumerable<SelectTreeItem2> getAvailableObjects()
        {
            return CommonObjects.GetInstance().ObjectTypesWhithStates
                .Select(d => new SelectTreeItem2
                {
                    id = d.Objtype,
                    text = d.Name,
                    children = Objects != null ? (Object)GetObjectsChildren(d.Objtype) : true,
                    state = new Dictionary<string, bool>
                    {
                        {
                            "selected", Objects!=null
                                        ? Objects.Contains(d.Objtype)
                                        : true
                        }
                    }
                }).OrderBy(s=>s.text).ToList();
        }

        /// <summary>
        /// Sends the expanded selection to storage as one comma-separated string, split into chunks
        /// of 50 entries when larger. For 120 entries the loop makes three calls covering 0–49,
        /// 50–99 and 100–119, and joins the results in that order.
        /// </summary>
        private List<ObjStateData> _getReportData(DateTime generateDate)
        {
            var periodFrom = Period.GetFrom(generateDate);
            var periodTo = Period.GetTo(generateDate).Date;
  
            var list = GetListSelectedObjects();

            if (list.Count() > 50)
            {

                int cnt = 0;
                int total = list.Count();

                var res = new List<ObjStateData>();
                
                for (; cnt < total; cnt += 50)
                {
                    var lp = string.Join(",", list
                        .Skip(cnt)
                        .Take(50)
                        .ToArray());
                    // The first chunk's list becomes the result itself, and later chunks are
                    // appended to it.
                    if (res.Count == 0)
                    {
                        res = _storage.GetObjectStatesReportData(lp);
                    }
                    else
                    {
                        res.AddRange(_storage.GetObjectStatesReportData(lp));
                    }
                    
                }
                
                return res;
            }

            // Lists of 50 or fewer, including an empty list, go to storage in a single call.
            return _storage.GetObjectStatesReportData(string.Join(",",list.ToArray()));
        }

        /// <summary>
        /// The dictionary keys and the anonymous members (MainData.Data, NoData.NoData,
        /// NoData.NoDataText, Parameters.CurrentDate) are the names the template binds to, so they
        /// must match the template. CurrentDate is the start of the period, not the generation
        /// time.
        /// </summary>
        public virtual IReportSource GetReportSource(DateTime generateDate)
        {
            IReportSource reportSource;

            var mainData = _getReportData(generateDate);

            var data = new Dictionary<string, object>
            {
                {
                    "MainData",
                    new
                    {
                        Data = mainData
                    }
                },
                {
                    "NoData", new
                    {
                        NoData = mainData.Count == 0,
                        NoDataText =
                            SharpShooterMultiLanguage.GetInstance(null).
                                GetString("Shared", "NoData")
                    }
                },
                {
                    "Parameters",
                    new TemplateParameters
                    {
                        CurrentDate = Period.GetFrom(generateDate),
                    }
                }
            };

            using (ReportDocumentRenderer reportDocumentRenderer = new ReportDocumentRenderer())
            {
                string templateContent = this.getTemplateContent(ObjStatesReport.TEMPLATE_FILE_PATH);
                reportSource = reportDocumentRenderer.RenderDocument(templateContent, data);
                // Slashes in the display name become dashes before it is used as the document
                // name.
                reportSource.Document.Name = this.DisplayName.Replace('/', '-');
                return reportSource;
            }
        }

        #region Шаблоны

        /// <summary>
        /// Builds the manifest resource name by putting the plugin namespace before the key, giving
        /// "DRAREREX.Reporting.CommonPlugin.Templates.objectstates.rst". If no such resource exists
        /// the stream is null and the StreamReader constructor throws.
        /// </summary>
        private string getTemplateContent(string templateKey)
        {
            string resourceName = "DRAREREX.Reporting.CommonPlugin." + templateKey;
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            Stream manifestResourceStream = executingAssembly.GetManifestResourceStream(resourceName);
            return new StreamReader(manifestResourceStream).ReadToEnd();
        } 

        #endregion

        /// <summary>
        /// Generate has a branch for each of these three formats.
        /// </summary>
        protected override IEnumerable<IReportFormat> GetAvailableFormats()
        {
            return new[]
            {
                ReportFormat.Pdf,
                ReportFormat.Csv,
                ReportFormat.Xlsx
            };
        }

        /// <summary>
        /// Only PDF goes through the template, and its document name is replaced by
        /// getDocumentTitle. CSV and XLSX build their output directly from the query results. A
        /// format other than these three writes nothing to the stream.
        /// </summary>
        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            using (new ReportDocumentRenderer())
            {
                if (reportFormat == ReportFormat.Pdf)
                {
                    IReportSource reportSource = GetReportSource(generateDate);
                    reportSource.Document.Name = getDocumentTitle();
                    ReportExporter reportExporter = new ReportExporter();
                    reportExporter.Export(reportSource.Document, stream, reportFormat.Name); 
                }
                else if (reportFormat == ReportFormat.Csv)
                {
                    generateCsv(stream, generateDate);
                }
                else if (reportFormat == ReportFormat.Xlsx)
                {
                    generateXLS(stream, generateDate);
                }
            }
        }

        /// <summary>
        /// Writes a localized header and one semicolon-terminated line per record, with the literal
        /// "Disabled" in each state description replaced by its localized word. Bytes use
        /// Encoding.Default, so the output depends on the machine's code page.
        /// </summary>
        private void generateCsv(Stream stream, DateTime generateDate)
        {
            var periodFrom = Period.GetFrom(generateDate);
            var periodTo = Period.GetTo(generateDate);


            var mainData = _getReportData(generateDate);

            var str = string.Empty;

            var builder = new StringBuilder();

            builder.Append(SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "ObjId") + ";");
            builder.Append(SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "ObjectType") + ";");
            builder.Append(SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "ObjName") + ";");
            builder.Append(SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Changes") + ";");
            builder.Append(Environment.NewLine);
            var disabled = SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Disabled");
            foreach (var m in mainData)
            {
                builder.Append(m.objid+";");
                builder.Append(m.objtype+";");
                builder.Append(m.objname + ";");
                builder.Append(m.stateDiscript.Replace("Disabled", disabled) + ";");
                builder.Append(Environment.NewLine);
            }
            str = builder.ToString();

            var bytes = Encoding.Default.GetBytes(builder.ToString());
            stream.Write(bytes, 0, bytes.Length);
        }


        /// <summary>
        /// One width per column, in the same order as the header cells: id, type, name, changes.
        /// </summary>
        private List<int> getColumnWidth()
        {
            return new List<int> { 30, 40, 40, 40 };
        }


        /// <summary>
        /// The sheet has a title row, a row with the period, then the header row and the data rows.
        /// The data uses the same query and the same "Disabled" replacement as the CSV output.
        /// </summary>
        private void generateXLS(Stream stream, DateTime generateDate)
        {

            var periodFrom = Period.GetFrom(generateDate);
            var periodTo = Period.GetTo(generateDate);

            var mainData = _getReportData(generateDate);


            using (OpenXmlCreator xls = new OpenXmlCreator(stream, SharpShooterMultiLanguage.GetInstance(null).GetString("GridColumn", "Data"), getColumnWidth()))
            {
                xls.OpenRow();
                xls.AddHeaderCell(SharpShooterMultiLanguage.GetInstance(null).GetString("Menu", REPORT_NAME), 6, 12);
                xls.OpenRow();

                // The localized "Period" label is followed by the "Period2" format, filled with
                // the start and end times in DateAndTime format.
                xls.AddCell(SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Period") + " "
                            + string.Format(SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Period2")
                            , periodFrom.ToString(DateTimeFormat.DateAndTime)
                            , periodTo.ToString(DateTimeFormat.DateAndTime)), 6, 13);                
                xls.OpenRow();
                xls.OpenRow();
                
                xls.AddHeaderCell(SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "ObjId"), 1, 9);
                xls.AddHeaderCell(SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "ObjectType"), 1, 9);
                xls.AddHeaderCell(SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "ObjName"), 1, 9);
                xls.AddHeaderCell(SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Changes"), 1, 9);


                var disabled = SharpShooterMultiLanguage.GetInstance(null).GetString("Shared", "Disabled");
                uint textHeight = 11;
                foreach (var m in mainData)
                {
                    xls.OpenRow();
                    xls.AddCell(m.objid,1, textHeight);
                    xls.AddCell(m.objtype, 1, textHeight);
                    xls.AddCell(m.objname, 1, textHeight);
                    xls.AddCell(m.stateDiscript.Replace("Disabled", disabled), 1, textHeight);            
                    // The third AddCell argument switches between 11 and 10 on each row: the first
                    // data row uses 11, the second 10, the third 11 again.
                    textHeight = (textHeight == 11) ? 10 : 11u;
                }
            }
        }

        #endregion
    }
}
