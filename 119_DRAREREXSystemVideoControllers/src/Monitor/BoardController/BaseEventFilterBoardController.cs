/*
 * Turns event filter queries into filters registered with a processor taken from the service
 * locator, and passes batches of incoming system events on to a derived class. Queries given to
 * SetSelectedFilters are kept and resolved only once the processor reports its filters loaded.
 * They are resolved again each time the processor raises AvailableFilterCollectionChanged. Events
 * pushed through OnNext go into a subject, are buffered in 500 ms windows and passed through
 * ObserveOnMain. Under strict filtering, audit events are then removed before OnNewEvents is
 * called. Dispose unregisters the filters and detaches the processor handler before the base
 * cleanup.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.BoardEventFilter;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Windows.Forms;
using ByteArray = System.Byte[];

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController
{
    /// <summary>
    /// Базовый контроллер доски с фильтрами событий
    /// </summary>
    public abstract class BaseEventFilterBoardController : AbstractBoardController, IObserver<ISystemEvent>
    {
        /// <summary>
        /// The same processor instance registers, unregisters and resolves filters for this board,
        /// so the setter and ClearSelectedFilters must use it.
        /// </summary>
        protected readonly DRAREREX.System.Video.Contracts.Controls.Monitor.Board.EventFilters.IEventProcessor Processor;
        /// <summary>
        /// Source of the buffered pipeline built in the constructor; OnNext is the only place that
        /// feeds it.
        /// </summary>
        private readonly Subject<ISystemEvent> _onNewEvent = new Subject<ISystemEvent>();

        /// <summary>
        /// Holds what RegisterEventFilters returned, not the value passed to the setter; it is null
        /// after clearing or when resolution fails.
        /// </summary>
        private IEnumerable<IEventFilter> _selectedFilters;
        /// <summary>
        /// Last queries passed in, kept so setSelectedFilters can rebuild the selection later, for
        /// example when the available filters change.
        /// </summary>
        private IEnumerable<EventFilterQuery> _filterQueries;
        /// <summary>
        /// Выбранные фильтры
        /// </summary>
        protected IEnumerable<IEventFilter> SelectedFilters
        {
            get
            {
                return _selectedFilters;
            }
            private set
            {
                // A set equal to the current one, ignoring order, skips re-registration and
                // OnSelectedFiltersSet.
                if (_selectedFilters.CollectionEqualsWithoutOrder(value))
                {
                    return;
                }
                // Old filters are unregistered before the new ones are registered.
                ClearSelectedFilters();
                _selectedFilters = value != null ? Processor.RegisterEventFilters(value) : null;
                OnSelectedFiltersSet();
            }
        }

        /// <summary>
        /// Базовый конструктор
        /// </summary>
        protected BaseEventFilterBoardController(IBoardParams boardParams, IVideoMonitorView monitorView = null,
            Video.Contracts.Controls.Monitor.Board.IBoardContainer container = null)
            : base(boardParams, monitorView, container)
        {
            Processor = DRAREREX.Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<DRAREREX.System.Video.Contracts.Controls.Monitor.Board.EventFilters.IEventProcessor>();
            Processor.AvailableFilterCollectionChanged += processor_AvailableFilterCollectionChanged;

            // Events are collected in 500 ms windows and empty windows are dropped, so three
            // events within one window reach processNewEvents as a single list of three.
            Cleanup.Add(_onNewEvent
                    .Buffer(TimeSpan.FromMilliseconds(500))
                    .Where(items => items.Count > 0)
                    .ObserveOnMain()
                    .Subscribe(processNewEvents));

            // Without a container, the filters are taken straight from InitParams.EventQueries.
            if (BoardContainer == null)
            {
                SetSelectedFilters(InitParams.EventQueries);
            }
        }

        /// <summary>
        /// Обработчик(виртуальный) события setSelectedFilters
        /// </summary>
        protected virtual void OnSelectedFiltersSet()
        {
        }

        protected virtual void ClearSelectedFilters()
        {
            // Derived overrides run from the setter and from Dispose, so they should leave
            // _selectedFilters cleared.
            Processor.UnregisterEventFilters(_selectedFilters);
            _selectedFilters = null;
        }

        /// <summary>
        /// Освобождает ресурсы, занятые контроллером доски
        /// </summary>
        public override void Dispose()
        {
            // A second Dispose only reaches the base, so filters are not unregistered twice and
            // the handler is not detached twice.
            if (IsDisposed)
            {
                base.Dispose();
                return;
            }

            ClearSelectedFilters();
            Processor.AvailableFilterCollectionChanged -= processor_AvailableFilterCollectionChanged;
            base.Dispose();
        }

        private void processor_AvailableFilterCollectionChanged(object sender, EventArgs e)
        {
            if (IsDisposed)
            {
                return;
            }
            // Re-resolves the stored queries against the processor's new set of filters.
            setSelectedFilters();
        }

        #region Фильтры событий

        protected void SetSelectedFilters(IEnumerable<EventFilterQuery> filterQueries)
        {
            _filterQueries = filterQueries;
            setSelectedFilters();
        }

        private void setSelectedFilters()
        {
            // Until the filters are loaded the selection is left as it is; the queries stay stored
            // for a later call.
            if (!Processor.IsFiltersLoaded)
            {
                return;
            }

            // Null or empty queries give an empty selection, not null.
            if (_filterQueries.IsNullOrEmpty())
            {
                SelectedFilters = Enumerable.Empty<IEventFilter>();

                return;
            }

            // A single null query skips resolution and ends with a null selection; a lookup that
            // throws is logged and also ends with null.
            if (_filterQueries.All(f => f != null))
            {
                try
                {
                    // Distinct removes duplicate filters, and ToList materialises them before the
                    // setter compares and registers them.
                    SelectedFilters = Processor.GetEventFilters(_filterQueries).Distinct().ToList();
                    return;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Error while getting event filters.");
                }
            }
            SelectedFilters = null;
        }

        #endregion

        #region observe new events

        /// <summary>
        /// Событие появления очередного нового события
        /// </summary>
        /// <param name="e">Событие</param>
        public virtual void OnNext(ISystemEvent e)
        {
            // Events that arrive after disposal never enter the buffer.
            if (IsDisposed)
            {
                return;
            }

            _onNewEvent.OnNext(e);
        }

        /// <summary>
        /// Заглушка обработки исключений в цепочке подписчиков на события появления новых событий
        /// </summary>
        /// <param name="error">Исключение</param>
        public void OnError(Exception error)
        {
        }
        /// <summary>
        /// Заглушка обработки окончания цепочки подписчиков на события появления новых событий
        /// </summary>
        public void OnCompleted()
        {
        }

        /// <summary>
        /// Обработка событий
        /// </summary>
        /// <param name="events">События, следующие за предыдущей обработкой</param>
        private void processNewEvents(IEnumerable<ISystemEvent> events)
        {
            if (IsDisposed)
            {
                return;
            }

            // Materialised once, so the audit filter is not evaluated again by Any and by
            // OnNewEvents.
            var filteredEvents = HideAuditEventsIfStrictFiltering(events).ToArray();
            if (!filteredEvents.Any())
                return;

            // Boards without a container drop their events at this point.
            if (BoardContainer == null)
                return;

            if (BoardContainer.IsHideNeeded)
            {
                //Сбрасываем состояние автоскрытия доски после обработки первого события, чтобы не зависело от частоты событий
                //(чтобы доска устойчиво не держалась в открытом положении как только продолжим получать события)
                OnHidingChanged(false);
            }

            OnNewEvents(filteredEvents);
        }

        protected IEnumerable<ISystemEvent> HideAuditEventsIfStrictFiltering(IEnumerable<ISystemEvent> events)
        {
            // Filtering is strict only when InitParams is an IEventBoardParams with
            // StrictFilteringFlag set; otherwise every event passes.
            var filters = InitParams as IEventBoardParams;
            var strictFiltering = filters != null && filters.StrictFilteringFlag;
            
            // Удалить события аудита, если применяется "строгая" фильтрация событий
            var eventsFilteredByAudit = events.Where(ev => !strictFiltering || ev.EventType != Norvivio.Bl.Events.EEventType.AuditEvent);

            return eventsFilteredByAudit;
        }

        /// <summary>
        /// Обнаружение много новых событий
        /// </summary>
        /// <param name="events">новые события</param>
        protected abstract void OnNewEvents(ISystemEvent[] events);
        #endregion
    }
}
