/*
 * Builds a PDF report of hourly counts per person, read from a people-counter storage for the
 * chosen cameras or regions over a chosen period. On the editor side it fills view data with a
 * region and camera tree, the allowed period kinds and the day-start hour. On the generation side
 * it turns the period into a range shifted by that hour, queries the storage, and folds the rows
 * into one record per person and schedule. It then renders an embedded template into a document
 * that is exported as PDF. Both sides rely on the storage instance, which comes from the
 * constructor or from the serialization context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Utility;
using PerpetuumSoft.Reporting.Export.Pdf;
using PerpetuumSoft.Reporting.Components;

using DRAREREX.Reporting.Plugin.Templating;
using System.IO;
using MoreLinq;
using DRAREREX.Intellect.PeopleCounter;
using DRAREREX.Utility;
using System.Reflection;
using DRAREREX.Intellect.PeopleCounter.classes;
using DRAREREX.Intellect.PeopleCounter.Models;
using DRAREREX.Reporting.PeopleCounterPlugin.Classes;
using System.Web.Mvc;
using DRAREREX.Intellect.DataTypes;

namespace DRAREREX.Reporting.PeopleCounterPlugin.Reports
{
    /// <summary>
    /// Отчет по кол-ву служащих на проходной
    /// </summary>
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, Guid = "74FDE9E9-DF58-4D0F-8CE5-68A7EAF8F9AC")]
    [AllowRole(Name = "PeopleCounterOperator")]
    public class FaceCounterSummaryReport : ReportBaseWithTree
    {
        public const string REPORT_NAME = "PeopleCounter/FaceCounterSummaryReport";

        /// <summary>
        /// These keys link the property attributes below to the entries added in
        /// InitializeAdditionalViewData, so a key changed in one place and not the other leaves the
        /// editor without its data.
        /// </summary>
        protected const string SOURCEDESCRIPTORS_VIEWDATA_KEY = "SourceDescriptorsDictionary";
        protected const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";
        /// <summary>
        /// Only the suffix of the manifest resource name; getTemplateContent prepends the
        /// assembly's namespace prefix.
        /// </summary>
        protected const string TEMPLATE_FILE_PATH = "Templates.faceCounterSummaryReport.rst";
        /// <summary>
        /// Flags combined into the period kinds offered in the editor; they are passed to the view
        /// as a nullable value. A day or a week picked by date and time (the older contract's DayHourMinute and
        /// WeekHourMinute) are 148's Day and Week; the constructor's default, Day, is one of them.
        /// </summary>
        protected const DatePeriodType AVAILABLE_PERIOD_TYPES = DatePeriodType.Day | DatePeriodType.Week | DatePeriodType.CurrentMonth;
        /// <summary>
        /// Every data read in this class goes through this storage, both for the editor tree and
        /// for report data.
        /// </summary>
        PeopleCounterStorage _storage = null;
        /// <summary>
        /// Час начала суток
        /// </summary>
        [LocalizedDisplayName("Border", ResourceType = typeof(Resources))]
        [PropertyEditor(ViewDataKey = "DayBorder", TemplateName = "Int32Parameter")]
        public int Border { get; set; }
        /// <summary>
        /// Источники
        /// </summary>
        [LocalizedDisplayName("SourceDescriptorList", ResourceType = typeof(Resources))]
        [TreeView(SOURCEDESCRIPTORS_VIEWDATA_KEY, StaticSearch = true, HowReturnData = HowReturnDataEnum.All)]
        public IEnumerable<string> SourceDescriptors { get; set; }
        /// <summary>
        /// Период
        /// </summary>
        [LocalizedDisplayName("Period", ResourceType = typeof(Resources))]
        [PropertyEditor(ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY)]
        public DateTimePeriod Period { get; set; }
       
        #region --ctor--
        internal FaceCounterSummaryReport(PeopleCounterStorage storage)
            : base(PluginType.PeopleCounter, "IE")
        {
            _storage = storage;
            // With a border of 6, each reporting day runs from 06:00 to 06:00 of the next calendar
            // day.
            Border = 06;
            Period = new DateTimePeriod() { CurrentPeriodType = DatePeriodType.Day };  
        }

        /// <summary>
        /// Конструктор сериализации
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected FaceCounterSummaryReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            object[] parameters = (object[])context.Context;
            // Single throws unless the deserializing caller passes an object array as the context
            // with exactly one PeopleCounterStorage in it.
            _storage = parameters.Single(x => x is PeopleCounterStorage) as PeopleCounterStorage;

            // Keys come from member expressions, so they match the ones GetObjectData writes;
            // renaming a property changes the key expected in already stored data.
            SourceDescriptors = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => SourceDescriptors), typeof(IEnumerable<string>));
            Period = (DateTimePeriod)info.GetValue(ReflectionUtility.GetMemberName(() => Period), typeof(DateTimePeriod));
            Border = (int)info.GetValue(ReflectionUtility.GetMemberName(() => Border), typeof(int));
        }
        #endregion
        #region --methods--
        /// <summary>
        /// The three values written here must keep the same keys as the reads in the serialization
        /// constructor.
        /// </summary>
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            si.AddValue(ReflectionUtility.GetMemberName(() => Period), Period);
            si.AddValue(ReflectionUtility.GetMemberName(() => SourceDescriptors), SourceDescriptors);
            si.AddValue(ReflectionUtility.GetMemberName(() => Border), Border);
        }
        /// <summary>
        /// Тип камеры в sourceDescLkp - может быть SP, CAM, VCR
        /// </summary>
        protected string SourceType
        {
            // Only descriptors of the camera type are offered in the source tree.
            get { return "CAM"; }
        }

        /// <summary>
        /// Builds the source tree: one node per region holding its cameras as children, followed by
        /// cameras without a region as top-level leaves. For example, cameras A and B in region R1
        /// and camera C with no region give "region:R1" with children A and B, then C. Each node is
        /// marked selected when its id is in SourceDescriptors.
        /// </summary>
        protected IEnumerable<SelectTreeItem2> getCameras()
        {
            var cams = new List<SelectTreeItem2>();

            var cameras = _storage.GetSourceDescriptorsWithRegion(SourceType);
            var regions = _storage.GetSourceDescriptors("REGION");
            foreach (var cameraRegion in cameras.Where(c => !String.IsNullOrEmpty(c.RegionId)).GroupBy(c => c.RegionId))
            {
                var region = new SelectTreeItem2();
                // Region nodes get a "region:" prefix so that a selected region can be told apart
                // from a camera id in SourceDescriptors.
                region.id = "region:" + cameraRegion.FirstOrDefault().RegionId;
                // The display name is looked up by id among the descriptors of type REGION.
                region.text = regions.FirstOrDefault(r => cameraRegion.FirstOrDefault().RegionId == r.Id).Name;
                region.state = new Dictionary<string, bool>() { { "selected", SourceDescriptors != null && SourceDescriptors.Contains("region:" + cameraRegion.FirstOrDefault().RegionId) } };
                region.children = cameraRegion.Select(
                    s => new SelectTreeItem2() { id = s.Id, text = s.Name, state = new Dictionary<string, bool>() { { "selected", SourceDescriptors != null && SourceDescriptors.Contains(s.Id) } }, children = null });
                cams.Add(region);
            }
         
            foreach (var c in cameras.Where(c => String.IsNullOrEmpty(c.RegionId)).ToList())
            {
                var camera = new SelectTreeItem2();
                camera.id = c.Id;
                camera.text = c.Name;
                camera.state = new Dictionary<string, bool>() { { "selected", SourceDescriptors != null && SourceDescriptors.Contains(c.Id) } };
                camera.children = null;
                cams.Add(camera);
            }

            return cams;
        }
        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);

            data.Add(SOURCEDESCRIPTORS_VIEWDATA_KEY, getCameras().ToList());
            // The value is cast to a nullable period type before it is stored as view data.
            data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY, (DatePeriodType?)AVAILABLE_PERIOD_TYPES);
            data.Add("DayBorder", Border);
        }

        /// <summary>
        /// Reads raw rows for the selected sources and persons in the range, groups them by person
        /// and then by the start and end of the schedule, and turns each group into one record with
        /// hourly values.
        /// </summary>
        internal List<FaceCounterSummaryReportGroupedData> GetReportData(DateTime startDate, DateTime endDate)
        {  
            List<FaceCounterSummaryReportData> dataList = _storage.GetDataByFaceCounterSummaryReport(SourceDescriptors.ToArray(), GetListSelectedPersons().ToArray(), Border, startDate, endDate);
            var classGroupedData = new List<FaceCounterSummaryReportGroupedData>();
            foreach (var personIdGroup in dataList.GroupBy(g => g.PersonId))
            {
                foreach (var scheduleGroup in personIdGroup.GroupBy(g => new { g.StartSchedule, g.EndSchedule }))
                {
                    var classGroupedDataItem = new FaceCounterSummaryReportGroupedData(Border);
                    foreach (var rItem in scheduleGroup)
                    {  //распредлеяем по часам
                        // Maps the clock hour onto a slot counted from the border. With a border
                        // of 6, hour 8 goes to slot 2, hour 6 to (0+24)%24 = 0, and hour 3 to
                        // (3-6+24)%24 = 21. If two rows in a group share an hour, the later one
                        // overwrites the earlier.
                        int hourPos = rItem.Time > Border ? rItem.Time - Border : (rItem.Time - Border + 24) % 24;
                        classGroupedDataItem.HourValues[hourPos] = rItem.Count;
                    }
                    //заполняем шапку
                    var firstItem = scheduleGroup.First();
                    // Header fields are copied only from the group's first row.
                    classGroupedDataItem.Date = firstItem.Date;
                    classGroupedDataItem.DepartmentName = firstItem.DepartmentName;
                    classGroupedDataItem.FullName = firstItem.FullName;
                    classGroupedDataItem.MaxDatetime = firstItem.MaxDatetime;
                    classGroupedDataItem.MinDatetime = firstItem.MinDatetime;
                    classGroupedDataItem.Post = firstItem.Post;
                    classGroupedDataItem.TabNumber = firstItem.TabNumber;
                    classGroupedDataItem.PersonId = firstItem.PersonId;
                    classGroupedDataItem.StartSchedule = firstItem.StartSchedule;
                    classGroupedDataItem.EndSchedule = firstItem.EndSchedule;
                    classGroupedData.Add(classGroupedDataItem);
                }
            }

            return classGroupedData;
        }

        internal IReportSource GetReportSource(DateTime generateDate)
        {
            TimeSpan borderSpan = new TimeSpan(Border, 0, 0);

            // The start is the period's first day at the border hour; for a one-day period on day
            // D with a border of 6, this gives D 06:00.
            DateTime startDate = Period.GetFrom(generateDate).Date + borderSpan;

            // The end is the day after the period's last day at the border hour, D+1 06:00 in the
            // same example, so the last reporting day is covered in full.
            DateTime endDate = Period.GetTo(generateDate).Date.AddDays(1) + borderSpan;  //по полночи

            List<FaceCounterSummaryReportGroupedData> classGroupedData = GetReportData(startDate, endDate);

            // These keys name the data sections the template reads. The Parameters header shows
            // the period's unshifted bounds, not the range shifted by the border.
            IDictionary<string, object> context = new Dictionary<string, object>() {
                { "MainData", new { List = classGroupedData.ToList(), Border = Border.ToString() } },
                { "NoData", new { NoDataShow = classGroupedData.Count == 0, NoDataText = Resources.NoData } },
                { "Parameters", new TemplateParameters() { 
                    StartDate = Period.GetFrom(generateDate),
                    EndDate = Period.GetTo(generateDate),
                    Title = Resources.FaceCounterSummaryReport } }
            };

            // The renderer is disposed when this block exits, after the rendered source has been
            // returned.
            using (var renderer = new ReportDocumentRenderer())
            {
                string templateContent = getTemplateContent(TEMPLATE_FILE_PATH);

                IReportSource resultReport = renderer.RenderDocument(templateContent, context);
                // Slashes in the display name become dashes, so "a/b" becomes "a-b".
                resultReport.Document.Name = DisplayName.Replace('/', '-');
                return resultReport;
            }
        }

        /// <summary>
        /// Возвращает содержимое шаблона отчета из ресурсов сборки
        /// </summary>
        /// <param name="templateKey"></param>
        /// <returns></returns>
        private string getTemplateContent(string templateKey)
        {
            // With the template constant, this gives
            // "DRAREREX.Reporting.PeopleCounterPlugin.Templates.faceCounterSummaryReport.rst".
            string pathToTemplate = "DRAREREX.Reporting.PeopleCounterPlugin." + templateKey;
            Assembly a = Assembly.GetExecutingAssembly();
            // GetManifestResourceStream returns null when no resource has that name, and the
            // StreamReader constructor then throws.
            Stream templateStream = a.GetManifestResourceStream(pathToTemplate);
            string templateContent = new StreamReader(templateStream).ReadToEnd();
            return templateContent;
        }

        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            // Only a format with the "pdf" extension writes anything; for any other format the
            // stream is left untouched.
            if (reportFormat.Extension == "pdf")
            {
                var exporter = new ReportExporter();
                exporter.Export(GetReportSource(generateDate).Document, stream, reportFormat.Name);
            }
        }

        protected override IEnumerable<IReportFormat> GetAvailableFormats()
        {
            // Only PDF is offered, which matches the one format that Generate handles.
            return new[] { ReportFormat.Pdf };
        }
        #endregion
    }
}
