using global::System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.JournalSystemDialog;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Configuration.Contracts.SystemJournal.Older
{
    /// <summary>
    /// Loads the older system journal's messages (ISystemJournalMessage, made by SystemJournalMessageConverter) page by
    /// page, and all of them for an export (SystemJournalDataService); the current data service is the
    /// ISystemJournalDataService one namespace up.
    /// </summary>
    public interface ISystemJournalDataService
    {
        event DataEventHandler<ISystemJournalMessage> NewErrorMessageReceived;

        event DataEventHandler<IEnumerable<ISystemJournalMessage>> CurrentPageDataUpdated;

        event DataEventHandler<IEnumerable<ISystemJournalMessage>> ExportFinished;

        bool IsPreviousPageAvailable { get; }

        bool IsNextPageAvailableInCache { get; }

        bool IsLoadingProcessActive { get; }

        void Reinitialize(SystemJournalFilter filter, int pageSize);

        IEnumerable<SystemJournalGuiSeverity> GetEventSeverities();

        void GetAllSystemJournalMessages();

        void GetMessagesForNextPage();

        void GetMessagesForPreviousPage();

        void UpdatePageSize(int pageSize);
    }
}
