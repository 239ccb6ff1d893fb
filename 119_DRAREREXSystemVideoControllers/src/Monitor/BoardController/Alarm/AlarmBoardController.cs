/*
 * Shows live alerts as a sorted, virtualised list on a monitor board and lets the operator resolve
 * or escalate them; in edit mode it lets the operator build the filter tree that picks which
 * alerts appear. While the board is visible and the user may view alerts, alerts from the alert
 * manager that match the filters are sorted and windowed, then applied to the board as inserts,
 * removes, moves and updates, one change set at a time. Thumbnails are requested for visible rows
 * and cancelled for hidden ones. Resolve and escalate run as board review sessions, and the target
 * view and severity are held in fields between the click and the dialog callback. Filter queries
 * are built once per controller from every root's devices and alert macros, then bound to the
 * editor on the main thread.
 */
using DynamicData;
using DynamicData.Binding;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.BusinessLayer.NblServices.Iterators;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts;
using DRAREREX.System.Video.Contracts.Controllers.Monitor.BoardController;
using DRAREREX.System.Video.Contracts.Controls.Boards;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board.Alarm;
using DRAREREX.System.Video.Controls;
using DRAREREX.System.Video.Controls.Monitor.Board.Alarm;
using DRAREREX.System.Video.Factories.Contracts;
using DRAREREX.System.Video.OpenGL.Archive;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.Framework.Utility.DependencyInjector;
using Norvivio.Bl.Domain;
using Norvivio.Bl.Logic;
using DateTime = System.DateTime;
using ESeverity = Norvivio.Bl.Events.AlertState.Types.ESeverity;
using GlobalMouseEventArgs = DRAREREX.Framework.UI.Contracts.GraphicControls.GlobalMouseEventArgs;
using static DRAREREX.System.Video.Contracts.Controls.Monitor.Board.Alarm.IAlarmView;
using Norvivio.Bl.Events;
using Norvivio.Bl.Security;
using EInitiatorType = Norvivio.Bl.Events.Alert.Types.EInitiatorType;
using EHostState = Norvivio.Bl.Events.HostStatus.Types.EHostState;
using EnumExtensions = DRAREREX.Framework.UI.Utility.EnumExtensions;
using DRAREREX.Framework.Utility.Iterator;
using garvito.ngp.BusinessLayer;
using ListCameraIterator = DRAREREX.BusinessLayer.NblServices.Iterators.ListCameraIterator;
using ListCommonDeviceIterator = DRAREREX.BusinessLayer.NblServices.Iterators.ListCommonDeviceIterator;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.Alarm
{
  public class AlarmBoardController : AbstractBoardController, IAlarmBoardController
  {
    private readonly IAlarmBoard _board;

    private readonly IAlarmBoardEditor _editor;

    private ImagesReceiver _imagesReceiver;

    private CompositeDisposable _bindDataCleanup;

    private readonly CancellationTokenSource _cancellationToken;

    private readonly IVideoControlsFactory _factory;

    private readonly IGlobalEvents _globalEvents;

    /// <summary>
    /// The view currently marked as hovered by the global mouse handler, or null when the mouse is
    /// over nothing selectable.
    /// </summary>
    private IBoardSelectableView _selectedEvent;

    /// <summary>
    /// The view last selected by a click or by selectAlarm, cleared alongside all other rows when
    /// another row is selected.
    /// </summary>
    private IAlarmView _clickSelected;

    /// <summary>
    /// Severity chosen for the pending resolve, kept until the comment dialog answers; reset to
    /// Normal once completion finishes.
    /// </summary>
    private ESeverity _severity;

    /// <summary>
    /// The view whose resolve or escalate dialog is pending; the board's dialog events act on it,
    /// and it is reset to null when that review completes or escalates.
    /// </summary>
    private IAlarmView _alarmView;

    /// <summary>
    /// Read fresh from InitParams on each access, so alert matching always uses the current board
    /// parameters.
    /// </summary>
    private IEnumerable<AlarmFilterQuery> _filters
    {
      get
      {
        return getParamFilters(InitParams);
      }
    }

    /// <summary>
    /// Cached filter tree for every root, built once by populateQueriesAsync and then reused by
    /// later bind requests and by text search.
    /// </summary>
    private List<AlarmFilterQuery> _queries;

    private readonly IBusinessLayerProvider _blProvider;

    private readonly IAlertManager _alertManager;

    private bool _showDeviceId;

    /// <summary>
    /// Carries the current filters from the background query load to bindEditorData, which runs on
    /// the main scheduler.
    /// </summary>
    private readonly Subject<IEnumerable<AlarmFilterQuery>> _onFiltersLoaded;

    /// <summary>
    /// Virtualisation window for the sorted alert stream; it starts at offset 0 with the configured
    /// maximum alert count.
    /// </summary>
    private BehaviorSubject<IVirtualRequest> _virtualRequests;

    /// <summary>
    /// True when the current layout is the alarm review layout; views are then created for review,
    /// and alerts the current user reviews are auto-selected.
    /// </summary>
    private readonly bool _onReviewLayout;

    /// <summary>
    /// Alerts classified within this many seconds are created as new when first inserted.
    /// </summary>
    private const int NEW_ALERT_RANGE_SECONDS = 10;

    /// <summary>
    /// True while the container shows the editor rather than the alert board.
    /// </summary>
    private bool _editMode
    {
      get
      {
        return BoardContainer.Board is IAlarmBoardEditor;
      }
    }

    /// <summary>
    /// In edit mode, parameters are built from the editor's current name and filters, so unsaved
    /// edits are what get saved; otherwise the initial parameters are returned.
    /// </summary>
    protected override IBoardParams BoardParams
    {
      get
      {
        if (!_editMode)
          return InitParams;
        IBoardParams boardParams = new AlarmBoardParams(_editor.BoardName, _editor.Filters);
        return boardParams;
      }
    }

    /// <summary>
    /// Assumes every scrollable element on the board is an alarm view; the cast throws on any other
    /// type.
    /// </summary>
    private IEnumerable<IAlarmView> _boardElements
    {
      get
      {
        return _board.ScrollableElements.Cast<IAlarmView>();
      }
    }

    /// <summary>
    /// Written from its caller (128's AlarmBoardBuilder), what Dispose releases and the sibling boards' constructors. A board
    /// without a container is never set up, as in the other boards. The review layout is the one LayoutManager builds for
    /// an alarm's review.
    /// </summary>
    public AlarmBoardController(IAlarmBoardParams param, IVideoMonitorView monitorView, IBoardContainer container, IAlarmBoard board, IAlarmBoardEditor editor, IVideoControlsFactory factory)
      : base(param, monitorView, container)
    {
      // These run before the container check, so a controller without a container still owns a
      // cancellation source and a filter subject.
      _blProvider = BlProvider;
      _alertManager = BlProvider.AlertManager;
      _cancellationToken = new CancellationTokenSource();
      _onFiltersLoaded = new Subject<IEnumerable<AlarmFilterQuery>>();
      // Dispose tests BoardContainer for null and then only calls the base, so the handlers below
      // never need removing in this case.
      if (container == null)
        return;

      _board = board;
      _editor = editor;
      _factory = factory;
      _onReviewLayout = BlProvider.LayoutManager.CurrentLayout?.LayoutGuid == StandardLayoutId.ALARM_REVIEW_GUID;
      _globalEvents = ServiceLocator.GetInstance<IGlobalEvents>();
      // Filter loading runs on a thread-pool task, so binding the editor is observed on the main
      // thread.
      Cleanup.Add(_onFiltersLoaded.ObserveOnMain().Subscribe(bindEditorData));

      _globalEvents.GlobalMouseMove += globalEvents_GlobalMouseMove;
      _board.ElementClicked += board_ElementClicked;
      _board.ElementDoubleClicked += board_ElementDoubleClicked;
      _board.AddCommentRequested += board_AddCommentRequested;
      _board.EscalateRequested += board_EscalateRequested;
      _board.CloseDialogRequested += board_CloseBookmarkRequested;
      _editor.ViewStateChanged += editor_ViewStateChanged;
      _editor.BindRequested += editor_BindRequested;
      _editor.FilterTextChanged += editor_FilterTextChanged;

      // SetContent is called last, after every board and editor handler is attached.
      SetContent(board, editor);
    }

    private void bindData()
    {
      // Without view access nothing is bound and _bindDataCleanup stays null, so a later
      // unbindData does nothing.
      if (!SecurityPermissionChecker.CheckAlertAccess(EAlertAccess.AlertAccessViewOnly))
        return;
      _bindDataCleanup = new CompositeDisposable();
      _showDeviceId = _blProvider.MainConfigurationManager.UIOptions.ShowCameraId;
      // The receiver is owned by the bind cleanup and is disposed with it on unbind.
      _imagesReceiver = new ImagesReceiver("ALM", 1, new Size(204, 204), true, 1);
      _imagesReceiver.Images += new DataEventHandler<IEnumerable<ImagesReceiver.ImageResult>>(imagesReceiver_ImagesReceived);
      _bindDataCleanup.Add(_imagesReceiver);
      int maxAlertCount = ServiceLocator.GetInstance<IConfigurationStorage>().MaxAlertCount;
      // The window covers offset 0 up to the configured maximum, so only the top alerts in sort
      // order reach the board.
      _virtualRequests = new BehaviorSubject<IVirtualRequest>(new VirtualRequest(0, maxAlertCount));
      // Sorting is by priority descending, then by raise time descending, so the most urgent and
      // most recent alerts come first; change sets are delivered on the main thread.
      IObservable<IVirtualChangeSet<IAlert, Guid>> filterAndSort = _alertManager.Live.Connect(matchAlert).Sort(SortExpressionComparer<IAlert>.Descending(alert => alert.Priority).ThenByDescending(alert => alert.RaisedAt)).Virtualise(_virtualRequests).ObserveOnMain();
      // Each change set becomes an async update, and Concat waits for one to finish before
      // starting the next, so inserts awaiting a camera adapter cannot interleave with later
      // changes. Errors are logged and end the subscription.
      _bindDataCleanup.Add(filterAndSort.Select(updates => Observable.FromAsync(token => updateAsync(updates, token), CallHelper.MainScheduler)).Concat().Subscribe(_ => { }, ex =>
      {
        Log.Error(ex, "");
      }));
      _bindDataCleanup.Add(_virtualRequests);
      // Thumbnail requests follow the board's visible rows only while data is bound; unbindData
      // removes this handler.
      _board.VisibleElementsChanged += new DataEventHandler<IEnumerable<IGraphicControl>>(board_VisibleElementsChanged);
    }

    private bool matchAlert(IAlert alert)
    {
      IEnumerable<AlarmFilterQuery> filters = _filters;
      // Null filters match nothing, so a board with no filter parameters stays empty.
      if (filters == null)
        return false;
      return filters.Any(filter => filter.Match(alert));
    }

    private void rebindData()
    {
      // Always tears down first, so rebinding never stacks two subscriptions; a hidden board stays
      // unbound.
      unbindData();
      if (!_board.IsVisible)
        return;
      bindData();
    }

    private void unbindData()
    {
      // Null means nothing is bound, either because bindData never ran or because it was denied
      // access.
      if (_bindDataCleanup == null)
        return;
      _bindDataCleanup.Dispose();
      _bindDataCleanup = null;
      _editor.Unbind();
      _board.VisibleElementsChanged -= new DataEventHandler<IEnumerable<IGraphicControl>>(board_VisibleElementsChanged);
      _imagesReceiver.Images -= new DataEventHandler<IEnumerable<ImagesReceiver.ImageResult>>(imagesReceiver_ImagesReceived);
      _imagesReceiver = null;
      // Disposes and removes every row, so a rebind starts from an empty board.
      clear();
    }

    private async Task updateAsync(IChangeSet<IAlert, Guid> updates, CancellationToken token)
    {
      foreach (Change<IAlert, Guid> change in updates)
      {
        // The token is checked before each change, so a cancelled set stops partway and leaves the
        // rest unapplied.
        if (token.IsCancellationRequested)
          return;
        // Negative indexes from the change set are clamped to 0, so an index of -1 acts on the
        // first row.
        int currentIndex = change.CurrentIndex < 0 ? 0 : change.CurrentIndex;
        int previousIndex = change.PreviousIndex < 0 ? 0 : change.PreviousIndex;
        switch (change.Reason)
        {
          case ChangeReason.Add:
            // Insertion can fail when no camera adapter is found; striping then stays as it was.
            if (await insertAsync(change.Current, currentIndex, isNew(change.Current), token))
              updateIsOdd(currentIndex + 1);
            break;
          case ChangeReason.Remove:
            @remove(change.Current);
            break;
          case ChangeReason.Moved:
            move(previousIndex, currentIndex);
            break;
          case ChangeReason.Update:
            // When there is no previous value, or the alert instance changed, the row is rebuilt
            // at the new index instead of being updated in place.
            if (!change.Previous.HasValue || change.Previous.Value != change.Current)
            {
              removeAt(previousIndex);
              if (await insertAsync(change.Current, currentIndex, false, token))
                updateIsOdd(Math.Min(previousIndex, currentIndex));
              break;
            }
            // The same instance changed position, so the row is moved and then refreshed in place.
            if (previousIndex != currentIndex)
            {
              move(previousIndex, currentIndex);
              updateView(change.Current);
              break;
            }
            updateView(change.Current);
            break;
        }
      }
    }

    private bool isNew(IAlert alert)
    {
      // Example: an alert classified 7 seconds ago is new; one classified 11 seconds ago is not.
      return (DateTime.Now - alert.ClassifiedAt).TotalSeconds <= NEW_ALERT_RANGE_SECONDS;
    }

    private void updateView(IAlert alert)
    {
      IAlarmView viewByEvent = getViewByEvent(alert);
      if (viewByEvent == null)
        return;
      // A selected row whose alert has just left review is deselected, so the selection does not
      // stay on a closed review.
      if (viewByEvent.IsSelected && viewByEvent.OnReview && !alert.OnReview)
        viewByEvent.IsSelected = false;
      // If the view reports no change, the review auto-selection below is skipped.
      if (!viewByEvent.Update(alert))
        return;
      // Auto-selects only on the review layout, only for an alert now on review by the current
      // user, and only when the row is not already selected; the selection then becomes exclusive.
      if (!_onReviewLayout || !alert.OnReview || (viewByEvent.IsSelected || alert.Reviewer != _blProvider.MainSecurityManager.CurrentUser.Name))
        return;
      clearSelection();
      viewByEvent.IsSelected = true;
    }

    private void clearSelection()
    {
      _boardElements.Where(view => view.IsSelected).ForEach(view =>
      {
        view.IsSelected = false;
      });
    }

    private async Task<bool> insertAsync(IAlert alert, int index, bool isNew, CancellationToken token)
    {
      // The view needs a camera adapter; if it is missing or the update was cancelled, nothing is
      // inserted and the caller gets false.
      ICameraAdapter cameraAdapter = await _blProvider.GetCameraAdapterAsync(alert.CameraName, alert.Domain, token);
      if (token.IsCancellationRequested || cameraAdapter == null)
        return false;
      // Views are created hidden; the board's visible-rows event later drives their thumbnails.
      IAlarmView alarmView = createView(new AlarmInfo(alert, cameraAdapter, _showDeviceId), isNew);
      _board.InsertElement(index, alarmView);
      return true;
    }

    private void removeAt(int index)
    {
      // Indexes that do not hold an alarm view are ignored.
      if (!(_board.GetControlByIndex(index) is IAlarmView alarmView))
        return;
      removeView(alarmView);
    }

    private void remove(IAlert alarm)
    {
      IAlarmView viewByEvent = getViewByEvent(alarm);
      if (viewByEvent == null)
        return;
      bool isSelected = viewByEvent.IsSelected;
      // The index is taken before removal so that restriping and the next selection start from
      // where the row was.
      int index = _board.ScrollableElements.IndexOf(viewByEvent);
      removeView(viewByEvent);
      updateIsOdd(index);
      if (!isSelected)
        return;
      // Selection passes to the row that slid into the same index, or to the last row when the
      // removed row was last. Example: removing the selected row at index 4 of 5 leaves 4 rows, so
      // index 3 is selected; an empty board selects nothing.
      int nextIndex = index < _board.ScrollableElements.Count ? index : _board.ScrollableElements.Count - 1;
      if (nextIndex <= -1)
        return;
      if (!(_board.GetControlByIndex(nextIndex) is IAlarmView alarmView))
        return;
      selectAlarm(alarmView);
    }

    private void removeView(IAlarmView alarmView)
    {
      // Handlers are detached before disposal so the disposed view cannot raise resolve or
      // escalate.
      unsubscribeView(alarmView);
      _board.RemoveElement(alarmView);
      alarmView.Dispose();
    }

    private void move(int oldIndex, int newIndex)
    {
      _board.MoveElementByIndex(oldIndex, newIndex);
      // Restripes from the lower index, since every row between the two positions has shifted.
      updateIsOdd(Math.Min(oldIndex, newIndex));
    }

    private void clear()
    {
      // Each view is unsubscribed and disposed before the board drops them all.
      _boardElements.ForEach(view =>
      {
        unsubscribeView(view);
        view.Dispose();
      });
      _board.RemoveAll();
    }

    private void updateIsOdd(int startIndex = 0)
    {
      bool isOdd = false;
      // The stripe continues from the row just before startIndex, and only when startIndex lies
      // inside the board; otherwise the first restriped row becomes odd. Example: startIndex 3
      // with row 2 odd gives row 3 even, row 4 odd, and so on.
      if (startIndex > 0 && _board.Count > startIndex && _board.GetControlByIndex(startIndex - 1) is IAlarmView controlByIndex)
        isOdd = controlByIndex.IsOdd;
      IList<IGraphicControl> scrollableElements = _board.ScrollableElements;
      for (int index = startIndex; index < scrollableElements.Count; ++index)
      {
        isOdd = !isOdd;
        (_board.GetControlByIndex(index) as IAlarmView).IsOdd = isOdd;
      }
    }

    private IAlarmView getViewByEvent(IAlert alert)
    {
      // Views are matched by alert id rather than by instance, so an updated alert object still
      // finds its row.
      return _boardElements.FirstOrDefault(view => view.Alarm.Alert.Id == alert.Id);
    }

    private IAlarmView createView(IAlarmInfo alarm, bool isNew)
    {
      IAlarmView alarmView = _factory.CreateAlarmView(alarm, _onReviewLayout, isNew);
      alarmView.IsVisible = false;
      subscribeView(alarmView);
      return alarmView;
    }

    private void subscribeView(IAlarmView alarmView)
    {
      alarmView.AlertEscalated += alarmView_AlertEscalated;
      // Resolve and escalate from a row are routed through the board-review handlers below.
      alarmView.AlertResolved += new DataEventHandler<ESeverity>(alarmView_AlertResolved);
    }

    private void unsubscribeView(IAlarmView alarmView)
    {
      alarmView.AlertEscalated -= alarmView_AlertEscalated;
      alarmView.AlertResolved -= new DataEventHandler<ESeverity>(alarmView_AlertResolved);
    }

    private void alarmView_AlertResolved(object sender, DataEventArgs<ESeverity> e)
    {
      if (!(sender is IAlarmView alarmView))
        return;
      // Not awaited: the handler returns at once, and failures surface only through the async
      // method's own logging.
      resolveAlertAsync(alarmView, e.Data);
    }

    private void alarmView_AlertEscalated(object sender, EventArgs e)
    {
      if (!(sender is IAlarmView alarmView))
        return;
      resolveAlertEscalateAsync(alarmView);
    }

    private void board_CloseBookmarkRequested(object sender, EventArgs e)
    {
      // Closes the dialog for the pending target; nothing happens when no review is pending.
      onCloseDialogRequestedAsync(_alarmView);
    }

    private async Task onCloseDialogRequestedAsync(IAlarmView alarmView)
    {
      if (alarmView == null)
        return;
      // The review is cancelled before the dialog closes, so the alert leaves review even if the
      // operator only dismissed the dialog.
      await cancelAlertReviewAsync(alarmView);
      closeCommentDialog();
    }

    private async Task cancelAlertReviewAsync(IAlarmView alarmView)
    {
      // Cancellation is only tried for an alert on review; a rejected cancel or an alert not on
      // review is logged with its state.
      if (alarmView.Alarm.Alert.OnReview && await _alertManager.CancelAlertReviewAsync(alarmView.Alarm.Alert.Id, CancellationToken.None))
        return;
      Log.Error(string.Format("Attempt to cancel processing of alert with inappropriate state. Alert state: {0}.", alarmView.Alarm.Alert.State.State));
    }

    private void closeCommentDialog()
    {
      // Marshalled to the UI thread, since callers may run on an async continuation.
      CallHelper.AsyncMarshalToUiIfRequired(_board.CloseCommentDialog);
    }

    private void board_AddCommentRequested(object sender, DataEventArgs<string> e)
    {
      // The comment dialog returns the text; it completes the review started in resolveAlertAsync,
      // using the stored view and severity.
      onAlertResolvedAsync(_alarmView, _severity, e.Data);
    }

    private void board_EscalateRequested(object sender, DataEventArgs<IAlertEscalate> e)
    {
      onAlertEscalatedAsync(_alarmView, e.Data);
    }

    private async Task resolveAlertAsync(IAlarmView alarmView, ESeverity severity)
    {
      // Ignored while any dialog is open or when the alert is no longer pending, so one review
      // dialog is active at a time.
      if (_board.IsDialogActive || !alarmView.Alarm.Alert.Pending)
        return;
      // If any other row is under board review, cancelAlertReviewAsync is called on this row's
      // alert before the new review begins.
      if (_boardElements.FirstOrDefault(view =>
      {
        if (view.Alarm.Alert.ReviewMode == AlertReviewMode.BOARD)
          return view != alarmView;
        return false;
      }) != null)
        await cancelAlertReviewAsync(alarmView);
      // Stored so the comment dialog's reply can complete the review with the right view and
      // severity.
      _severity = severity;
      _alarmView = alarmView;
      if (await _alertManager.BeginAlertReviewInBoardAsync(alarmView.Alarm.Alert.Id, CancellationToken.None))
      {
        // Severities that need a comment open the dialog and finish later in
        // board_AddCommentRequested; the rest complete right away with a null comment.
        if (alarmView.Alarm.Alert.CommentRequired(severity))
          _board.ShowCommentDialog();
        else
          await onAlertResolvedAsync(alarmView, severity, null);
      }
      else
        Log.Error("beginAlertReview failed.");
    }

    private async Task resolveAlertEscalateAsync(IAlarmView alarmView)
    {
      if (_board.IsDialogActive || !alarmView.Alarm.Alert.Pending)
        return;
      if (_boardElements.FirstOrDefault(view =>
      {
        if (view.Alarm.Alert.ReviewMode == AlertReviewMode.BOARD)
          return view != alarmView;
        return false;
      }) != null)
        await cancelAlertReviewAsync(alarmView);
      // Stored so the escalate dialog's reply in board_EscalateRequested targets this view.
      _alarmView = alarmView;
      if (await _alertManager.BeginAlertReviewInBoardAsync(alarmView.Alarm.Alert.Id, CancellationToken.None))
        _board.ShowEscalateDialog(alarmView);
      else
        Log.Error("beginAlertReview failed.");
    }

    private async Task onAlertResolvedAsync(IAlarmView alarmView, ESeverity severity, string comment)
    {
      Task<bool> task = _alertManager.CompleteAlertReviewAsync(alarmView.Alarm.Alert.Id, severity, comment);
      try
      {
        // The dialog closes only on a true result; a false result leaves it open, but the finally
        // block still clears the pending target.
        if (await task)
          closeCommentDialog();
      }
      catch (Exception ex)
      {
        handleCompleteAlertReviewError(alarmView, ex);
      }
      finally
      {
        // Cleared on every outcome, so the next dialog reply cannot act on a finished review.
        _severity = ESeverity.Normal;
        _alarmView = null;
      }
    }

    private async Task onAlertEscalatedAsync(IAlarmView alarmView, IAlertEscalate escalate)
    {
      // A reply for a different alert than the pending view is ignored, and the pending target is
      // left as it is.
      if (escalate.AlertId != alarmView.Alarm.Alert.Id)
        return;
      try
      {
        await _alertManager.EscalateAlertAsync(escalate.AlertId, escalate.Priority, escalate.Role.ToString());
      }
      catch (Exception)
      {
        // A failed escalation cancels the board review, so the alert does not stay locked in
        // review.
        await cancelAlertReviewAsync(alarmView);
      }
      finally
      {
        _alarmView = null;
      }
    }

    private void handleCompleteAlertReviewError(IAlarmView alarmView, Exception exception)
    {
      Log.Error(exception, "Complete alert review task failed.");
      try
      {
        // Cancels the review and closes the dialog after a failed completion; this is not awaited,
        // so the catch here only covers exceptions thrown before its first await.
        onCloseDialogRequestedAsync(alarmView);
      }
      catch (Exception ex)
      {
        Log.Error(ex, "Cancel alert processing.");
      }
    }

    public override void Dispose()
    {
      // A controller without a container never attached handlers, and a disposed one has already
      // removed them, so only the base is disposed.
      if (BoardContainer == null || IsDisposed)
      {
        base.Dispose();
      }
      else
      {
        // Live data is unbound before handlers are removed and all rows are disposed.
        unbindData();

        _globalEvents.GlobalMouseMove -= globalEvents_GlobalMouseMove;
        _board.ElementClicked -= new DataEventHandler<IGraphicControl>(board_ElementClicked);
        _board.ElementDoubleClicked -= new DataEventHandler<IGraphicControl>(board_ElementDoubleClicked);
        _board.AddCommentRequested -= new DataEventHandler<string>(board_AddCommentRequested);
        _board.EscalateRequested -= new DataEventHandler<IAlertEscalate>(board_EscalateRequested);
        _board.CloseDialogRequested -= new EventHandler(board_CloseBookmarkRequested);
        _board.RemoveAndDisposeAll();

        _editor.ViewStateChanged -= new DataEventHandler<BoardViewState>(editor_ViewStateChanged);
        _editor.BindRequested -= new EventHandler(editor_BindRequested);
        _editor.FilterTextChanged -= new DataEventHandler<string>(editor_FilterTextChanged);
        base.Dispose();
      }
    }

    protected override void ApplyBoardParams(IBoardParams boardParams)
    {
      // Parameters pass through the template controller before anything else reads them.
      boardParams = TemplateController.UpdateBoardParams(BoardType, boardParams);
      base.ApplyBoardParams(boardParams);
      _editor.BoardName = boardParams.Name;
      // An empty name keeps the current board title.
      if (!boardParams.Name.IsNullOrEmpty())
        _board.BoardTitle = boardParams.Name;
      // In edit mode only the editor is rebound with the new filters; otherwise live alerts are
      // rebound, which leaves the board empty when it is hidden.
      if (_editMode)
      {
        bindEditorData(getParamFilters(boardParams));
      }
      else
      {
        rebindData();
      }
    }

    private void imagesReceiver_ImagesReceived(object sender, DataEventArgs<IEnumerable<ImagesReceiver.ImageResult>> e)
    {
      IList<IGraphicControl> currentViews = _board.ScrollableElements;
      e.Data.ForEach(imageRes =>
      {
        // Results are matched to rows by alert id; rows removed in the meantime no longer match.
        IAlarmView alarmView = currentViews.FirstOrDefault(item => (item as IAlarmView).Alarm.Alert.Id == imageRes.Request.Id) as IAlarmView;
        if (alarmView != null)
        {
          alarmView.SetContent(imageRes.Position, imageRes.Texture, imageRes.TrackingObjects, imageRes.PrivacyMaskSettings, imageRes.Request.Camera.Watermark);
        }
        else
        {
          // A texture with no row to take it is disposed here, since nothing else will hold it.
          imageRes.Texture?.Dispose();
        }
      });
    }

    private void board_VisibleElementsChanged(object sender, DataEventArgs<IEnumerable<IGraphicControl>> e)
    {
      updateVisibleElementsChanged(e.Data);
    }

    private ArchiveImageRequest createFromAlarm(ICameraAdapter camera, IAlarmInfo alert)
    {
      // The thumbnail is requested at the alarm's raise time, keyed by alert id so the result can
      // find its row.
      return new ArchiveImageRequest(camera, alert.RaisedAt, alert.Alert.Id, alert.Alert.DetectorEvent?.Detector);
    }

    private async Task updateVisibleElementsChanged(IEnumerable<IGraphicControl> changes)
    {
      // Thumbnails are only handled while the board is visible.
      if (!_board.IsVisible)
        return;
      List<ArchiveImageRequest> newAdded = new List<ArchiveImageRequest>();
      List<ArchiveImageRequest> cancelations = new List<ArchiveImageRequest>();
      bool isBoardVisible = !_board.IsVisible;
      foreach (AlarmView alarmView in changes)
      {
        ICameraAdapter cameraAdapter = alarmView.Alarm.CameraAdapter;
        if (cameraAdapter.HasActivatedArchive)
        {
          // A camera whose archive is active again has its NoArchive state reset to None, so it
          // can request thumbnails again.
          if (alarmView.ArchiveState == ThumbnailArchiveState.NoArchive)
            alarmView.ArchiveState = ThumbnailArchiveState.None;
          // Requests go only to visible rows that have no thumbnail state yet and whose camera is
          // activated.
          if (!isBoardVisible && alarmView.IsVisible && (alarmView.ArchiveState == ThumbnailArchiveState.None && cameraAdapter.IsActivated))
            newAdded.Add(createFromAlarm(cameraAdapter, alarmView.Alarm));
          // Rows that have become hidden get their outstanding requests cancelled.
          if (isBoardVisible || !alarmView.IsVisible)
            cancelations.Add(createFromAlarm(cameraAdapter, alarmView.Alarm));
        }
        else
          alarmView.ArchiveState = ThumbnailArchiveState.NoArchive;
      }
      // Cancellations are sent before new requests, and each list is sent only when non-empty.
      if (cancelations.Count > 0)
        _imagesReceiver.CancelRequests(cancelations);
      if (newAdded.Count <= 0)
        return;
      _imagesReceiver.RequestImages(newAdded);
    }

    private void globalEvents_GlobalMouseMove(object sender, GlobalMouseEventArgs e)
    {
      IBoardSelectableView controlWithMouse = e.ControlWithMouse as IBoardSelectableView;
      // Nothing changes while the mouse stays on the same view, which avoids re-setting hover on
      // every move.
      if (controlWithMouse == _selectedEvent)
        return;
      if (_selectedEvent != null)
        _selectedEvent.IsHovered = false;
      // Hover applies only to views the board reports as visible; otherwise hover is cleared.
      if (controlWithMouse != null && _board.IsElementVisible(controlWithMouse, true))
      {
        _selectedEvent = controlWithMouse;
        _selectedEvent.IsHovered = true;
      }
      else
        _selectedEvent = null;
    }

    private void board_ElementDoubleClicked(object sender, DataEventArgs<IGraphicControl> e)
    {
      if (!(e.Data is IAlarmView alarmView))
        return;
      OnObjectDoubleClicked(alarmView.Alarm);
    }

    private void board_ElementClicked(object sender, DataEventArgs<IGraphicControl> e)
    {
      if (!(e.Data is IAlarmView alarm))
        return;
      selectAlarm(alarm);
    }

    private void selectAlarm(IAlarmView alarm)
    {
      if (!alarm.IsSelected)
      {
        ((IEnumerable<IGraphicControl>) _board.ScrollableElements).Except(new IGraphicControl[] { alarm }).ForEach(o => (o as IAlarmView).IsSelected = false);
        if (_clickSelected != null)
          _clickSelected.IsSelected = false;
        _clickSelected = alarm;
        _clickSelected.IsSelected = true;
      }
      // A row stuck activating its archive has its content cleared and its thumbnail requested
      // again.
      if (alarm.ArchiveState == ThumbnailArchiveState.Activating)
      {
        alarm.ClearContent();
        updateVisibleElementsChanged(new IGraphicControl[1]
        {
          alarm
        });
      }
      // The click is reported to the base controller even when the row was already selected.
      OnObjectClicked(alarm.Alarm);
    }

    private IEnumerable<AlarmFilterQuery> getParamFilters(IBoardParams param)
    {
      // Assumes alarm-board parameters; any other type gives a null reference here.
      return (param as IAlarmBoardParams).Filters;
    }

    private void editor_BindRequested(object sender, EventArgs e)
    {
      // Queries are built off the UI thread; the result reaches the editor through
      // _onFiltersLoaded.
      Task.Run(() => populateQueriesAsync(_cancellationToken.Token));
    }

    private void editor_ViewStateChanged(object sender, DataEventArgs<BoardViewState> e)
    {
      _board.SwitchState(_editor.ViewState);
    }

    private void editor_FilterTextChanged(object sender, DataEventArgs<string> e)
    {
      // searchQueries fills matchQueries with the direct hits and returns those hits together with
      // their ancestors, so the editor can show each hit within its tree.
      _editor.ApplyFilterAsync(searchQueries(e.Data, out IEnumerable<AlarmFilterQuery> matchQueries), matchQueries);
    }

    private async Task populateQueriesAsync(CancellationToken token)
    {
      // Built only once; later bind requests reuse the cache and only republish the current
      // filters.
      if (_queries == null)
      {
        Task<IEnumerable<AlarmFilterQuery>>[] tasks = await Task.WhenAll(_blProvider.RootCollection.Roots.Select(async (IRootContainer root) => getQueriesForRootAsync(root, token))).ConfigureAwait(false);
        _queries = new List<AlarmFilterQuery>();
        // Per-root results are flattened in root order into the cache.
        tasks.ForEach(queries => _queries.AddRange(queries.Result));
      }
      _onFiltersLoaded.OnNext(_filters);
    }

    private void bindEditorData(IEnumerable<AlarmFilterQuery> filters)
    {
      _editor.Bind(_queries, filters);
    }

    private async Task<IEnumerable<AlarmFilterQuery>> getQueriesForRootAsync(IRootContainer root, CancellationToken token)
    {
      List<AlarmFilterQuery> queries = new List<AlarmFilterQuery>();
      try
      {
        // Device listing logs its own failures and returns whatever it collected.
        IList<IDeviceIdentity> devices = await devicesAsync(root, token).ConfigureAwait(false);
        IDictionary<string, List<KeyValuePair<IMacro, RaiseAlertAction>>> alerts = await getDeviceAlertsAsync(root).ConfigureAwait(false);
        List<KeyValuePair<IMacro, RaiseAlertAction>> anyDeviceAlerts;
        // Alerts stored under the empty key apply to every device of this root and are copied into
        // each device's list below.
        alerts.TryGetValue(string.Empty, out anyDeviceAlerts);
        ComponentIdentityComparer deviceComparer = new ComponentIdentityComparer();
        // The root's folder is the top query; its children are started hosts that have a domain,
        // sorted by display name.
        IFolder folder = _blProvider.Folders.Items.FirstOrDefault(f => f.Domain == root.DomainName);
        AlarmFilterQuery folderQuery = new AlarmFilterQuery(folder.DisplayName, folder.Id, "", EInitiatorType.AitUser);
        queries.Add(folderQuery);
        ((IEnumerable<IHost>) root.DomainComponentCollections.Nodes.Items).Where(n => !n.HostStatus.Domain.IsNullOrEmpty() && n.HostStatus.Status == EHostState.HostStarted).OrderBy(node => node.DisplayName).ForEach(node =>
        {
          AlarmFilterQuery nodeQuery = new AlarmFilterQuery(node.DisplayName, node.Name, "", EInitiatorType.AitUser, folderQuery);
          queries.Add(nodeQuery);
          // Devices are attached to the host that owns them, in comparer order, each followed by
          // its alert queries sorted by macro name.
          devices.Where(device => node.IsComponentOwner(device.Name)).OrderBy(device => device, deviceComparer).ForEach(device =>
          {
            bool isCamera = device is CameraIdentity;
            string sourceText = !isCamera ? StringResources.AlarmFilterQuery_SourceAp_CommonDevice : StringResources.AlarmFilterQuery_SourceAp_Camera;
            AlarmFilterQuery deviceQuery = new AlarmFilterQuery(device.DisplayIdWithName + " (" + sourceText + ")", device.Name, "", EInitiatorType.AitUser, nodeQuery);
            queries.Add(deviceQuery);
            List<KeyValuePair<IMacro, RaiseAlertAction>> deviceAlerts = new List<KeyValuePair<IMacro, RaiseAlertAction>>();
            if (!anyDeviceAlerts.IsNullOrEmpty())
              deviceAlerts.AddRange(anyDeviceAlerts);
            List<KeyValuePair<IMacro, RaiseAlertAction>> zoneAlerts;
            if (alerts.TryGetValue(device.Name, out zoneAlerts))
              deviceAlerts.AddRange(zoneAlerts);
            queries.AddRange(deviceAlerts.OrderBy(deviceAlert => deviceAlert.Key.Name).Select(deviceAlert => new AlarmFilterQuery(deviceAlert.Key.Name + " (" + deviceAlert.Value.Priority.GetLocalizedText().ToLower() + ")", device.Name, deviceAlert.Key.Guid, EInitiatorType.AitMacro, deviceQuery)));
            // Only cameras get the extra user-initiated alert query.
            if (!isCamera)
              return;
            queries.Add(new AlarmFilterQuery(StringResources.AlarmFilterQuery_AitUser, device.Name, device.Name + "_" + EnumExtensions.GetEnumDisplayName(EInitiatorType.AitUser), EInitiatorType.AitUser, deviceQuery));
          });
        });
      }
      catch (Exception ex)
      {
        // A failure keeps the queries built so far, so one bad root does not empty the editor.
        Log.Warn(ex, "Queries for domain " + root.DomainDisplayName);
      }
      return queries;
    }

    private async Task<IList<IDeviceIdentity>> devicesAsync(IRootContainer root, CancellationToken token)
    {
      List<IDeviceIdentity> devices = new List<IDeviceIdentity>();
      try
      {
        // Cameras and common devices are listed in separate try blocks, so a failure in one still
        // returns the other.
        ListCameraIterator cameraIterator = CameraDiscovery.List(root, "", true, 0, token);
        try
        {
          List<Camera> cameras = await cameraIterator.Traverse().ToListAsync(token).ConfigureAwait(false);
          devices.AddRange(cameras.Select(camera => new CameraIdentity(camera)));
        }
        finally
        {
          // The iterator is disposed even when traversal throws.
          if (cameraIterator != null)
            await ((IAsyncDisposable)cameraIterator).DisposeAsync();
        }
      }
      catch (Exception ex)
      {
        Log.Warn(ex, "List cameras for domain " + root.DomainDisplayName);
      }
      try
      {
        List<CommonDevice> commonDevices = await new ListCommonDeviceIterator(root, new ListCommonDevicesRequest()
        {
          View = EViewMode.ViewModeNoChildObjects
        }, token).Traverse().ToListAsync(token).ConfigureAwait(false);
        devices.AddRange(commonDevices.Select(device => new CommonDeviceIdentity(device)));
      }
      catch (Exception ex)
      {
        Log.Warn(ex, "List common devices for domain " + root.DomainDisplayName);
      }
      return devices;
    }

    /// <summary>
    /// Groups each macro's raise-alert actions by zone; the keys are device names, and the empty
    /// key holds alerts that apply to every device.
    /// </summary>
    private async Task<IDictionary<string, List<KeyValuePair<IMacro, RaiseAlertAction>>>> getDeviceAlertsAsync(IRootContainer root)
    {
      Dictionary<string, List<KeyValuePair<IMacro, RaiseAlertAction>>> macrosAlerts = new Dictionary<string, List<KeyValuePair<IMacro, RaiseAlertAction>>>();
      // Macros are loaded once before they are read.
      await root.DomainService.EnsureFirstTimeMacrosLoadedAsync().ConfigureAwait(false);
      root.DomainService.Macros.Items.ForEach(macro =>
      {
        enumerateRaiseAlertActions(macro.Rules?.Values).Distinct().ForEach(raiseAlert =>
        {
          // An action with no zone falls back to the autorule zone when the macro is an autorule,
          // else to the empty string, which marks it as any-device.
          string zone = raiseAlert.Zone.IsNullOrEmpty() ? macro.Mode.IsAutorule && macro.Mode.Autorule != null ? macro.Mode.Autorule.ZoneAp : string.Empty : raiseAlert.Zone;
          List<KeyValuePair<IMacro, RaiseAlertAction>> zoneAlerts;
          if (!macrosAlerts.TryGetValue(zone, out zoneAlerts))
          {
            zoneAlerts = new List<KeyValuePair<IMacro, RaiseAlertAction>>();
            macrosAlerts.Add(zone, zoneAlerts);
          }
          zoneAlerts.Add(new KeyValuePair<IMacro, RaiseAlertAction>(macro, raiseAlert));
        });
      });
      return macrosAlerts;
    }

    private IEnumerable<RaiseAlertAction> enumerateRaiseAlertActions(IEnumerable<MacroRule> rules)
    {
      // Null rule collections yield an empty sequence rather than null.
      return (rules != null ? rules.SelectMany(enumerateRaiseAlertActions) : null) ?? Enumerable.Empty<RaiseAlertAction>();
    }

    /// <summary>
    /// Walks a rule tree depth first, following wait, after and check branches, and yields each
    /// raise-alert action it finds.
    /// </summary>
    private IEnumerable<RaiseAlertAction> enumerateRaiseAlertActions(MacroRule rule)
    {
      if (rule == null)
        yield break;
      switch (rule.TypeCase)
      {
        case MacroRule.TypeOneofCase.Action:
          RaiseAlertAction raiseAlert;
          if ((raiseAlert = rule.Action?.Action?.RaiseAlert) != null)
          {
            yield return raiseAlert;
            break;
          }
          if ((raiseAlert = rule.Action?.Action?.GroupEx?.RaiseAlert) != null)
          {
            // A group action yields one clone per object, with Zone set to that object, so each
            // member is filed under its own name.
            GroupActionEx groupEx = rule.Action.Action.GroupEx;
            foreach (string obj in groupEx.Objects)
            {
              RaiseAlertAction groupRaiseAlert = raiseAlert.Clone();
              groupRaiseAlert.Zone = obj;
              yield return groupRaiseAlert;
            }
            break;
          }
          break;
        case MacroRule.TypeOneofCase.Wait:
          foreach (RaiseAlertAction groupRaiseAlert in enumerateRaiseAlertActions(rule.Wait?.EventRules?.Values))
            yield return groupRaiseAlert;
          foreach (RaiseAlertAction groupRaiseAlert in enumerateRaiseAlertActions(rule.Wait?.TimeoutRules?.Values))
            yield return groupRaiseAlert;
          break;
        case MacroRule.TypeOneofCase.After:
          foreach (RaiseAlertAction groupRaiseAlert in enumerateRaiseAlertActions(rule.After?.Rules?.Values))
            yield return groupRaiseAlert;
          foreach (RaiseAlertAction groupRaiseAlert in enumerateRaiseAlertActions(rule.After?.TimeoutRules?.Values))
            yield return groupRaiseAlert;
          break;
        case MacroRule.TypeOneofCase.Check:
          foreach (RaiseAlertAction groupRaiseAlert in enumerateRaiseAlertActions(rule.Check?.SuccessRules?.Values))
            yield return groupRaiseAlert;
          foreach (RaiseAlertAction groupRaiseAlert in enumerateRaiseAlertActions(rule.Check?.FailureRules?.Values))
            yield return groupRaiseAlert;
          break;
      }
    }

    private IEnumerable<AlarmFilterQuery> searchQueries(string query, out IEnumerable<AlarmFilterQuery> matchQueries)
    {
      matchQueries = _queries.Where(item => item.Match(query)).ToList();
      // Each match brings its chain of ancestors; Distinct drops parents that several matches
      // share. Example: two devices under one host give the folder and the host once each.
      return matchQueries.SelectMany(selectWithParents).Distinct();
    }

    /// <summary>
    /// Returns the chain from the root down to the given query, root first.
    /// </summary>
    private IEnumerable<AlarmFilterQuery> selectWithParents(AlarmFilterQuery matchQuery)
    {
      if (matchQuery.Parent != null)
        return selectWithParents(matchQuery.Parent).Concat(matchQuery);
      return new AlarmFilterQuery[1]
      {
        matchQuery
      };
    }
  }
}
