/*
 * Charts event counts over time for the board's selected event filters and keeps the chart in step
 * with live and stored events. Live events come in through OnNewEvents and go into a fragment
 * cache and a last-point counter. createPoints finds holes in the visible window and fetches them
 * with Processor.QueryHistoryAsync on a background task. The results come back on the main thread
 * through a subject and redraw the chart. A five-second timer moves the live edge forward, and the
 * navigation handlers move the visible window by half a screen.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.LogicalObjects.BoardParams;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.BoardEventFilter;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Chart;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.System.Video.Controllers.Monitor.BoardController.CounterBoard;
using Timer = System.Windows.Forms.Timer;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController
{
    public class CounterBoardController : BaseEventFilterBoardController
    {
        /// <summary>
        /// Timer interval in milliseconds, so the status tick runs every five seconds.
        /// </summary>
        private const int REFRESH_PERIOD = 5000;

        private readonly ICounterBoard _board;
        private readonly ICounterBoardEditor _editor;

        /// <summary>
        /// Right edge of the shown window. setLastVisibleTime clamps it to the cache's last time,
        /// and isTimeVisible overwrites it with Now while the view follows current time.
        /// </summary>
        private DateTime _lastVisibleTime;

        private readonly HistoryTimeRangeBuilder _historyTimeRangeBuilder;

        private readonly CounterBoardEventFragments _cache;
        private readonly PointsBuilder _pointsBuilder = new PointsBuilder();

        /// <summary>
        /// True while the view tracks the present. Previous clears it, and goto-current or a Next
        /// that reaches Now sets it again.
        /// </summary>
        private bool _isNowVisible = true;
        /// <summary>
        /// Only ever moves forward through setLastEventTime, and caps the end of every range that
        /// is viewed or queried.
        /// </summary>
        private DateTime _lastEventTime = DateTime.Now;

        /// <summary>
        /// Ranges requested from history. The value is false while a query runs and true once it is
        /// done. A key is removed after an error so a later createPoints can ask again, and Clear
        /// drops every key.
        /// </summary>
        private readonly ConcurrentDictionary<TimeRange, bool> _loadingRanges = new ConcurrentDictionary<TimeRange, bool>();

        private readonly LastEventCountManager _lastEventCountManager;

        private Timer _updateStatusTimer;

        /// <summary>
        /// Time of the last built chart point. It stays MinValue until a build yields points, which
        /// keeps the timer from redrawing before then.
        /// </summary>
        private DateTime _lastHistoryDate;

        protected override IBoardParams BoardParams
        {
            get
            {
                // Reads the current editor state into new params, with null in the second slot.
                return new CounterBoardParams(_editor.HidePanel, null, _editor.Filters, _editor.Factor, _editor.Interval, _editor.BoardName);
            }
        }

        /// <summary>
        /// Created lazily by createPoints and shared by every query until cancelHistoryRequests
        /// cancels, disposes and nulls it.
        /// </summary>
        private CancellationTokenSource _queryHistoryToken;

        /// <summary>
        /// One subscription per selected filter's NewEvent stream, with this controller as the
        /// observer. ClearSelectedFilters disposes it.
        /// </summary>
        private CompositeDisposable _subscriptions;

        /// <summary>
        /// Carries a whole batch of history results from the background task. Its subscriber runs
        /// on the main thread through ObserveOnMain.
        /// </summary>
        private readonly Subject<(TimeRange Range, IEventMeta[] Events)[]> _onHistoryRequestCompleted = new Subject<(TimeRange, IEventMeta[])[]>();
        private readonly Subject<Unit> _onSelectedFiltersUpdated = new Subject<Unit>();

        /// <summary>
        /// Owns the subjects and their subscriptions. The background task checks IsDisposed before
        /// it publishes.
        /// </summary>
        private readonly CompositeDisposable _cleanup = new CompositeDisposable();

        /// <summary>
        /// Written from its callers (128's CounterBoardBuilder, and BoardAppearanceLayoutController, which passes only the
        /// params), what Dispose releases and the sibling boards' constructors. A board without a container is built only
        /// to raise RequestOpenLayout, so nothing below it is set up.
        /// </summary>
        public CounterBoardController(IBoardParams boardParams, Video.Contracts.Controls.Monitor.IVideoMonitorView monitorView, IBoardContainer container, ICounterBoard board, ICounterBoardEditor editor)
            : base(boardParams, monitorView, container)
        {
            _cleanup.Add(_onHistoryRequestCompleted);
            _cleanup.Add(_onSelectedFiltersUpdated);
            if (container == null)
                return;

            _board = board;
            _editor = editor;
            _historyTimeRangeBuilder = new HistoryTimeRangeBuilder(editor, board);
            _cache = new CounterBoardEventFragments(_pointsBuilder);
            _lastEventCountManager = new LastEventCountManager(_pointsBuilder, editor, board);

            // Both handlers are marshalled to the main thread, so cache and chart updates never
            // run on the query task's thread.
            _cleanup.Add(_onHistoryRequestCompleted.ObserveOnMain().Subscribe(onHistoryRequestCompleted));
            _cleanup.Add(_onSelectedFiltersUpdated.ObserveOnMain().Subscribe(_ => onSelectedFiltersUpdated()));

            _board.GotoCurrentTimeRequest += board_GotoCurrentTimeRequest;
            _board.NextDataRequest += board_NextDataRequest;
            _board.PreviousDataRequest += board_PreviousDataRequest;
            _board.Chart.VisiblePointCountChanged += chart_VisiblePointCountChanged;
            initEditor();

            SetContent(board, editor);
            // The timer is started last, after the editor, content and handlers are in place, so
            // the first tick sees a fully built board.
            createTimer();
        }

        public override void Dispose()
        {
            // A board without a container set up none of the fields below, so only the base is
            // disposed.
            if (BoardContainer == null)
            {
                base.Dispose();
                return;
            }

            // Runs first so that results arriving from a running query are no longer published.
            _cleanup.Dispose();

            cancelHistoryRequests();
            deleteTimer();
            _lastEventCountManager.Dispose();

            _editor.FilterChanged -= editor_FilterChanged;
            _editor.AveragingIntervalChanged -= editor_AveragingIntervalChanged;
            _editor.AveragingIntervalFactorChanged -= editor_AveragingIntervalFactorChanged;

            _cache.Dispose();
            _loadingRanges.Clear();

            BoardContainer.IsAnimationActive = false;

            base.Dispose();
        }

        protected override void CancelRequested()
        {
            // The last-point counter is reset before the base applies or cancels the edit.
            _lastEventCountManager.Clear();
            base.CancelRequested();
        }

        protected override void ApplyRequested()
        {
            _lastEventCountManager.Clear();
            base.ApplyRequested();
        }

        private void createTimer()
        {
            // An existing timer is reused, but each call adds another Tick handler.
            if (_updateStatusTimer == null)
            {
                _updateStatusTimer = new Timer { Interval = REFRESH_PERIOD };
            }

            _updateStatusTimer.Tick += updateStatusTimer_Tick;
            _updateStatusTimer.Start();
        }

        /// <summary>
        /// Every five seconds this moves the live edge to Now and refreshes the last point. The
        /// chart is rebuilt only when the last point is visible and a full averaging interval has
        /// passed since the last history point.
        /// </summary>
        private void updateStatusTimer_Tick(object sender, EventArgs e)
        {
            setLastEventTime(DateTime.Now);

            var lastPointVisible = isTimeVisible(_lastEventTime);
            _board.Chart.IsLastPointVisible = lastPointVisible;
            _lastEventCountManager.Update();
            _board.Chart.LastPoint = _lastEventCountManager.LastPoint;

            if (lastPointVisible && _lastHistoryDate != DateTime.MinValue && _pointsBuilder.CheckTimeIntervalElapsed(_lastHistoryDate, _lastEventTime))
            {
                createPoints();
                setLastVisibleTime(_lastEventTime);
            }
        }

        private void setLastEventTime(DateTime time)
        {
            // The stored time never goes back, but the cache's last range is extended with the raw
            // argument.
            _lastEventTime = MathHelper.Max(time, _lastEventTime);
            _cache.ExtendLastRange(time);
        }

        private void deleteTimer()
        {
            _updateStatusTimer.Stop();
            _updateStatusTimer.Tick -= updateStatusTimer_Tick;
            _updateStatusTimer = null;
        }

        private void setLastVisibleTime(DateTime time)
        {
            var now = _cache.GetLastDateTime;
            // For example, asking for 12:10 when the cache ends at 12:05 gives 12:05.
            _lastVisibleTime = time > now ? now : time;
            // The next buttons are enabled only while more than one interval span lies between the
            // window edge and the cache end.
            _board.IsNextDataButtonsEnable = now - _lastVisibleTime > _historyTimeRangeBuilder.GetTimeSpan(1);
        }

        private void gotoCurrentTime()
        {
            setLastVisibleTime(DateTime.Now);
            _isNowVisible = true;
            createPoints();
        }

        private void board_GotoCurrentTimeRequest(object sender, EventArgs e)
        {
            gotoCurrentTime();
        }

        private void board_NextDataRequest(object sender, EventArgs e)
        {
            // Moves forward by half the visible points. With 20 visible points the shift is
            // GetTimeSpan(10), and setLastVisibleTime still clamps the result.
            setLastVisibleTime(_lastVisibleTime + _historyTimeRangeBuilder.GetTimeSpan(_board.Chart.VisiblePointCount / 2));

            if (_lastVisibleTime >= DateTime.Now)
            {
                _isNowVisible = true;
            }

            createPoints();
        }

        private void board_PreviousDataRequest(object sender, EventArgs e)
        {
            Log.Debug("board_PreviousDataRequest");
            // Moves back by half a screen and stops following the present, so live events no
            // longer drag the window.
            setLastVisibleTime(_lastVisibleTime - _historyTimeRangeBuilder.GetTimeSpan(_board.Chart.VisiblePointCount / 2));

            _isNowVisible = false;

            createPoints();
        }

        private void chart_VisiblePointCountChanged(object sender, EventArgs e)
        {
            createPoints();
        }

        protected override void ApplyBoardParams(IBoardParams boardParams)
        {
            // In-flight queries for the old settings are cancelled before anything else changes.
            cancelHistoryRequests();
            _lastEventCountManager.Clear();

            boardParams = TemplateController.UpdateBoardParams(BoardType, boardParams);
            base.ApplyBoardParams(boardParams);

            _editor.BoardName = boardParams.Name;
            _board.BoardTitle = StringResources.CounterBoardEditor_Title;

            var counterBoardParams = boardParams as ICounterBoardParams;
            if (counterBoardParams == null)
            {
                _editor.Interval = AveragingIntervalType.FiveMinutes;
                _editor.Factor = 1;
                _editor.InitFilters(Enumerable.Empty<EventFilterQuery>());
                SetSelectedFilters(Enumerable.Empty<EventFilterQuery>());
            }
            else
            {
                _editor.Interval = counterBoardParams.AveragingIntervalType;
                _editor.Factor = counterBoardParams.Factor;
                _editor.InitFilters(counterBoardParams.EventQueries);
                SetSelectedFilters(counterBoardParams.EventQueries);
                // A non-empty saved name replaces the default localized title.
                if (!String.IsNullOrEmpty(counterBoardParams.Name))
                {
                    _editor.BoardName = _board.BoardTitle = counterBoardParams.Name;
                }
            }

            _pointsBuilder.IntervalType = _editor.Interval;

            // The cache and the loading marks are emptied, so the next createPoints treats the
            // whole window as holes and reloads it.
            _cache.Clear();
            _loadingRanges.Clear();

            setLastEventTime(DateTime.Now);
        }

        private void cancelHistoryRequests()
        {
            if (_queryHistoryToken == null) return;

            _queryHistoryToken.Cancel();
            _queryHistoryToken.Dispose();
            // Nulling the source lets createPoints build a fresh, uncancelled one.
            _queryHistoryToken = null;
        }

        private TimeRange getRangeToViewWithEndCorrection()
        {
            var forHistoryTimeBoundaries = _historyTimeRangeBuilder.GetTimeRange(_lastVisibleTime);
            // Both ends are widened to whole interval boundaries, and the end is then cut back to
            // _lastEventTime so no future time is requested.
            var beginTime = _pointsBuilder.GetIntervalRangeFor(forHistoryTimeBoundaries.Begin).Begin;
            var endTime = _pointsBuilder.GetIntervalRangeFor(forHistoryTimeBoundaries.End).End;
            forHistoryTimeBoundaries = new TimeRange(beginTime, endTime);
            if (forHistoryTimeBoundaries.End > _lastEventTime)
            {
                forHistoryTimeBoundaries = new TimeRange(forHistoryTimeBoundaries.Begin, _lastEventTime);
            }
            return forHistoryTimeBoundaries;
        }

        private void editor_FilterChanged(object sender, DataEventArgs<EventFilterQuery> e)
        {
            // Looks up matching filters for the query being edited and hands them back to the
            // editor as options.
            _editor.SetFilterOptions(Processor.SearchEventFilters(e.Data));
        }

        private void onHistoryRequestCompleted(IList<(TimeRange Range, IEventMeta[] Events)> events)
        {
            // Results that arrive after disposal, or an empty batch, are ignored.
            if (BoardContainer == null || IsDisposed || !events.Any()) return;

            events.ForEach(item =>
            {
                // Each fragment is guarded on its own, so one bad range does not stop the rest
                // from being cached.
                try
                {
                    _cache.Add(item.Range, item.Events);
                    _lastEventCountManager.Update(item.Range, item.Events);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, $"Error onHistoryRequestCompleted for timeRange {item.Range}");
                }
            });

            // Redraws, or asks again for any holes still open, for example ranges whose failed
            // query removed their loading mark.
            createPoints();
        }

        protected override void OnNewEvents(ISystemEvent[] events)
        {
            if (!events.Any()) return;

            // A board that needs hiding first jumps back to the current time.
            if (BoardContainer.IsHideNeeded)
            {
                gotoCurrentTime();
            }

            var sortedEvents =
                events.Select(ev => ev.Meta).OrderBy(ev => ev.EventTime).ToArray();

            // The events are sorted so the last one is the newest. Its time is capped at Now, so a
            // future timestamp cannot push the live edge ahead.
            var newEventTime = MathHelper.Min(sortedEvents.Last().EventTime, DateTime.Now);

            setLastEventTime(newEventTime);

            sortedEvents.ForEach(eventItem =>
            {
                _cache.Add(eventItem);
            });

            _lastEventCountManager.AddNewEvents(sortedEvents);

            _board.Chart.IsLastPointVisible = isTimeVisible(newEventTime);
            _board.Chart.LastPoint = _lastEventCountManager.LastPoint;

            // The chart is redrawn and the window moved only when the new point falls inside the
            // view.
            if (_board.Chart.IsLastPointVisible)
            {
                createPoints();

                setLastVisibleTime(newEventTime);
            }
        }

        /// <summary>
        /// Has a side effect: while following the present, it writes Now into _lastVisibleTime. It
        /// returns true when the time is less than one interval after the edge. With a 5-minute
        /// interval and an edge at 12:00, 12:04 is visible and 12:06 is not. Any earlier time is
        /// visible too.
        /// </summary>
        private bool isTimeVisible(DateTime time)
        {
            var lastVisibleTime = _lastVisibleTime;
            if (_isNowVisible)
            {
                lastVisibleTime = DateTime.Now;
                _lastVisibleTime = lastVisibleTime;
            }

            return time - lastVisibleTime < TimeSpan.FromMinutes(_historyTimeRangeBuilder.GetTimeSpanForIntervalInMinutes());
        }

        /// <summary>
        /// A factor change only rescales, so the cached events are reused.
        /// </summary>
        private void editor_AveragingIntervalFactorChanged(object sender, EventArgs e)
        {
            createPoints();
        }

        /// <summary>
        /// An interval change makes the cached fragments and loading marks invalid, so both are
        /// dropped. Nothing is redrawn here.
        /// </summary>
        private void editor_AveragingIntervalChanged(object sender, EventArgs e)
        {
            _pointsBuilder.IntervalType = _editor.Interval;
            _cache.Clear();
            _loadingRanges.Clear();
        }

        protected override void OnSelectedFiltersSet()
        {
            _subscriptions = new CompositeDisposable(SelectedFilters.Select(filter => filter.NewEvent.Subscribe(this)));

            // Signals through the subject so the redraw runs on the main thread.
            _onSelectedFiltersUpdated.OnNext(Unit.Default);
        }

        private void onSelectedFiltersUpdated()
        {
            createPoints();
        }


        protected override void ClearSelectedFilters()
        {
            // The per-filter subscriptions are dropped before the base clears the filter list.
            _subscriptions.Dispose();

            base.ClearSelectedFilters();
        }

        /// <summary>
        /// Queries each part of the holes that is not already loading or loaded, with all parts
        /// running at once on a background task.
        /// </summary>
        private void queryHistory(IEnumerable<TimeRange> holes, CancellationToken token, TimeSpan rangeSeparator)
        {
            if (SelectedFilters == null || token.IsCancellationRequested)
            {
                return;
            }

            var ranges = _loadingRanges.Keys.ToList();
            // Holes are split around the known ranges. Empty and zero-length pieces, exact matches
            // of known ranges and duplicates are dropped.
            var holesToLoad =
                holes
                .SelectMany(hole => hole.GetNotIntersectedIntervalsWith(ranges))
                .Where(r => !r.IsEmpty() && r.Begin != r.End && !ranges.Contains(r))
                .Distinct()
                .ToArray();

            if (!holesToLoad.Any()) return;

            // Each range is marked as loading before the task starts, so a createPoints in the
            // meantime will not request it again.
            holesToLoad.ForEach(hole => _loadingRanges.TryAdd(hole, false));

            Task.Run(async () =>
            {
                try
                {
                    var events = await Task.WhenAll(holesToLoad.Select(async timeRange =>
                    {
                        var traceId = Log.GetNextTraceId();
                        var range = timeRange.ToShortString();

                        try
                        {
                            Log.Debug(traceId + " QueryHistory begin. Create query timeRange=" + range);

                            var evs = await Processor.QueryHistoryAsync(token, timeRange, SelectedFilters, rangeSeparator).ConfigureAwait(false);

                            if (!token.IsCancellationRequested)
                            {
                                // Marks the range as done. A false-to-true update only succeeds
                                // while the key is still present.
                                _loadingRanges.TryUpdate(timeRange, true, false);

                                // Duplicate events returned by the query are removed.
                                var allEvents = evs.Distinct().ToArray();

                                Log.Debug($"{traceId} QueryHistory completed. TimeRange={range}, count={allEvents.Count()}");

                                return (timeRange, allEvents.Select(e => e.Meta).ToArray());
                            }
                        }
                        catch (Exception ex)
                        {
                            // A gRPC cancellation counts as done, so the range is not asked for
                            // again. Other errors remove the mark so the range can be retried.
                            if (ex is RpcException exception && exception.StatusCode == StatusCode.Cancelled)
                            {
                                Log.Warn(ex, traceId + " QueryHistory canceled: timeRange=" + range);
                                _loadingRanges.TryUpdate(timeRange, true, false);
                            }
                            else
                            {
                                Log.Error(ex, traceId + " QueryHistory error: timeRange " + range);
                                _loadingRanges.TryRemove(timeRange, out _);
                            }
                        }

                        return (timeRange, Array.Empty<IEventMeta>());
                    })).ConfigureAwait(false);

                    // if disposed nothing will happen
                    if (!_cleanup.IsDisposed)
                    {
                        // All ranges are published as one batch, so the chart redraws once.
                        _onHistoryRequestCompleted.OnNext(events);
                    }
                }
                catch (Exception ex)
                {
                    // Failures outside the per-range handling clear every mark from this batch so
                    // the ranges can be retried.
                    Log.Error(ex, "QueryHistory error");
                    // release all locks
                    holesToLoad.ForEach(range => _loadingRanges.TryRemove(range, out _));
                }
            }, token);
        }

        /// <summary>
        /// Picks the piece size for holes and queries. For example, 40 minutes gives one hour, 30
        /// hours gives 30 hours, and 50 hours gives one day. The casts truncate, so day pieces
        /// start only from two whole days.
        /// </summary>
        private TimeSpan getRangeSeparator(TimeRange range)
        {
            var span = range.Span;
            if ((int)span.TotalHours == 0)
            {
                return TimeSpan.FromHours(1);
            }
            // more 1 day data show by day
            if ((int)span.TotalDays > 1)
            {
                return TimeSpan.FromDays(1);
            }
            return span;
        }

        private void createPoints()
        {
            // Nothing can be drawn with zero visible points.
            if (_board.Chart.VisiblePointCount == 0) return;

            var rangeToView = getRangeToViewWithEndCorrection();
            var holeSeparator = getRangeSeparator(rangeToView);
            IList<TimeRange> holes = _cache.GetHoles(rangeToView, holeSeparator);
            // While any hole is open, the chart keeps its old points and only queries are started.
            // The redraw happens when the results arrive.
            if (holes.Count > 0)
            {
                if (_queryHistoryToken == null) _queryHistoryToken = new CancellationTokenSource();
                queryHistory(holes, _queryHistoryToken.Token, holeSeparator);
            }
            else
            {
                var data = _cache.GetMessagesFor(rangeToView);
                var chartPoints = _pointsBuilder.BuildHistory(rangeToView, data, _editor.Factor);
                if (chartPoints.Count > 0)
                {
                    // The last point's time is kept for the timer's interval-elapsed check.
                    _lastHistoryDate = chartPoints[chartPoints.Count - 1].Time;
                }

                _board.Chart.IsLastPointVisible = isTimeVisible(DateTime.Now);
                _board.Chart.LastPoint = _lastEventCountManager.LastPoint;
                _board.Chart.Points = chartPoints;
            }

            // The loading indicator stays on while any range is still marked false.
            _board.IsLoadingInProgress = _loadingRanges.Any(r => !r.Value);
        }

        private void initEditor()
        {
            // These three handlers are removed again in Dispose.
            _editor.FilterChanged += editor_FilterChanged;

            _editor.AveragingIntervalChanged += editor_AveragingIntervalChanged;
            _editor.AveragingIntervalFactorChanged += editor_AveragingIntervalFactorChanged;
        }
    }
}
