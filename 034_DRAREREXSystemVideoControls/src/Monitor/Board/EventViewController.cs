namespace DRAREREX.System.Video.Controls.Monitor.Board
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;

    using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
    using DRAREREX.BusinessLayer.Contracts.SystemEvents;
    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.UI.Contracts;
    using DRAREREX.Framework.UI.Contracts.GraphicControls;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments;
    using DRAREREX.Framework.UI.Contracts.LayoutManager;
    using DRAREREX.Framework.UI.GraphicControls;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.Utility.DependencyInjector;
    using DRAREREX.System.Video.Contracts.Controls.Boards;
    using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
    using DRAREREX.System.Video.Factories.Contracts;

    /// <summary>
    /// <see cref="EventViewController"/> class.
    /// Управление контролороами событий на борде <see cref="EventBoard"/>. Добавление, отсечение контролов при превышении числа созданных контролов над числом видимых. События выборов событий из борды.
    /// </summary>
    public class EventViewController : IEventViewController, IDisposable
    {
        #region Private Fields

        private IVideoControlsFactory _factory;

        private readonly IEventBoard _eventBoard;

        private readonly IGlobalEvents _globalEvents;

        private IBoardSelectableView _selectedEvent;

        private IEventView _clickSelected;

        #endregion Private Fields

        /// <summary>
        /// Initializes new instance of <see cref="EventViewController"/> class.
        /// </summary>
        /// <param name="eventBoard">Борда событий.</param>
        /// <param name="factory">Фабрика контролов.</param>
        /// <exception cref="DRAREREX.Framework.BaseUtils.InvalidArgumentException">
        /// Если factory == null.
        /// </exception>
        public EventViewController(IEventBoard eventBoard, IVideoControlsFactory factory)
        {
            _factory = Guard.ArgumentNotNull(factory, "factory");
            // The global mouse subscription means this controller is referenced by the global
            // events service until Dispose.
            _globalEvents = ServiceLocator.GetInstance<IGlobalEvents>();
            _globalEvents.GlobalMouseMove += globalEvents_GlobalMouseMove;

            // The board is not null-checked, although Dispose tests it for null.
            _eventBoard = eventBoard;
            _eventBoard.ElementClicked += eventBoard_ElementClicked;
            _eventBoard.ElementDoubleClicked += eventBoard_ElementDoubleClicked;
        }

        #region Public Events

        /// <summary>
        /// Происходит при выборе события с борды событий.
        /// </summary>
        public event DataEventHandler<ISystemEvent> EventSelected;

        /// <summary>
        /// Происходит при двойном клике на событие с борды событий.
        /// </summary>
        public event DataEventHandler<ISystemEvent> EventDoubleClicked;

        #endregion Public Events

        #region IEventViewController Members

        /// <summary>
        /// Получить список событий 
        /// </summary>
        public IEnumerable<ISystemEvent> EventList
        {
            get { return _eventBoard.ScrolableElements.OfType<IEventView>().Select(eventView => eventView.Event); }
        }

        /// <summary>
        /// Получить список видимых контролов событий.
        /// </summary>
        public IEnumerable<IGraphicControl> VisibleEventViewList
        {
            get { return _eventBoard.ScrolableElements.Where(item => item.IsVisible); }
        }

        /// <summary>
        /// Очистить и отменить подписки на события.
        /// </summary>
        public void Dispose()
        {
            _globalEvents.GlobalMouseMove -= globalEvents_GlobalMouseMove;
            if (_eventBoard != null)
            {
                _eventBoard.ElementClicked -= eventBoard_ElementClicked;
                _eventBoard.ElementDoubleClicked -= eventBoard_ElementDoubleClicked;
                // Disposing the controller also disposes every tile on the board.
                _eventBoard.RemoveAndDisposeAll();
            }
        }

        /// <summary>
        /// Задать пересылаемую последовательность событий.
        /// </summary>
        /// <param name="events">Последовательность событий.</param>
        public void SetEventList(IEnumerable<ISystemEvent> events)
        {
            // A null sequence clears the board and disposes every tile, the same as an empty list.
            // The trailing loop below does that too.
            if (events == null)
            {
                _eventBoard.RemoveAndDisposeAll();
                return;
            }
            IList<IGraphicControl> eventViews = _eventBoard.ScrolableElements;
            int i = 0;
            foreach (ISystemEvent eventItem in events)
            {
                // Matching uses Equals on the event, while image updates match by Id, so the two
                // lookups can disagree for events that are equal by Id only. Every element is cast
                // to IEventView here, so a non-event element in the list throws.
                var eventContainer = eventViews.FirstOrDefault(item => item.As<IEventView>().Event.Equals(eventItem));
                if (null == eventContainer)
                {
                    IEventView eventView = createView(eventItem);
                    // Shading follows the target position: index 0 gets IsOdd true, index 1 false,
                    // and so on.
                    eventView.IsOdd = i % 2 == 0;
                    _eventBoard.InsertElement(i, eventView);
                }
                else
                {
                    // The position is looked up again because earlier inserts in this loop have
                    // already shifted elements.
                    int index = _eventBoard.ScrolableElements.IndexOf(eventContainer);
                    // Only moved tiles are reshaded, so a tile already in place keeps whatever
                    // IsOdd it had.
                    if (index != i)
                    {
                        eventContainer.As<IEventView>().IsOdd = i % 2 == 0;
                        _eventBoard.RemoveElementByIndex(index);
                        _eventBoard.InsertElement(i, eventContainer);
                    }
                }
                ++i;
            }
            // Trailing elements past the last supplied event are dropped by always removing at
            // index i, since each removal shifts the next one into that slot. The board's count, new
            // tiles included, is read once before the loop, and each removed tile is disposed.
            for (int j = _eventBoard.Count; j > i; j--)
            {
                var removed = _eventBoard.GetControlByIndex(i) as IDisposable;
                _eventBoard.RemoveElementByIndex(i);
                if (removed != null)
                {
                    removed.Dispose();
                }
            }
        }

        /// <summary>
        /// Добавить событие в борду по времени события.
        /// </summary>
        /// <param name="newEvent">Новое событие.</param>
        /// <param name="blink">
        /// Использовать анимацию появления события
        /// </param>
        /// <returns>Контрол события.</returns>
        public IEventView AddEvent(ISystemEvent newEvent, bool blink = false)
        {
            IEventView eventView = createView(newEvent, blink);
            int i;
            // Scans for the first tile whose event is not newer than the new one, keeping the
            // board ordered newest first. Equal times go before existing tiles, so 10:05 between
            // 10:07 and 10:03 lands at index 1.
            for (i = 0; i < _eventBoard.Count && newEvent.EventTime < _eventBoard.GetControlByIndex(i).As<IEventView>().Event.EventTime; i++);
            // The flag is read from the current top tile before insertion, so a new top tile takes
            // the opposite shading of the one it pushes down.
            var isOdd = !getsLastEventOddProperty();
            _eventBoard.InsertElement(i, eventView);
            if (i == 0)
            {
                eventView.IsOdd = isOdd;
            }
            else
            {
                // An insert below the top shifts every tile after it, so shading is recomputed for
                // all of them. The first tile gets IsOdd true, then it alternates.
                i = 0;
                _eventBoard.ScrolableElements.OfType<IEventView>().ForEach((view) =>
                {
                    view.IsOdd = (i++ % 2) == 0;
                });
            }
            return eventView;
        }

        /// <summary>
        /// Получить контрол события по условию.
        /// </summary>
        /// <param name="match">Условие.</param>
        /// <returns>Контрол события.</returns>
        public IEventView FindEvent(Predicate<IGraphicControl> match)
        {
            return (IEventView)_eventBoard.FindControl(match);
        }

        private IEventView createView(ISystemEvent newEvent, bool blink = false)
        {
            IEventView eventView = _factory.CreateEventView(newEvent, _eventBoard.ViewState, blink);
            // New tiles start hidden, and visibility is left to the board.
            eventView.IsVisible = false;
            return eventView;
        }

        /// <summary>
        /// Удаление наименее актуального контрола события из борды по свойству хронологический порядок построения на борде.
        /// </summary>
        /// <returns>Удаленное событие.</returns>
        public ISystemEvent RemoveOldestView()
        {
            // The last tile is the oldest because AddEvent keeps newest first. Only concrete
            // EventView tiles count here, so any other element type is never removed by this
            // method.
            EventView eventView = _eventBoard.ScrolableElements.OfType<EventView>().LastOrDefault();
            if (null == eventView)
            {
                return null;
            }
            // The click selection is cleared before disposal, so no disposed tile stays referenced
            // as selected.
            if (eventView == _clickSelected)
            {
                _clickSelected.IsSelected = false;
                _clickSelected = null;
            }
            ISystemEvent e = eventView.Event;
            _eventBoard.RemoveElement(eventView);
            // Layout is validated after removal and before disposal.
            _eventBoard.ValidateLayout();
            eventView.Dispose();
            return e;
        }

        private bool getsLastEventOddProperty()
        {
            bool isOdd = false;
            if (_eventBoard.Count > 0)
            {
                var firstElem = _eventBoard.GetControlByIndex(0) as IEventView;
                if (null != firstElem)
                {
                    isOdd = firstElem.IsOdd;
                }
            }
            return isOdd;
        }

        /// <summary>
        /// Обновление картинки контрола для событий в борде.
        /// </summary>
        /// <param name="updateData">
        ///  Набор данных содержащие  событие в качестве ключа и изображение в качестве значения
        /// </param>
        public void UpdateImages(IDictionary<ISystemEvent, ITexture> updateData)
        {
            foreach (var item in updateData)
            {
                var eventView = getEventViewByEvent(item.Key);
                // A thumbnail is applied only once per tile; later updates for a tile that already
                // has an image are ignored. A null image marks the tile as having no archive data.
                if (eventView != null && eventView.EventImage == null)
                {
                    if (item.Value == null)
                    {
                        eventView.ArchiveState = ThumbnailArchiveState.NoData;
                    }
                    else
                    {
                        eventView.EventImage = item.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Установка состояния отображения.
        /// </summary>
        /// <param name="viewState">Состояние.</param>
        public void SetViewState(BoardViewState viewState)
        {
            foreach (EventView ev in _eventBoard.ScrolableElements.OfType<EventView>())
            {
                ev.SetViewMode(viewState);
            }
        }

        /// <summary>
        /// Возвращает контрол события.
        /// </summary>
        /// <param name="eventToSearch">Событие для поиска.</param>
        private IEventView getEventViewByEvent(ISystemEvent eventToSearch)
        {
            // The cast throws if any element is not an IEventView.
            return _eventBoard.ScrolableElements.Cast<IEventView>().FirstOrDefault(o => o.Event.Id == eventToSearch.Id);
        }

        private void globalEvents_GlobalMouseMove(object sender, GlobalMouseEventArgs e)
        {
            IBoardSelectableView eventView = e.ControlWithMouse as IBoardSelectableView;
            // Repeated moves over the same control do nothing, so the hovered flag is not toggled
            // on every mouse move.
            if (eventView == _selectedEvent)
            {
                return;
            }
            if (_selectedEvent != null)
            {
                _selectedEvent.IsHovered = false;
            }
            // Hover is set only on tiles that are visible on the board. Any other control clears
            // the hover.
            if (eventView != null && _eventBoard.IsElementVisible(eventView, true))
            {
                _selectedEvent = eventView;
                _selectedEvent.IsHovered = true;
            }
            else
            {
                _selectedEvent = null;
            }
        }

        private void eventBoard_ElementDoubleClicked(object sender, DataEventArgs<IGraphicControl> e)
        {
            // Only concrete EventView tiles raise the double-click notification.
            EventView eventView = e.Data as EventView;
            if (eventView != null)
            {
                CallHelper.Call(EventDoubleClicked, this, eventView.Event);
            }
        }

        private void eventBoard_ElementClicked(object sender, DataEventArgs<IGraphicControl> e)
        {
            // Clicks on elements that are not event views are ignored, and selection is left
            // unchanged.
            IEventView eventView = e.Data as IEventView;
            if (eventView == null)
            {
                return;
            }
            CallHelper.Call(EventSelected, this, eventView.Event);
            // Every other element is deselected. Each one is cast to IEventView, so the board is
            // assumed to hold only event tiles.
            _eventBoard.ScrolableElements.Except(new[] { eventView }).ForEach((o)=>
                o.As<IEventView>().IsSelected = false);
            if (_clickSelected != null)
            {
                _clickSelected.IsSelected = false;
            }
            _clickSelected = eventView;
            _clickSelected.IsSelected = true;
        }

        #endregion
    }
}
