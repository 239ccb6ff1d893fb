/*
 * Exports system journal messages for one domain or for every root over a date range on a
 * background worker, raising Started, Progressed, ExportMessagePortion and then Finished or
 * Canceled. ExportAllSystemJournalMessages stores the filter state in fields that worker_DoWork
 * reads. The work cuts long ranges into slices, queries each slice across roots in parallel and
 * hands out each slice's messages as one portion, newest first. On a normal finish a signal goes
 * through a sampled subject, which later writes an export event into the audit journal of each
 * root in scope. Cancel stops the loop between slices and cancels requests in flight through the
 * shared token.
 */
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Journals;
using DRAREREX.BusinessLayer.Model.AuditJournal;
using DRAREREX.BusinessLayer.Model.SystemEvents;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;

namespace DRAREREX.System.Configuration.Controllers.SystemJournal
{
    public class JournalsExporter : IDisposable
    {
        #region fields        

        private BackgroundWorker _worker;
        /// <summary>
        /// Disposing it cancels its Token. A new one is made at the start of each run, so Cancel
        /// only aborts requests of the current export.
        /// </summary>
        private CancellationDisposable _cancellationToken = new CancellationDisposable();
        private string _domain;
        private DateTime _startDate;
        private DateTime _endDate;
        private SearchFilter[] _filters;

        private JournalFilter _journalFilter;

        private readonly IBusinessLayerProvider _businessLayerProvider;
        private readonly CompositeDisposable _cleanup;
        private IRootContainer[] _roots;
        /// <summary>
        /// Lower bound for a slice length. A range whose hundredth part is no longer than this (50
        /// minutes or less in all) is queried in one piece.
        /// </summary>
        private readonly TimeSpan MIN_TIME_RANGE_SPLITTER = new TimeSpan(0, 0, 30);
        /// <summary>
        /// Signals a finished export. The constructor samples it, so several signals inside one
        /// window produce a single audit write.
        /// </summary>
        private readonly Subject<Unit> _onInjectEvent = new Subject<Unit>();
        private const int WAIT_MILLISECONDS = 500;
        #endregion
        #region ctor

        public JournalsExporter(IBusinessLayerProvider businessLayerProvider)
        {
            _businessLayerProvider = businessLayerProvider;

            _cleanup = new CompositeDisposable();
            _cleanup.Add(_onInjectEvent);
            // Sample emits at most one signal per 500 ms window. Rx does not await the async
            // subscriber, so injectEventAsync must catch its own errors.
            _cleanup.Add(_onInjectEvent
                .Sample(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS))
                .Subscribe(async _ => await injectEventAsync().ConfigureAwait(false)));
        }

        /// <summary>
        /// Reads _domain and the dates when it runs, not when the signal was raised. If a new
        /// export starts inside the sample window, that export's range is the one recorded.
        /// </summary>
        private async Task injectEventAsync()
        {

            try
            {
                // Makes one audit call per root and runs them together. Any failure ends up in the
                // catch and is only logged.
                await Task.WhenAll(
                        (_domain != null
                            ? new[] { _businessLayerProvider.RootCollection.GetRoot(_domain) }
                            : _businessLayerProvider.RootCollection.Roots.ToArray())
                        .Select(root => root.AuditJournalService.AddNgpJournalExportEventAsync(_startDate, _endDate)).ToArray())
                    .ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to add export events");
            }

        }
        #endregion
        #region events

        public event EventHandler Finished;
        public event EventHandler Started;
        public event DataEventHandler<IEnumerable<IJournalMessage>> ExportMessagePortion;
        public event EventHandler Canceled;
        public event DataEventHandler<int> Progressed;
        #endregion

        #region public methods
        public void ExportAllSystemJournalMessages(JournalFilter journalFilter)
        {
            // A second call while a run is active is ignored silently, which keeps the running
            // export's fields intact.
            if (IsBusy)
            {
                return;
            }

            _journalFilter = journalFilter;
            _domain = journalFilter.Domain;

            _startDate = journalFilter.StartDate;
            _endDate = journalFilter.EndDate;
            // Reversed dates are swapped, so a request for 10:00 to 08:00 exports 08:00 to 10:00.
            if (journalFilter.StartDate > journalFilter.EndDate)
            {
                _startDate = journalFilter.EndDate;
                _endDate = journalFilter.StartDate;
            }

            _filters = journalFilter.GetSearchFilters();

            _worker = new BackgroundWorker
            {
                WorkerReportsProgress = true,
                WorkerSupportsCancellation = true
            };
            _worker.DoWork += worker_DoWork;
            _worker.ProgressChanged += worker_ProgressChanged;
            _worker.RunWorkerCompleted += worker_RunWorkerCompleted;

            _worker.RunWorkerAsync();
        }

        #endregion

        #region public props

