/*
 * Drives a board that lists system events and loads their thumbnails. Live events from the
 * selected filters arrive through OnNext and OnNewEvents and are held in a pending list until
 * addEvents can hand them to the view controller. History is loaded by loadHistoryEvents,
 * queryHistory and onHistoryRequestCompleted, which walk back from now in two-hour windows and may
 * chain further windows until the board is full or the initial history begin is reached. While the
 * selected channel is in Play or PostPlay, live events are dropped and history follows the archive
 * position through _timeRange instead. Visible views get camera adapters looked up in batches and
 * archive image requests sent through an ImagesReceiver, and these requests are cancelled when
 * views are hidden, minimised or removed. Each history request has its own cancellation token, so
 * a newer request makes the completion of an older one do nothing.
 */
using Norvivio.Bl.Events;
using EEventType = Norvivio.Bl.Events.EEventType;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Model.SystemEvents;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.BoardEventFilter;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Controls.Boards;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Controls.Monitor.Board;
using DRAREREX.System.Video.Factories.Contracts;
using DRAREREX.System.Video.OpenGL.Archive;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController
{
    public class EventBoardController : BaseEventFilterBoardController
    {
        /// <summary>
        /// Batch and quiet window, in milliseconds, used by the three subject pipelines set up in
        /// the constructor.
        /// </summary>
        private const int WAIT_MILLISECONDS = 500;

        /// <summary>
        /// Also the minimum span that the more-events button widens an archive-mode range to.
        /// </summary>
        private readonly TimeSpan MAX_HOURS_TO_LOAD;
        private readonly IEventBoard _board;
        private readonly IEventViewController _viewController;
        private readonly IEventBoardEditor _editor;
        /// <summary>
        /// Live events held back while the board is hidden, scrolled away from the top or loading;
        /// addEvents keeps this list sorted and capped at _maxEventsCount.
        /// </summary>
        private readonly List<ISystemEvent> _newEvents = new List<ISystemEvent>();
        /// <summary>
        /// Negative, so adding it to DateTime.Now gives the start of the first history window.
        /// </summary>
        private readonly TimeSpan _requestHistorySpan;
        private readonly ImagesReceiver _imagesReceiver;
        private IArchiveController _archiveController;
        private IVideoChannel _lastSelectedChannel;
        /// <summary>
        /// Source for the history request in flight; it is replaced on each loadHistoryEvents, so a
        /// completion that carries an older token is ignored.
        /// </summary>
        private CancellationTokenSource _queryHistoryToken;
        /// <summary>
        /// This board's subscriptions, as observer, to each selected filter's NewEvent stream;
        /// rebuilt in OnSelectedFiltersSet and disposed in ClearSelectedFilters.
        /// </summary>
        private CompositeDisposable _subscriptions;
        /// <summary>
        /// Snapshot of the board's events taken before a filter change; whatever history does not
        /// return again is removed in setLoadingFinished.
        /// </summary>
        private List<ISystemEvent> _oldEvents;
        /// <summary>
        /// Owns the subjects, the Rx pipelines and the detach action for two board handlers; it is
        /// disposed first in Dispose.
        /// </summary>
        private readonly CompositeDisposable _cleanup = new CompositeDisposable();
        private readonly Subject<EventView> _onLoadCameraRequested = new Subject<EventView>();
        private readonly Subject<EventView> _onVisibleElementsUpdated = new Subject<EventView>();
        private readonly Subject<Unit> _onSelectedFiltersUpdated = new Subject<Unit>();
        /// <summary>
        /// True while the selected channel is in Play or PostPlay; OnNext then drops live events.
        /// </summary>
        private bool _archiveMode;
        /// <summary>
        /// Window to load in archive mode; null in live mode, where loadHistoryEvents falls back to
        /// GetNextRangeForLoad.
        /// </summary>
        private TimeRange? _timeRange;
        /// <summary>
        /// Start of the oldest live-mode window requested so far; DateTime.MinValue means that no
        /// window has been requested yet.
        /// </summary>
        private DateTime _historyBegin;
        /// <summary>
        /// History begin read from the board params; chained loads stop once _historyBegin reaches
        /// it, and MinValue disables chaining.
        /// </summary>
        private DateTime _historyBeginInitial;
        private readonly int _maxEventsCount;

        /// <summary>
        /// Written from its callers (128's EventBoardBuilder, and BoardAppearanceLayoutController, which passes only the
        /// params) and the fields it sets. The base constructor of a board without a container already applies the
        /// params' event queries (their OnSelectedFiltersSet reaches the subjects above, hence their initializers); such
        /// a board is built only to raise RequestOpenLayout, so nothing below it is set up.
        /// </summary>
        public EventBoardController(IBoardParams boardParams, IVideoMonitorView monitorView, IBoardContainer container, IEventBoard board, IEventBoardEditor editor, IVideoControlsFactory factory)
            : base(boardParams, monitorView, container)
        {
            // Each backward step of the history, and the first window back from now (the 2 h of the step's example).
            MAX_HOURS_TO_LOAD = TimeSpan.FromHours(2);
            // Example: at 12:00 the first live window is 10:00–12:00.
            _requestHistorySpan = -MAX_HOURS_TO_LOAD;
            _maxEventsCount = BlProvider.MainConfigurationManager.UIOptions.MaxEventsCount;
            _oldEvents = new List<ISystemEvent>();
            _cleanup.Add(_onLoadCameraRequested);
            _cleanup.Add(_onVisibleElementsUpdated);
            _cleanup.Add(_onSelectedFiltersUpdated);
            if(container == null)
                return;

            _board = board;
            _editor = editor;
            _viewController = new EventViewController(board, factory);
            _imagesReceiver = new ImagesReceiver("EVB");
            _imagesReceiver.Images += imagesReceiver_ImagesReceived;

            // Camera lookups and image requests are gathered in batches; filter changes settle before history loads.
            _cleanup.Add(_onLoadCameraRequested
                .Buffer(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS))
                .Where(b => b.Count > 0)
                .Subscribe(b => _ = loadCameraAdaptersAsync(b)));
            // Distinct drops views that were queued more than once within the same 500 ms batch.
            _cleanup.Add(_onVisibleElementsUpdated
                .Buffer(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS))
                .Where(b => b.Count > 0)
                .ObserveOnMain()
                .Subscribe(b => updateVisibleElements(b.Distinct().ToArray())));
            // Throttle lets only the last filter change, after 500 ms without another change,
            // trigger a history reload.
            _cleanup.Add(_onSelectedFiltersUpdated
                .Throttle(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS))
                .ObserveOnMain()
                .Subscribe(_ => onSelectedFiltersUpdated()));

            _board.VisibleChanged += board_VisibleChanged;
            _board.VisibleElementsChanged += board_VisibleElementsChanged;
            _board.ViewStateChanged += board_ViewStateChanged;
            _board.ScrollUpButton.VisibleChanged += board_ScrollUpButton_VisibleChanged;
            _board.ScrollPerformed += board_ScrollPerformed;
            _board.MoreEventsButton.MouseClick += moreEventsButton_Click;
            // Only these two handlers are detached through _cleanup; the remaining board, editor
            // and view-controller handlers are detached in Dispose.
            _cleanup.Add(Disposable.Create(() =>
            {
                _board.ScrollPerformed -= board_ScrollPerformed;
                _board.MoreEventsButton.MouseClick -= moreEventsButton_Click;
            }));
            _editor.ViewStateChanged += editor_ViewStateChanged;
            _editor.FilterChanged += editor_FilterChanged;
            _viewController.EventSelected += viewController_EventSelected;
            _viewController.EventDoubleClicked += viewController_EventDoubleClicked;

            SetContent(board, editor);
        }

        /// <summary>
        /// SetSelectedFilters reads _archiveController.CurrentPosition whenever _archiveMode is
        /// true, so this must have been called before the channel enters archive mode.
        /// </summary>
        public void SetArchiveController(IArchiveController archiveController)
        {
            _archiveController = archiveController;
            // Position updates are collected in three-second batches, and only the last position
            // in each batch is used.
            _cleanup.Add(Observable
                .FromEventPattern<DataEventHandler<DateTime>, DataEventArgs<DateTime>>(e => _archiveController.ArchivePositionUpdated += e,
                    e => _archiveController.ArchivePositionUpdated -= e)
                .Buffer(TimeSpan.FromSeconds(3))
                .Where(b => b.Count > 0)
                .ObserveOnMain()
                .Subscribe(p =>
                {
                    var dt = p.Last().EventArgs.Data;

                    // The range moves only when playback has passed the end of the active range;
                    // earlier positions leave it unchanged. Example: range 10:00–10:15 and
                    // position 10:17 give the range 10:15–10:17, so only the new stretch is
                    // loaded.
                    if(!_timeRange.HasValue || dt < _timeRange.Value.End)
                    { return; }

                    _timeRange = new TimeRange(_timeRange.Value.End, dt);
                    loadHistoryEvents();
                }));
        }

        public override void Dispose()
        {
            // Disposed first so that no buffered pipeline or position callback runs during the
            // rest of the teardown.
            _cleanup.Dispose();

            _archiveController = null;
            unsubscribeFromSelectedChannel();
            _lastSelectedChannel = null;

            // A board without a container never attached the handlers below, so only the base is
            // disposed.
            if(BoardContainer == null)
            {
                base.Dispose();
                return;
            }

            // Cancelling makes any pending completion or failure callback return early, because
            // each one checks its token.
            if(_queryHistoryToken != null)
            {
                _queryHistoryToken.Cancel();
                _queryHistoryToken.Dispose();
                _queryHistoryToken = null;
            }

            _board.VisibleChanged -= board_VisibleChanged;
            _board.VisibleElementsChanged -= board_VisibleElementsChanged;
            _board.ViewStateChanged -= board_ViewStateChanged;
            _board.ScrollUpButton.VisibleChanged -= board_ScrollUpButton_VisibleChanged;
            _editor.ViewStateChanged -= editor_ViewStateChanged;
            _editor.FilterChanged -= editor_FilterChanged;
            _viewController.EventSelected -= viewController_EventSelected;
            _viewController.EventDoubleClicked -= viewController_EventDoubleClicked;
            _viewController.Dispose();

            releaseImageCache();

            base.Dispose();
        }

        /// <summary>
        /// Rebinds to the currently selected channel, so archive mode is recomputed before the
        /// filters are applied.
        /// </summary>
        public void SetSelectedFilters(IEnumerable<EventFilterQuery> filterQueries)
        {
            unsubscribeFromSelectedChannel();
            _lastSelectedChannel = MonitorView.ChannelCollection.SelectedChannel;
            if(_lastSelectedChannel != null)
            {
                _lastSelectedChannel.StateController.StateChanged += selectedChannel_StateChanged;
                updateArchiveMode();
            }

            // The snapshot is taken before base.SetSelectedFilters, so setLoadingFinished can
            // later remove events that the new filters no longer yield.
            _oldEvents = _viewController.EventList.ToList();

            base.SetSelectedFilters(filterQueries);

            // In live mode, or before any archive position is known, the old events stay on the
            // board until a later history load completes.
            if(!_archiveMode || _archiveController.CurrentPosition == DateTime.MinValue)
            {
                return;
            }

            releaseCachedImagesFor(_viewController.GetViewsByEvents(_oldEvents).ToArray());
            _viewController.SetEventList(null);
            _oldEvents.Clear();
            // Archive mode clears the board at once and loads the 15 minutes up to the archive
            // position. Example: position 14:30 gives 14:15–14:30.
            _timeRange = new TimeRange(_archiveController.CurrentPosition.AddMinutes(-15), _archiveController.CurrentPosition);
            loadHistoryEvents();
        }


        public override void OnNext(ISystemEvent e)
        {
            // In archive mode the board shows archive history, so live events are not passed to
            // the base.
            if(_archiveMode)
            { return; }

            base.OnNext(e);
        }

        private void board_ScrollPerformed(object sender, EventArgs e)
        {
            updateMoreEventsButtonVisibility();
        }

        private void updateMoreEventsButtonVisibility()
        {
            // The button is shown only when the board is below its cap, nothing is loading, and
            // the list cannot scroll further down.
            var canLoadEvents = _board.Count < _maxEventsCount && !_board.IsLoadingInProgress && !_board.CanScrollDown();
            _board.SetMoreEventButtonsVisibility(canLoadEvents);
        }

        /// <summary>
        /// Rebuilt from the editor's current state each time it is read.
        /// </summary>
        protected override IBoardParams BoardParams => new EventBoardParams(
            _editor.HidePanel,
            _editor.BoardName,
            _editor.Filters,
            _editor.StrictFilteringFlag);

        protected override void ApplyBoardParams(IBoardParams boardParams)
        {
            // The template's version of the params is applied, not the version passed in.
            boardParams = TemplateController.UpdateBoardParams(BoardType, boardParams);
            base.ApplyBoardParams(boardParams);

            _editor.BoardName = boardParams.Name;
            _board.BoardTitle = StringResources.EventBoardEditor_Title;

            if(!(boardParams is IEventBoardParams p))
                { return; }

            // When the params carry no history begin, the previous _historyBeginInitial stays in
            // place.
            if(Processor.TryGetHistoryBegin(p, out var historyBegin))
            { _historyBeginInitial = historyBegin; }

            _editor.StrictFilteringFlag = p.StrictFilteringFlag;

            // The editor is given the queries before they are selected, and the list is cleared
            // afterwards, so _oldEvents still holds the previous events and their image requests
            // are cancelled once loading finishes.
            _editor.InitFilters(p.EventQueries);

            SetSelectedFilters(p.EventQueries);

            _viewController.SetEventList(null);

            if(!p.Name.IsNullOrEmpty())
            {
                _editor.BoardName = p.Name;
                _board.BoardTitle = p.Name;
            }
        }

        private void releaseImageCache()
        {
            if(_imagesReceiver != null)
            {
                _imagesReceiver.Images -= imagesReceiver_ImagesReceived;
                _imagesReceiver.Dispose();
            }
        }

        private void editor_FilterChanged(object sender, DataEventArgs<EventFilterQuery> e)
        {
            // The editor's current query is used to search for matching filter options, which are
            // then offered back to the editor.
            _editor.SetFilterOptions(Processor.SearchEventFilters(e.Data));
        }

        private void board_ScrollUpButton_VisibleChanged(object sender, EventArgs e)
        {
            onVisibilityChanged();
        }

        protected override void OnNewEvents(ISystemEvent[] events)
        {
            if(BoardContainer == null)
                return;

            // Updated before addEvents, which flushes pending events only when the scroll-up
            // button is hidden, that is, when the view is at the top.
            _board.ScrollUpButton.IsVisible = _board.CanScrollUp();

            addEvents(events);
        }

        private void onVisibilityChanged()
        {
            if(_board.IsVisible && !Processor.IsFiltersLoaded)
            {
                _board.IsLoadingInProgress = true;
            }

            // An empty array adds nothing but retries flushing the pending events now that the
            // visibility has changed.
            addEvents([]);
        }

        /// <summary>
        /// Example: with a cap of 100, 95 pending events and 10 new ones that are not yet shown,
        /// the 105 sorted events are cut back to the first 100. The pending list is cleared only
        /// when updateHistoryRange accepts it; otherwise it waits for the next call.
        /// </summary>
        private void addEvents(ISystemEvent[] events)
        {
            var eventsForAdd = events.Except(_newEvents);
            eventsForAdd = eventsForAdd.Except(_viewController.EventList.ToList());
            _newEvents.AddRange(eventsForAdd);
            _newEvents.Sort();

            if(_newEvents.Count > _maxEventsCount)
                _newEvents.RemoveRange(_maxEventsCount, _newEvents.Count - _maxEventsCount);

            if(_board.IsVisible && !_board.ScrollUpButton.IsVisible && updateHistoryRange([.. _newEvents]))
                _newEvents.Clear();
        }

        /// <summary>
        /// Analytics events are filtered out of the live streams. Resetting _historyBegin makes the
        /// next GetNextRangeForLoad start again from now.
        /// </summary>
        protected override void OnSelectedFiltersSet()
        {
            _subscriptions = new CompositeDisposable(
                SelectedFilters == null
                    ? Enumerable.Empty<IDisposable>()
                    : SelectedFilters.Select(
                        filter => filter.NewEvent
                            .Where(filterEvents)
                            .Subscribe(this)));

            _historyBegin = DateTime.MinValue;
            _onSelectedFiltersUpdated.OnNext(Unit.Default);
        }

        private void onSelectedFiltersUpdated()
        {
            loadHistoryEvents();
        }

        protected override void ClearSelectedFilters()
        {
            _subscriptions?.Dispose();
            base.ClearSelectedFilters();
        }

        /// <summary>
        /// Example: the first call at 12:00 gives 10:00–12:00, and the next gives 08:00–10:00. If
        /// _historyBeginInitial is 09:00, which lies inside that step, the step is clamped to
        /// 09:00–10:00. The history begin stored in the params is then moved back when the new
        /// start is earlier or none is stored.
        /// </summary>
        private TimeRange GetNextRangeForLoad()
        {
            TimeRange range;

            if(_historyBegin == DateTime.MinValue)
            {
                _historyBegin = DateTime.Now.Add(_requestHistorySpan);
                range = new TimeRange(_historyBegin, DateTime.Now);
            }
            else
            {
                var prevHistoryBegin = _historyBegin;

                var newHistoryBegin = _historyBegin.Add(-MAX_HOURS_TO_LOAD);
                _historyBegin = newHistoryBegin < _historyBeginInitial && _historyBeginInitial < prevHistoryBegin
                    ? _historyBeginInitial
                    : newHistoryBegin;

                range = new TimeRange(_historyBegin, prevHistoryBegin);
            }

            if(!Processor.TryGetHistoryBegin((IEventBoardParams)InitParams, out var historyBegin)
                || historyBegin > _historyBegin)
                {
                    Processor.UpdateHistoryBegin((IEventBoardParams)InitParams, _historyBegin);
                }

            return range;
        }

        /// <summary>
        /// Cancels any request still running, so only the newest request's result reaches the
        /// board.
        /// </summary>
        private void loadHistoryEvents()
        {
            _board.IsLoadingInProgress = true;
            updateMoreEventsButtonVisibility();

            if(_queryHistoryToken != null)
            {
                _queryHistoryToken.Cancel();
                _queryHistoryToken.Dispose();
            }

            _queryHistoryToken = new CancellationTokenSource();
            // An archive-mode range takes priority; in live mode the next older window is computed
            // and _historyBegin advances.
            var loadRange = _timeRange ?? GetNextRangeForLoad();
            Log.Info($"Initiated history request, range = {loadRange}");
            queryHistory(loadRange, _queryHistoryToken.Token);
        }

        private void queryHistory(TimeRange loadRange, CancellationToken token)
        {
            // Without filters the request completes at once with no events, so the loading state
            // still ends.
            if(SelectedFilters == null)
            {
                onHistoryRequestCompleted(token, loadRange, []);
                return;
            }

            // Task.Run with an already cancelled token does not start the delegate.
            _ = Task.Run(async () =>
            {
                try
                {
                    var events = await Processor
                        .QueryHistoryAsync(token, loadRange, SelectedFilters)
                        .ConfigureAwait(false);

                    if(token.IsCancellationRequested)
                        return;

                    onHistoryRequestCompleted(token, loadRange, events);
                }
                catch(Grpc.Core.RpcException ex)
                {
                    // A gRPC cancellation follows a cancelled token, so the loading state is left
                    // to the newer request.
                    if(ex.Status.StatusCode == Grpc.Core.StatusCode.Cancelled)
                    { return; /*Cancelled.  Normal state. */}

                    Log.Error(ex, "queryHistory error");
                    onHistoryRequestFailed(token);
                }
                catch(Exception ex)
                {
                    if(token.IsCancellationRequested)
                        return;

                    Log.Error(ex, "queryHistory error");
                    onHistoryRequestFailed(token);
                }
            }, token);
        }

        /// <summary>
        /// The token is checked again on the UI thread, because a newer request may have started
        /// before this callback runs.
        /// </summary>
        private void onHistoryRequestFailed(CancellationToken token)
        {
            if(BoardContainer == null || IsDisposed)
                return;

            CallHelper.AsyncMarshalToUiIfRequired(() =>
            {
                if(token.IsCancellationRequested)
                    return;

                _board.IsLoadingInProgress = false;
                updateMoreEventsButtonVisibility();
            });
        }

        /// <summary>
        /// Drops the pre-filter-change events that history did not return again and cancels their
        /// image requests, then ends the loading state.
        /// </summary>
        private void setLoadingFinished()
        {
            if(_oldEvents.Any())
            {
                releaseCachedImagesFor(_viewController.GetViewsByEvents(_oldEvents).ToArray());
                setEventList(_viewController.EventList.Except(_oldEvents));
                _oldEvents.Clear();
            }

            _board.IsLoadingInProgress = false;
            updateMoreEventsButtonVisibility();
        }

        /// <summary>
        /// Events are ordered by their own comparison and capped. A hidden board routes them into
        /// the pending list instead, which flushes when the board becomes visible.
        /// </summary>
        private void setEventList(IEnumerable<ISystemEvent> events)
        {
            events = events
                .OrderBy(ev => ev)
                .Take(_maxEventsCount);

            if(_board.IsVisible)
            {
                _viewController.SetEventList(events);
                return;
            }

            addEvents([.. events]);
        }

        private void updateArchiveMode()
        {
            // Leaving archive mode clears _timeRange, so later loads go back to live-mode windows.
            _archiveMode = _lastSelectedChannel.State.In(VideoChannelStateType.PostPlay, VideoChannelStateType.Play);
            if(!_archiveMode)
                _timeRange = null;
        }

        private bool filterEvents(ISystemEvent systemEvent)
            => systemEvent.EventType != EEventType.Analytics;

        /// <summary>
        /// Example: with a cap of 100, 60 events on the board and 70 new events from history, only
        /// 40 are added. Old events that history returned again are kept by removing them from
        /// _oldEvents.
        /// </summary>
        private void onHistoryRequestCompleted(CancellationToken token, TimeRange range, IEnumerable<ISystemEvent> events)
        {
            if(BoardContainer == null || events == null || IsDisposed)
                return;

            CallHelper.AsyncMarshalToUiIfRequired(() =>
            {
                if(token.IsCancellationRequested)
                    return;


                events = HideAuditEventsIfStrictFiltering(events).ToList();
                if(_oldEvents.Any())
                    _oldEvents = _oldEvents.Except(events).ToList();

                try
                {
                    var boardEvents = _viewController.EventList.ToList();
                    events = events.Except(boardEvents).Take(_maxEventsCount - boardEvents.Count).ToList();
                    Log.Info($"History request completed. requestedRange = {range}, eventsAdded = {events.Count()}, boardEvents = {boardEvents.Count}");
                    setEventList(events.Concat(boardEvents));

                    // While the board is below its cap and the initial history begin has not been
                    // reached, the next older window is queried with the same token. The loading
                    // state therefore stays on, and a newer loadHistoryEvents cancels the whole
                    // chain.
                    if(events.Count() + boardEvents.Count < _maxEventsCount && _historyBeginInitial != DateTime.MinValue && _historyBegin > _historyBeginInitial)
                    {
                        var loadRange = GetNextRangeForLoad();
                        Log.Info($"Initiated history request, next range = {loadRange}");
                        queryHistory(loadRange, token);
                        return;
                    }

                    setLoadingFinished();
                }
                catch(Exception e) { Log.Error(e, "History requestCompletedAsync"); }
            });
        }

        private void unsubscribeFromSelectedChannel()
        {
            if(_lastSelectedChannel == null)
                return;

            _lastSelectedChannel.StateController.StateChanged -= selectedChannel_StateChanged;
        }

        private void viewController_EventDoubleClicked(object sender, DataEventArgs<ISystemEvent> e)
        {
            OnObjectDoubleClicked(e.Data);
        }

        private void viewController_EventSelected(object sender, DataEventArgs<ISystemEvent> e)
        {
            // A selected view whose thumbnail is PreLoaded has its content cleared and is passed
            // through updateVisibleElements again.
            var view = _viewController.FindEvent(em => ((EventView)em).Event.Id == e.Data.Id) as EventView;
            if(view != null && view.ArchiveState == Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.ThumbnailArchiveState.PreLoaded)
            {
                view.ClearContent();
                updateVisibleElements([view], false);
            }

            OnObjectClicked(e.Data);
        }

        /// <summary>
        /// Example in archive mode: 10:15–10:17 is widened to 08:17–10:17, and a range of two hours
        /// or more is shifted back to 06:17–08:17. In live mode _timeRange is null, so the next
        /// older window is loaded.
        /// </summary>
        private void moreEventsButton_Click(object sender, EventArgs e)
        {
            if(_timeRange.HasValue)
            {
                if(_timeRange.Value.Span < MAX_HOURS_TO_LOAD)
                {
                    var tr = _timeRange.Value;
                    tr.Begin = tr.End - MAX_HOURS_TO_LOAD;
                    _timeRange = tr;
                }
                else
                {
                    _timeRange = _timeRange.Value.Shift(-MAX_HOURS_TO_LOAD);
                }
            }

            loadHistoryEvents();
        }

        private void imagesReceiver_ImagesReceived(object sender, DataEventArgs<IEnumerable<ImagesReceiver.ImageResult>> e)
        {
            _viewController.UpdateImages((IEnumerable<IImageResult>)e.Data);
        }

        private void board_ViewStateChanged(object sender, DataEventArgs<BoardViewState> e)
        {
            _viewController.SetViewState(e.Data);
            // Minimising the board cancels the image requests of its visible views.
            updateVisibleElementsChanged(_viewController.VisibleEventViewList, _board.ViewState == BoardViewState.Minimized);
        }

        private void board_VisibleChanged(object sender, EventArgs e)
        {
            if(_board.ViewState != BoardViewState.Minimized)
                updateVisibleElementsChanged(_viewController.VisibleEventViewList, !_board.IsVisible);

            // A hidden board cancels pending images and stops following channel state. Once it is
            // shown again it resubscribes and recomputes archive mode, since the state may have
            // changed in the meantime.
            if(!_board.IsVisible)
            {
                unsubscribeFromSelectedChannel();
                _imagesReceiver.Clear();
            }
            else if(_lastSelectedChannel != null)
            {
                unsubscribeFromSelectedChannel();
                _lastSelectedChannel.StateController.StateChanged += selectedChannel_StateChanged;
                updateArchiveMode();
            }

            onVisibilityChanged();
        }

        private void board_VisibleElementsChanged(object sender, DataEventArgs<IEnumerable<IGraphicControl>> e)
        {
            if(_board.ViewState != BoardViewState.Minimized)
                updateVisibleElementsChanged(e.Data);
        }

        private ArchiveImageRequest createFromEventView(ICameraAdapter camera, IEventView value)
        {
            // A detector is passed only for a DetectorSystemEvent that has details; otherwise the
            // value is null.
            return new ArchiveImageRequest(
                camera,
                value.Event.ArchiveTime,
                value.Identity,
                (value.Event as DetectorSystemEvent)?.Details?.Detector);
        }

        /// <summary>
        /// Runs off the UI thread after the await. Views that got a camera are re-queued through
        /// _onVisibleElementsUpdated, which observes on the main thread. Views whose camera is not
        /// found stay without one and are queued again the next time they become visible.
        /// </summary>
        private async Task loadCameraAdaptersAsync(IEnumerable<EventView> events)
        {
            var updatedEvents = events
                .Where(ev => !ev.Event.CameraName.IsNullOrEmpty())
                .Distinct()
                .ToArray();

            if(!updatedEvents.Any())
                return;

            var cameraNames = updatedEvents.Select(ev => ev.Event.CameraName).Distinct().ToArray();
            if(!cameraNames.Any())
                return;

            var cameras = await BlProvider.GetCameraAdaptersAsync(cameraNames).ConfigureAwait(false);

            foreach(var ev in updatedEvents)
            {
                var camera = cameras.FirstOrDefault(camera => camera.Name == ev.Event.CameraName);
                if(camera == null)
                { continue; }

                ev.Camera = camera;
                _onVisibleElementsUpdated.OnNext(ev);
            }
        }

        private void updateVisibleElementsChanged(IEnumerable<IGraphicControl> changedElements, bool hideImage = false)
        {
            // When images are to be hidden, every view goes straight to cancellation. Otherwise
            // views without a camera name become NoConnection, views with no adapter yet are
            // queued for lookup, and the rest are processed now.
            var events = changedElements.OfType<EventView>().ToArray();
            if(!events.Any())
                return;

            if(hideImage)
            {
                updateVisibleElements(events, true);
                return;
            }

            var eventsWithCameras = new List<EventView>();
            events.ForEach(ev =>
            {
                if(ev.Event.CameraName.IsNullOrEmpty())
                {
                    ev.ArchiveState = Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.ThumbnailArchiveState.NoConnection;
                    return;
                }

                if(ev.Camera == null)
                {
                    _onLoadCameraRequested.OnNext(ev);
                    return;
                }

                eventsWithCameras.Add(ev);
            });

            updateVisibleElements([.. eventsWithCameras], false);
        }

        /// <summary>
        /// Views without a non-empty camera are ignored. If none of the remaining views is visible,
        /// all of their requests are cancelled and nothing more is done.
        /// </summary>
        private void updateVisibleElements(EventView[] events, bool hideImage = false)
        {
            if(!events.Any())
                return;

            var cameraEvents = events.Where(ev => ev.Camera?.IsEmpty == false).Distinct().ToArray();
            if(!cameraEvents.Where(ev => ev.IsVisible).ToArray().Any())
            {
                cameraEvents.ForEach(ev => _imagesReceiver.CancelRequest(ev.Camera, ev.Identity));
                return;
            }

            var requests = new List<ArchiveImageRequest>();
            foreach(var ev in cameraEvents)
            {
                if(ev.IsVisible)
                {
                    var camera = ev.Camera;
                    // For a visible view with an archive: NoArchive becomes Default, PreLoaded
                    // with an active camera is cleared, Default with an active camera is
                    // requested, and hiding or an inactive camera cancels the request. A camera
                    // without an archive marks the view NoArchive.
                    if(camera != null && camera.HasActivatedArchive)
                    {
                        if(ev.ArchiveState == Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.ThumbnailArchiveState.NoArchive)
                            ev.ArchiveState = Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.ThumbnailArchiveState.Default;
                        else if(ev.ArchiveState == Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.ThumbnailArchiveState.PreLoaded && !hideImage && ev.IsVisible && camera.IsActivated)
                            ev.ClearContent();

                        if(!hideImage && ev.IsVisible && ev.ArchiveState == Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.ThumbnailArchiveState.Default && camera.IsActivated)
                            requests.Add(createFromEventView(camera, ev));

                        if(hideImage || !camera.IsActivated)
                            _imagesReceiver.CancelRequest(ev.Camera, ev.Identity);
                    }
                    else
                    {
                        ev.ArchiveState = Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.ThumbnailArchiveState.NoArchive;
                    }
                }
                else if(ev.ArchiveState == Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.ThumbnailArchiveState.Default)
                {
                    _imagesReceiver.CancelRequest(ev.Camera, ev.Identity);
                }
            }

            if((requests.Count) > 0)
                _imagesReceiver.RequestImages(requests);
        }

        /// <summary>
        /// Returns false while loading, so the caller keeps the events pending. Events are ordered
        /// by time and then by detector state as an integer, so a start is added before its stop at
        /// the same time.
        /// </summary>
        private bool updateHistoryRange(ISystemEvent[] addedEvents)
        {
            if(_board.IsLoadingInProgress || !addedEvents.Any())
                return false;

            var orderedEvents = addedEvents;
            if(addedEvents.Length > 1)
            {
                orderedEvents = addedEvents.OrderBy(e => e.EventTime).ThenBy(e =>
                {
                    if(e is not DetectorSystemEvent detectorSystemEvent)
                        return 0;
                    return (int)detectorSystemEvent.State;
                }).ToArray();
            }

            var eventsForAdd = orderedEvents.Take(_maxEventsCount);
            foreach(var systemEvent in eventsForAdd)
            {
                var dse = systemEvent as DetectorSystemEvent;
                // A Stop event with localization text whose Id matches a view already on the board
                // is attached to that view as a linked event instead of becoming a new row.
                if(dse != null && dse.State == DetectorEvent.Types.AlertState.Stop && !dse.LocalizationText.IsNullOrEmpty())
                {
                    var view = _viewController.FindEvent(e => ((EventView)e).Event.Id == dse.Id) as EventView;
                    if(view != null)
                    {
                        view.Event.LinkedEvents.Add(dse);
                        view.UpdateText();
                        continue;
                    }
                }

                _viewController.AddEvent(systemEvent);
            }

            removeOldestEvents();

            return true;
        }

        /// <summary>
        /// Trims the oldest views beyond the cap and cancels their image requests. Example: 103
        /// views with a cap of 100 remove 3.
        /// </summary>
        private void removeOldestEvents()
        {
            if(_board.Count <= _maxEventsCount)
                return;

            if(_board.Count > _maxEventsCount)
            {
                releaseCachedImagesFor(_viewController.RemoveOldestViews(_board.Count - _maxEventsCount));
            }
        }

        private void releaseCachedImagesFor(IEventView[] events)
        {
            if(!events.Any())
                return;

            events.ForEach(ev => _imagesReceiver.CancelRequest(ev.Camera, ev.Identity));
        }

        private void editor_ViewStateChanged(object sender, DataEventArgs<BoardViewState> e)
        {
            _board.SwitchState(_editor.ViewState);
        }

        private void selectedChannel_StateChanged(object sender, EventArgs e)
        {
            updateArchiveMode();
        }
    }
}
