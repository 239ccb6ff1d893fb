using global::System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Journals;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Configuration.Contracts.SystemJournal
{
    /// <summary>
    /// The older journal tab's controller (SystemJournalController).
    /// </summary>
    public interface ISystemJournalController : IConfigurationController
    {
        event DataEventHandler<IJournalMessage> MessageActionRequested;
    }

    /// <summary>
    /// Loads the older journal tab's messages page by page, and all of them for an export.
    /// </summary>
    public interface ISystemJournalDataService
    {
        event DataEventHandler<IEnumerable<IJournalMessage>> CurrentPageDataUpdated;

        event DataEventHandler<IEnumerable<IJournalMessage>> ExportFinished;

        bool IsPreviousPageAvailable { get; }

        bool IsNextPageAvailableInCache { get; }

        bool IsLoadingProcessActive { get; }

        void Reinitialize(JournalFilter filter, int pageSize);

        void GetAllSystemJournalMessages();

        void GetMessagesForNextPage();

        void GetMessagesForPreviousPage();

        void UpdatePageSize(int pageSize);
    }
}
