/*
 * Builds a people-counter report that counts IN, OUT and combined events per detector and per time
 * interval, and turns them into table rows or chart series. The constructor pairs every
 * PEOPLE_COUNTER source descriptor from storage with each of three actions to form selectable ids,
 * and selects all of them by default. Deserialization keeps only the saved ids that still exist.
 * GetReportData sends one storage request per selected id, and GetTableData and GetSeriesData both
 * consume it. They either merge responses per action when SumSelectedSources is set or emit one
 * block per response. ShowTotal and ShowOnlyTotal decide whether daily sums are added after the
 * per-interval rows or replace them.
 */
namespace DRAREREX.Reporting.PeopleCounterPlugin.Models
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Runtime.Serialization;

    using DRAREREX.Intellect.Analytics.Contract;
    using DRAREREX.Intellect.Analytics.Contract.RequestCriteria;
    using DRAREREX.Intellect.Analytics.Contract.RequestResampling;
    using DRAREREX.Reporting.Plugin.Attributes;
    using DRAREREX.Reporting.Plugin;
    using DRAREREX.Reporting.Plugin.Templating;
    using DRAREREX.Utility;
    using DRAREREX.Utility.Logging;
    using DRAREREX.Logging;
    using DRAREREX.Reporting.Utility;

    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, DisplayName = "ActionCounterReport", ResourceType = typeof(Resources))]
    [Obsolete]
    public class ActionCounterReport : BaseCounterReport
    {
        /// <summary>
        /// The three action kinds, shared by all instances. Value is the action code put into
        /// storage requests and matched against response protocols; the combined entry has an empty
        /// Value. Index fixes display order within one detector.
        /// </summary>
        private static Action[] allPossibleActions = new[]
            {
                new Action() { Index = 1, Id = "In", Value = "IN", Name = Resources.ActionIn },
                new Action() { Index = 2, Id = "Out", Value = "OUT", Name = Resources.ActionOut },
                new Action() { Index = 3, Id = "InOut", Value = "", Name = Resources.ActionIn + "+" + Resources.ActionOut },
            };

        public const string REPORT_NAME = "PeopleCounter/ActionCounterReport";
        /// <summary>
        /// Links the TreeView attribute on ActionSds to the SelectActionList that
        /// InitializeAdditionalViewData stores under this key.
        /// </summary>
        private const string ACTIONSD_DICTIONARY_VIEWDATA_KEY = "ActionSdDictionary";
        private const string ACTIONSD_PROPERTY_NAME = "ActionSds";

        /// <summary>
        /// One entry per pair of source descriptor and action. Id is the descriptor id followed by
        /// the action Id, so descriptor "7" with "Out" gives "7Out". Requests look entries up with
        /// Single, which throws if an Id is absent or appears twice.
        /// </summary>
        protected IEnumerable<IAction> _actionSdDictionary;
        protected IEnumerable<ISourceDescriptor> _sourceDescriptorsDictionary;

        /// <summary>
        /// Holds ids drawn from _actionSdDictionary; the deserializing constructor intersects saved
        /// ids with that set.
        /// </summary>
        private IEnumerable<string> _selectedActionSdIds;

        /// <summary>
        /// Список сенсоров по типу устройств, для которых требуется строить отчет.
        /// </summary>
        [LocalizedDisplayName("SourceDescriptorList", ResourceType = typeof(Resources))]
        [TreeView(ACTIONSD_DICTIONARY_VIEWDATA_KEY)]
        public IEnumerable<string> ActionSds
        {
            get { return _selectedActionSdIds; }
            set
            {
                _selectedActionSdIds = value;
                // Runs on every assignment, so view data that carries the current selection is
                // invalidated whenever the selection changes.
                InvalidateAdditionalViewData();
            }
        }

        /// <summary>
        /// Нужно ли показывать сумму количества событий.
        /// </summary>
        [LocalizedDisplayName("ShowTotal", ResourceType = typeof(Resources))]
        public bool ShowTotal { get; set; }

        /// <summary>
        /// Нужны ли только значения суммы количества событий без группировки по заданному разбиению.
        /// </summary>
        [LocalizedDisplayName("ShowOnlyTotal", ResourceType = typeof(Resources))]
        public bool ShowOnlyTotal { get; set; }

        internal ActionCounterReport(IAnalyticsStorage storage)
            : base(storage)
        {
            // Loaded once here; every later method works from this snapshot of descriptors.
            _sourceDescriptorsDictionary = _storage.GetSourceDescriptors("PEOPLE_COUNTER");
            // A cross join: N descriptors yield 3N entries, sorted by descriptor name and then by
            // Index. For example, descriptors "Hall" and "Gate" give Gate In, Gate Out, Gate
            // In+Out, then Hall In, Hall Out, Hall In+Out.
            _actionSdDictionary = _sourceDescriptorsDictionary
                .SelectMany(sd => allPossibleActions, (sd, a) => new { sd, a })
                .OrderBy(a => a.sd.Name)
                .ThenBy(a => a.a.Index)
                .Select(a => new Action { Id = a.sd.Id + a.a.Id, Name = a.a.Name, Value = a.a.Value, SourceDescriptorId = a.sd.Id })
                .ToArray();
            if (_actionSdDictionary != null)
            {
                // A new report starts with every descriptor-action pair selected.
                ActionSds = _actionSdDictionary.Select(item => item.Id).ToArray();
            }
        }

        /// <summary>
        /// Десериализация отчета.
        /// </summary>
        protected ActionCounterReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            try
            {
                _sourceDescriptorsDictionary = _storage.GetSourceDescriptors("PEOPLE_COUNTER");
                // The same cross join as in the other constructor, but unsorted, so entries follow
                // the order storage returns.
                _actionSdDictionary = _sourceDescriptorsDictionary
                    .SelectMany(sd => allPossibleActions, (sd, a) => new { sd, a })
                    .Select(a => new Action { Id = a.sd.Id + a.a.Id, Name = a.a.Name, Value = a.a.Value, SourceDescriptorId = a.sd.Id })
                    .ToArray();

                // If the field is absent from the stream, GetValue throws SerializationException
                // and the catch below selects every pair instead.
                var deserialized = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => this.ActionSds), typeof(IEnumerable<string>));
                // Intersect drops saved ids whose descriptor no longer exists in storage, so later
                // Single lookups by id can find each remaining one.
                this.ActionSds = deserialized.Intersect(_actionSdDictionary.Select(item => item.Id)).ToArray();
            }
            catch (SerializationException se)
            {
                Log.Error(se, "old report settings. please recreate automatic report");
                ActionSds = _actionSdDictionary.Select(item => item.Id).ToArray();
            }

            try
            {
                // A separate try block, so a missing ShowTotal does not discard the restored
                // selection. ShowOnlyTotal is neither written nor read, so after deserialization
                // it keeps its default of false.
                this.ShowTotal = (bool)info.GetValue(ReflectionUtility.GetMemberName(() => this.ShowTotal), typeof(bool));
            }
            catch (SerializationException se)
            {
                Log.Error(se, "old report settings. please recreate automatic report");
                this.ShowTotal = false;
            }

            // Invalidates view data again so that it reflects the restored selection.
            InvalidateAdditionalViewData();
        }

        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            // Stored under the property names, which the deserializing constructor uses to read
            // the values back.
            si.AddValue(ReflectionUtility.GetMemberName(() => ActionSds), ActionSds);
            si.AddValue(ReflectionUtility.GetMemberName(() => ShowTotal), ShowTotal);
        }

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);

            // The list gets every pair, the descriptors and the current selection, so the tree can
            // show all options with the selected ones marked.
            var actionSds = new SelectActionList(ReflectionUtility.GetMemberName(() => this.ActionSds), _actionSdDictionary, _sourceDescriptorsDictionary, this.ActionSds);
            data.Add(ACTIONSD_DICTIONARY_VIEWDATA_KEY, actionSds);
        }

        /// <summary>
        /// Определяем максимальное значение на графике. Нужномо для отображения зеленой зоны нормы на графике
        /// </summary>
        /// <returns>максимальное значение</returns>
        protected override double getMaxValue()
        {
            // Builds one request per selected id; the lambda parameter _ is that id. The requests
            // carry no time range, and each one's action and source come from the entry with that
            // Id.
            return _storage.GetMaxValue(ActionSds.Select(_ => new Request
            {
                Criteria = new[]
                        {
                            new ProtocolCriterion 
                            {
                                Protocols = new[] 
                                { 
                                    new SourceProtocol 
                                    { 
                                        Action = _actionSdDictionary.Single(x=>x.Id == _).Value,
                                        SourceId = _actionSdDictionary.Single(x=>x.Id == _).SourceDescriptorId,
                                        SourceType = "PEOPLE_COUNTER",
                                    }
                                }
                            }

                        },
                Resampling = new ActionCountingAndAverageDownsampling
                {
                    Interval = TimeSpan.FromMinutes(Interval),
                    Action = _actionSdDictionary.Single(x=>x.Id == _).Value
                }
            }).ToArray());
        }

        /// <summary>
        /// Produces one request per selected id, in selection order; both GetTableData and
        /// GetSeriesData rely on each response keeping its Request.
        /// </summary>
        internal override IEnumerable<Response> GetReportData(DateTime generateDate)
        {
            // The time range ends at whichever comes first, now or the period end. If the period
            // ends at midnight and it is now 14:00, To is 14:00.
            return _storage.MakeRequests(ActionSds.Select(_ => new Request
            {
                Criteria = new Criterion[]
                        {
                            new TimeRange { From = Period.GetFrom(generateDate), To = DateTime.Now < Period.GetTo(generateDate) ? DateTime.Now : Period.GetTo(generateDate) },
                            new ProtocolCriterion 
                            {
                                Protocols = new[] 
                                { 
                                    new SourceProtocol 
                                    { 
                                        Action = _actionSdDictionary.Single(x=>x.Id == _).Value,
                                        SourceId = _actionSdDictionary.Single(x=>x.Id == _).SourceDescriptorId,
                                        SourceType = "PEOPLE_COUNTER",
                                    }
                                }
                            }
                        },
                Resampling = new ActionCountingAndAverageDownsampling
                {
                    Interval = TimeSpan.FromMinutes(ShowOnlyTotal ? 5 : Interval),
                    Action = _actionSdDictionary.Single(x => x.Id == _).Value
                }

            }).ToArray());
        }

        /// <summary>
        /// Produces three columns: caption, timestamp (or an empty string for Total rows) and the
        /// rounded count.
        /// </summary>
        internal override System.Data.DataTable GetTableData(DateTime generateDate)
        {
            IEnumerable<Response> data = GetReportData(generateDate);

            var table = new System.Data.DataTable();
            table.Columns.Add("Detector");
            table.Columns.Add("Time");
            table.Columns.Add("PeopleCountValue");

            if (this.SumSelectedSources)
            {
                // Gathers the distinct action codes across all responses. Each one becomes one
                // merged block covering all detectors.
                var actions = data.SelectMany(
                    c => c.Request.Criteria).Where(
                    c => c is ProtocolCriterion).SelectMany(
                    c => (c as ProtocolCriterion).Protocols).Select(
                    p => p.Action).Distinct().ToList();

                // Gathers the distinct detector ids across all responses, used only to build the
                // shared caption.
                var detectors = data.SelectMany(
                    c => c.Request.Criteria).Where(
                    c => c is ProtocolCriterion).SelectMany(
                    c => (c as ProtocolCriterion).Protocols).Select(
                    p => p.SourceId).Distinct().ToList();

                // All summed rows share one caption of detector names joined by " + ", for example
                // "Gate + Hall".
                var detectorNames = string.Join(
                    " + ",
                    _sourceDescriptorsDictionary
                        .Where(a => detectors.Contains(a.Id))
                        .Select(a => a.Name).ToArray());

                foreach (var actionValue in actions)
                {
                    // Several entries share each Value, one per descriptor, and First picks any of
                    // them. Only Name is used, and it is the same for all entries with that Value.
                    var action = _actionSdDictionary.First(a => a.Value == actionValue);
                    // Collects the sample lists of every response whose protocol has this action
                    // code.
                    var ss = data.Where(
                        r => r.Request.Criteria.Where(
                            c => c is ProtocolCriterion).SelectMany(
                            c => (c as ProtocolCriterion).Protocols).Any(
                            p => p.Action == actionValue)).Select(r => r.Data).ToList();
                    // Skips an action with no samples, so it adds no rows and no totals.
                    if (ss.SelectMany(a => a).Count() == 0) continue;

                    double dailySum = 0;
                    // The first allowed timestamp seeds the current day, or default(DateTime) if
                    // none passes the filter. It keeps its time of day: a first sample at 08:00 on
                    // day D makes D's midnight compare as not later, so the first day does not
                    // flush early.
                    var day = ss
                        .SelectMany(a => a)
                        .GroupBy(a => a.DateTime)
                        .Select(a => new { DateTime = a.Key, val = a.Sum(s => Math.Round(s.Value)) })
                        .Where(a => IsAllowedByTimeZone(a.DateTime))
                        .Select(a => a.DateTime)
                        .DefaultIfEmpty()
                        .First();

                    // Samples with equal timestamps from different detectors are rounded and then
                    // added. For example, 2.4 and 3.6 become 2 and 4, giving 6.
                    ss.SelectMany(a => a)
                        .GroupBy(a => a.DateTime)
                        .Select(a => new { DateTime = a.Key, val = a.Sum(s => Math.Round(s.Value)) })
                        .Where(a => IsAllowedByTimeZone(a.DateTime))
                        .ToList()
                        .ForEach(s =>
                        {
                            var sampleDate = s.DateTime;
                            // A sample from a later date flushes the running sum of the previous
                            // day before it is counted.
                            if (sampleDate.Date > day)
                            {
                                // Without ShowOnlyTotal, the Total row follows that day's interval
                                // rows and has an empty time cell.
                                if (ShowTotal && !ShowOnlyTotal)
                                {
                                    table.Rows.Add(
                                        Resources.Total,
                                        "",
                                        Math.Round(dailySum));
                                }
                                // With ShowOnlyTotal, each day becomes a single captioned row, and
                                // its time comes from DateTimeEndByTimeZone of that day.
                                if (ShowTotal && ShowOnlyTotal)
                                {
                                    table.Rows.Add(
                                        string.Format(
                                            "{0} ({1})",
                                            action.Name,
                                            detectorNames),
                                        DateTimeEndByTimeZone(day.Date),
                                        Math.Round(dailySum));
                                }
                                day = s.DateTime.Date;
                                dailySum = 0;
                            }
                            // Each bucket value is rounded again before it is added to the running
                            // sum.
                            dailySum += Math.Round(s.val);
                            if (!ShowOnlyTotal)
                            {
                                table.Rows.Add(
                                    string.Format(
                                        "{0} ({1})",
                                        action.Name,
                                        detectorNames),
                                    s.DateTime,
                                    Math.Round(s.val));
                            }
                        });

                    // The last day is never flushed inside the loop, so it is flushed here, but
                    // only if its sum is positive.
                    if (dailySum > 0)
                    {
                        // The day becomes the last allowed timestamp, and its Date is passed to
                        // DateTimeEndByTimeZone.
                        day =
                            ss.SelectMany(a => a)
                                .GroupBy(a => a.DateTime)
                                .Select(a => new { DateTime = a.Key, val = a.Sum(s => Math.Round(s.Value)) })
                                .Where(a => IsAllowedByTimeZone(a.DateTime))
                                .ToList()
                                .Last()
                                .DateTime;
                        if (ShowTotal && !ShowOnlyTotal)
                        {
                            table.Rows.Add(
                                Resources.Total,
                                "",
                                Math.Round(dailySum));
                        }
                        if (ShowTotal && ShowOnlyTotal)
                        {
                            table.Rows.Add(
                                string.Format(
                                    "{0} ({1})",
                                    action.Name,
                                    detectorNames),
                                DateTimeEndByTimeZone(day.Date),
                                Math.Round(dailySum));
                        }
                    }
                }
            }
            else
            {
                // Without summing, each response becomes its own block of rows with its own daily
                // sums.
                data.ToList().ForEach(
                    r =>
                    {
                        // Builds the caption from the descriptor name and the action name by
                        // matching the protocol's source id and action code. For example, "Gate"
                        // and the IN action give "Gate " followed by the In name.
                        var detectorCaption = r.Request.Criteria.Where(
                                c => c is ProtocolCriterion).SelectMany(
                                c => (c as ProtocolCriterion).Protocols).Join(
                                    _sourceDescriptorsDictionary,
                                    p => p.SourceId,
                                    d => d.Id,
                                    (p, d) => new { p, d })
                             .Join(
                                    _actionSdDictionary,
                                    t => t.p.Action,
                                    a => a.Value,
                                    (c, a) => new { c, a }).Select(
                                    t => t.c.d.Name + " " + t.a.Name)
                             .First();

                        // Only samples that pass IsAllowedByTimeZone count, both for rows and for
                        // sums.
                        var s = r.Data.Where(a => this.IsAllowedByTimeZone(a.DateTime)).ToList();
                        if (s.Count > 0)
                        {
                            double dailySum = 0;
                            // Here the day starts as the calendar date of the first sample.
                            var day = s.First().DateTime.Date;
                            s.ForEach(sa =>
                            {
                                if (sa.DateTime.Date > day)
                                {
                                    if (ShowTotal && !ShowOnlyTotal)
                                    {
                                        table.Rows.Add(Resources.Total, "", Math.Round(dailySum));
                                    }
                                    // In this branch, a ShowOnlyTotal row is written only if the
                                    // day's rounded sum is above zero.
                                    if (ShowTotal && ShowOnlyTotal && (Math.Round(dailySum) > 0))
                                    {
                                        table.Rows.Add(detectorCaption, DateTimeEndByTimeZone(day), Math.Round(dailySum));
                                    }
                                    day = sa.DateTime.Date;
                                    dailySum = 0;
                                }
                                dailySum += Math.Round(sa.Value);
                                if (!ShowOnlyTotal)
                                {
                                    table.Rows.Add(detectorCaption, sa.DateTime, Math.Round(sa.Value));
                                }
                            });

                            // Flushes the final day, as in the summed branch. Here the full last
                            // timestamp is passed to DateTimeEndByTimeZone.
                            if (Math.Round(dailySum) > 0)
                            {
                                day = s.Last().DateTime;
                                if (ShowTotal && !ShowOnlyTotal)
                                {
                                    table.Rows.Add(Resources.Total, "", Math.Round(dailySum));
                                }
                                if (ShowTotal && ShowOnlyTotal)
                                {
                                    table.Rows.Add(detectorCaption, DateTimeEndByTimeZone(day), Math.Round(dailySum));
                                }
                            }
                        }
                    });
            }

            return table;
        }

        /// <summary>
        /// Provides the header values for the table template; the interval shown depends on whether
        /// only daily totals are requested.
        /// </summary>
        protected override object GetTableReportParameters(DateTime generateDate)
        {
            return new
            {
                Title = GetDocumentTitle(),
                Interval = ShowTotal && ShowOnlyTotal ? MinutesByTimeZone(Interval) : Interval,
                From = Period.GetFrom(generateDate),
                To = Period.GetTo(generateDate),
                Subtitle = GetDocumentSubtitle()
            };
        }

        /// <summary>
        /// Uses the same split as GetTableData: one series per action code when SumSelectedSources
        /// is set, otherwise one series per response. There are no daily totals, and each value is
        /// rounded and cast to int.
        /// </summary>
        internal override PerpetuumSoft.Charts.Series[] GetSeriesData(DateTime generateDate)
        {
            var result = new List<PerpetuumSoft.Charts.Series>();

            IEnumerable<Response> data = GetReportData(generateDate);

            if (this.SumSelectedSources)
            {
                var actions = data.SelectMany(
                    c => c.Request.Criteria).Where(
                    c => c is ProtocolCriterion).SelectMany(
                    c => (c as ProtocolCriterion).Protocols).Select(
                    p => p.Action).Distinct().ToList();

                var detectors = data.SelectMany(
                    c => c.Request.Criteria).Where(
                    c => c is ProtocolCriterion).SelectMany(
                    c => (c as ProtocolCriterion).Protocols).Select(
                    p => p.SourceId).Distinct().ToList();

                var detectorNames = string.Join(
                    " + ",
                    _sourceDescriptorsDictionary
                        .Where(a => detectors.Contains(a.Id))
                        .Select(a => a.Name).ToArray());

                foreach (var actionValue in actions)
                {
                    var action = _actionSdDictionary.First(a => a.Value == actionValue);
                    // Takes the responses for this action code, the same selection as in the table
                    // branch.
                    var samples = data.Where(
                        r => r.Request.Criteria.Where(
                            c => c is ProtocolCriterion).SelectMany(
                            c => (c as ProtocolCriterion).Protocols).Any(
                            p => p.Action == actionValue)).Select(r => r.Data).ToList();
                    if (samples.SelectMany(a => a).Count() == 0) continue;

                    var series = new PerpetuumSoft.Charts.Series
                    {
                        Caption = string.Format("{0} ({1})",
                                                action.Name,
                                                detectorNames),
                    };
                    // Uses the same grouping as the table: samples at equal timestamps are rounded
                    // and summed across detectors, then filtered by IsAllowedByTimeZone.
                    var sa = samples.SelectMany(a => a)
                        .GroupBy(a => a.DateTime)
                        .Select(a => new { DateTime = a.Key, val = a.Sum(s => Math.Round(s.Value)) })
                        .Where(a => IsAllowedByTimeZone(a.DateTime))
                        .ToList();
                    series.Values.AddRange(
                        sa.Select(d =>
                                  new PerpetuumSoft.Charts.SeriesValue
                                  {
                                      Argument = d.DateTime,
                                      Value = (int)Math.Round(d.val)
                                  })
                          .ToArray());

                    result.Add(series);
                }

                return result.ToArray();
            }

            // Each response's caption pairs the descriptor name with the action name. Single over
            // the three actions matches by Value, which is distinct among them, and throws if
            // nothing matches.
            return data.Select(r =>
            {
                var series = new PerpetuumSoft.Charts.Series
                {
                    Caption = r.Request.Criteria.Where(
                                c => c is ProtocolCriterion).SelectMany(
                                c => (c as ProtocolCriterion).Protocols).Join(
                                    _sourceDescriptorsDictionary,
                                    p => p.SourceId,
                                    d => d.Id,
                                    (p, d) => d.Name + " " + allPossibleActions.Single(a => a.Value == p.Action).Name)
                             .First()
                };
                // Points are the response's allowed samples, with each value rounded and cast to
                // int.
                series.Values.AddRange(
                    r.Data
                        .Where(a => this.IsAllowedByTimeZone(a.DateTime))
                        .Select(d =>
                                new PerpetuumSoft.Charts.SeriesValue
                                {
                                    Argument = d.DateTime,
                                    Value = (int)Math.Round(d.Value)
                                }).ToArray());
                return series;
            }).ToArray();
        }

        protected override string GetDocumentTitle()
        {
            return Resources.ActionCounterReport;
        }

        protected override string GetDocumentSubtitle()
        {
            return string.Empty;
        }
    }
}
