/*
 * Builds a report of each selected employee's first and last pass for every day of the report
 * period. The output is either a rendered report template or an xlsx grid. _getData loads protocol
 * rows and person records and keeps one shared set of cache entries, keyed by period and person
 * ids, under a static lock, so a repeated run with the same selection skips the storage query.
 * That data is shaped into WorkWeek rows (one per calendar week), WorkDay rows (one per worked
 * day) or PersonWorkDays (one slot per period day), depending on the AlternateView checkbox and
 * the output format. Generate sends non-xlsx formats through the template renderer and exporter,
 * and xlsx through one of three OpenXmlCreator layouts, where days whose span falls below Nhours
 * get a distinct cell style.
 */
using DRAREREX.Intellect.AccessManager;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.DataTypes.TableModels;
using DRAREREX.Localization;
using DRAREREX.Reporting.AccessManager.ViewModels;
using DRAREREX.Reporting.BaseURV.Models.Reports;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Cache;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using PerpetuumSoft.Reporting.Components;
using PerpetuumSoft.Reporting.Export.OpenXml;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Web;

namespace DRAREREX.Reporting.AccessManager.Models.Reports
{
    /// <summary>
    /// Отчет первый и последний проход сотрудников (обычный и альтернативный).
    /// </summary>
    [ReportMetadata(Name = FirstAndLastPass.REPORT_NAME, Guid = "B505730F-5ED0-4E51-8FC0-01BA8B1DE45D")]
    [Serializable]
    internal class FirstAndLastPass : BaseURVReport
    {
        /// <summary>
        /// Used as the metadata name, as the localization key for the Nhours display name, and as
        /// the menu-title key in the header rows of the xlsx layouts.
        /// </summary>
        public const string REPORT_NAME = "AccessManager/FirstAndLastPass";
        public const string DISPLAY_NAME_KEY = "first_and_last_pass";

        /// <summary>
        /// Обычный шаблон.
        /// </summary>
        private const string TEMPLATE = "Templates.first_and_last_pass2.rst";

        /// <summary>
        /// Альтернативный шаблон.
        /// </summary>
        private const string TEMPLATE2 = "Templates.first_and_last_pass_alternative.rst";

        /// <summary>
        /// Selects the flat one-row-per-person-per-day xlsx layout in Generate. Only
        /// setSimpleExportExcel sets it, and GetObjectData does not write it, so a deserialized
        /// instance starts with false.
        /// </summary>
        bool _isSimpleExportExcel = false;

        /// <summary>
        /// Serialises access to the shared "FistAndLastPassReport.*" cache entries.
        /// </summary>
        private static readonly object _cacheLock = new object();

        /// <summary>
        /// Hour threshold for the xlsx layouts: a worked day whose start-to-end span has an Hours
        /// component below this value gets cell style 15 instead of the normal style. The value
        /// also reaches the template through TemplateParameters. The ViewDataKey "hours" must stay
        /// equal to the key added in InitializeAdditionalViewData.
        /// </summary>
        [PropertyEditor(TemplateName = "Int32Parameter", ViewDataKey = "hours")]
        [LocalizedDisplayName(REPORT_NAME, "Nhours")]
        public int Nhours { get; set; }

        /// <summary>
        /// <see cref="Templating.ReportPropertyEditorAttribute"/>
        /// </summary>
        [PropertyEditor(TemplateName = "BooleanWithInt32", ViewDataKey = "AlternativeView")]
        [LocalizedDisplayName("AlternateView")]
        public Plugin.BooleanWithInt32 AlternateView { get; set; }

        public FirstAndLastPass(string browser = "IE")
            : base(PluginType.AccessManager, browser)
        {
            // Created eagerly so that GetReport, _getReportSource and Generate can read CheckBox
            // and IntValue on a fresh instance without a null check.
            AlternateView = new Plugin.BooleanWithInt32();
        }

        /// <summary>
        /// Reads the two values that GetObjectData writes, with keys derived from the property
        /// names through ReflectionUtility.GetMemberName. Renaming either property changes its key,
        /// and SerializationInfo.GetValue throws when the key is absent from the stored data.
        /// </summary>
        protected FirstAndLastPass(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {            
            Nhours = (int)info.GetValue(Utility.ReflectionUtility.GetMemberName(() => Nhours), typeof(int));
            AlternateView = (Plugin.BooleanWithInt32)info.GetValue
                (Utility.ReflectionUtility.GetMemberName(() => AlternateView), typeof(Plugin.BooleanWithInt32));
        }

        /// <summary>
        /// Writes the base state first, then Nhours and AlternateView, under the same member-name
        /// keys that the deserialization constructor reads. _isSimpleExportExcel is not stored.
        /// </summary>
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);

