/*
 * Builds a people-counter report from analytics storage. It loads every PEOPLE_COUNTER source
 * descriptor, lets the user pick a subset in a tree view, and saves that pick through
 * serialization. GetReportData sends one request per selected source, with a time range and daily
 * in/out downsampling. GetTableData and GetSeriesData both consume those responses, either per
 * source or summed by timestamp when SumSelectedSources is set. Captions are found by joining the
 * response source ids against _sourceDescriptorsDictionary, so each constructor fills that field
 * before any report data is shaped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Resources;
using DRAREREX.Intellect.Analytics.Contract;
using DRAREREX.Intellect.Analytics.Contract.RequestCriteria;
using DRAREREX.Intellect.Analytics.Contract.RequestResampling;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility.Logging;
using DRAREREX.Logging;
using DRAREREX.Reporting.Utility;
using PerpetuumSoft.Charts;
using PerpetuumSoft.Reporting;
using System.Runtime.Serialization;
using DRAREREX.Utility;

namespace DRAREREX.Reporting.PeopleCounterPlugin.Models
{
    /// <summary>
    /// Report registered under REPORT_NAME with localized resources; the shown members override the
    /// base counter report's data, view and serialization hooks.
    /// </summary>
    [Serializable]
    [ReportMetadataAttribute(Name = REPORT_NAME, DisplayName = "PeopleCounterReport", ResourceType = typeof(Resources))]
    [Obsolete]
    public class PeopleCounterReport : BaseCounterReport
    {
        public const string REPORT_NAME = @"PeopleCounter/PeopleCounterReport";

        /// <summary>
        /// Key under which the selectable source list is stored in the additional view data.
        /// TreeViewAttribute on SourceDescriptors names the same key, so both must stay equal for
        /// the tree view to find its data.
        /// </summary>
        private const string SOURCEDESCRIPTORS_DICTIONARY_VIEWDATA_KEY = "SourceDescriptorsDictionary";
        private const string SOURCEDESCRIPTORS_PROPERTY_NAME = "SourceDescriptors";

        /// <summary>
        /// Every PEOPLE_COUNTER descriptor known to storage. It serves as the full choice list in
        /// the tree view, as the source set for getMaxValue, and as the id-to-name lookup for
        /// captions.
        /// </summary>
        protected IEnumerable<ISourceDescriptor> _sourceDescriptorsDictionary;

        /// <summary>
        /// Ids the user has chosen; GetReportData issues requests only for these, not for the whole
        /// dictionary.
        /// </summary>
        private IEnumerable<string> _selectedsourceDescriptorIds;

        [TreeViewAttribute(SOURCEDESCRIPTORS_DICTIONARY_VIEWDATA_KEY)]
        [LocalizedDisplayName("SourceDescriptorList", ResourceType = typeof (Resources))]
        public IEnumerable<string> SourceDescriptors
        {
            get { return _selectedsourceDescriptorIds; }
            // Replacing the selection invalidates the additional view data, so the tree view is
            // rebuilt with the new checked items on its next use.
            set
            {
                _selectedsourceDescriptorIds = value;
                InvalidateAdditionalViewData();
            }
        }

        internal PeopleCounterReport(IAnalyticsStorage storage)
            : base(storage)
        {
            // The internal constructor loads the descriptors and, when storage returns any
            // collection, selects all of their ids by default.
            _sourceDescriptorsDictionary = _storage.GetSourceDescriptors("PEOPLE_COUNTER");
            if (_sourceDescriptorsDictionary != null)
            {
                SourceDescriptors = _sourceDescriptorsDictionary.Select(item => item.Id).ToArray();
            }
        }

        /// <summary>
        /// Deserialization constructor: it reloads descriptors from storage instead of
        /// deserializing them, so names and availability always reflect the current storage.
        /// </summary>
        protected PeopleCounterReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            try
            {
                _sourceDescriptorsDictionary = _storage.GetSourceDescriptors("PEOPLE_COUNTER");
                var data = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => SourceDescriptors), typeof(IEnumerable<string>));
                // Intersect keeps only saved ids that still exist in storage. For example, saved
                // {A, B, C} against storage {A, C, D} yields {A, C}; D is not added.
                SourceDescriptors = data.Intersect(_sourceDescriptorsDictionary.Select(item => item.Id)).ToArray();
            }
            catch (SerializationException e)
            {
                // Reached when the saved settings lack the SourceDescriptors entry; the report
                // then falls back to selecting every available source.
                Log.Error(e, "old report settings. please recreate automatic report");
                SourceDescriptors = _sourceDescriptorsDictionary.Select(item => item.Id).ToArray();
            }
        }

        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            // Stores the selection under the member name taken from the expression, the same key
            // the deserialization constructor reads back.
            si.AddValue(ReflectionUtility.GetMemberName(() => SourceDescriptors), SourceDescriptors);
        }

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            // The list gets the full dictionary as choices and the current selection as the
            // checked state.
            var sourceDescriptors = new SelectSourceDescriptorList(ReflectionUtility.GetMemberName(() => SourceDescriptors),
                    _sourceDescriptorsDictionary, SourceDescriptors);
            data.Add(SOURCEDESCRIPTORS_DICTIONARY_VIEWDATA_KEY, sourceDescriptors);
        }

        /// <summary>
        /// Daily zero point for resampling, read from the PeopleCounterZeroPointMinute app setting.
        /// A value that parses as an unsigned integer is capped at 1439 minutes, the last minute of
        /// a day. For example, "90" gives 1:30, "1500" gives 23:59, and a missing value or "-5"
        /// (which fails uint parsing) gives the 2-hour default.
        /// </summary>
        private static TimeSpan ZeroPoint
        {
            get
            {
                var minute = ConfigurationManager.AppSettings["PeopleCounterZeroPointMinute"];
                var minutesCount = 0u;
                if(!string.IsNullOrEmpty(minute) && uint.TryParse(minute, out minutesCount))
                {
                    return TimeSpan.FromMinutes(Math.Min(minutesCount, 1439));
                }

                return TimeSpan.FromHours(2);
            }
        }

        /// <summary>
        /// Asks storage for a maximum across one request per descriptor in the whole dictionary,
        /// not just the selected ones. The requests carry no TimeRange, only the source and the
        /// same downsampling as the report data.
        /// </summary>
        protected override double getMaxValue()
        {
            return _storage.GetMaxValue(_sourceDescriptorsDictionary.Select(sd => new Request
                                                     {
                                                         Criteria = new[]
                                                                   {
                                                                       new ProtocolCriterion
                                                                       {
                                                                           Protocols = new[]
                                                                                           {
                                                                                               new SourceProtocol
                                                                                               {
                                                                                                   Action = null,
                                                                                                   SourceId = sd.Id,
                                                                                                   SourceType = "PEOPLE_COUNTER"
                                                                                               }
                                                                                           }
                                                                       }
                                                                   },
                                                         Resampling = new DailyInOutCountingAndAverageDownsampling
                                                         {
                                                             Interval = TimeSpan.FromMinutes(Interval),
                                                             ZeroPointMinute = (int)ZeroPoint.TotalMinutes
                                                         }
                                                     }).ToArray());
        }

        /// <summary>
        /// Builds one request per selected source id and sends them together. The responses echo
        /// their requests, which the table and series code reads to recover source ids.
        /// </summary>
        internal override IEnumerable<Response> GetReportData(DateTime generateDate)
        {
            return _storage.MakeRequests(SourceDescriptors.Select(sd =>
                                                                  {
                                                                      var request =
                                                                          new Request
                                                                          {
                                                                              Criteria = new Criterion[]
                                                                                             {
                                                                                                 new TimeRange
                                                                                                 {
                                                                                                     // The range starts at the period start, and its end
                                                                                                     // is clamped to the current time. For a period
                                                                                                     // ending at midnight generated at 14:00, To becomes
                                                                                                     // 14:00, so future intervals are not queried.
                                                                                                     From =
                                                                                                         Period.GetFrom(generateDate),
                                                                                                     To =
                                                                                                          (Period.GetTo(generateDate) < DateTime.Now) ?
                                                                                                         Period.GetTo(generateDate) : DateTime.Now
                                                                                                 },
                                                                                                 new ProtocolCriterion
                                                                                                     {
                                                                                                         Protocols =
                                                                                                             new SourceProtocol[]
                                                                                                                 {
                                                                                                                     new SourceProtocol
                                                                                                                         {
                                                                                                                             Action = null,
                                                                                                                             SourceId = sd,
                                                                                                                             SourceType = "PEOPLE_COUNTER"
                                                                                                                         }
                                                                                                                 }
                                                                                                     }
                                                                                             },
                                                                              Resampling = new DailyInOutCountingAndAverageDownsampling
                                                                                               {
                                                                                                   Interval = TimeSpan.FromMinutes(Interval),
                                                                                                   ZeroPointMinute = (int)ZeroPoint.TotalMinutes
                                                                                               }
                                                                          };
                                                                      return request;
                                                                  }).ToArray());
        }

        /// <summary>
        /// Produces rows of detector caption, time and rounded count from the same responses used
        /// for the chart series.
        /// </summary>
        internal override DataTable GetTableData(DateTime generateDate)
        {
            var responses = GetReportData(generateDate);

            var currentTable = new DataTable();
            currentTable.Columns.Add("Detector");
            currentTable.Columns.Add("Time");
            currentTable.Columns.Add("PeopleCountValue");

            // Summed mode: all selected sources collapse into a single detector whose caption
            // combines their names.
            if (SumSelectedSources)
            {
                // Distinct source ids gathered from the protocol criteria of every echoed request.
                var detectors = responses.SelectMany(c => c.Request.Criteria)
                    .Where(c => c is ProtocolCriterion)
                    .SelectMany(c => (c as ProtocolCriterion).Protocols)
                    .Select(p => p.SourceId).Distinct().ToList();

                // Names are joined with " + " in dictionary order, not request order. Ids with no
                // matching descriptor contribute no name.
                var detectorNames = string.Join(" + ", _sourceDescriptorsDictionary.Where(a => detectors.Contains(a.Id)).Select(a => a.Name).ToArray());

                var samples = responses.Select(r => r.Data).ToList();
                // With no samples in any response, no rows are added and the table is returned
                // with only its three columns.
                if (samples.SelectMany(a => a).Count() > 0)
                {
                    // Samples from all sources are grouped by their exact timestamp, and each
                    // value is rounded before summing. Values 2.4 and 3.4 at the same time give 2
                    // + 3 = 5, not round(5.8) = 6.
                    var gropedSamples = samples.SelectMany(a => a).GroupBy(a => a.DateTime).Select(a => new
                        {
                            a.Key,
                            Value = a.Select(s => Math.Round(s.Value)).Sum()
                        });
                    // The base class's IsAllowedByTimeZone filter is applied after grouping, to
                    // the summed timestamps.
                    var times = gropedSamples.Where(a => IsAllowedByTimeZone(a.Key)).ToList();

                    // Every row carries the same combined caption, with the already whole-number
                    // sum rounded again.
                    times.ForEach(s => currentTable.Rows.Add(
                        string.Format("{0}", detectorNames),
                        s.Key,
                        Math.Round(s.Value))
                                   );
                }
            }
            else
            {
                // Per-source mode: each response contributes its own rows, in response order.
                responses.ToList().ForEach(r =>
                                               {
                                                   // The caption is the name of the first descriptor
                                                   // whose id matches a protocol source id in that
                                                   // request. First throws if no descriptor matches, so
                                                   // each requested id must exist in the dictionary.
                                                   var detectorCaption =
                                                       r.Request.Criteria.Where(c => c is ProtocolCriterion)
                                                           .SelectMany(
                                                               c =>
                                                               (c as ProtocolCriterion).Protocols,
                                                               (c, p) => new { c, p })
                                                           .Join(_sourceDescriptorsDictionary,
                                                                 a => a.p.SourceId,
                                                                 d => d.Id,
                                                                 (a, d) => d.Name)
                                                           .First();
                                                   // Each allowed sample becomes one row, with its
                                                   // value rounded to the nearest whole number.
                                                   r.Data.Where(a => IsAllowedByTimeZone(a.DateTime)).ToList().ForEach(s => currentTable.Rows.Add(
                                                   detectorCaption,
                                                   s.DateTime,
                                                   Math.Round(s.Value)));
                                               });
            }
            return currentTable;
        }

        /// <summary>
        /// Chart counterpart of GetTableData: the same grouping, rounding and filtering, producing
        /// Series instead of rows.
        /// </summary>
        internal override Series[] GetSeriesData(DateTime generateDate)
        {
            var responses = GetReportData(generateDate);

            if (SumSelectedSources)
            {
                // In summed mode the result holds at most one series. It is empty when no response
                // has samples.
                var result = new List<Series>();

                var detectors = responses.SelectMany(c => c.Request.Criteria)
                    .Where(c => c is ProtocolCriterion)
                    .SelectMany(c => (c as ProtocolCriterion).Protocols)
                    .Select(p => p.SourceId).Distinct().ToList();

                var detectorNames = string.Join(" + ", _sourceDescriptorsDictionary.Where(a => detectors.Contains(a.Id)).Select(a => a.Name).ToArray());

                var samples = responses.Select(r => r.Data).ToList();
                if (samples.SelectMany(a => a).Count() > 0)
                {
                    // The single series is captioned with the " + " joined detector names.
                    var series = new Series { Caption = detectorNames };

                    var gropedSamples = samples.SelectMany(a => a).GroupBy(a => a.DateTime).Select(a => new
                    {
                        a.Key,
                        Value = a.Select(s => Math.Round(s.Value)).Sum()
                    });
                    // Filtered timestamps become chart points, with each rounded sum cast to int.
                    var times = gropedSamples.Where(a => IsAllowedByTimeZone(a.Key))
                        .ToList()
                        .Select(d => new SeriesValue { Argument = d.Key, Value = (int)Math.Round(d.Value) })
                        .ToArray();

                    series.Values.AddRange(times);

                    result.Add(series);
                }

                return result.ToArray();
            }

            // Per-source mode yields one series per response, even one whose samples are all
            // filtered out, which leaves that series empty.
            return responses.Select(r =>
                                         {
                                             // The caption is found by the same
                                             // protocol-to-descriptor join as in the table, with
                                             // the same requirement that a matching descriptor
                                             // exists.
                                             var series = new Series
                                                              {
                                                                  Caption =
                                                                      r.Request.Criteria.Where(c => c is ProtocolCriterion)
                                                                       .SelectMany(
                                                                       c =>
                                                                           (c as ProtocolCriterion).Protocols,
                                                                       (c, p) => new { c, p })
                                                                       .Join(_sourceDescriptorsDictionary,
                                                                             a => a.p.SourceId,
                                                                             d => d.Id,
                                                                             (a, d) => d.Name)
                                                                       .First()
                                                              };
                                             // Only samples passing IsAllowedByTimeZone become
                                             // points, each value rounded and cast to int.
                                             series.Values.AddRange(r.Data.Where(a => IsAllowedByTimeZone(a.DateTime)).Select(d => new SeriesValue
                                                                                           {
                                                                                               Argument = d.DateTime,
                                                                                               Value = (int)Math.Round(d.Value)
                                                                                           })
                                                                                       .ToArray());
                                             return series;
                                         }).ToArray();
        }

        /// <summary>
        /// The subtitle is a fixed localized resource string and does not depend on the selected
        /// sources.
        /// </summary>
        protected override string GetDocumentSubtitle()
        {
            return Resources.PeopleCounterSubtitle;
        }
    }
}
