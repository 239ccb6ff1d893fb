/*
 * Bridges events raised by individual hosts to one set of observer-level events, most of them
 * re-raised through CallHelper.AsyncCall. Start subscribes to every host of every domain in the
 * provider's root collection, then listens to the collection-changed observer so that hosts and
 * domains added later get subscribed and removed ones unsubscribed. For each host,
 * subscribeToHostEvents builds a list of unsubscribe actions stored under the host's name in
 * _hostEventsCleanup, and unsubscribeFromHostEvents takes that list out and runs it. Received gRPC
 * event strings are parsed into system events, counted in statistics and passed on as one batch
 * per notification. Stop reverses what Start set up.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DRAREREX.BusinessLayer.Auxiliary.Container;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.Model.SystemEvents;
using DRAREREX.Framework.BaseUtils.Statistics;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Model.BusinessLayerObserver
{
    /// <summary>
    /// Класс, отслеживающий события хоста
    /// </summary>
    internal class HostEventObserver : INotifyHostEvents, IBaseNotificationObserver
    {
        #region Fields

        /// <summary>
        /// Makes a second Start without a Stop between them, or a second Stop, return without doing
        /// anything.
        /// </summary>
        private bool _isStarted;

        /// <summary>
        /// Обработчик подисок-отписок от событий хоста
        /// </summary>
        private readonly ConcurrentDictionary<string, List<Action>> _hostEventsCleanup = new ConcurrentDictionary<string, List<Action>>();

        /// <summary>
        /// Наблюдатель за изменениями в коллекциях
        /// </summary>
        private readonly ComponentCollectionChangedObserver _collectionChangedObserver;

        /// <summary>
        /// Бизнес-логика системы
        /// </summary>
        private readonly BusinessLayerProvider _provider;

        #endregion

        #region .ctor
        /// <summary>
        /// Конструктор объекта, отслеживающего события хоста
        /// </summary>
        /// <param name="provider">Бизнес-логика системы</param>
        /// <param name="collectionChangedObserver">Наблюдатель за изменениями коллекции</param>
        public HostEventObserver(BusinessLayerProvider provider, ComponentCollectionChangedObserver collectionChangedObserver)
        {
            // The provider supplies the domains scanned when no single domain is given; the
            // observer supplies later additions and removals.
            _provider = provider;
            _collectionChangedObserver = collectionChangedObserver;
        } 
        #endregion

        #region Public methods

        /// <summary>
        /// Запускает наблюдение за событиями хоста
        /// </summary>
        public void Start()
        {
            // Without this early return, a repeated Start would attach the collection handlers a
            // second time, and every later host or domain change would then be handled twice.
            if (_isStarted)
                return;

            // The hosts that already exist are subscribed before the collection handlers are
            // attached; a host reached by both paths is still subscribed only once, because
            // subscribeToHostEvents first removes any earlier subscription for that name.
            _isStarted = true;
            
            //Подписываемся к существующим хостам
            subscribeToHosts();

            //Подписка на добавление/удаление элементов из коллеккций
            _collectionChangedObserver.DomainCollectionChanged += observer_DomainCollectionChanged;
            _collectionChangedObserver.HostCollectionChanged += observer_HostCollectionChanged;
        }

        /// <summary>
        /// Останавливает наблюдения за событиями хоста
        /// </summary>
        public void Stop()
        {
            if (!_isStarted)
                return;

            // After the collection handlers are removed, hosts added later are no longer
            // subscribed, so Start must be called again to resume.
            _isStarted = false;

            //Отписываемся от всех событий
            unsubscribeFromHosts();
            _collectionChangedObserver.DomainCollectionChanged -= observer_DomainCollectionChanged;
            _collectionChangedObserver.HostCollectionChanged -= observer_HostCollectionChanged;
        }

        #endregion

        #region INotifyHostEvents Members

        /// <summary>
        /// Each host-level event is re-raised here; for most of them the sender passed on is the
        /// host that raised it.
        /// </summary>
        public event EventHandler<EventsCleanupArgs> EventsCleanup;

        public event EventHandler<GuiActionArgs> GuiActionEvent;

        public event EventHandler<LicenseServiceStatusArgs> LicenseServiceStatusChanged;

        public event EventHandler<LicenseServerRemoteStatusArgs> LicenseServerRemoteStatusChanged;

        public event EventHandler<LicenseServerRemoteLeasesDeclinedArgs> LicenseServerRemoteLeasesDeclinedEvent;

        public event EventHandler<EndpointStatisticsEventArgs> EndpointStatisticsChanged;

        /// <summary>
        /// Raised with no event data, only the host as sender.
        /// </summary>
        public event EventHandler LicenseExpiredSoon;
        public event EventHandler<AlertEventArgs> AlertStateChanged;

        /// <summary>
        /// Carries the parsed events of one gRPC notification and is raised through
        /// CallHelper.Call, not CallHelper.AsyncCall like the other events.
        /// </summary>
        public event DataEventHandler<IEnumerable<ISystemEvent>> NewSystemEventReceived;

        #endregion

        #region Private methods

        /// <summary>
        /// Обработка события изменения коллекции хостов
        /// </summary>
        private void observer_HostCollectionChanged(object sender, ComponentCollectionChangedEventArgs<IHost> e)
        {
            // Add and Remove change the subscription of the single host in e.Component, Refresh
            // rebuilds the handlers of every host in e.Domain, and any other action is ignored.
            switch (e.Action)
            {
                case CollectionChangeAction.Add:
                    subscribeToHostEvents(e.Component);
                    break;
                case CollectionChangeAction.Remove:
                    unsubscribeFromHostEvents(e.Component);
                    break;
                case CollectionChangeAction.Refresh:
                    unsubscribeFromHosts(e.Domain);
                    subscribeToHosts(e.Domain);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Обработка события изменения коллекции доменов
        /// </summary>
        private void observer_DomainCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            switch (e.Action)
            {
                case CollectionChangeAction.Add:
                    // If Element is not an IDomain, the cast yields null and subscribeToHosts
                    // falls back to every host of every domain in the root collection; the same
                    // fallback applies to the removal below.
                    subscribeToHosts(e.Element as IDomain);
                    break;
                case CollectionChangeAction.Remove:
                    unsubscribeFromHosts(e.Element as IDomain);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Подписка к событиям заданного хоста 
        /// </summary>
        /// <param name="host">Хост, к событиям которого подписываемся</param>
        private void subscribeToHostEvents(IHost host)
        {
            //Отписываемся от предыдущих подписок для избежания дублирования
            unsubscribeFromHostEvents(host);
            // Holds one unsubscribe action per handler; each action captures the same delegate
            // instance that was attached, so its -= removes exactly that handler.
            List<Action> cleanupHandlers = new List<Action>();

            //подписка событяи очистки событий
            {
                // The lambda captures host, so subscribers receive the host as sender rather than
                // the object that raised the original event.
                EventHandler<EventsCleanupArgs> handler = (o, e) =>
                {
                    //Уведомляем подписчиков о сигнале очистить события. Параметр - хост, которому были присланы события.
                    CallHelper.AsyncCall(host, this.EventsCleanup, e);
                };
                //Добавляем обработчик отписки от события
                cleanupHandlers.Add(() => host.EventsCleanup -= handler);
                // The unsubscribe action is recorded before the handler is attached, so it is in
                // the list once the handler is active.
                host.EventsCleanup += handler;
            }
            {
                //Подписываемся к событиям действий с гуи
                GuiActionHandler handler = e =>
                {
                    CallHelper.AsyncCall(host, this.GuiActionEvent, e);
                };
                cleanupHandlers.Add(() => host.GuiActionEvent -= handler);
                host.GuiActionEvent += handler;
            }
            {
                //Статистика изменилась
                EventHandler<EndpointStatisticsEventArgs> handler = (o, e) =>
                {
                    // Unlike the other handlers, this forwards o, the original sender of the
                    // statistics event, not the host.
                    CallHelper.AsyncCall(o, this.EndpointStatisticsChanged, e);
                };
                cleanupHandlers.Add(() => host.EndpointStatistics.EndpointStatisticsChanged -= handler);
                host.EndpointStatistics.EndpointStatisticsChanged += handler;
            }
            {
                //Статуса тревoги изменился
                EventHandler<AlertEventArgs> handler = (o, e) =>
                {
                    CallHelper.AsyncCall(host, this.AlertStateChanged, e);
                };
                cleanupHandlers.Add(() => host.AlertsManager.AlertStateChanged -= handler);
                host.AlertsManager.AlertStateChanged += handler;
            }
            {
                //Новое событие получено
                EventHandler<GrpcEventReceivedEventArgs> handler = (o, e) =>
                {
                    // Parsing and counting happen in processGrpcEventReceived; the host is passed
                    // along so the events can be resolved against its domain.
                    processGrpcEventReceived(host, e);
                };
                cleanupHandlers.Add(() => host.EventReader.GrpcEventReceived -= handler);
                host.EventReader.GrpcEventReceived += handler;
            }

            // Only the host whose name equals the name of its domain's SponsorNode is subscribed
            // to licensing events; on any other host these four events are not attached and have
            // no unsubscribe actions.
            if (host.Name == host.Domain.SponsorNode.Name)
            {
                //если это управляющий хост, то подписываемся к событиям лицензирования
                {
                    EventHandler<LicenseServiceStatusArgs> handler = (o, e) =>
                    {
                        CallHelper.AsyncCall(host, this.LicenseServiceStatusChanged, e);
                    };
                    cleanupHandlers.Add(() => host.LicenseServiceClient.LicenseServiceStatusChanged -= handler);
                    host.LicenseServiceClient.LicenseServiceStatusChanged += handler;
                }
                {
                    EventHandler<LicenseServerRemoteStatusArgs> handler = (o, e) =>
                    {
                        CallHelper.AsyncCall(host, this.LicenseServerRemoteStatusChanged, e);
                    };
                    cleanupHandlers.Add(() => host.LicenseServiceClient.LicenseServerRemoteStatusChanged -= handler);
                    host.LicenseServiceClient.LicenseServerRemoteStatusChanged += handler;
                }
                {
                    EventHandler<LicenseServerRemoteLeasesDeclinedArgs> handler = (o, e) =>
                    {
                        CallHelper.AsyncCall(host, this.LicenseServerRemoteLeasesDeclinedEvent, e);
                    };
                    cleanupHandlers.Add(() => host.LicenseServiceClient.LicenseServerRemoteLeasesDeclinedEvent -= handler);
                    host.LicenseServiceClient.LicenseServerRemoteLeasesDeclinedEvent += handler;
                }
                {
                    // LicenseExpiredSoon carries no data, so the plain EventHandler is used and
                    // the re-raised event gets only the host.
                    EventHandler handler = (sender, e) =>
                    {
                        CallHelper.AsyncCall(host, this.LicenseExpiredSoon);
                    };
                    cleanupHandlers.Add(() => host.LicenseServiceClient.LicenseExpiredSoon -= handler);
                    host.LicenseServiceClient.LicenseExpiredSoon += handler;
                }
            }

            //Добавляем коллекцию отписок от событий для последующей отписки
            _hostEventsCleanup[host.Name] = cleanupHandlers;
        }

        /// <summary>
        /// Обратботка события получения событий из GRPC
        /// </summary>
        private void processGrpcEventReceived(garvito.ngp.BusinessLayer.IHost sender, GrpcEventReceivedEventArgs grpcEventReceivedEventArgs)
        {
            // With no subscribers, a null sender or a host without a domain, the method returns
            // before parsing, so those events are neither forwarded nor counted.
            var domain = sender?.Domain;
            var handler = NewSystemEventReceived;
            if (handler == null || domain == null)
                return;
            //Полученные события
            var receivedEvents = new List<ISystemEvent>();
            // Each message is parsed on its own and a message that fails to parse is skipped. For
            // example, three messages with one unparsable give a list of two events and two
            // EventsCount increments.
            foreach (string msg in grpcEventReceivedEventArgs.Events)
            {
                ISystemEvent systemEvent;
                if (JsonEventConverter.TryParseJsonEvent(msg, domain, out systemEvent))
                {
                    receivedEvents.Add(systemEvent);
                    // Tags the counter by host name and concrete event type name, so counts can be
                    // split per host and per event kind.
                    var tags = new Dictionary<string, string>
                    {
                        {"host", sender.Name},
                        {"type", systemEvent.GetType().Name}
                    };
                    Stats.Increment(StatKeys.EventsCount, 1, tags);
                }
            }

            // Subscribers get the whole batch at once, which may be an empty list if no message
            // could be parsed.
            CallHelper.Call(handler, sender, receivedEvents);
        }

        /// <summary>
        /// Отписка от событий заданного хоста
        /// </summary>
        private void unsubscribeFromHostEvents(IHost host)
        {
            // TryRemove takes and removes the list in one step, so two concurrent calls for the
            // same host name cannot both run the same unsubscribe actions.
            List<Action> cleanupHandlers;
            //Получаем и удаляем обработчики отписки от событий определенного хоста
            if (_hostEventsCleanup.TryRemove(host.Name, out cleanupHandlers))
            {
                //Вызываем обработчики для отписки
                cleanupHandlers.ForEach(a => a.Invoke());
            }
        }

        /// <summary>
        /// Подписываеся к событиям всех хостов, разыскивая их в коллекциях всех доменов (Либо конкретного домена)
        /// </summary>
        /// <param name="domain">Домен, в котором разыскваются хосты для подписки</param>
        private void subscribeToHosts(IDomain domain = null)
        {
            // A null domain means all hosts of all domains in the root collection; otherwise only
            // that domain's hosts are subscribed.
            foreach (IHost host in domain != null
                                       ? domain.Hosts
                                       : _provider.RootCollection.Domains.SelectMany(d => d.Hosts))
            {
                subscribeToHostEvents(host);
            }
        }

        /// <summary>
        /// Отписывается от событий всех хостов, разыскивая их в коллекциях всех доменов (Либо конкретного домена)
        /// </summary>
        /// <param name="domain">Домен, в котором разыскваются хосты для отписки</param>
        private void unsubscribeFromHosts(IDomain domain = null)
        {
            // Works from the current host lists, so only hosts still present in the domains are
            // unsubscribed here.
            foreach (IHost host in domain != null
                                       ? domain.Hosts
                                       : _provider.RootCollection.Domains.SelectMany(d => d.Hosts))
            {
                unsubscribeFromHostEvents(host);
            }
        }

        #endregion
    }
}
