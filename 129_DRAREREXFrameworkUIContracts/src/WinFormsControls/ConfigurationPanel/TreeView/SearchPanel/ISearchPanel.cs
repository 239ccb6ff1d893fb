using System;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.TreeView.SearchPanel
{
	/// <summary>
	/// Search box over an object tree, with buttons that step through the found nodes.
	/// </summary>
	public interface ISearchPanel
	{
		event EventHandler SearchStringChanged;

		event EventHandler SelectNextNodeRequest;

		event EventHandler SelectPreviousNodeRequest;

		string SearchString { get; }

		/// <summary>
		/// Shows the result of the last search (for example how many nodes were found).
		/// </summary>
		void SetResultInformation(string result);
	}
}