            si.AddValue(Utility.ReflectionUtility.GetMemberName(() => Nhours), Nhours);
            si.AddValue(Utility.ReflectionUtility.GetMemberName(() => AlternateView), AlternateView);
        }

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            // These keys must match the ViewDataKey values on the PropertyEditor attributes of
            // Nhours and AlternateView.
            data.Add("hours", Nhours);
            data.Add("AlternativeView", AlternateView);
        }

        /// <summary>
        /// Takes effect only for xlsx output while AlternateView.CheckBox is false, because
        /// Generate tests the alternative view first.
        /// </summary>
        public void setSimpleExportExcel()
        {
            _isSimpleExportExcel = true;
        }

        /// <summary>
        /// Returns the protocol rows for the period and persons. Through personData it also returns
        /// the full person list from ReportBase.PD.GetPersons, not yet narrowed to the selection.
        /// The three cache entries are shared by every instance of this report, so the check and
        /// the refresh both run under _cacheLock, which keeps the param, persons and protocol
        /// entries in step. Reuse requires the cached param to hold the same set of ids (order
        /// ignored) and the same start and end to the second, with both data entries still present;
        /// anything else clears all three entries and reloads.
        /// </summary>
        private List<ProtocolData> _getData(DateTime startDate, DateTime endDate, List<string> personsIds, out List<PersonData> personData)
        {
            List<ProtocolData> protocolData = null;
            personData = null;
            lock (_cacheLock)
            {
            // The param entry records which period and ids the cached data belongs to; without it,
            // nothing is reused.
            FirstAndLastPassViewModel cachenParam = Plugin.Cache.Cache.getCashe<FirstAndLastPassViewModel>("FistAndLastPassReport.Param");
            bool cacheBusy = false;
            if (cachenParam != null)
            {
                // Replaces the cached param's id list with a sorted copy and sorts the request
                // too, so the element-by-element comparison ignores selection order; for example,
                // {"7","3"} and {"3","7"} match.
                cachenParam.PersonIds = cachenParam.PersonIds.OrderBy(o => o).ToList();
                personsIds = personsIds.OrderBy(o => o).ToList();
                // A count mismatch already means a different selection, and it also keeps the
                // index loop below within the bounds of both lists.
                if (personsIds.Count != cachenParam.PersonIds.Count)
                    cacheBusy = true;
                else
                {
                    for (int i = 0, c = cachenParam.PersonIds.Count; i < c; i++)
                    {
                        if (personsIds[i] != cachenParam.PersonIds[i])
                        {
                            cacheBusy = true;
                            break;
                        }
                    }
                }

                // Dates compare through the sortable "s" format, which stops at whole seconds. Two
                // periods that differ only in milliseconds therefore count as equal; for example,
                // ends of 23:59:59.000 and 23:59:59.999 match.
                if (cachenParam.StartDate.ToString("s") != startDate.ToString("s") ||
                    cachenParam.EndDate.ToString("s") != endDate.ToString("s"))
                    cacheBusy = true;
            }
            else
                cacheBusy = true;

            if (!cacheBusy)
            {
                personData = Plugin.Cache.Cache.getCashe<List<PersonData>>("FistAndLastPassReport.PersonData");
                protocolData = Plugin.Cache.Cache.getCashe<List<ProtocolData>>("FistAndLastPassReport.ProtocolData");
                // A data entry can be missing while the param entry remains, since each is read
                // separately; in that case everything is reloaded.
                if (personData == null || protocolData == null)
                    cacheBusy = true;
            }

            if (cacheBusy)
            {
                // All three entries are dropped before reloading, so if GetPersons or the storage
                // query fails, no param entry is left describing data that is not there.
                Plugin.Cache.Cache.deleteCashe("FistAndLastPassReport.PersonData");
                Plugin.Cache.Cache.deleteCashe("FistAndLastPassReport.ProtocolData");
                Plugin.Cache.Cache.deleteCashe("FistAndLastPassReport.Param");

                // Persons come from the general person list, independent of the selection; the
                // callers narrow it to persons that have protocol rows.
                personData = ReportBase.PD.GetPersons(PluginType.AccessManager);

                // Callers expect at most one row per person and calendar day of MinDate, matched
                // by comparing Param1 with the person Id as text. MinDate and MaxDate supply the
                // first and last pass times.
                protocolData = Intellect.AccessManager.AccessManagerStorage.GetInstance().GetProtocolDataForFLPass(startDate, endDate, personsIds.ToArray()); 

                // All three entries get the same lifetime argument of 60. If they fall out of
                // step, the missing-entry check above still forces a reload.
                Plugin.Cache.Cache.addCashe("FistAndLastPassReport.PersonData", personData, 60);
                Plugin.Cache.Cache.addCashe("FistAndLastPassReport.ProtocolData", protocolData, 60);
                // A param that existed but did not match is reused, and its fields are overwritten
                // with this request. Its PersonIds is the sorted list when a previous param
                // existed, and the caller's order otherwise.
                if (cachenParam == null)
                    cachenParam = new FirstAndLastPassViewModel();
                cachenParam.StartDate = startDate;
                cachenParam.EndDate = endDate;
                cachenParam.PersonIds = personsIds;
                Plugin.Cache.Cache.addCashe("FistAndLastPassReport.Param", cachenParam, 60);
            }
            }
            // Returned after the lock is released; the person list leaves through the out
            // parameter.
            return protocolData;
        }

        /// <summary>
        /// Файл отчета по шаблону "обычный" 
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="personsIds"></param>
        /// <param name="personData"></param>
        /// <returns></returns>
        private List<WorkWeek> _getReportData(DateTime startDate, DateTime endDate, List<string> personsIds, out List<PersonData> personData)
        {
            List<ProtocolData> protocolData = _getData(startDate, endDate, personsIds, out personData);
            // Keeps only persons with at least one protocol row in the period, so people without
            // any pass get no weeks at all.
            personData = personData.Where(x => protocolData.Any(s => s.Param1 == x.Id.ToString())).ToList();

            // For each person, builds consecutive WorkWeek objects that cover startDate through
            // endDate, filled by slot numbers 1 (Monday) to 7 (Sunday). Days without a protocol
            // row are filled with null times, so every period day takes a slot.
            List<WorkWeek> workWeeks = new List<WorkWeek>();
            var minDateTime = startDate;
            foreach (var person in personData)
            {
                while (minDateTime <= endDate)
                {
                    var workWeek = new WorkWeek();
                    workWeek.PersonId = person.Id;
                    var date = minDateTime.Date;
                    int dayOfWeek = (int)date.DayOfWeek;
                    // Maps Sunday from DayOfWeek 0 to 7, so slots run Monday=1 through Sunday=7.
                    // For example, a Wednesday start fills slots 3..7, and the next WorkWeek
                    // starts at slot 1.
                    dayOfWeek = dayOfWeek == 0 ? 7 : dayOfWeek;
                    for (int i = dayOfWeek; i < 8; i++)
                    {
                        // SingleOrDefault throws InvalidOperationException if storage returns two
                        // rows for one person and day. Matching uses only date parts, so the time
                        // of day carried by startDate has no effect here.
                        var protocol = protocolData.SingleOrDefault(x => x.Param1 == person.Id.ToString() && x.MinDate.Date == minDateTime.Date);
                        if (protocol != null)
                            workWeek.FillDay(i, minDateTime, protocol.MinDate.TimeOfDay, protocol.MaxDate.TimeOfDay);
                        else
                            workWeek.FillDay(i, minDateTime, null, null);
                        minDateTime = minDateTime.AddDays(1);
                        // Stops mid-week when the period ends, so the last WorkWeek can be
                        // partial; for example, a period ending on a Tuesday leaves slots 3..7 of
                        // that week unfilled.
                        if (minDateTime > endDate)
                            break;
                    }
                    // Each new pass of the while loop starts at a Monday, because the for loop
                    // exits only after slot 7 or at the period end.
                    workWeeks.Add(workWeek);
                }
                // Reset so that each person's weeks start again at startDate.
                minDateTime = startDate;
            }

            return workWeeks;
        }

        /// <summary>
        /// РџРѕР»СѓС‡РµРЅРёРµ РґР°РЅРЅС‹С… РїРѕ Р°Р»СЊС‚РµСЂРЅР°С‚РёРІРЅРѕРјСѓ С€Р°Р±Р»РѕРЅСѓ 
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="personsIds"></param>
        /// <param name="personData"></param>
        /// <returns></returns>
        private List<WorkDay> _getWorkDays(DateTime startDate, DateTime endDate, List<string> personsIds, out List<PersonData> personData)
        {
            // Applies the same person filter as _getReportData but yields one WorkDay only for
            // days that have a protocol row. The result is ordered by person in personData order,
            // then by ascending date, and days without passes are absent. The xlsx layouts depend
            // on that date order.
            List<ProtocolData> protocolData = _getData(startDate, endDate, personsIds, out personData);
            personData = personData.Where(x => protocolData.Any(s => s.Param1 == x.Id.ToString())).ToList();

            List<WorkDay> workDays = new List<WorkDay>();
            var minDateTime = startDate;
            foreach (var person in personData)
            {
                while (minDateTime <= endDate)
                {
                    // As in _getReportData, a second row for the same person and day makes this
                    // call throw.
                    var protocol = protocolData.SingleOrDefault(x => x.Param1 == person.Id.ToString() && x.MinDate.Date == minDateTime.Date);
                    if (protocol != null)
                    {
                        var workDay = new WorkDay(person.Id, minDateTime.Date, 
                            protocol.MinDate.TimeOfDay, 
                            protocol.MaxDate.TimeOfDay);

                        workDays.Add(workDay);
                    }

                    minDateTime = minDateTime.AddDays(1);
                }
                minDateTime = startDate;
            }

            return workDays;
        }

        private List<PersonWorkDays> _getReportDataAlternative(DateTime startDate, DateTime endDate, List<string> personsIds, out List<PersonData> personData)
        {
            // Turns each person's WorkDay rows into a fixed-length list with one entry per
            // calendar day from startDate to endDate inclusive. Index i corresponds to startDate
            // plus i days and lines up with the date columns of the alternative layouts.
            List<WorkDay> workDays = _getWorkDays(startDate, endDate, personsIds, out personData);
            // Groups are never empty, so FirstOrDefault on a group always returns an element.
            // Persons without work days never form a group, and _getWorkDays has already dropped
            // them.
            var personDayGroups = workDays.GroupBy(r => r.PersonId).ToList();
            var personWorkDaysList = new List<PersonWorkDays>();
            foreach (var pgroup in personDayGroups)
            {
                var t = new List<KeyValuePair<TimeSpan?, TimeSpan?>>();
                var personId = pgroup.FirstOrDefault().PersonId;
                // For example, a Monday to Wednesday period with a pass only on Tuesday gives
                // [(null,null),(first,last),(null,null)]. Key holds the first pass and Value the
                // last.
                for (var dt = startDate; dt <= endDate; dt = dt.AddDays(1))
                {
                    var dayItem = pgroup.FirstOrDefault(e => e.Day.Value.Date == dt.Date);
                    if (dayItem != null)
                        t.Add(new KeyValuePair<TimeSpan?, TimeSpan?>(dayItem.StartTime, dayItem.EndTime));
                    else
                        t.Add(new KeyValuePair<TimeSpan?, TimeSpan?>(null, null));
                }
                var personWorkDay = new PersonWorkDays
                {
                    PersonId = personId,
                    WorkDays = t,
                };

                personWorkDaysList.Add(personWorkDay);
            }
            return personWorkDaysList;
        }

        /// <summary>
        /// РЎС„РѕСЂРјРёСЂРѕРІР°РЅРёРµ РѕР±СЉРµРєС‚Р° РѕС‚С‡РµС‚Р°
        /// </summary>
        /// <param name="generateDate"></param>
        /// <returns></returns>
        public FirstAndLastPassViewModel GetReport(DateTime generateDate)
        {
            // Resolves the period bounds from generateDate through Period and records the
            // selection and settings on the view model, next to the rendered report source.
            var from = Period.GetFrom(generateDate);
            var to = Period.GetTo(generateDate);
            var viewModel = new FirstAndLastPassViewModel();
            viewModel.StartDate = from;
            viewModel.EndDate = to;
            viewModel.PersonIds = GetListSelectedPersons();
            viewModel.Nhours = Nhours;
            viewModel.AlternateView = AlternateView;

            // Passes the id list already stored on the view model, so PersonIds and the rendered
            // data describe the same selection.
            viewModel.Report = _getReportSource(viewModel.PersonIds, from, to);

            return viewModel;
        }

        /// <summary>
        /// Renders the template-based report. AlternateView.CheckBox decides which of two data
        /// lists is filled; both lists, the day list and the parameters go to the template as view
        /// data. The renderer's result is returned with its document named by getDocumentTitle.
        /// </summary>
        private IReportSource _getReportSource(List<string> ids, DateTime from, DateTime to)
        {
            var data = new List<PersonData>();

            // получение файла по параметру "альтернативный шаблон"
            var fleordata = new List<WorkWeek>();
            // Both lists start empty, so the template always receives both keys, and only the one
            // for the chosen template is filled.
            var fleordata2 = new List<PersonWorkDays>();

            // обычный шаблон
            if (!AlternateView.CheckBox)
            {
                fleordata = _getReportData(from, to, ids, out data);
            }
            else // альтернативный
            {
                fleordata2 = _getReportDataAlternative(from, to, ids, out data);
            }

            // Inclusive list of period days; each day keeps the time of day of from.
            var days = new List<DateTime>();
            for (var day = from; day <= to; day = day.AddDays(1))
                days.Add(day);

            // NoData reflects only the list that the chosen template uses.
            var fleodataCount = AlternateView.CheckBox ? fleordata2.Count : fleordata.Count;
            // The Days entry pairs the day list with AlternateView.IntValue capped at the day
            // count; for example, IntValue 10 over a 7-day period passes 7.
            var viewData = new Dictionary<string, object>
            {
                {"PersonData", data},
                {"FistAndLastPassData", fleordata},
                {"FistAndLastPassData2", fleordata2},
                {"VersionData", new XmlData<string>(GetProductVersion())},
                {
                    "Days",
                    Tuple.Create(days, Math.Min(AlternateView.IntValue, days.Count))
                },
                {
                    "Parameters",
                    new Code.TemplateParameters
                    {
                        CurrentDate = DateTime.Now,
                        StartDate = from,
                        EndDate = to,
                        Nhours = Nhours,
                        NoData = fleodataCount == 0
                    }
                }
            };

            // The template follows the same checkbox as the data choice above, so each template
            // finds its own data key filled.
            var templateName = AlternateView.CheckBox ? TEMPLATE2 : TEMPLATE;
            var templateBody = LocalizationHelper.GetTemplateContent(templateName);
            using (var renderer = new ReportDocumentRenderer())
            {
                var result = renderer.RenderDocument(templateBody, viewData);
                result.Document.Name = getDocumentTitle();
                return result;
            }
        }

        protected override DatePeriodType? getAvailablePeriodTypes()
        {
            // Allowed period kinds, combined as flags: day, week, month and user-defined.
            return DatePeriodType.Day | DatePeriodType.Week | DatePeriodType.Week |
                                       DatePeriodType.Month | DatePeriodType.UserDefinedPeriod |
                                       DatePeriodType.UserDefinedPeriod;
        }

        public override void Generate(Stream stream, Plugin.IReportFormat reportFormat, DateTime generateDate)
        {
            var from = Period.GetFrom(generateDate);
            var to = Period.GetTo(generateDate);

            // Every format other than Xlsx, including the alternative view, goes through
            // _getReportSource and ReportExporter with the format's Name.
            if (reportFormat != ReportFormat.Xlsx)
            {
                // Обычный отчет для файлов отличных от xlsx.
                var reportSource = _getReportSource(GetListSelectedPersons(), from, to);
                var exporter = new ReportExporter();
                exporter.Export(reportSource.Document, stream, reportFormat.Name);
                return;
            }

            // For xlsx, the checkbox is tested first, then the simple flag, and the weekly grid is
            // the fallback.
            if (AlternateView.CheckBox)
            {
                // Альтернативный вид.
                generateReportXlsxTableAlternate(stream, GetListSelectedPersons(), Nhours, from, to);
                return;
            }

            // Checked after the alternative view, so setSimpleExportExcel has no effect while the
            // checkbox is set.
            if (_isSimpleExportExcel)
            {
                generateReportXlsxTableSimple(stream, GetListSelectedPersons(), Nhours, from, to);
                return;
            }

            // Нормальный вид.
            generateReportXlsxTable(stream, GetListSelectedPersons(), Nhours, from, to);
        }

        /// <summary>
        /// Twelve column widths used by the simple and weekly xlsx layouts, both of which write at
        /// most seven cells per row.
        /// </summary>
        public List<int> getColumnWidth()
        {
            return new List<int>() { 20, 35, 25, 35, 20, 25, 25, 13, 13, 13, 13, 13 };
        }

        /// <summary>
        /// Writes a flat table: a title, a period line, a seven-column header, then one row per
        /// person per day of the period. Days form the outer loop and persons the inner one, so
        /// each date lists every reporting person, even on days without passes. For example, 3 days
        /// and 2 persons give 6 data rows.
        /// </summary>
        public void generateReportXlsxTableSimple(Stream stream, List<string> personsIds, int nhours, DateTime from, DateTime to)
        {
            List<PersonData> _personData = null;
            var _fleordata = _getWorkDays(from, to, GetListSelectedPersons(), out _personData);
            // Persons arrive already limited to those with passes in the period. Sorting by
            // department, then name, sets the row order within each date.
            _personData = _personData.OrderBy(o => o.DepartmentName).ThenBy(o => o.FullName).ToList();

            using (OpenXmlCreator cr = new OpenXmlCreator(stream, SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Data"), getColumnWidth()))
            {
                cr.OpenRow();
                cr.addMergeCellElement(1, 0, 7);
                cr.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Menu", REPORT_NAME), 6, 1);
                cr.CloseRow();
                cr.OpenRow();
                cr.AddCell(string.Format(Resources.DateIntervalFromTo, from.ToString(Plugin.Code.DateTimeFormat.Date), to.ToString(Plugin.Code.DateTimeFormat.Date)), 7, 7);
                cr.CloseRow();
                cr.OpenRow();

                cr.AddCell(SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "DepartmentId"), 8, 1);
                cr.AddCell(SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "DepartmentName"), 8, 1);
                cr.AddCell(SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "EmployerId"), 8, 1);
                cr.AddCell(SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Name"), 8, 1);
                cr.AddCell(SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Date"), 8, 1);
                cr.AddCell(SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "FirstPass"), 8, 1);
                cr.AddCell(SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "LastPass"), 8, 1);

                cr.CloseRow();

                var minDateTime = from;
                while (minDateTime <= to)
                {
                    foreach (var row in _personData)
                    {
                        cr.OpenRow();
                        cr.AddCell(row.DepartmentId, 8, 1);
                        cr.AddCell(row.DepartmentName, 8, 1);
                        cr.AddCell(row.TabNum, 8, 1);
                        cr.AddCell(row.FullName, 8, 1);
                        cr.AddCell(minDateTime.ToShortDateString(), 8, 1);

                        // _getWorkDays yields at most one WorkDay per person and date, so Min and
                        // Max here just pick that entry's times. With no entry, Min and Max over
                        // nullable TimeSpan return null, which is printed as "-".
                        var firstPass = _fleordata.Where(s => s.Day != null && s.Day.Value.Date == minDateTime.Date && s.PersonId == row.Id).Min(f => f.StartTime);
                        var lastPass = _fleordata.Where(s => s.Day != null && s.Day.Value.Date == minDateTime.Date && s.PersonId == row.Id).Max(f => f.EndTime);

                        cr.AddCell(firstPass.HasValue ? firstPass.Value.ToString(@"hh\:mm\:ss") : "-", 8, 1);
                        cr.AddCell(lastPass.HasValue ? lastPass.Value.ToString(@"hh\:mm\:ss") : "-", 8, 1);
                        cr.CloseRow();
                    }
                    // minDateTime keeps the time of day of from; the matching above compares only
                    // date parts, and ToShortDateString prints only the date.
                    minDateTime = minDateTime.AddDays(1);
                }
            }
        }

        /// <summary>
        /// Р“РѕС‚РѕРІС‹Р№ xlsx С„Р°Р№Р» "РќРѕСЂРјР°Р»СЊРЅС‹Р№ РІРёРґ"
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="personsIds"></param>
        /// <param name="nhours"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        public void generateReportXlsxTable(Stream stream, List<string> personsIds, int nhours, DateTime from, DateTime to)
        {
            // For each person in department, then name, order, writes a details row, a Monday to
            // Sunday name row, then a pair of rows per week that has passes: a date row for that
            // week and a row of first-last pass cells. Weeks without passes get no rows.
            List<PersonData> _personData = null;
            var _fleordata = _getWorkDays(from, to, GetListSelectedPersons(), out _personData);
            _personData = _personData.OrderBy(o => o.DepartmentName).ThenBy(o => o.FullName).ToList();
            // Holds the previous person's department, so a department name is written only on the
            // first person of its run; the sort by DepartmentName makes each department a single
            // run.
            var depName = "";
            using (OpenXmlCreator cr = new OpenXmlCreator(stream, SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Data"), getColumnWidth()))
            {
                cr.OpenRow();
                cr.addMergeCellElement(1, 0, 7);
                cr.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Menu", REPORT_NAME), 6, 1);
                cr.CloseRow();
                cr.OpenRow();
                cr.AddCell(string.Format(Resources.DateIntervalFromTo, from.ToString(Plugin.Code.DateTimeFormat.Date), to.ToString(Plugin.Code.DateTimeFormat.Date)), 7, 7);
                cr.CloseRow();

                foreach (var row in _personData)
                {
                    cr.OpenRow();
                    cr.AddCell(row.TabNum, 8, 1);
                    cr.AddCell(row.FullName, 8, 1);
                    cr.AddCell((depName != row.DepartmentName) ? row.DepartmentName : "", 8, 2);
                    cr.AddCell(row.Post, 8, 2);
                    cr.AddCell(row.Card, 8, 1);
                    cr.CloseRow();

                    depName = row.DepartmentName;
                    cr.OpenRow();
                    // Day names use the current culture's abbreviations, always in Monday to
                    // Sunday order, whatever the culture's first day of the week.
                    cr.AddCell(DateTimeFormatInfo.CurrentInfo.GetAbbreviatedDayName(DayOfWeek.Monday), 0, 1);
                    cr.AddCell(DateTimeFormatInfo.CurrentInfo.GetAbbreviatedDayName(DayOfWeek.Tuesday), 0, 1);
                    cr.AddCell(DateTimeFormatInfo.CurrentInfo.GetAbbreviatedDayName(DayOfWeek.Wednesday), 0, 1);
                    cr.AddCell(DateTimeFormatInfo.CurrentInfo.GetAbbreviatedDayName(DayOfWeek.Thursday), 0, 1);
                    cr.AddCell(DateTimeFormatInfo.CurrentInfo.GetAbbreviatedDayName(DayOfWeek.Friday), 0, 1);
                    cr.AddCell(DateTimeFormatInfo.CurrentInfo.GetAbbreviatedDayName(DayOfWeek.Saturday), 0, 1);
                    cr.AddCell(DateTimeFormatInfo.CurrentInfo.GetAbbreviatedDayName(DayOfWeek.Sunday), 0, 1);
                    cr.CloseRow();

                    var dataItemss = _fleordata.Where(q => q.PersonId == row.Id).ToList();
                    // Each person here has at least one WorkDay, because of the filter in
                    // _getWorkDays, so Min never runs over an empty sequence.
                    DateTime firstMinDay = dataItemss.Min(m => m.Day.Value);
                    // The first date row covers the week around the first worked day, as returned
                    // by GetStartOfWeek and GetEndOfWeek. Dates before from stay blank, so the row
                    // shows only period days.
                    DateTime musterStartData = firstMinDay.GetStartOfWeek();
                    DateTime musterEndData = firstMinDay.GetEndOfWeek();
                    // counter is the 1-based column of the next cell in the current pass row:
                    // column 1 sits under Monday and column 7 under Sunday.
                    int counter = 1;
                    cr.OpenRow();
                    for (DateTime dt = musterStartData; dt <= musterEndData; dt = dt.AddDays(1))
                    {
                        if (dt >= from)
                            cr.AddCell(dt.ToString("d MMMM"), 3, 1);
                        else
                            cr.AddCell("", 0, 1);
                    }
                    cr.CloseRow();
                    cr.OpenRow();
                    // The items come in ascending date order from _getWorkDays, which the week
                    // switching below depends on.
                    foreach (var dataItem in dataItemss)
                    {
                        // A new week starts when the row is full or when the item falls after the
                        // current week's end. Weeks with no pass between two items produce no
                        // rows.
                        if (counter > 7 || dataItem.Day.Value > musterEndData)
                        {
                            counter = 1;
                            cr.CloseRow();
                            cr.OpenRow();
                            musterStartData = dataItem.Day.Value.GetStartOfWeek();
                            musterEndData = dataItem.Day.Value.GetEndOfWeek();
                            for (DateTime dt = musterStartData; dt <= musterEndData; dt = dt.AddDays(1))
                            {
                                if (dt >= from)
                                    cr.AddCell(dt.ToString("d MMMM"), 3, 1);
                                else
                                    cr.AddCell("", 0, 1);

                            }
                            cr.CloseRow();
                            cr.OpenRow();
                        }
                        // DayOfWeek gives Monday=1 through Saturday=6 and Sunday=0, so for Monday
                        // to Saturday this number equals the target column.
                        int dayFromdataItem = (int)dataItem.Day.Value.DayOfWeek;
                        if (dayFromdataItem != counter)
                        {
                            // Pads blank cells up to the item's column. For Sunday (0 < counter)
                            // the bound is 7, so padding stops before column 7 and Sunday lands in
                            // the last column. For example, counter 1 and a Wednesday item add two
                            // blanks and the item fills column 3; counter 6 and a Sunday item add
                            // one blank for Saturday.
                            for (var i = counter; i < (dayFromdataItem < counter ? 7 : dayFromdataItem); i++)
                            {
                                cr.AddCell("", 0, 1);
                                counter = counter + 1;
                            }
                        }
                        // Compares the Hours component of the span, not its total. For example,
                        // 08:05 to 15:55 is 7:50, so Hours is 7 and with nhours 8 the cell gets
                        // style 15, while exactly 8:00 does not. The times come from a protocol
                        // row's MinDate and MaxDate in _getWorkDays.
                        if ((dataItem.EndTime.Value - dataItem.StartTime.Value).Hours < nhours)
                            cr.AddCell(string.Format("{0} - {1}", dataItem.StartTime.Value.ToString(@"hh\:mm"), dataItem.EndTime.Value.ToString(@"hh\:mm")), 15, 1);
                        else
                            cr.AddCell(string.Format("{0} - {1}", dataItem.StartTime.Value.ToString(@"hh\:mm"), dataItem.EndTime.Value.ToString(@"hh\:mm")), 0, 1);
                        counter = counter + 1;
                    }
                    cr.CloseRow();
                }
            }
        }

        /// <summary>
        /// Formats two-digit hours and minutes and drops seconds and any day part; for example,
        /// 9:05:40 gives "09:05". Null gives an empty string, so a day without passes prints as " -
        /// " in the callers' "{0} - {1}" pattern.
        /// </summary>
        private string ToTimeFormat(TimeSpan? time)
        {
            if (time == null)
                return "";
            var elem = time.Value;
            return string.Format("{0:00}:{1:00}", elem.Hours, elem.Minutes);
        }

        /// <summary>
        /// Widths of the three fixed columns (name, department, post);
        /// generateReportXlsxTableAlternate appends one width per period day.
        /// </summary>
        private List<int> getColumnWidthAlternate()
        {
            return new List<int>() { 35, 30, 25 };
        }

        /// <summary>
        /// Writes a header row of long dates, then one row per person: name, department, post, then
        /// one cell per period day. The cell count matches the date columns because both the
        /// columns and the PersonWorkDays slots run from from to to inclusive.
        /// </summary>
        public void generateReportXlsxTableAlternate(Stream stream, List<string> personsIds, int nhours, DateTime from, DateTime to)
        {
            List<PersonData> _personData = null;
            var _fleordata = _getReportDataAlternative(from, to, GetListSelectedPersons(), out _personData);
            _personData = _personData.OrderBy(o => o.DepartmentName).ThenBy(o => o.FullName).ToList();

            var columnWidths = getColumnWidthAlternate();
            for (var day = from; day <= to; day = day.AddDays(1))
                columnWidths.Add(25);

            using (var cr = new OpenXmlCreator(stream, SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Data"), columnWidths))
            {
                cr.OpenRow();
                cr.addMergeCellElement(1, 0, 7);
                cr.AddHeaderCell(SharpShooterMultiLanguage.GetInstance().GetString("Menu", REPORT_NAME), 6, 1);
                cr.CloseRow();
                cr.OpenRow();
                cr.AddCell(string.Format(Resources.DateIntervalFromTo, from.ToString(Plugin.Code.DateTimeFormat.Date), to.ToString(Plugin.Code.DateTimeFormat.Date)), 7, 7);
                cr.CloseRow();

                cr.OpenRow();
                cr.AddCell(SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Name"), 7, 1);
                cr.AddCell(SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "DepartmentName"), 7, 1);
                cr.AddCell(SharpShooterMultiLanguage.GetInstance().GetString("GridColumn", "Post"), 7, 1);
                for (var day = from; day <= to; day = day.AddDays(1))
                    cr.AddCell(day.ToLongDateString(), 7, 1);
                cr.CloseRow();

                foreach (var row in _personData)
                {
                    cr.OpenRow();
                    cr.AddCell(row.FullName, 11, 1);
                    cr.AddCell(row.DepartmentName, 11, 1);
                    cr.AddCell(row.Post, 11, 1);

                    // Every listed person has a PersonWorkDays entry, since both lists come from
                    // the same filtered _getWorkDays result. The null check guards the foreach
                    // that follows, which is the if's only body.
                    var workDays = _fleordata.FirstOrDefault(p=>p.PersonId == row.Id);
                    if (workDays!=null)
                    foreach (var day in workDays.WorkDays)
                    {
                        // Highlighting needs both times; a day without passes falls through to
                        // style 11.
                        if (day.Key != null && day.Value != null)
                        {
                            // Uses the same Hours-component test as the weekly grid: last pass
                            // minus first pass.
                            if ((day.Value.Value - day.Key.Value).Hours < nhours)
                            {
                                cr.AddCell(string.Format("{0} - {1}", ToTimeFormat(day.Key), ToTimeFormat(day.Value)), 15, 1);
                                continue;
                            }
                        }

                        cr.AddCell(string.Format("{0} - {1}", ToTimeFormat(day.Key), ToTimeFormat(day.Value)), 11, 1);
                    }
                    cr.CloseRow();
                }
            }
        }
    }
}
