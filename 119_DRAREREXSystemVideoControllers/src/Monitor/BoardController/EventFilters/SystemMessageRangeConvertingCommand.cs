/*
 * Converts a batch of system-journal messages into board events for one time range and reports
 * them through CommandCompleted. Execute walks the messages in order, converts each one that a
 * selected camera or IP-device filter accepts, stops early at the data limit, and sorts what it
 * kept. It then drops its references to the messages and filters and raises the event with the
 * range paired with the results. The static Convert is the per-message rule and can be used on its
 * own.
 */
namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters 
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Threading;
    using global::System.Threading.Tasks;
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.BoardEventFilter;
    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.Utility.Contracts;
    using DRAREREX.Framework.Utility.DependencyInjector;
    using DRAREREX.Framework.Utility.Logging;
    using DRAREREX.System.Configuration.Controllers.SystemJournal;
    using DRAREREX.System.Video.Contracts.Controls.Monitor.Board.EventFilters;
    using garvito.ngp.BusinessLayer;

    public class SystemMessageRangeConvertingCommand : ICommand
    {
        /// <summary>
        /// _messages and _filters are set to null at the end of Execute, so an instance is meant to
        /// run once.
        /// </summary>
        private IEnumerable<IEventFilter> _filters;
        private IEnumerable<ISystemMessage> _messages;
        private readonly TimeRange _range;
        /// <summary>
        /// A value of zero or less means no limit.
        /// </summary>
        private int _dataLimit;

        /// <summary>
        /// Событие завершения команды
        /// </summary>
        public event DataEventHandler<Pair<TimeRange, IList<IEvent>>> CommandCompleted;

        public SystemMessageRangeConvertingCommand(TimeRange range, IEnumerable<IEventFilter> selectedFilters, IEnumerable<ISystemMessage> messages, int dataLimit)
        {
            _filters = selectedFilters;
            // A null message list is rejected at construction; the filters may be null, and
            // Convert then treats them as empty.
            _messages = messages.ArgumentNotNull("messages");
            _range = range;
            _dataLimit = dataLimit;
        }

        #region ICommand Members

        /// <summary>
        /// The work runs synchronously on the calling thread; the returned task is already complete
        /// and the token is ignored.
        /// </summary>
        public Task ExecuteAsync(CancellationToken token = default) { Execute(); return Task.CompletedTask; }

        public void Execute()
        {
            Log.Debug("[SystemMessageConvertingCommand].[Execute]. Convert command started. Messages to convert {0}, range is {1}", _messages.Count(), _range);

            IBusinessLayerProvider businessLayerProvider = ServiceLocator.GetInstance<IBusinessLayerProvider>();
            IDomain domain = businessLayerProvider.Domain;

            var results = new List<IEvent>();

            foreach (ISystemMessage message in _messages)
            {
                IEvent messageEvent = Convert(domain, message, _filters);
                if (messageEvent != null)
                {
                    results.Add(messageEvent);

                    // The limit counts converted events in message order and is applied before
                    // sorting. With a limit of 100, for example, the loop stops at the 100th
                    // accepted message, and the sort then orders only those 100.
                    if (_dataLimit > 0 && results.Count == _dataLimit)
                    {
                        break;
                    }
                }
            }

            // Ordering comes from the default comparer of the event objects.
            results.Sort();

            _messages = null;
            _filters = null;
            onCommandCompleted(results);
        }

        public static IEvent Convert(IDomain domain, ISystemMessage message, IEnumerable<IEventFilter> filters)
        {
            // With no filters selected, every message is converted with a fresh converter, so
            // nothing is dropped.
            if (filters == null || !filters.Any())
            {
                return BaseEventFilter.ConvertToEvent(domain, message, new SystemJournalMessageConverter());
            }
            // The first filter that accepts the message does the conversion, so filter order
            // decides which filter produces the event. Filters that are neither camera nor
            // IP-device filters are skipped.
            foreach (IEventFilter eventFilter in filters)
            {
                var cameraSystemJournalFilter = eventFilter as CameraSystemJournalFilter;
                if (cameraSystemJournalFilter != null && cameraSystemJournalFilter.IsMessageValid(message))
                {
                    return cameraSystemJournalFilter.ConvertToEvent(domain, message);
                }

                var filter = eventFilter as IpDeviceSystemJournalFilter;
                if (filter != null && filter.IsMessageValid(message))
                {
                    return filter.ConvertToEvent(domain, message);
                }
            }

            // No selected filter accepted the message, so Execute leaves it out.
            return null;
        }

        /// <summary>
        /// Выставляет результаты и вызывает событие завершения
        /// </summary>
        private void onCommandCompleted(IList<IEvent> results)
        {
            // The handlers run synchronously on the thread that called Execute and receive the
            // original range together with the sorted results.
            if (CommandCompleted != null)
            {
                CommandCompleted(this, new DataEventArgs<Pair<TimeRange, IList<IEvent>>>(new Pair<TimeRange, IList<IEvent>>(_range, results)));
            }
        }
        #endregion
    }
}
