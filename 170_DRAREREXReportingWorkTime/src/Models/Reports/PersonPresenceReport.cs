using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Web.Mvc;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.DataTypes.Extensions;
using DRAREREX.Intellect.DataTypes.TableModels;
using DRAREREX.Intellect.WorkTimeManagement;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Intellect.WorkTimeManagement.Models;
using DRAREREX.Localization;
using DRAREREX.Reporting.BaseURV.Models.Reports;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.SharedFunctionality;
using DRAREREX.Reporting.Utility;
using DRAREREX.Reporting.WorkTime.Code;
using DRAREREX.Reporting.WorkTime.Models.ForReports;
using Newtonsoft.Json;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.DOM;
using Resources = DRAREREX.Reporting.WorkTime.Resources;
using DateTimeFormat = DRAREREX.Reporting.Plugin.Code.DateTimeFormat;

namespace DRAREREX.Reporting.WorkTime.Models.Reports
{
    /// <summary>
    /// Report of each selected person's presence in the chosen regions over the period: total presence time, days
    /// present and first arrival (the rows PresenceReportPerson), summed from the stays that
    /// IWorkTimeStorage.GetPresenceReportDataExtended returns, as PresenceReportExtended reads them; written on
    /// the pattern of GeneralOperativeByHMReport. Period, PersonsOrDepartments and GetListSelectedPersons come
    /// from BaseURVReport.
    /// </summary>
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, Guid = "A6D2C8E4-1B3F-4A5D-9E7C-2F8B6D4A1C53")]
    internal class PersonPresenceReport : BaseURVReport
    {
        public const string REPORT_NAME = "Worktime/PersonPresenceReport";
        private const string TEMPLATE = "Templates.person_presence_report.rst";

        private const string REGIONS_VIEWDATA_KEY = "Regions";

        private IWorkTimeStorage _storage;
        private IEnumerable<IRegion> _regions;

        [LocalizedDisplayName("region_id", ResourceType = typeof(Resources))]
        [DropDownListView(ViewDataKey = REGIONS_VIEWDATA_KEY, IsRequired = true, IsMultiSelect = true)]
        public IEnumerable<string> Region { get; set; }

        public PersonPresenceReport(IWorkTimeStorage storage)
            : base(PluginType.WorkTime, "IE")
        {
            _storage = storage;
            _regions = _storage.GetRegions();
        }

        protected PersonPresenceReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _storage = (IWorkTimeStorage)context.Context;
            _regions = _storage.GetRegions();
            Region = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName<IEnumerable<string>>(() => Region), typeof(IEnumerable<string>));
        }

        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            si.AddValue(ReflectionUtility.GetMemberName<IEnumerable<string>>(() => Region), Region);
        }

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            data.Add(REGIONS_VIEWDATA_KEY, new MultiSelectList(_regions, "Id", "Name", Region));
        }

        public override BaseReportViewModel GetReportModel(DateTime generateDate)
        {
            var result = new BaseReportViewModel
            {
                ReportName = REPORT_NAME,
                Values = new Dictionary<string, object>()
            };
            result.Values.Add("PersonsOrDepartments", string.Join(",", PersonsOrDepartments));
            result.Values.Add("From", Period.GetFrom(generateDate).ToString("s"));
            result.Values.Add("To", Period.GetTo(generateDate).ToString("s"));
            result.Values.Add("CurrentPeriodType", Period.CurrentPeriodType.ToString());
            result.Values.Add("Region", string.Join(",", Region));

            result.Json = JsonConvert.SerializeObject(result);
            result.Report = GetReportSource(generateDate);
            return result;
        }

        public override void SetReportViewModel(BaseReportViewModel model)
        {
            PersonsOrDepartments = model.Values["PersonsOrDepartments"].ToString().Split(',');
            Period.SetFrom(DateTime.Parse(model.Values["From"].ToString()));
            Period.SetTo(DateTime.Parse(model.Values["To"].ToString()));
            Period.CurrentPeriodType = (DatePeriodType)Enum.Parse(typeof(DatePeriodType), model.Values["CurrentPeriodType"].ToString(), true);
            Region = model.Values["Region"].ToString().Split(',');
        }

        /// <summary>
        /// Sums the stays per person: the presence time of each stay (its own, or arrival to leaving where the
        /// procedure gives none), the distinct days with an arrival and the first arrival; ordered by full name.
        /// </summary>
        internal static List<PresenceReportPerson> GroupByPerson(IEnumerable<PresenceReportData> stays)
        {
            var result = new List<PresenceReportPerson>();
            foreach (var group in stays.GroupBy(s => s.PersonID))
            {
                var person = new PresenceReportPerson();
                ((PersonData)group.First()).CopyAll<PersonData>(person);
                person.TotalTime = group.Sum(s => s.PresenceTime ?? s.AbsenceTime);
                person.CountDays = group.Select(s => s.DayGroup).Distinct().Count();
                person.MinHasCome = group.Min(s => s.HasCome);
                result.Add(person);
            }
            return result.OrderBy(p => p.FullName).ToList();
        }

        /// <summary>
        /// The cells of one person in the column order of the sheet: full name, department, position, first
        /// arrival, days present, total presence time.
        /// </summary>
        internal static string[] GetRowCells(PresenceReportPerson item)
        {
            return new[]
            {
                item.FullName, item.DepartmentName, item.Post, item.MinHasCome.ToString(DateTimeFormat.DateShortAndTime),
                item.CountDays.ToString(), OperationsDateTime.ToTimeString(item.TotalTime)
            };
        }

        private List<PresenceReportPerson> getReportData(DateTime from, DateTime to)
        {
            // The whole day for the arrival and leaving times, as PresenceReportExtended's empty time ranges give.
            var stays = _storage.GetPresenceReportDataExtended(GetListSelectedPersons().Distinct().ToList(), Region, false, from, to,
                TimeSpan.Zero, new TimeSpan(23, 59, 59), TimeSpan.Zero, new TimeSpan(23, 59, 59));
            var result = GroupByPerson(stays);
            // Photos as PresenceReportExtended finds them: Bmp/Person/<person id>.bmp under the Intellect folder.
            string intellectPath = ConfigurationManager.AppSettings["intellectPath"];
            if (intellectPath != null)
                foreach (var person in result)
                {
                    string path = Path.Combine(intellectPath, "Bmp/Person", person.Id + ".bmp");
                    if (File.Exists(path))
                        person.Photo = Image.FromFile(path);
                }
            return result;
        }

        public IReportSource GetReportSource(DateTime generateDate)
        {
            var from = Period.GetFrom(generateDate);
            var to = Period.GetTo(generateDate);
            var data = getReportData(from, to);

            IDictionary<string, object> parameters = new Dictionary<string, object>
            {
                { "MainData", data },
                { "VersionData", new XmlData<string>(GetProductVersion()) },
                { "Parameters", new TemplateParameters
                    {
                        CurrentDate = from,
                        StartDate = from,
                        EndDate = to,
                        NoData = data.Count == 0,
                        MessageIfEmpty = data.Count == 0 ? SharpShooterMultiLanguage.GetInstance().GetString("Shared", "NoData") : ""
                    } }
            };
            string docText = LocalizationHelper.GetTemplateContent(TEMPLATE);
            using (var builder = new ReportDocumentRenderer())
            {
                var reportSource = builder.RenderDocument(docText, parameters);
                reportSource.Document.Name = getDocumentTitle();
                return reportSource;
            }
        }

        public override void Generate(Stream stream, IReportFormat reportFormat, DateTime generateDate)
        {
            if (reportFormat == ReportFormat.Xlsx)
            {
                generateReportXlsxTable(stream, generateDate);
                return;
            }
            var reportSource = GetReportSource(generateDate);
            new ReportExporter().Export(reportSource.Document, stream, reportFormat.Name);
        }

        public void generateReportXlsxTable(Stream stream, DateTime generateDate)
        {
            var from = Period.GetFrom(generateDate);
            var to = Period.GetTo(generateDate);
            var data = getReportData(from, to);

            using (var creator = new OpenXmlCreator(stream, SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Data"), new List<int> { 35, 30, 25, 20, 15, 15 }))
            {
                creator.OpenRow();
                creator.addMergeCellElement(1, 0, 6);
                creator.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Menu", REPORT_NAME), 12, 1);
                creator.CloseRow();
                creator.OpenRow();
                creator.AddCell(string.Format(Resources.DateIntervalFromTo, from.ToString(DateTimeFormat.Date), to.ToString(DateTimeFormat.Date)), 13, 6);
                creator.CloseRow();
                creator.OpenRow();
                foreach (var header in new[] { Resources.FullName, Resources.Department, Resources.Position, Resources.ArrivalTime,
                                               Resources.ofDays, Resources.TimeOfPresence })
                    creator.AddHeaderCell(header, 9, 1);
                creator.CloseRow();
                foreach (var item in data)
                {
                    creator.OpenRow();
                    foreach (var cell in GetRowCells(item))
                        creator.AddCell(cell, 2, 1);
                    creator.CloseRow();
                }
            }
        }
    }
}
