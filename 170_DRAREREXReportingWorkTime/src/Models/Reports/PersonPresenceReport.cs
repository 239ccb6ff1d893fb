using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Web.Mvc;
using DRAREREX.Intellect.DataTypes.Extensions;
using DRAREREX.Intellect.DataTypes.TableModels;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Intellect.WorkTimeManagement.Models;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using DRAREREX.Reporting.WorkTime.Models.ForReports;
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
    internal class PersonPresenceReport : StaffTableReport<PresenceReportPerson>
    {
        public const string REPORT_NAME = "Worktime/PersonPresenceReport";

        private const string REGIONS_VIEWDATA_KEY = "Regions";

        private IEnumerable<IRegion> _regions;

        [LocalizedDisplayName("region_id", ResourceType = typeof(Resources))]
        [DropDownListView(ViewDataKey = REGIONS_VIEWDATA_KEY, IsRequired = true, IsMultiSelect = true)]
        public IEnumerable<string> Region { get; set; }

        public PersonPresenceReport(IWorkTimeStorage storage)
            : base(storage)
        {
            _regions = _storage.GetRegions();
        }

        protected PersonPresenceReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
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

        protected override void WriteValues(Dictionary<string, object> values)
        {
            values.Add("Region", string.Join(",", Region));
        }

        protected override void ReadValues(Dictionary<string, object> values)
        {
            Region = values["Region"].ToString().Split(',');
        }

        protected override string Template { get { return "Templates.person_presence_report.rst"; } }
        protected override List<int> Widths { get { return new List<int> { 35, 30, 25, 20, 15, 15 }; } }
        protected override string[] Headers
        {
            get { return new[] { Resources.FullName, Resources.Department, Resources.Position, Resources.ArrivalTime, Resources.ofDays, Resources.TimeOfPresence }; }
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
        protected override string[] RowCells(PresenceReportPerson item)
        {
            return new[]
            {
                item.FullName, item.DepartmentName, item.Post, item.MinHasCome.ToString(DateTimeFormat.DateShortAndTime),
                item.CountDays.ToString(), OperationsDateTime.ToTimeString(item.TotalTime)
            };
        }

        protected override List<PresenceReportPerson> GetRows(DateTime from, DateTime to)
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
    }
}