        public bool IsBusy
        {
            // False before the first run and again after completion, because RunWorkerCompleted
            // clears _worker.
            get { return _worker?.IsBusy == true; }
        }
        #endregion

        public void Cancel()
        {
            _worker?.CancelAsync();
            // Cancelling the token aborts requests already in flight. CancelAsync alone is only
            // noticed between slices.
            cancelToken();
        }

        private void cancelToken()
        {

            _cancellationToken.Dispose();

        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A cancelled or failed export fires Canceled and adds no audit entry. Only a normal
            // finish is recorded.
            if (e.Error != null)
            {
                Log.Error(e.Error, "Journal export failed");
            }
            var notFinished = e.Cancelled || e.Error != null;
            var completeEvent = notFinished ? Canceled : Finished;
            if (!notFinished)
            {
                _onInjectEvent.OnNext(Unit.Default);
            }

            CallHelper.Call(this, completeEvent);

            // Clearing the worker lets IsBusy report false, so a new export can start.
            _worker = null;
        }

        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            CallHelper.Call(Progressed, this, e.ProgressPercentage);
        }
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            CallHelper.RunSynchronously(async () =>
            {
                _worker.ReportProgress(0);
                CallHelper.Call(Started, this);
                // Cancels any token left from an earlier run before a fresh one is made for this
                // run.
                cancelToken();
                _cancellationToken = new CancellationDisposable();
                var range = new TimeRange(_startDate, _endDate);
                var exportRangeList = new[] { range };
                // Example: a 100-hour range gives a one-hour splitter, which is above the 30 s
                // minimum, so the range is cut into hour slices. A 40-minute range gives 24 s and
                // stays whole.
                var splitter = new TimeSpan(range.Span.Ticks / 100);
                if (splitter > MIN_TIME_RANGE_SPLITTER)
                {
                    // Slices are visited newest first, so portions arrive in descending time
                    // order.
                    var list = range.Split(splitter).OrderByDescending(p => p.End);
                    // Every slice but the newest ends one tick early, so a shared boundary instant
                    // is requested by only one slice.
                    exportRangeList = list.Select((range, i) => i <= 0 ? range : new TimeRange(range.Begin, new DateTime(range.End.Ticks - 1))).ToArray();
                }
                var roots = (_domain != null ? new[] { _businessLayerProvider.RootCollection.GetRoot(_domain) } : _businessLayerProvider.RootCollection.Roots.ToArray());

                var filters = new SearchFilterArray();
                filters.Filters.AddRange(_filters);

                for (int exportRangeIndex = 0;
                     exportRangeIndex < exportRangeList.Count();
                     ++exportRangeIndex)
                {
                    // Cancellation is checked only between slices. The token covers the slice in
                    // progress.
                    if (_worker.CancellationPending) break;

                    var exportRange = exportRangeList[exportRangeIndex];

                    // Merges the events from all roots for this slice. ExportEvent entries pass
                    // only when the journal filter accepts them, and other events pass unchanged.
                    var data = (await Task.WhenAll(
                                    roots.Select(async root =>
                                        await _businessLayerProvider.SystemEventsHistoryManager
                                            .RequestEventsAsync(
                                                root,
                                                exportRange.Begin,
                                                exportRange.End,
                                                filters,
                                                _cancellationToken.Token
                                        ).ConfigureAwait(false)).ToArray()
                                ).ConfigureAwait(false))
                                .SelectMany(e => e)
                                .Where(e => !(e is ExportEvent) || _journalFilter == null || _journalFilter.Accept(e))
                                .Select(JournalMessage.Create)
                                .ToList();

                    // Progress is the number of slices done so far. When the range is cut into
                    // hundredths this tracks a percentage. A single-slice run goes 0, 1, then 100.
                    _worker.ReportProgress(exportRangeIndex + 1);
                    // A slice with no events raises no portion event but still counts toward
                    // progress.
                    if (data.Any())
                    {
                        CallHelper.Call(
                            this,
                            ExportMessagePortion,
                            data.OrderByDescending(m => m.EventLocalDateTime));
                    }
                }

                if (_worker.CancellationPending)
                {
                    // Makes RunWorkerCompleted see Cancelled, so it raises Canceled instead of
                    // Finished.
                    e.Cancel = true;
                }
                else
                {
                    _worker.ReportProgress(100);
                }
            });
        }

        #region IDisposable

        public void Dispose()
        {
            if (IsBusy)
            {
                // The handlers are removed first, so a run still finishing raises no progress or
                // completion events and pushes no audit signal into the disposed subject.
                _worker.RunWorkerCompleted -= worker_RunWorkerCompleted;
                _worker.ProgressChanged -= worker_ProgressChanged;
                _worker.CancelAsync();
            }

            // Disposes the subject and its sampled subscription, which drops any audit write still
            // waiting for its window.
            _cleanup.Dispose();
        }
        #endregion
    }
}
