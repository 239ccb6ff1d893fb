/*
 * Keeps a scrollable board of event views in step with system events, held newest first by event
 * time, with alternating IsOdd striping. Board clicks and double clicks are turned into
 * EventSelected and EventDoubleClicked, and global mouse moves drive a single hovered view. While
 * the board is visible, the shared frame timer is subscribed and makes recent events blink; hiding
 * the board or calling Dispose unsubscribes it. Dispose also detaches every handler and disposes
 * all views.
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
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Boards;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Controls.Monitor.Board;
using DRAREREX.System.Video.Factories.Contracts;
using EventView = DRAREREX.System.Video.Controls.Monitor.Board.EventView;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController
{
	public class EventViewController : IEventViewController
	{
		/// <summary>
		/// Events newer than this many seconds blink; older views that are still blinking get a
		/// final pulse telling them the blink time is over.
		/// </summary>
		private const int EVENT_TIME_BLINK_SECONDS = 10;

		public event DataEventHandler<ISystemEvent> EventSelected;
		public event DataEventHandler<ISystemEvent> EventDoubleClicked;

		private readonly IVideoControlsFactory _factory;
		private readonly IEventBoard _eventBoard;
		private readonly IGlobalEvents _globalEvents;
		/// <summary>
		/// The view currently under the mouse; at most one view is hovered at a time.
		/// </summary>
		private IBoardSelectableView _selectedEvent;
		/// <summary>
		/// The view chosen by the last click. RemoveOldestViews clears it when that view is removed
		/// and disposed.
		/// </summary>
		private IEventView _clickSelected;
		private IFrameTimer _animationTimer;
		/// <summary>
		/// The frame timer fires far more often than this, so blink pulses act only once more than
		/// 500 ms has passed since the last one.
		/// </summary>
		private readonly TimeSpan _blinkPulseDelta = TimeSpan.FromMilliseconds(500);
		private DateTime _lastAnimationTimerPulse;
		/// <summary>
		/// Its parity switches blinking on and off on each accepted pulse.
		/// </summary>
		private int _blinkedCounter;

		public IEnumerable<ISystemEvent> EventList => getEventViews().Select(eventView => eventView.Event);
		public IEnumerable<IGraphicControl> VisibleEventViewList => _eventBoard.ScrollableElements.Where(item => item.IsVisible);

		public EventViewController(IEventBoard eventBoard, IVideoControlsFactory factory)
		{
			this._factory = factory.ArgumentNotNull(nameof(factory));
			// Resolved through the service locator, and the mouse handler stays subscribed until
			// Dispose.
			this._globalEvents = DependencyInjector.ServiceLocator.GetInstance<IGlobalEvents>();
			this._globalEvents.GlobalMouseMove += globalEvents_GlobalMouseMove;
			this._eventBoard = eventBoard;
			_eventBoard.ElementClicked += eventBoard_ElementClicked;
			_eventBoard.ElementDoubleClicked += eventBoard_ElementDoubleClicked;
			_eventBoard.VisibleChanged += eventBoard_VisibleChanged;
		}

		private void eventBoard_VisibleChanged(object sender, EventArgs e)
		{
			// Ignores visibility changes raised by any board other than the one this controller
			// owns.
			if (!(sender is IEventBoard board) || _eventBoard != board)
				return;

			if (_eventBoard.IsVisible)
			{
				// Subscribes only once. If no main form controller is registered, no timer is
				// attached, and nothing blinks until the next visibility change.
				if (_animationTimer is null)
				{
					var mainFormController = DependencyInjector.ServiceLocator.GetInstanceOrDefault<IMainFormController>();
					if (mainFormController is not null)
					{
						_animationTimer = mainFormController.VideoMonitorModel.FrameTimer;
						_lastAnimationTimerPulse = DateTime.Now;
						_animationTimer.Elapsed += animationTimer_Elapsed;
					}
				}
			}
			else
				unsubscribeAnimationTimer();
		}


		public void Dispose()
		{
			_globalEvents.GlobalMouseMove -= globalEvents_GlobalMouseMove;
			unsubscribeAnimationTimer();
			if (_eventBoard is not null)
			{
				_eventBoard.ElementClicked -= eventBoard_ElementClicked;
				_eventBoard.ElementDoubleClicked -= eventBoard_ElementDoubleClicked;
				_eventBoard.VisibleChanged -= eventBoard_VisibleChanged;
				_eventBoard.RemoveAndDisposeAll();
			}
		}

		/// <summary>
		/// Reconciles the board with the given order: each event reuses the view whose Event equals
		/// it, moving that view to the event's position, or gets a new view; views past the last
		/// position are then removed. For example, board [A,B,C] with events [C,A] moves C to 0,
		/// leaves A at 1 and removes B. Only new or moved views get their IsOdd reset, so A keeps
		/// its old value. A null list clears the board.
		/// </summary>
		public void SetEventList(IEnumerable<ISystemEvent> events)
		{
			if (events is null)
			{
				_eventBoard.RemoveAndDisposeAll();
				return;
			}

			var currentEventViewList = _eventBoard.ScrollableElements;

			var index = 0;
			foreach (var eventItem in events)
			{
				var existedEventView = currentEventViewList.FirstOrDefault(item => item.As<IEventView>().Event.Equals(eventItem));
				if (existedEventView is null)
				{
					var newEventView = createView(eventItem);
					// Even positions are marked odd: index 0 gives true and index 1 gives false.
					newEventView.IsOdd = index % 2 == 0;
					_eventBoard.InsertElement(index, newEventView);
				}
				else
				{
					var existIndex = _eventBoard.ScrollableElements.IndexOf(existedEventView);

					if (existIndex != index)
					{
						existedEventView.As<IEventView>().IsOdd = index % 2 == 0;
						_eventBoard.RemoveElementByIndex(existIndex);
						_eventBoard.InsertElement(index, existedEventView);
					}
				}
				index++;
			}

			for (var i = _eventBoard.Count; i > index; i--)
			{
				// Removes at the fixed position `index`, not `i`: each removal shifts the next
				// stale view into that slot. The board's count, new views included, is read once
				// before the loop, and each removed view is disposed.
				var removed = _eventBoard.GetControlByIndex(index) as IDisposable;
				_eventBoard.RemoveElementByIndex(index);
				removed?.Dispose();
			}
		}

		/// <summary>
		/// Scans from the top while the new event is strictly later, so it goes before the first
		/// view with an equal or earlier time. For example, times [10:05, 10:03] and a new 10:04
		/// give index 1.
		/// </summary>
		public IEventView AddEvent(ISystemEvent newEvent)
		{
			var newView = createView(newEvent);
			var index = 0;
			for (; index < _eventBoard.Count && newEvent.EventTime < _eventBoard.GetControlByIndex(index).As<IEventView>().Event.EventTime; index++)
			{
			}
			// Read before inserting. When the view lands at index 0, it takes the opposite of the
			// former top view, and the other views keep their striping.
			var oddValue = !getsLastEventOddProperty();
			_eventBoard.InsertElement(index, newView);

			if (index == 0)
			{
				newView.IsOdd = oddValue;
			}
			else
			{
				// Any other insertion shifts the views below it, so every view is restriped with
				// even positions marked odd.
				index = 0;
				getEventViews().ForEach(view =>
				{
					view.IsOdd = index % 2 == 0;
					index++;
				});
			}


			return newView;
		}

		public IEventView FindEvent(Predicate<IGraphicControl> match) => (IEventView) _eventBoard.FindControl(match);

		private IEventView createView(ISystemEvent newEvent) => _factory.CreateEventView(newEvent, _eventBoard.ViewState);

		/// <summary>
		/// The oldest views sit at the end, so this skips Count minus amount of the EventView
		/// items. An amount of zero gives an empty result, and an amount of Count or more takes all
		/// of them.
		/// </summary>
		public IEventView[] RemoveOldestViews(int amount)
		{
			var toRemove = _eventBoard.ScrollableElements.OfType<EventView>().Skip(_eventBoard.ScrollableElements.Count - amount).ToList();
			if (!toRemove.Any())
				return Array.Empty<IEventView>();

			_eventBoard.RemoveElements(toRemove);
			// `toRemove` is a list taken before the views were removed, so it still holds them
			// here and at the return.
			toRemove.ForEach(eventView =>
			{
				// Drops the click selection so it cannot point at a disposed view.
				if (ReferenceEquals(eventView, _clickSelected))
				{
					_clickSelected.IsSelected = false;
					_clickSelected = null;
				}
				eventView.Dispose();
			});

			_eventBoard.InvalidateLayout();

			return toRemove.ToArray();
		}

		/// <summary>
		/// Index 0 holds the newest view. Returns false on an empty board or when that element is
		/// not an event view.
		/// </summary>
		private bool getsLastEventOddProperty()
		{
			var prevOddValue = false;
			if (_eventBoard.Count > 0)
			{
				if (_eventBoard.GetControlByIndex(0) is IEventView lastEvent)
					prevOddValue = lastEvent.IsOdd;
			}

			return prevOddValue;
		}

		/// <summary>
		/// Matches each result to a view by Identity and the request's Id. A texture whose view is
		/// no longer on the board is disposed here.
		/// </summary>
		public void UpdateImages(IEnumerable<IImageResult> updateData)
		{
			var eventViewList = getEventViews().ToList();
			foreach (var dataItem in updateData)
			{
				var eventView = eventViewList.FirstOrDefault(o => o.Identity == dataItem.Request.Id);
				if (eventView is not null)
				{
					eventView.SetContent(dataItem.Request.Position, dataItem.Texture, dataItem.TrackingObjects, dataItem.PrivacyMaskSettings, dataItem.Request.Camera.Watermark);
				}
				else
				{
					dataItem.Texture?.Dispose();
				}
			}
		}

		public void SetViewState(BoardViewState viewState)
		{
			foreach (var eventView in _eventBoard.ScrollableElements.OfType<EventView>())
			{
				eventView.SetViewMode(viewState);
			}
		}

		/// <summary>
		/// Evaluated lazily and matched with Contains, so events are compared by their default
		/// equality.
		/// </summary>
		public IEnumerable<IEventView> GetViewsByEvents(IEnumerable<ISystemEvent> events) => getEventViews().Where(e => events.Contains(e.Event));

		/// <summary>
		/// Clears the old hover before deciding on the new one. A control is hovered only if the
		/// board reports it as visible; otherwise nothing stays hovered.
		/// </summary>
		private void globalEvents_GlobalMouseMove(object sender, GlobalMouseEventArgs e)
		{
			var newValue = e.ControlWithMouse as IBoardSelectableView;
			if (ReferenceEquals(newValue, _selectedEvent))
				return;

			if (_selectedEvent is not null)
				_selectedEvent.IsHovered = false;

			if (newValue is not null && _eventBoard.IsElementVisible(newValue, true))
			{
				_selectedEvent = newValue;
				_selectedEvent.IsHovered = true;
				return;
			}

			_selectedEvent = null;
		}

		private void eventBoard_ElementDoubleClicked(object sender, DataEventArgs<IGraphicControl> e)
		{
			var eventView = e.Data as EventView;
			if (eventView is not null)
			{
				EventDoubleClicked.Call(this, eventView.Event);
			}
		}

		private void eventBoard_ElementClicked(object sender, DataEventArgs<IGraphicControl> e)
		{
			var clicked = e.Data as IEventView;
			if (clicked is null)
				return;

			// Raised before the selection flags change, so handlers still see the previous
			// selection.
			EventSelected.Call(this, clicked.Event);

			// Deselects every other element, then marks the clicked view as the only selected one.
			_eventBoard.ScrollableElements.Except(new IEventView[] { clicked }).ForEach(o => o.As<IBoardSelectableView>().IsSelected = false);
			if (_clickSelected is not null)
				_clickSelected.IsSelected = false;
			_clickSelected = clicked;
			_clickSelected.IsSelected = true;
		}

		private IEnumerable<IEventView> getEventViews() => _eventBoard.ScrollableElements.OfType<IEventView>();

		/// <summary>
		/// Acts only on visible boards and only when the pulse interval has passed. Each pulse goes
		/// to views already blinking and to visible views newer than the blink window. The second
		/// argument is true once an event is 10 seconds old or more, so a blinking view receives a
		/// closing pulse.
		/// </summary>
		private void animationTimer_Elapsed(object sender, EventArgs e)
		{
			if (!_eventBoard.IsVisible)
				return;

			var currentTime = DateTime.Now;
			if (currentTime - _lastAnimationTimerPulse <= _blinkPulseDelta)
				return;

			// The first accepted pulse makes the counter 1 and blinkOn false; the next makes it 2
			// and blinkOn true.
			var blinkOn = Interlocked.Increment(ref _blinkedCounter) % 2 == 0;
			var outOfBlinkTime = currentTime.AddSeconds(-EVENT_TIME_BLINK_SECONDS);

			_lastAnimationTimerPulse = currentTime;
			_eventBoard.ScrollableElements
				.OfType<EventView>()
				.Where(item => item.IsBlinked || item.IsVisible && item.Event.EventTime > outOfBlinkTime)
				.ForEach(eventView => eventView.PulseBlink(blinkOn, eventView.Event.EventTime <= outOfBlinkTime));
		}

		/// <summary>
		/// Safe to call repeatedly: after the first call the field is null and later calls return
		/// at once.
		/// </summary>
		private void unsubscribeAnimationTimer()
		{
			if (_animationTimer is null) 
				return;
			
			_animationTimer.Elapsed -= animationTimer_Elapsed;
			_animationTimer = null;
		}
	}

}
