using global::System;
using global::System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Journals;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Configuration.Contracts.SystemJournal
{
    /// <summary>
    /// The journal tab's controller (JournalsController).
    /// </summary>
    public interface IJournalsController : IConfigurationController
    {
        event KeyValueDataEventHandler<ICameraAdapter, IJournalMessage> MessageActionRequested;
    }

    /// <summary>
    /// Loads the journal's messages page by page and exports them (JournalsService).
    /// </summary>
    public interface IJournalsService : IDisposable
    {
        IObservable<IEnumerable<IJournalMessage>> CurrentPageDataUpdated { get; }

        event EventHandler ExportFinished;
        event EventHandler ExportStarted;
        event DataEventHandler<IEnumerable<IJournalMessage>> ExportMessagePortion;
        event EventHandler ExportCanceled;
        event DataEventHandler<int> ExportProgressed;

        bool IsPreviousPageAvailable { get; }
        bool IsNextPageAvailableInCache { get; }
        bool IsLoadingProcessActive { get; }
        bool IsExportInProgress { get; }

        void UpdateShouldProcessNewEvents(bool shouldProcessNewEvents);
        void Search(JournalFilter filter, int pageSize, bool shouldProcessNewEvents);
        void GetMessagesForNextPage();
        void GetMessagesForPreviousPage();
        void UpdatePageSize(int pageSize);
        void ExportAllMessages();
        void CancelExport();
        void SetSort(string columnName, bool ascending);
    }

    /// <summary>
    /// Writes rows of text to a file (TextFileExporter).
    /// </summary>
    public interface ILogExporter
    {
        void AddRow(IEnumerable<string> row);

        void ClearRowCollection();

        void Export(bool append = false);
    }
}
