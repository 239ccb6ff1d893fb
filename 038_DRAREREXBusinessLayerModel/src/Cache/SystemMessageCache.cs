/*
 * Bridges the system message service to subscribers. Live messages are logged and re-raised as
 * NewEvent. History requests run as queued commands, and their results come back as
 * HistoryRequestCompleted, paired with the requested range. QueryHistory enqueues a
 * QueryHistoryCommand on a private AsyncCommandProcessor; when the command completes, its handler
 * detaches itself and raises the event through the UI-thread marshaller or directly. Dispose
 * detaches from the service and disposes the processor.
 */
namespace DRAREREX.BusinessLayer.Model.Cache
{
    using global::System;
    using global::System.ComponentModel;
    using BusinessLayer.Contracts;
    using BusinessLayer.Contracts.SystemCache;
    using Framework.UI.Utility;
    using Framework.Utility;
    using Framework.Utility.Logging;
    using garvito.ngp.BusinessLayer;

    public class SystemMessageCache : ISystemMessageCache
    {
        private readonly IBusinessLayerProvider _provider;
        private readonly AsyncCommandProcessor _asyncCommandProcessor;
        private CommandData _activeCommandData;
        private readonly ISystemMessageService _systemMessageService;

        /// <summary>
        /// Looked up from the service locator at each use.
        /// </summary>
        private ISynchronizeInvoke syncInvoke
        {
            get { return DependencyInjector.ServiceLocator.GetInstance<ISynchronizeInvoke>(); }
        }

        public SystemMessageCache(IBusinessLayerProvider provider)
        {
            _provider = Guard.ArgumentNotNull(provider, "provider");
            _asyncCommandProcessor = new AsyncCommandProcessor();

            _systemMessageService = _provider.SystemMessageService;
            _systemMessageService.MessageReceived += systemMessageService_MessageReceived;
        }

        public event DataEventHandler<ISystemMessage> NewEvent;
        public event DataEventHandler<Pair<TimeRange, System.Collections.Generic.IEnumerable<ISystemMessage>>>
            HistoryRequestCompleted;

        public void Dispose()
        {
            _systemMessageService.MessageReceived -= systemMessageService_MessageReceived;
            _asyncCommandProcessor.Dispose();
        }

        public void QueryHistory(TimeRange rangeToRequest)
        {
            var command = new QueryHistoryCommand(rangeToRequest, _provider.SystemMessageService);
            command.CommandCompleted += command_CommandCompleted;
            // Results arrive later through command_CommandCompleted, carrying this range.
            _asyncCommandProcessor.Enqueue(command);
        }

        private void systemMessageService_MessageReceived(object sender, MessageReceivedEventArgs e)
        {
            Log.Info("[SystemMessageCache] systemMessageService_MessageReceived: EventType = {0}, Date = {1}, Severity = {2}",
                e.Message.EventType, e.Message.Date, e.Message.Severity);

            // There is no marshalling here, so NewEvent runs on whichever thread the service
            // raised MessageReceived on.
            onNewEvent(e.Message);
        }

        private void command_CommandCompleted(object sender, DataEventArgs<System.Collections.Generic.IEnumerable<ISystemMessage>> e)
        {
            var command = sender as QueryHistoryCommand;
            // Each command completes once, so detaching its handler here keeps finished commands
            // from staying referenced by this cache.
            command.CommandCompleted -= command_CommandCompleted;

            // The range is taken from the completed command, so concurrent requests each report
            // their own range; when the marshalling call returns false, the event is raised
            // directly on the current thread.
            if (syncInvoke.SyncMarshalToUIThreadIfRequired(onHistoryRequestCompleted, command.Range, e.Data) == false)
            {
                onHistoryRequestCompleted(command.Range, e.Data);
            }
        }

        private void onHistoryRequestCompleted(
            TimeRange range,
            System.Collections.Generic.IEnumerable<ISystemMessage> history)
        {
            var handler = HistoryRequestCompleted;
            if (handler != null)
            {
                handler(this, new DataEventArgs<Pair<TimeRange, System.Collections.Generic.IEnumerable<ISystemMessage>>>
                    (new Pair<TimeRange, System.Collections.Generic.IEnumerable<ISystemMessage>>(range, history)));
            }
        }

        private void onNewEvent(ISystemMessage message)
        {
            var handler = NewEvent;
            if (handler != null)
            {
                handler(this, new DataEventArgs<ISystemMessage>(message));
            }
        }
    }
}
