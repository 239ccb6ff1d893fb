/*
 * Runs a message board inside a video monitor: new events from the filters chosen in the editor
 * are gathered into a list, and the board shows one of them at a time with next/previous buttons
 * and an "n/total" counter. Alongside that it tracks one camera, picked from the map, the selected
 * channel, controls linked in the layout or the first linked adapter. In alert-camera mode it
 * follows that camera zone's alerts, so board buttons and hot keys can resolve the selected alert
 * with a severity. Handlers are attached in the constructor and detached in Dispose only when a
 * board container exists. Filter subscriptions are made in OnSelectedFiltersSet and released in
 * ClearSelectedFilters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using Norvivio.Bl.Events;
using Norvivio.Bl.Bookmarks;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts.Bookmarks;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Model.SystemEvents;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using System.Windows.Forms;
using DRAREREX.Framework.Joystick.HotKeyComands.AlertCommands;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using Button = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Button;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController
{
   public class MessageBoardController : BaseEventFilterBoardController
   {
      private readonly IMessageBoardEditor _editor;
      private readonly IMessageBoard _board;
      /// <summary>
      /// Camera whose zone alerts are followed, or null when none is linked; it is set only in
      /// connectToCameraAdapter and cleared in removeLinkedCameraAdapter.
      /// </summary>
      private ICameraAdapter _linkedCameraAdapter;
      /// <summary>
      /// Subscription to the linked zone's active alerts for this camera; it is disposed when the
      /// camera link is removed.
      /// </summary>
      private IDisposable _zoneSubscription;
      /// <summary>
      /// Alert currently shown on the board and the one that hot keys and buttons resolve; new
      /// alerts are compared to it by Id, so the same alert is not pushed twice.
      /// </summary>
      private IAlert _selectedAlert;
      /// <summary>
      /// Holds one subscription per selected filter's NewEvent stream, each observed by this
      /// controller.
      /// </summary>
      private CompositeDisposable _subscriptions;

      /// <summary>
      /// Written from its caller (BoardAppearanceLayoutController, which passes only the params) and from what
      /// Dispose releases. A board without a container is built only to raise RequestOpenLayout, so nothing below
      /// is set up for it.
      /// </summary>
      public MessageBoardController(IBoardParams boardParams, Video.Contracts.Controls.Monitor.IVideoMonitorView monitorView, IBoardContainer container, IMessageBoard board, IMessageBoardEditor editor)
         : base(boardParams, monitorView, container)
      {
         // These are set before the container check, so a controller without a container still has
         // an empty event list and a position of -1, meaning no event is shown.
         _businessLayerProvider = BlProvider;
         _events = new List<ISystemEvent>();
         _currentPosition = -1;
         if (container == null)
            return;

         _board = board;
         _editor = editor;
         BoardContainer.ToNextFrame.Click += boardContainer_MoveNextRequested;
         BoardContainer.ToPreviousFrame.Click += boardContainer_MovePreviousRequested;
         MonitorView.CameraSelectedOnMap += monitorView_CameraSelectedOnMap;
         _board.ButtonClicked += board_ButtonClicked;
         _editor.FilterChanged += editor_FilterChanged;
         MonitorView.ChannelContainer.SelectedControlChanged += channelContainer_SelectedControlChanged;
         BlProvider.AlertWorkflowProcessor.ProcessedAlertChanged += AlertWorkflowProcessor_ProcessedAlertChanged;
         // The hot key manager is optional; when the locator returns null, hot key resolution is
         // simply not wired.
         var hotKeys = ServiceLocator.GetInstance<IHotKeysInputManager>();
         if (hotKeys != null)
         {
            hotKeys.CommandExecuteRequest += hotKeys_CommandExecuteRequest;
         }

         SetContent(board, editor);
      }
      protected override void OnSelectedFiltersSet()
      {
         // A null filter selection yields an empty composite rather than null, so
         // ClearSelectedFilters can dispose it either way.
         _subscriptions = new CompositeDisposable(
            SelectedFilters == null ? Enumerable.Empty<IDisposable>()
               : SelectedFilters.Select(filter => filter.NewEvent.Subscribe(this)));
      }

      protected override void ClearSelectedFilters()
      {
         // Filter streams are disposed before the base clears the filters, so events from filters
         // that are being removed stop reaching OnNewEvents.
         _subscriptions.Dispose();
         base.ClearSelectedFilters();
      }

      public override void Dispose()
      {
         // With no container the constructor attached nothing, so only the base disposal runs.
         if (BoardContainer == null)
         {
            base.Dispose();
            return;
         }
         BoardContainer.ToNextFrame.Click -= boardContainer_MoveNextRequested;
         BoardContainer.ToPreviousFrame.Click -= boardContainer_MovePreviousRequested;
         MonitorView.CameraSelectedOnMap -= monitorView_CameraSelectedOnMap;
         _board.ButtonClicked -= board_ButtonClicked;
         _editor.FilterChanged -= editor_FilterChanged;
         MonitorView.ChannelContainer.SelectedControlChanged -= channelContainer_SelectedControlChanged;
         BlProvider.AlertWorkflowProcessor.ProcessedAlertChanged -= AlertWorkflowProcessor_ProcessedAlertChanged;
         var hotKeys = ServiceLocator.GetInstance<IHotKeysInputManager>();
         if (hotKeys != null)
         {
            hotKeys.CommandExecuteRequest -= hotKeys_CommandExecuteRequest;
         }
         // Drops the camera link and disposes its zone subscription.
         removeLinkedCameraAdapter();
         base.Dispose();
      }
      /// <summary>
      /// Built fresh from the editor's current state on every read, so it reflects unsaved edits;
      /// the third argument is always null.
      /// </summary>
      protected override IBoardParams BoardParams => new MessageBoardParams(_editor.HidePanel, _editor.BoardName, null, _editor.Filters, _editor.Rules);

      protected override void ApplyBoardParams(IBoardParams boardParams)
      {
         // Params pass through the template controller first, so both the base class and the code
         // below see the template-adjusted values.
         boardParams = TemplateController.UpdateBoardParams(BoardType, boardParams);
         base.ApplyBoardParams(boardParams);

         // The generic name is applied first; a non-empty message-board name below overrides it.
         _editor.BoardName = boardParams.Name;
         _board.BoardTitle = boardParams.Name;
         var messageBoardParams = boardParams as IMessageBoardParams;
         // Params that are not message-board params clear the filters in both the editor and the
         // active selection, leaving the board with no event source.
         if(messageBoardParams == null)
         {
            _editor.InitFilters(Enumerable.Empty<EventFilterQuery>());
            SetSelectedFilters(Enumerable.Empty<EventFilterQuery>());
         }
         else
         {
            _board.SetBoardParams(messageBoardParams);
            _editor.Rules = messageBoardParams.Rules;
            _editor.InitFilters(boardParams.EventQueries);
            SetSelectedFilters(boardParams.EventQueries);
            if (!string.IsNullOrEmpty(messageBoardParams.Name))
            {
               _editor.BoardName = messageBoardParams.Name;
               _board.BoardTitle = messageBoardParams.Name;
            }
         }

         // Leaving alert-camera mode drops the camera link, so zone alerts are no longer followed.
         if (!_board.IsAlertCameraMode)
            removeLinkedCameraAdapter();

         BoardContainer.SetAllowedViewStates(_board.GetAllowedBoardViewStates());
         // With the position back at -1, the next batch in OnNewEvents jumps to the newest event
         // in the list.
         _currentPosition = -1;
      }
      public override void SetLinkedCameraAdapters(IList<ICameraAdapter> cameraAdapters)
      {
         // Only the first adapter is used; a null or empty list passes null, which unlinks the
         // camera and, in alert-camera mode, clears the board's camera.
         connectToCameraAdapter(cameraAdapters?.FirstOrDefault());
      }

      private void connectToCameraAdapter(ICameraAdapter adapter)
      {
         // Relinking the same adapter returns early, so the zone subscription is not rebuilt or
         // duplicated.
         if (_linkedCameraAdapter != null && adapter == _linkedCameraAdapter)
            return;

         removeLinkedCameraAdapter();
         _linkedCameraAdapter = adapter;
         // A subscription is made only when the adapter has a zone: alerts are filtered to this
         // camera's name, moved to the main thread, and each change re-checks the board without
         // forcing a clear.
         if (adapter?.Zone != null)
            _zoneSubscription = _linkedCameraAdapter
               ?.Zone.ActiveAlerts.Preview(alert => alert.CameraName == adapter.Name).ObserveOnMain().Subscribe(_ => updateAlertInBoardIfNeed(false));

         // Runs before the alert check, so in related-to-linked mode the board gets the camera
         // from the layout first.
         updateRelatedToLinkCamera();
         // Passing true clears the board's camera when the new camera has no alert, so the
         // previous camera's alert does not stay on screen.
         updateAlertInBoardIfNeed(true);
      }
      /// <summary>
      /// Example: the board shows alert 5 and getAlert returns 7, so 7 is shown; if it returns 5
      /// again, nothing changes; if it returns null, or the camera just changed with no alert, the
      /// board is cleared.
      /// </summary>
      private void updateAlertInBoardIfNeed(bool cameraWasChanged)
      {
         if (!_board.IsAlertCameraMode)
            return;

         var alert = getAlert();
         if (_linkedCameraAdapter != null &&
            alert != null) //if exists related to camera alert, update alert in board, if alert was changed
         {
            if (_selectedAlert == null || _selectedAlert.Id != alert.Id)
            {
               _selectedAlert = alert;
               _board.SetCameraParams(_linkedCameraAdapter, true, _selectedAlert);
               return;
            }
         }

         //if there is no related alert and there is alert in board, remove it from board
         if ((_selectedAlert != null && alert == null) | cameraWasChanged)
         {
            _selectedAlert = null;
            _board.SetCameraParams(null, true);
         }
      }

      /// <summary>
      /// Prefers the alert the workflow processor is handling when it belongs to this camera by
      /// name, otherwise the zone's next recent alert for review; null when no zone is linked.
      /// </summary>
      private IAlert getAlert()
      {
         if (_linkedCameraAdapter?.Zone == null)
            return null;

         var alert = BlProvider.AlertWorkflowProcessor.ProcessedAlert;
         IAlert result = null;
         if (alert != null && alert.CameraName == _linkedCameraAdapter.Name)
         {
            result = alert;
         }
         return result ??
                _linkedCameraAdapter.Zone.NextRecentAlertForReview;
      }

      /// <summary>
      /// Acts only when a camera is linked; it also forgets the selected alert, so the next check
      /// treats any alert as new.
      /// </summary>
      private void removeLinkedCameraAdapter()
      {
         if (_linkedCameraAdapter != null)
         {
            _zoneSubscription?.Dispose();
            _selectedAlert = null;
            _linkedCameraAdapter = null;
         }
      }
      private void AlertWorkflowProcessor_ProcessedAlertChanged(object sender, DataEventArgs<ISecuredZoneProxy> e)
      {
         // Only changes for the linked camera's zone, compared by reference, trigger a re-check.
         if (_linkedCameraAdapter != null && e.Data == _linkedCameraAdapter.Zone)
            updateAlertInBoardIfNeed(false);
      }
      private void monitorView_CameraSelectedOnMap(object sender, DataEventArgs<string> e)
      {
         // In alert-camera mode a map pick relinks the camera and follows its alerts; otherwise
         // the board just shows the camera as if it were directly selected.
         var cameraAdapter = _businessLayerProvider.GetCameraAdapter(e.Data);
         if (_board.IsAlertCameraMode)
            connectToCameraAdapter(cameraAdapter);
         else
            _board.SetCameraParams(cameraAdapter, true);
      }
      /// <summary>
      /// Finds the channel tied to the board container, either directly or through one intermediate
      /// linked control; the first match wins. Example: channel A is linked to control X, and X is
      /// linked to the board, so A's camera is shown with linkedControlSelected set to false.
      /// </summary>
      private void updateRelatedToLinkCamera()
      {
         if (!_board.IsRelatedToLinkedCameraMode)
            return;
         bool linkedControlSelected = true;
         IVideoChannel containerChannel = null;
         foreach (var channel in MonitorView.ChannelCollection.Channels)
         {
            var controls = MonitorView.ChannelContainer.LayoutLinkedControls.GetLinkedControlsFor(channel.View);
            if (controls.Any(c => c == BoardContainer))
               containerChannel = channel;
            else
            {
               foreach (var control in controls)
               {
                  if (MonitorView.ChannelContainer.LayoutLinkedControls.GetLinkedControlsFor(control).Any(c => c == BoardContainer))
                  {
                     linkedControlSelected = false;
                     containerChannel = channel;
                     break;
                  }
               }
            }

            if (containerChannel != null)
               break;
         }

         if (containerChannel != null)
         {
            if (BoardContainer.IsHideNeeded)
               OnHidingChanged(false);
            _board.SetCameraParams(containerChannel.View.VideoFrame.VideoData.CameraAdapter, linkedControlSelected);
         }
         else
         {
            // No channel reaches the board, so the board's camera is cleared.
            _board.SetCameraParams(null, true);
         }
      }

      private void channelContainer_SelectedControlChanged(object sender, EventArgs e)
      {
         // Selection is ignored outside active-camera mode, in EZoom or electronic-map view, in
         // related-to-linked mode, and whenever a camera is already linked, so a linked camera is
         // not replaced by a selection.
         if (!_board.IsActiveCameraMode ||
             MonitorView.ViewMode.MapViewMode == MapViewMode.EZoom ||
             MonitorView.ViewMode.MapViewMode == MapViewMode.ElectronicMap ||
             _board.IsRelatedToLinkedCameraMode || _linkedCameraAdapter != null)
            return;
         bool linkedControlSelected = true;
         ICameraAdapter adapter = null;
         if (MonitorView.ChannelContainer.SelectedControl is IVideoChannelView channelView)
         {
            if (BoardContainer.IsHideNeeded)
               OnHidingChanged(false);

            var controls = MonitorView.ChannelContainer.LayoutLinkedControls.GetLinkedControlsFor(MonitorView.ChannelContainer.SelectedControl);
            // The selected channel reaches the board only through another control, so the camera
            // is passed as not directly linked.
            if (!controls.Any(c => c == BoardContainer) && controls.Any(x => MonitorView.ChannelContainer.LayoutLinkedControls.GetLinkedControlsFor(x).Any(c => c == BoardContainer)))
               linkedControlSelected = false;

            adapter = channelView.VideoFrame.VideoData.CameraAdapter;
         }
         else if (!string.IsNullOrEmpty(MonitorView.CameraSelected.Value))
         {
            //map mode
            adapter = _businessLayerProvider.GetCameraAdapter(MonitorView.CameraSelected.Value);
         }

         // If neither a channel view nor a map camera is selected, the adapter stays null and the
         // board's camera is cleared or unlinked.
         if (_board.IsAlertCameraMode)
            connectToCameraAdapter(adapter);
         else
            _board.SetCameraParams(adapter, linkedControlSelected);
      }

      private void hotKeys_CommandExecuteRequest(object sender, HotKeyCommandEventArgs dataEventArgs)
      {
         // Acts only with a selected alert and a linked zone, and only when the board's form is
         // the active form, so hot keys pressed in another window resolve nothing.
         if (_selectedAlert == null || _linkedCameraAdapter?.Zone == null || _board.GetRootPane() == null || _board.GetRootPane().PeerContainer.FindForm() != Form.ActiveForm)
            return;
         
         // A severity is chosen only if the board's rules contain a button with the matching
         // image; otherwise it stays null and completeAlertReview does nothing. Example: a
         // false-alert hot key with no green button in the rules has no effect.
         AlertState.Types.ESeverity? severity = null;
         if (dataEventArgs.Command is SetAlarmAlertResolution)
         {
            if (_board.BoardParams.Rules.Buttons.Any(b => string.Equals(b.Image, "Button.Color.redBTN", StringComparison.OrdinalIgnoreCase)))
               severity = AlertState.Types.ESeverity.VsaAlarm;
         }
         else if (dataEventArgs.Command is SetFalseAlertResolution)
         {
            if (_board.BoardParams.Rules.Buttons.Any(b => string.Equals(b.Image, "Button.Color.greenBTN", StringComparison.OrdinalIgnoreCase)))
               severity = AlertState.Types.ESeverity.FalseAlarm;
         }
         else if (dataEventArgs.Command is SetWarningAlertResolution)
         {
            if (_board.BoardParams.Rules.Buttons.Any(b => string.Equals(b.Image, "Button.Color.yellowBTN", StringComparison.OrdinalIgnoreCase)))
               severity = AlertState.Types.ESeverity.VsaAlert;
         }
         completeAlertReview(severity);
      }

      /// <summary>
      /// If the current user is already reviewing this alert (same Id), that review is completed;
      /// otherwise the alert is completed without a review. Neither call is awaited, and each gets
      /// an empty string as its third argument.
      /// </summary>
      private void completeAlertReview(AlertState.Types.ESeverity? severity)
      {
         var alert = _selectedAlert;
         if (severity == null || _linkedCameraAdapter?.Zone == null || alert == null)
            return;

         var currentUserAlert = _linkedCameraAdapter.Zone.ProcessedByCurrentUserAlert;
         if (currentUserAlert != null && currentUserAlert.Id == alert.Id)
            _linkedCameraAdapter.Zone.CompleteAlertReviewAsync(severity.Value, "");
         else
            _linkedCameraAdapter.Zone.CompleteAlertWithoutReviewAsync(alert, severity.Value, "");
      }
      private async void board_ButtonClicked(object sender, EventArgs e)
      {
         // The clicked button's Tag holds its params; a click whose sender has no such Tag falls
         // to the else branch, which starts processing the selected alert.
         var button = (sender as Button)?.Tag;
         if (button is MessageBoardButtonParams buttonParams)
         {
            if (buttonParams.Macro != null)
            {
               try
               {
                  // LaunchMacroAsync is started on every root's domain service; the async lambda
                  // is not awaited, so each call catches its own failure.
                  _businessLayerProvider.RootCollection.Roots.Select(r => r.DomainService).
                     ForEach(async s =>
                     {
                        try
                        {
                           await s.LaunchMacroAsync(buttonParams.Macro);
                        }
                        catch (Exception)
                        {
                           //ignore
                        }
                     });
               }
               catch (Exception)
               {
                  //ignore
               }
            }
            else
            {
               // The button's image name, matched without regard to case, picks the severity; any
               // other image leaves it null and no alert is resolved.
               AlertState.Types.ESeverity? severity = null;
               if (string.Equals(buttonParams.Image, "Button.Color.redBTN", StringComparison.OrdinalIgnoreCase))
                  severity = AlertState.Types.ESeverity.VsaAlarm;
               else if (string.Equals(buttonParams.Image, "Button.Color.greenBTN", StringComparison.OrdinalIgnoreCase))
                  severity = AlertState.Types.ESeverity.FalseAlarm;
               else if (string.Equals(buttonParams.Image, "Button.Color.yellowBTN", StringComparison.OrdinalIgnoreCase))
                  severity = AlertState.Types.ESeverity.VsaAlert;
               completeAlertReview(severity);

            }
            // Close-on-click proceeds only when no comment is required or the comment is not
            // empty.
            if (buttonParams.IsCloseOnClick &&
                (!_board.IsCommentRequired ||
                 (_board.IsCommentRequired && _board.Comment != string.Empty)))
            {
               // A non-empty comment on a shown event becomes a zero-length bookmark at the event
               // time, but only if the event's camera resolves, has an archive and a bookmark
               // observer is registered.
               if (!string.IsNullOrEmpty(_board.Comment) && _board.Event != null)
               {
                  string cameraName = _board.Event.CameraName;
                  var root = _businessLayerProvider.RootCollection.GetRoot(_board.Event.Domain);

                  if (!string.IsNullOrEmpty(cameraName) && root != null)
                  {
                     var camera = await root.DomainComponentCollections.GetCameraAdapterAsync(cameraName);
                     if (camera != null && camera.DefaultOrFirstArchive != null)
                     {
                        var bookmarkObserver = ServiceLocator.GetInstanceOrDefault<IBookmarkObserver>();
                        if (bookmarkObserver != null)
                        {
                           var bookmark = new Norvivio.Bl.Bookmarks.Bookmark
                           {
                              UserId = ((IBaseSecurityManager)_businessLayerProvider.MainSecurityManager).CurrentUser.Uid,
                              Boundary = Boundary.ToBoundary(Norvivio.Bl.Bookmarks.Bookmark.DEFAULT_BOUNDARY),
                              Message = _board.Comment,
                              PrimaryCamera = camera,
                              LocalTimeRange = new TimeRange { Begin = _board.EventTime, End = _board.EventTime }
                           };
                           bookmark.SetCamera(cameraName);
                           bookmarkObserver.AddBookmark(bookmark);
                        }
                     }
                  }
               }
               // Removes the shown event from the list and shows its neighbour. Example: with 3
               // events at position 2, removal leaves 2, the position equals the count, so index 1
               // is shown; at position 0, the new index 0 is shown.
               if ((_currentPosition != -1) && (_currentPosition < _events.Count))
               {
                  _events.RemoveAt(_currentPosition);
               }
               if (_events.Count > 0 && _currentPosition != -1)
               {
                  setEventToBoard(_currentPosition == _events.Count ? _currentPosition - 1 : _currentPosition);
               }
               _board.Reset();
            }
         }
         else
         {
            // Requires a linked zone and a selected alert; the call is not awaited.
            if (_linkedCameraAdapter?.Zone != null && _selectedAlert != null)
               _linkedCameraAdapter.Zone.ProcessAlertAsync(_selectedAlert.Id);
         }
      }
      private void editor_FilterChanged(object sender, DataEventArgs<EventFilterQuery> e)
      {
         // Asks the processor for filter options matching the edited query and gives them back to
         // the editor.
         _editor.SetFilterOptions(Processor.SearchEventFilters(e.Data));
      }

      private readonly IBusinessLayerProvider _businessLayerProvider;
      /// <summary>
      /// Events the user can step through; ended detector updates are attached to their original
      /// entry rather than added.
      /// </summary>
      private readonly List<ISystemEvent> _events;
      /// <summary>
      /// Index of the shown event in _events, or -1 when none has been shown since the last reset.
      /// </summary>
      private int _currentPosition;

      protected override void OnNewEvents(ISystemEvent[] events)
      {
         if (_board.IsShowEvents)
         {
            events.ForEach(newEvent =>
               {
                  // An ended detector event with text is attached to the earlier event with the
                  // same Id; if there is no such event it is dropped, and the list keeps its size.
                  if (newEvent is DetectorSystemEvent dse &&
                      dse.State == DetectorEvent.Types.AlertState.Ended && !dse.LocalizationText.IsNullOrEmpty())
                     _events.FirstOrDefault(ev => ev.Id == dse.Id)?.LinkedEvents.Add(dse);
                  else
                     _events.Add(newEvent);
               });
            // Refreshes the counter even when the shown event does not change, so new arrivals
            // show in the total.
            updateNumbers();
         }
         if (_board.IsShowEvents)
         {
            // Jumps to the newest event when the board always shows the last one or nothing is
            // shown yet; otherwise the user's position is kept.
            if ((_board.IsShowLastEvent || _currentPosition == -1) && _events.Count > 0)
            {
               setEventToBoard(_events.Count - 1);
               return;
            }
         }
         if (!_board.IsShowEvents)
            setEventToBoard(events.Last());
      }

      private void boardContainer_MoveNextRequested(object o, EventArgs e)
      {
         // Stops at the last index; with an empty list the check fails and nothing happens.
         if (_currentPosition < _events.Count - 1)
            setEventToBoard(_currentPosition + 1);
      }

      private void boardContainer_MovePreviousRequested(object o, EventArgs e)
      {
         if (_currentPosition > 0)
            setEventToBoard(_currentPosition - 1);
      }

      private void setEventToBoard(int n)
      {
         setEventToBoard(_events[n]);
         // The position is stored after the board update, and the counter is then refreshed from
         // it.
         _currentPosition = n;
         updateNumbers();
      }

      private void updateNumbers()
      {
         // Example: position 1 of 4 events gives "2/4" with both buttons enabled; position -1 with
         // 3 events gives "0/3" with only Next enabled.
         BoardContainer.NumberOfEvents = $"{_currentPosition + 1}/{_events.Count}";
         BoardContainer.ToNextFrame.IsEnabled = _currentPosition < (_events.Count - 1);
         BoardContainer.ToPreviousFrame.IsEnabled = _currentPosition > 0;
      }

      private void setEventToBoard(ISystemEvent e)
      {
         string lastEventText = null;
         // The text of the latest linked event, such as an ended update, replaces the event's own
         // text.
         if (e.LinkedEvents.Count > 0)
            lastEventText = e.LinkedEvents[e.LinkedEvents.Count - 1].LocalizationText;
         _board.SetEventDescription(lastEventText ?? e.LocalizationText);
         _board.Event = e;
         _board.EventTime = e.EventTime;
      }
   }
}
