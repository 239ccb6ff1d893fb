using System;
using System.Collections.Generic;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.JournalSystemDialog.Older
{
	/// <summary>
	/// The older system journal view (053 SystemJournalDialog): a filter, one page of system journal messages, paging
	/// and export; the current journals dialog is the ISystemJournalView one namespace up.
	/// </summary>
	public interface ISystemJournalView : IConfigurationDialog
	{
		event EventHandler SearchRequested;

		event EventHandler MessagesForNextPageRequested;

		event EventHandler MessagesForPreviousPageRequested;

		/// <summary>
		/// Carries the path of the file to export to.
		/// </summary>
		event DataEventHandler<string> ExportRequested;

		event DataEventHandler<ISystemJournalMessage> MessageActionRequested;

		event EventHandler MaxCountOfDisplayedMessagesChanged;

		/// <summary>
		/// How many messages fit on one page of the view.
		/// </summary>
		int MaxCountOfDisplayedMessages { get; }

		void UpdateJournalMessages(IEnumerable<ISystemJournalMessage> messages);

		void StartWaiting();

		void EndWaiting(bool isPreviousPageAvailable, bool isNextPageAvailable);

		SystemJournalFilter GetFilter();
	}
}
