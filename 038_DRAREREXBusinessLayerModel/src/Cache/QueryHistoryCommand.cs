/*
 * Loads all system messages within a time range from the message service in portions and reports
 * them in one completion event. Execute builds a UTC filter, drains the enumerator, then raises
 * CommandCompleted with the gathered list on the calling thread. ExecuteAsync just runs Execute
 * synchronously.
 */
namespace DRAREREX.BusinessLayer.Model.Cache
{
    using global::System;
    using global::System.Threading;
    using global::System.Threading.Tasks;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using BusinessLayer.Contracts;
    using Framework.Utility;
    using Framework.Utility.Contracts;
    using garvito.ngp.BusinessLayer;

    public class QueryHistoryCommand : ICommand
    {
        private readonly ISystemMessageService _systemMessageService;

        public QueryHistoryCommand(TimeRange range, ISystemMessageService systemMessageService)
        {
            Range = range;
            _systemMessageService = systemMessageService;
        }

        /// <summary>
        /// Kept so the completion handler can tell which range the results belong to.
        /// </summary>
        public TimeRange Range { get; private set; }

        public event DataEventHandler<IEnumerable<ISystemMessage>> CommandCompleted;

        /// <summary>
        /// The token is not consulted, and the returned task is already complete once Execute has
        /// finished.
        /// </summary>
        public Task ExecuteAsync(CancellationToken token = default) { Execute(); return Task.CompletedTask; }

        public void Execute()
        {
            IList<ISystemMessage> results = new List<ISystemMessage>();
            var filter = new SystemMessageFilter
            {
                // Происходит медленное выполнение запроса на стороне сервера, если время не указано в UTC
                BeginDate = Range.Begin.ToUniversalTime(),
                EndDate = Range.End.ToUniversalTime()
            };

            using (var messageEnumerator = _systemMessageService.GetMessageEnumerator(filter, 300))
            {
                var nextPortion = messageEnumerator.GetNextPortion();
                // Reading stops at the first null or empty portion.
                while ((nextPortion != null) && (nextPortion.Count() > 0))
                {
                    foreach (var message in nextPortion)
                    {
                        results.Add(message);
                    }

                    nextPortion = messageEnumerator.GetNextPortion();
                }
            }

            // Raised only after the enumerator is disposed; if the service throws, the exception
            // propagates and no completion event is raised.
            onCommandCompleted(results);
        }

        private void onCommandCompleted(IList<ISystemMessage> results)
        {
            var handler = CommandCompleted;
            if (handler != null)
            {
                handler(this, new DataEventArgs<IEnumerable<ISystemMessage>>(results));
            }
        }
    }
}
