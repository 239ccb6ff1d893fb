/*
 * Keeps the rows of an event board in step with a list of system events, newest first.
 * SetEventList rebuilds or reorders the rows, AddEvent inserts one row by event time, and
 * RemoveOldestViews trims rows from the end. Clicks on the board are re-raised as EventSelected
 * and EventDoubleClicked, and global mouse moves drive the hover highlight. Rows alternate their
 * IsOdd flag by position. Recent events blink on each tick of a shared frame timer, which is
 * hooked only while the board is visible. Dispose unhooks every handler and disposes all rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Boards;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Factories.Contracts;

namespace DRAREREX.System.Video.Controls.Monitor.Board
{
	public class EventViewController : IEventViewController
	{
		private const int EVENT_TIME_BLINK_SECONDS = 10;

		#region Constructors

		/// <summary>
		/// The board and the global-events service are kept for the controller's lifetime, and each
		/// handler hooked here is removed in Dispose.
		/// </summary>
		public EventViewController(IEventBoard eventBoard, IVideoControlsFactory factory)
		{
			_factory = factory.ArgumentNotNull(nameof(factory));

			// подписываемся на событие GlobalMouseMove здесь, в Controller-e чтобы не подписывать каждое событие отдельно
			_globalEvents = Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<IGlobalEvents>();
			_globalEvents.GlobalMouseMove += globalEvents_GlobalMouseMove;

			_eventBoard = eventBoard;
			_eventBoard.ElementClicked += eventBoard_ElementClicked;
			_eventBoard.ElementDoubleClicked += eventBoard_ElementDoubleClicked;

			_eventBoard.VisibleChanged += eventBoard_VisibleChanged;
		}
		#endregion

		private void eventBoard_VisibleChanged(object sender, EventArgs e)
		{
			var board = sender as IEventBoard;
			if (board == null || _eventBoard != board)
			{
				return;
			}

			if (_eventBoard.IsVisible)
			{
				// The null check keeps a second visible notification from adding the timer handler
				// twice. The pulse clock starts now, so the first blink comes at least 500 ms
				// later.
				if (_animationTimer == null)
				{
					var mainFormController = Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<IMainFormController>();
					if (mainFormController != null)
					{
						_animationTimer = mainFormController.VideoMonitorModel.FrameTimer;
						_lastAnimationTimerPulse = DateTime.Now;
						_animationTimer.Elapsed += animationTimer_Elapsed;
					}
				}
			}
			else
			{
				unsubscribeAnimationTimer();
			}
		}

		#region Events

		public event DataEventHandler<ISystemEvent> EventSelected;

		public event DataEventHandler<ISystemEvent> EventDoubleClicked;

		#endregion

		#region IEventViewController members

		public IEnumerable<ISystemEvent> EventList => getEventViews().Select(eventView => eventView.Event);

		public IEnumerable<IGraphicControl> VisibleEventViewList => _eventBoard.ScrolableElements.Where(item => item.IsVisible);

		public void Dispose()
		{
			_globalEvents.GlobalMouseMove -= globalEvents_GlobalMouseMove;
			unsubscribeAnimationTimer();
			if (_eventBoard != null)
			{
				_eventBoard.ElementClicked -= eventBoard_ElementClicked;
				_eventBoard.ElementDoubleClicked -= eventBoard_ElementDoubleClicked;
				_eventBoard.VisibleChanged -= eventBoard_VisibleChanged;
				_eventBoard.RemoveAndDisposeAll();
			}
		}

		public void SetEventList(IEnumerable<ISystemEvent> events)
		{
			if (events == null)
			{
				_eventBoard.RemoveAndDisposeAll();
				return;
			}

			var views = _eventBoard.ScrolableElements;

			int index = 0;
			foreach (var eventItem in events)
			{
				// Rows are matched to events by Equals on the event, so a reused event keeps its
				// row and its loaded content.
				var view = views.FirstOrDefault(item => item.As<IEventView>().Event.Equals(eventItem));
				if (view == null)
				{
					var v = createView(eventItem);
					v.IsOdd = index % 2 == 0;
					_eventBoard.InsertElement(index, v);
				}
				else
				{
					// A matched row is moved only when its position changed. Its IsOdd flag is
					// then reset, so index 0 gets true, index 1 false, and so on.
					int oldViewIndex = _eventBoard.ScrolableElements.IndexOf(view);
					if (oldViewIndex != index)
					{
						view.As<IEventView>().IsOdd = index % 2 == 0;
						_eventBoard.RemoveElementByIndex(oldViewIndex);
						_eventBoard.InsertElement(index, view);
					}
				}

				index++;
			}

			// Any views left past the last placed index belong to events that are no longer in the
			// list. The board's count is read once, and each removed view is disposed.
			for (int i = _eventBoard.Count; i > index; i--)
			{
				var staleView = _eventBoard.GetControlByIndex(index) as IDisposable;
				_eventBoard.RemoveElementByIndex(index);
				staleView?.Dispose();
			}
		}

		public IEventView AddEvent(ISystemEvent newEvent)
		{
			var newView = createView(newEvent);

			int newEventPosition = 0;
			// Rows are ordered newest first, so the walk passes every row whose event is newer.
			// For example, with rows at 10:05, 10:03 and 10:01, a 10:02 event stops at position 2.
			// An equal time stops the walk, so the new row goes before the existing one.
			while (newEventPosition < _eventBoard.Count && newEvent.EventTime < _eventBoard.GetControlByIndex(newEventPosition).As<IEventView>().Event.EventTime)
			{
				newEventPosition++;
			}

			// The parity is read before the insert, while index 0 still holds the previous top
			// row.
			bool isOddParity = !getsLastEventOddProperty();

			_eventBoard.InsertElement(newEventPosition, newView);
			// A new top row takes the opposite of the old top row's flag, so the rows below keep
			// their flags and still alternate. Any other position shifts the rows below it, so
			// every row is renumbered from index 0.
			if (newEventPosition == 0)
			{
				newView.IsOdd = isOddParity;
				return newView;
			}

			newEventPosition = 0;
			getEventViews().ForEach(view => view.IsOdd = newEventPosition++ % 2 == 0);

			return newView;
		}

		public IEventView FindEvent(Predicate<IGraphicControl> match)
			=> (IEventView)_eventBoard.FindControl(match);

		private IEventView createView(ISystemEvent newEvent)
			=> _factory.CreateEventView(newEvent, _eventBoard.ViewState);

		public IEnumerable<Guid> RemoveOldestViews(int amount)
		{
			// Skipping Count minus amount leaves the last amount rows, which hold the oldest
			// events. An amount of 0 leaves none, so nothing is removed.
			var views = _eventBoard.ScrolableElements.OfType<EventView>().Skip(_eventBoard.ScrolableElements.Count - amount).ToList();
			if (!views.Any())
			{
				return Enumerable.Empty<Guid>();
			}

			_eventBoard.RemoveElements(views);
			views.ForEach(eventView =>
			{
				// A removed row that holds the click selection is cleared, so the controller keeps
				// no reference to a disposed view.
				if (eventView == _clickSelected)
				{
					_clickSelected.IsSelected = false;
					_clickSelected = null;
				}

				eventView.Dispose();
			});

			_eventBoard.InvalidateLayout();

			// The identities are read from the list of removed, disposed views when the caller
			// enumerates the result.
			return views.Select(v => v.Identity);
		}

		#endregion

		#region Sample getters

		/// <summary>
		/// Despite its name, this reads index 0, which holds the newest row. It gives false when
		/// the board is empty.
		/// </summary>
		private bool getsLastEventOddProperty()
		{
			var result = false;
			if (_eventBoard.Count > 0)
			{
				var lastEvent = _eventBoard.GetControlByIndex(0) as IEventView;
				if (lastEvent != null)
				{
					result = lastEvent.IsOdd;
				}
			}

			return result;
		}
		#endregion

		#region Images

		public void UpdateImages(IEnumerable<IImageResult> updateData)
		{
			var allViews = getEventViews().ToList();
			foreach (var dataItem in updateData)
			{
				// Each image result is matched to a row by comparing the row's Identity with the
				// request Id.
				var imageOwnerView = allViews.FirstOrDefault(o => o.Identity == dataItem.Request.Id);
				if (imageOwnerView != null)
				{
					imageOwnerView.SetContent(dataItem.Texture, dataItem.TrackingObjects, dataItem.PrivacyMaskSettings);
				}
				else
				{
					// A texture whose row is gone is not taken by any view, so it is disposed
					// here.
					dataItem.Texture?.Dispose();
				}
			}
		}

		#endregion

		#region View Mode

		public void SetViewState(BoardViewState viewState)
		{
			foreach (var elementView in _eventBoard.ScrolableElements.OfType<EventView>())
			{
				elementView.SetViewMode(viewState);
			}
		}

		public IEnumerable<IEventView> GetViewsByEvents(IEnumerable<ISystemEvent> events)
		{
			// This runs Contains on the given sequence once per row, so callers should pass a
			// materialized collection.
			return getEventViews().Where(e => events.Contains(e.Event));
		}
		#endregion

		#region Event handlers

		private void globalEvents_GlobalMouseMove(object sender, GlobalMouseEventArgs e)
		{
			var mouseOverControl = e.ControlWithMouse as IBoardSelectableView;
			// _selectedEvent tracks the hovered row, not the clicked one. Staying over the same
			// control changes nothing.
			if (mouseOverControl == _selectedEvent)
			{
				return;
			}

			if (_selectedEvent != null)
			{
				_selectedEvent.IsHovered = false;
			}

			// The hover flag is set only on a selectable view the board reports as visible.
			// Otherwise no row stays hovered.
			if (mouseOverControl != null && _eventBoard.IsElementVisible(mouseOverControl, true))
			{
				_selectedEvent = mouseOverControl;
				_selectedEvent.IsHovered = true;
			}
			else
			{
				_selectedEvent = null;
			}
		}

		private void eventBoard_ElementDoubleClicked(object sender, DataEventArgs<IGraphicControl> e)
		{
			// Only a concrete EventView raises EventDoubleClicked, while a single click accepts
			// any IEventView.
			var eventView = e.Data as EventView;
			if (eventView != null)
			{
				EventDoubleClicked.Call(this, eventView.Event);
			}
		}

		private void eventBoard_ElementClicked(object sender, DataEventArgs<IGraphicControl> e)
		{
			var eventView = e.Data as IEventView;
			if (eventView == null)
			{
				return;
			}

			// Subscribers are notified before the selection flags change.
			EventSelected.Call(this, eventView.Event);

			// Every other row is deselected before the clicked row is marked, so at most one row
			// on the board shows as selected.
			_eventBoard.ScrolableElements.Except(new[] { eventView }).ForEach(o => o.As<IEventView>().IsSelected = false);
			if (_clickSelected != null)
			{
				_clickSelected.IsSelected = false;
			}

			_clickSelected = eventView;
			_clickSelected.IsSelected = true;
		}

		private IEnumerable<IEventView> getEventViews() => _eventBoard.ScrolableElements.OfType<IEventView>();

		private void animationTimer_Elapsed(object sender, EventArgs e)
		{
			// Если событие визиона не активно нет смысла пульсировать
			if (!_eventBoard.IsVisible)
			{
				return;
			}
			var now = DateTime.Now;

			// The frame timer can tick faster than the blink rate. Pulses are therefore throttled
			// to one per _blinkPulseDelta of 500 ms.
			if (now - _lastAnimationTimerPulse > _blinkPulseDelta)
			{
				// Blinking counter flips every tick
				var blinkOn = Interlocked.Increment(ref _blinkedCounter) % 2 == 0;
				var outOfBlinkTime = now.AddSeconds(-EVENT_TIME_BLINK_SECONDS);

				_lastAnimationTimerPulse = now;

				// Visible rows with events from the last 10 seconds blink, and so do rows already
				// blinked. The second argument is true once the event is at or before the cutoff.
				// For example, an event at 12:00:00 with now at 12:00:11 gives a cutoff of
				// 12:00:01, so true is passed.
				_eventBoard.ScrolableElements.OfType<EventView>()
					.Where(item => item.IsBlinked || (item.IsVisible && item.Event.EventTime > outOfBlinkTime))
					.ForEach(eventView =>
						eventView.PulseBlink(blinkOn, eventView.Event.EventTime <= outOfBlinkTime));
			}
		}

		private void unsubscribeAnimationTimer()
		{
			if (_animationTimer == null)
			{
				return;
			}
			_animationTimer.Elapsed -= animationTimer_Elapsed;
			// Clearing the field lets the next visible notification subscribe again.
			_animationTimer = null;
		}

		#endregion

		#region Fields

		private IVideoControlsFactory _factory;
		private readonly IEventBoard _eventBoard;
		private readonly IGlobalEvents _globalEvents;

		private IBoardSelectableView _selectedEvent;

		private IEventView _clickSelected;

		private IFrameTimer _animationTimer;
		private readonly TimeSpan _blinkPulseDelta = TimeSpan.FromMilliseconds(500);
		private DateTime _lastAnimationTimerPulse;
		/// <summary>
		/// This counter's parity gives the blink phase. It is changed only through
		/// Interlocked.Increment.
		/// </summary>
		private int _blinkedCounter;


		#endregion
	}
}
