/*
 * Converts one system message into an IEvent and reports it through CommandCompleted. Execute
 * takes the domain from the business-layer provider in the service locator. When there is no
 * filter iterator it converts with BaseEventFilter and a SystemJournalMessageConverter; otherwise
 * it calls SystemMessageRangeConvertingCommand.Convert with the filters.
 */
using System.Threading;
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.GraphicControls.BoardEventFilter;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Configuration.Controllers.SystemJournal;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board.EventFilters;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters
{
    public class SystemMessageConvertingCommand : ICommand
    {
        private ISystemMessage _systemEvent;
        private IEnumerable<IEventFilter> _selectedFilters;

        /// <summary>
        /// systemEvent is required, while selectedFilters is stored without a null check.
        /// </summary>
        public SystemMessageConvertingCommand(ISystemMessage systemEvent, IEnumerable<IEventFilter> selectedFilters)
        {
            _systemEvent = Guard.ArgumentNotNull(systemEvent, "systemEvent");
            _selectedFilters = selectedFilters;
        }

        public event DataEventHandler<IEvent> CommandCompleted;
        /// <summary>
        /// Runs Execute synchronously and returns a completed task; the token is not used.
        /// </summary>
        public Task ExecuteAsync(CancellationToken token = default) { Execute(); return Task.CompletedTask; }

        public void Execute()
        {
            var filters = CollectionHelper.CreateBufferedIterator(_selectedFilters);
            var provider = ServiceLocator.GetInstance<BusinessLayer.Contracts.IBusinessLayerProvider>();
            IDomain domain = provider.Domain;
            IEvent result = null;
            // The journal-converter path is taken only when CreateBufferedIterator returned null.
            if (filters == null)
            {
                result = BaseEventFilter.ConvertToEvent(domain, _systemEvent, new SystemJournalMessageConverter());
            }
            else
            {
                result = SystemMessageRangeConvertingCommand.Convert(domain, _systemEvent, filters);
            }
            onCommandCompleted(result);
        }
        private void onCommandCompleted(IEvent newEvent)
        {
            // The handler is read into a local first, so an unsubscribe between the check and the
            // call cannot make it null; listeners run on the calling thread before Execute
            // returns.
            var complite = CommandCompleted;
            if (complite != null)
            {
                complite(this, new DataEventArgs<IEvent>(newEvent));
            }
        }
    }
}
