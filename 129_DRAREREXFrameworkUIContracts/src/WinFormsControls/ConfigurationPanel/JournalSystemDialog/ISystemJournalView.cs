using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Journals;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.JournalSystemDialog
{
	/// <summary>
	/// The journals dialog: a filter, one page of journal messages, paging and export.
	/// </summary>
	public interface ISystemJournalView : IConfigurationDialog
	{
		event EventHandler SearchRequested;

		event DataEventHandler<bool> ShouldProcessNewEventsChanged;

		event EventHandler MessagesForNextPageRequested;

		event EventHandler MessagesForPreviousPageRequested;

		event EventHandler MaxCountOfDisplayedMessagesChanged;

		/// <summary>
		/// Carries the path of the file to export to.
		/// </summary>
		event DataEventHandler<string> ExportRequested;

		event EventHandler ExportCancelRequested;

		event DataEventHandler<IJournalMessage> MessageActionRequested;

		/// <summary>
		/// Carries the column to sort by and whether the order is ascending.
		/// </summary>
		event DataEventHandler<Pair<string, bool>> SortRequested;

		/// <summary>
		/// How many messages fit on one page of the view.
		/// </summary>
		int MaxCountOfDisplayedMessages { get; }

		/// <summary>
		/// Whether new journal events are to be added to the page as they come.
		/// </summary>
		bool ShouldProcessNewEvents { get; }

		void UpdateJournalMessages(IEnumerable<IJournalMessage> messages);

		void StartWaiting();

		void EndWaiting(bool isPreviousPageAvailable, bool isNextPageAvailable);

		/// <summary>
		/// Sets the filter to the given period and starts a search.
		/// </summary>
		void DoSearch(DateTime begin, DateTime end);

		void AddDomainCollection(IEnumerable<ISystemJournalDomainItem> items);

		JournalFilter GetFilter();

		void Progress(int total);

		void ProgressRows(int total);

		void UpdateExportState(bool exportRunning, string information);
	}
}
