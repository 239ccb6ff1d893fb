/*
 * Builds face-counter report data from analytics storage. The derived type names a source type,
 * the storage returns the matching source descriptors, and the selected descriptor ids drive one
 * PERSON_NOT_FOUND request per source over the report period. The responses become either a
 * DataTable, with optional per-day Total rows, or chart Series. Each output is either per source
 * or summed across sources when SumSelectedSources is set. The selection is saved with the report
 * settings and filtered against the current descriptors on load. It is also offered to the
 * settings view as a tree list; changing it invalidates that view data.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using System;
using System.Xml.Serialization;
using DRAREREX.Intellect.Analytics.Contract;
using DRAREREX.Intellect.Analytics.Contract.RequestCriteria;
using DRAREREX.Intellect.Analytics.Contract.RequestResampling;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Utility;
using DRAREREX.Utility.Logging;
using DRAREREX.Logging;
using DRAREREX.Reporting.Utility;
using PerpetuumSoft.Charts;

namespace DRAREREX.Reporting.PeopleCounterPlugin.Models
{
    /// <summary>
    /// Subclasses supply SourceType, which decides which descriptors are loaded and which source
    /// type every request built here carries.
    /// </summary>
    [Serializable]
    [System.Obsolete]
    public abstract class BaseFaceCounterReport : BaseCounterReport
    {
        #region Constants

        /// <summary>
        /// Key under which the selection tree list is stored in the additional view data. The
        /// TreeView attribute on SourceDescriptors names the same key, so the two must stay equal.
        /// </summary>
        protected const string SOURCEDESCRIPTORS_DICTIONARY_VIEWDATA_KEY = "SourceDescriptorsDictionary";
        protected const string SOURCEDESCRIPTORS_PROPERTY_NAME = "SourceDescriptors";

        #endregion

        #region Protected fields

        /// <summary>
        /// Every descriptor the storage returns for SourceType, loaded in both constructors. It
        /// supplies display names for captions, the full set for getMaxValue and the choices in the
        /// selection list.
        /// </summary>
        protected IEnumerable<ISourceDescriptor> _sourceDescriptorsDictionary;
        /// <summary>
        /// Backing store for SourceDescriptors; after deserialization it holds only ids still
        /// present in the dictionary.
        /// </summary>
        protected IEnumerable<string> _selectedsourceDescriptorIds;

        #endregion

        #region Protected properties

        /// <summary>
        /// Read by the constructors of this class, so a derived override runs before the derived
        /// constructor body and must not rely on state that body sets.
        /// </summary>
        protected abstract string SourceType { get; }

        #endregion

        #region Public properties

        #region SourceDescriptors
        [TreeView(SOURCEDESCRIPTORS_DICTIONARY_VIEWDATA_KEY)]
        public virtual IEnumerable<string> SourceDescriptors
        {
            get { return _selectedsourceDescriptorIds; }
            set
            {
                _selectedsourceDescriptorIds = value;
                // The tree list in the view data embeds the current selection, so it is
                // invalidated whenever the selection changes.
                InvalidateAdditionalViewData();
            }
        }
        #endregion

        #region ShowTotal
        /// <summary>
        /// When true, the table output adds a Total row after each day's rows; chart series ignore
        /// it.
        /// </summary>
        [LocalizedDisplayName("ShowTotal", ResourceType = typeof(Resources))]
        public bool ShowTotal { get; set; }
        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// A new report starts with every descriptor of SourceType selected; if storage returns
        /// null, the selection stays unset.
        /// </summary>
        internal BaseFaceCounterReport(IAnalyticsStorage storage) : base(storage)
        {
            _sourceDescriptorsDictionary = _storage.GetSourceDescriptors(SourceType);
            if (_sourceDescriptorsDictionary != null)
                SourceDescriptors = _sourceDescriptorsDictionary.Select(item => item.Id).ToArray();
        }

        protected BaseFaceCounterReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Saved ids are intersected with the ids storage reports now, so sources removed since
            // saving drop out and the saved order is kept. Example: saved {a, b, c} against
            // current {b, c, d} gives {b, c}.
            try
            {
                _sourceDescriptorsDictionary = _storage.GetSourceDescriptors(SourceType);
                var sd = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => SourceDescriptors), typeof(IEnumerable<string>));
                SourceDescriptors = sd.Intersect(_sourceDescriptorsDictionary.Select(item => item.Id)).ToArray();
            }
            catch (SerializationException ex)
            {
                // GetValue throws SerializationException when settings carry no SourceDescriptors
                // entry; the report then selects every current descriptor, as a new report does.
                Log.Error(ex, "old report settings. please recreate automatic report");
                SourceDescriptors = _sourceDescriptorsDictionary.Select(item => item.Id).ToArray();
            }
            // Only the descriptor read is guarded, so a missing ShowTotal entry throws from here.
            ShowTotal = (bool)info.GetValue(ReflectionUtility.GetMemberName(() => ShowTotal), typeof(bool));
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Writes both values under the same property-derived names the deserialization constructor
        /// reads, after the base class has written its own entries.
        /// </summary>
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            si.AddValue(ReflectionUtility.GetMemberName(() => SourceDescriptors), SourceDescriptors);
            si.AddValue(ReflectionUtility.GetMemberName(() => ShowTotal), ShowTotal);
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// The list gets the property name, all available descriptors and the current selection.
        /// The view finds it through the key named by the TreeView attribute.
        /// </summary>
        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            var list = new SelectSourceDescriptorList(
                ReflectionUtility.GetMemberName(() => SourceDescriptors),
                _sourceDescriptorsDictionary,
                SourceDescriptors);
            data.Add(SOURCEDESCRIPTORS_DICTIONARY_VIEWDATA_KEY, list);
        }
        #endregion

        /// <summary>
        /// Asks storage for a maximum over every available descriptor, not only the selected ones,
        /// using CreateRequest requests, which carry no time range.
        /// </summary>
        protected override double getMaxValue()
        {
            return _storage.GetMaxValue(_sourceDescriptorsDictionary.Select(CreateRequest).ToArray());
        }
        
        /// <summary>
        /// Builds one request per selected id and sends all of them in a single MakeRequests call.
        /// Callers later find each response's source by reading its attached Request.
        /// </summary>
        internal override IEnumerable<Response> GetReportData(DateTime generateDate)
        {
            IEnumerable<Response> responsens;
            responsens = _storage.MakeRequests(SourceDescriptors.Select(sd =>
                                                               {
                                                                   var request = new Request();
                                                                   request.Criteria = new Criterion[]
                                                                                          {
                                                                                              new TimeRange
                                                                                                  {
                                                                                                      // The range ends at the earlier of the period end
                                                                                                      // and now, so a period still in progress stops at
                                                                                                      // the current moment. Example: a period ending at
                                                                                                      // 18:00 with now at 15:30 gives To = 15:30.
                                                                                                      From = Period.GetFrom(generateDate),
                                                                                                      To = Period.GetTo(generateDate) < DateTime.Now? Period.GetTo(generateDate) : DateTime.Now
                                                                                                  },
                                                                                              new ProtocolCriterion
                                                                                                  {
                                                                                                      Protocols = new[]
                                                                                                                      {
                                                                                                                          new SourceProtocol
                                                                                                                              {
                                                                                                                                  Action = "PERSON_NOT_FOUND",
                                                                                                                                  SourceId = sd,
                                                                                                                                  SourceType = SourceType
                                                                                                                              }
                                                                                                                      }
                                                                                                  }
                                                                                          };
                                                                   // Samples are PERSON_NOT_FOUND actions downsampled
                                                                   // into buckets of Interval minutes; for example,
                                                                   // Interval 60 gives hourly samples.
                                                                   request.Resampling = new ActionCountingAndAverageDownsampling { Interval = TimeSpan.FromMinutes(Interval), Action = "PERSON_NOT_FOUND" };
                                                                   return request;
                                                               }).ToArray());
            return responsens;
        }

        /// <summary>
        /// Each row holds a detector caption, a sample time and a rounded value. With ShowTotal, a
        /// Total row with an empty time follows each day.
        /// </summary>
        internal override DataTable GetTableData(DateTime generateDate)
        {
            var responses = GetReportData(generateDate);

            var table = new DataTable();

            table.Columns.Add("Detector");
            table.Columns.Add("Time");
            table.Columns.Add("PeopleCountValue");

            if (SumSelectedSources)
            {
                // Source ids are read back from the requests attached to the responses and
                // deduplicated. Their names are then joined in dictionary order with " + ".
                var detectors = responses.SelectMany(c => c.Request.Criteria).Where(c => c is ProtocolCriterion).
                                   SelectMany(c => (c as ProtocolCriterion).Protocols).Select(p => p.SourceId).Distinct()
                                   .ToList();
                var detectorNames = string.Join(" + ", _sourceDescriptorsDictionary.Where(a => detectors.Contains(a.Id)).Select(a => a.Name).ToArray());

                List<IEnumerable<Sample>> samples = responses.Select(r => r.Data).ToList();
                // With no allowed samples at all, the table keeps only its three columns. This also keeps
                // First() in the next statement from running on an empty sequence.
                if (samples.SelectMany(a => a).Any(a => IsAllowedByTimeZone(a.DateTime)))
                {
                    double dailySum = 0;
                    // The day marker starts as the first allowed timestamp itself, not its date. A
                    // later sample on that same day has a midnight Date that is not greater than
                    // it, while any next-day Date is greater, so the first break falls exactly at
                    // the date change.
                    var day = samples.SelectMany(a => a).GroupBy(a => a.DateTime).Select(a => new { DateTime = a.Key, Value = a.Sum(s => Math.Round(s.Value)) }).Where(a => IsAllowedByTimeZone(a.DateTime)).ToList().First().DateTime;
                    // Samples from all sources are grouped by exact timestamp and summed, so only
                    // buckets whose times match add into one row. Each value is rounded before
                    // summing; Math.Round's default rounds halves to even, so 2.5 gives 2 and 3.5
                    // gives 4. Groups keep first-occurrence order, so day breaks rely on samples
                    // arriving in time order.
                    samples
                        .SelectMany(a => a)
                        .GroupBy(a => a.DateTime)
                        .Select(a => new { DateTime = a.Key, Value = a.Sum(s => Math.Round(s.Value)) })
                        .Where(a => IsAllowedByTimeZone(a.DateTime))
                        .ToList()
                        .ForEach(s =>
                                     {
                                         // Trace: values 3 at day1 08:00, 2 at day1 09:00 and 4 at
                                         // day2 08:00 give rows 3 and 2, then Total 5 before the
                                         // day-2 row 4, then Total 4 after the loop.
                                         if (s.DateTime.Date > day)
                                         {
                                             if (ShowTotal)
                                                 table.Rows.Add(Resources.Total, "", Math.Round(dailySum));

                                             day = s.DateTime.Date;
                                             dailySum = 0;
                                         }
                                         dailySum += Math.Round(s.Value);
                                         table.Rows.Add(string.Format("{0}", detectorNames), s.DateTime, Math.Round(s.Value));
                                     });
                    // A last day summing to zero gets no Total row. Earlier days get theirs at
                    // each break, whatever their value.
                    if (dailySum > 0)
                    {
                        if (ShowTotal)
                            table.Rows.Add(Resources.Total, "", Math.Round(dailySum));
                    }
                }
            }
            else
                responses.ToList().ForEach(r =>
                                               {
                                                   // The caption comes from joining the request's
                                                   // protocol source ids to the dictionary. First()
                                                   // throws if the id is not among the descriptors
                                                   // loaded at construction.
                                                   var detectorCaption = r.Request.Criteria.Where(c => c is ProtocolCriterion).SelectMany(c => (c as ProtocolCriterion).Protocols, (c, p) => new { c, p }).Join(_sourceDescriptorsDictionary, a => a.p.SourceId, (d => d.Id), (a, d) => d.Name).First();
                                                   // A source whose samples are all rejected by
                                                   // IsAllowedByTimeZone adds no rows, not even a Total
                                                   // row.
                                                   var samples = r.Data.Where(a => IsAllowedByTimeZone(a.DateTime)).ToList();
                                                   if (samples.Count > 0)
                                                   {
                                                       double dailySum = 0;

                                                       // As in the summed branch, day starts as a full
                                                       // timestamp, so the first reset happens at the next
                                                       // date.
                                                       var day = samples.First().DateTime;

                                                       samples.ForEach(s =>
                                                                           {
                                                                               if (s.DateTime.Date > day)
                                                                               {
                                                                                   if (ShowTotal)
                                                                                       table.Rows.Add(Resources.Total, "", Math.Round(dailySum));

                                                                                   day = s.DateTime.Date;
                                                                                   dailySum = 0;
                                                                               }
                                                                               dailySum += Math.Round(s.Value);
                                                                               table.Rows.Add(detectorCaption, s.DateTime, Math.Round(s.Value));
                                                                           });
                                                       if (dailySum > 0)
                                                       {
                                                           if (ShowTotal)
                                                               table.Rows.Add(Resources.Total, "", Math.Round(dailySum));
                                                       }
                                                   }
                                               });
            return table;
        }

        /// <summary>
        /// Uses the same per-source or summed split as GetTableData but emits chart series. Values
        /// are rounded and cast to int.
        /// </summary>
        internal override Series[] GetSeriesData(DateTime generateDate)
        {
            var responses = GetReportData(generateDate);
            if (SumSelectedSources)
            {
                var series = new List<Series>();
                var detectors = responses.SelectMany(c => c.Request.Criteria).Where(c => c is ProtocolCriterion).
                                    SelectMany(c => (c as ProtocolCriterion).Protocols).Select(p => p.SourceId).Distinct()
                                    .ToList();
                string detectorCaption = string.Join(" + ", _sourceDescriptorsDictionary.Where(a => detectors.Contains(a.Id)).Select(a => a.Name).ToArray());

                List<IEnumerable<Sample>> samples = responses.Select(r => r.Data).ToList();
                // This test counts samples before the time-zone filter, so a summed series can be
                // added with no values when every sample is filtered out.
                if (samples.SelectMany(a => a).Count() > 0)
                {
                    var current = new Series();
                    current.Caption = detectorCaption;
                    samples
                        .SelectMany(a => a)
                        .GroupBy(a => a.DateTime)
                        .Select(a => new { DateTime = a.Key, Value = a.Sum(s => Math.Round(s.Value)) })
                        .Where(a => IsAllowedByTimeZone(a.DateTime))
                        .ToList()
                        .ForEach(d => current.Values.Add(new SeriesValue
                                                             {
                                                                 Argument = d.DateTime,
                                                                 Value = (int)Math.Round(d.Value)
                                                             }));
                    series.Add(current);
                }
                return series.ToArray();
            }
            
            // Per-source mode gives one series per response, captioned by the same dictionary
            // join, which also throws for an unknown id.
            return responses.Select(r =>
                                        {
                                            var series = new Series();
                                            series.Caption = r.Request.Criteria.Where(c => c is ProtocolCriterion).SelectMany(c => (c as ProtocolCriterion).Protocols, (c, p) => new { c, p }).Join(_sourceDescriptorsDictionary, a => a.p.SourceId, (d => d.Id), (a, d) => d.Name).First();
                                            series.Values.AddRange(r.Data.Where(a => IsAllowedByTimeZone(a.DateTime))
                                                                       .Select(d => new SeriesValue
                                                                                        {
                                                                                            Argument = d.DateTime,
                                                                                            Value = (int)Math.Round(d.Value)
                                                                                        }).ToArray());
                                            return series;
                                        }).ToArray();
        }

        #region Private methods

        /// <summary>
        /// Uses the same source, action and interval as the requests in GetReportData, but without
        /// a TimeRange; getMaxValue is its only caller here.
        /// </summary>
        private Request CreateRequest(ISourceDescriptor sd)
        {
            var request = new Request();
            request.Criteria = new Criterion[]
                                   {
                                       new ProtocolCriterion
                                           {
                                               Protocols = new[]
                                                               {
                                                                   new SourceProtocol
                                                                       {
                                                                           Action = "PERSON_NOT_FOUND",
                                                                           SourceId = sd.Id,
                                                                           SourceType = SourceType
                                                                       }
                                                               }
                                           }
                                   };
            request.Resampling = new ActionCountingAndAverageDownsampling { Interval = TimeSpan.FromMinutes(Interval), Action = "PERSON_NOT_FOUND" };
            return request;
        }

        #endregion
    }
}
