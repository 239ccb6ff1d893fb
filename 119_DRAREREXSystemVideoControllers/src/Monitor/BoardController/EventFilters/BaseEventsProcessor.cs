/*
 * Relays each new system message from the message cache to NewSystemEvent subscribers. The
 * constructor subscribes to the cache's NewEvent and captures the current thread's UI culture. On
 * every cache event, that culture is passed to LocalizedInvoker.SetUICulture before the virtual
 * ProcessNewSystemEvent runs; by default that method raises NewSystemEvent. Derived classes
 * override ProcessNewSystemEvent to decide what reaches subscribers, and Dispose must run to
 * detach from the cache.
 */
namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.Globalization;
    using global::System.Threading;
    using Framework.Utility;
    using Framework.Utility.DependencyInjector;
    using DRAREREX.BusinessLayer.Contracts.SystemCache;
    using garvito.ngp.BusinessLayer;
    using Framework.UI.Contracts.GraphicControls.BoardEventFilter;

    /// <summary>
    /// Базовый процессор событий: получает новые события системы из кэша
    /// и передаёт их подписчикам в культуре интерфейса
    /// </summary>
    public class BaseEventsProcessor : IDisposable
    {
        #region Protected members

        /// <summary>
        /// Not assigned in this class, so it stays null unless a derived class sets it.
        /// </summary>
        protected IEnumerable<IEventFilter> SelectedFilters;


        /// <summary>
        /// Кэш системных сообщений
        /// </summary>
        protected readonly ISystemMessageCache Cache;
        
        #endregion

        #region Private members

        /// <summary>
        /// Captured on the constructing thread so that cache events, which may arrive on another
        /// thread, are handled in the same UI culture.
        /// </summary>
        private readonly CultureInfo _uiCultureInfo;

        #endregion

        #region Events
        
        public event DataEventHandler<ISystemMessage> NewSystemEvent;

        #endregion

        public BaseEventsProcessor()
        {
            // Init services
            SynchronizeInvoke = ServiceLocator.GetInstance<ISynchronizeInvoke>();
            Cache = ServiceLocator.GetInstance<ISystemMessageCache>();

            EventFilterBuilder = new EventFilterBuilder();
            // Captured before the subscription below, so the handler never runs without a culture.
            _uiCultureInfo = Thread.CurrentThread.CurrentUICulture;
            Cache.NewEvent += cache_NewEvent;
        }

        #region IDisposable's realization
        
        /// <summary>
        /// Derived overrides should call this base method; otherwise the cache keeps a reference to
        /// this object and keeps calling its handler.
        /// </summary>
        public virtual void Dispose()
        {
            Cache.NewEvent -= cache_NewEvent;
        }
        
        #endregion

        #region Protected members
        /// <summary>
        /// Not used in this class; it is left for derived classes.
        /// </summary>
        protected readonly ISynchronizeInvoke SynchronizeInvoke;


        public EventFilterBuilder EventFilterBuilder { get; private set; }

        #endregion

        #region Methods

        public IEnumerable<IEventFilter> GetEventFiltersFor(string query)
        {
            // Each call rebuilds the full filter list from the current configuration through
            // SystemJournalFilterBuilder.Build.
            return EventFilterBuilder.GetEventFiltersFor(query);
        }
        
        public IEnumerable<IEventFilter> GetEventFiltersFor(IList<string> queries)
        {
            return EventFilterBuilder.GetEventFiltersFor(queries);
        }

        // Обработка новых сообщений системы
        protected virtual void ProcessNewSystemEvent(ISystemMessage systemEvent)
        {
            onNewEvent(systemEvent);
        }
        
        #endregion

        #region Events and his member's initiators

        private void onNewEvent(ISystemMessage newEvent)
        {
            // The handler is copied to a local so that an unsubscribe on another thread between
            // the null check and the call cannot cause a null reference.
            DataEventHandler<ISystemMessage> handler = NewSystemEvent;
            if (handler != null)
            {
                handler(this, new DataEventArgs<ISystemMessage>(newEvent));
            }
        }

        #region Обработчики событий

        private void cache_NewEvent(object sender, DataEventArgs<ISystemMessage> e)
        {
            // The culture is set before processing, so any localized text produced by overrides or
            // subscribers uses the captured culture.
            LocalizedInvoker.SetUICulture(_uiCultureInfo);
            ProcessNewSystemEvent(e.Data);
        }

        #endregion

        #endregion
    }
}
