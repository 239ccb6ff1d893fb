using System;
using System.Collections.Generic;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.FileBrowser.Older
{
	/// <summary>
	/// The older browser view of a remote folder (053's older FileBrowserController and FileBrowserView.Older): items and
	/// folders by name, the typed file name, a filter list.
	/// </summary>
	public interface IFileBrowserView
	{
		KeyValuePair<string, string>[] FileFilters { get; set; }

		int CurrentFilter { get; set; }

		bool CanCreateNewFile { get; set; }

		/// <summary>
		/// The file name typed or chosen.
		/// </summary>
		string SelectedFile { get; }

		/// <summary>
		/// The name of the selected folder; empty when none is selected.
		/// </summary>
		string SelectedFolder { get; }

		event EventHandler BackwardRequested;

		event DataEventHandler<string> OpenFolderRequested;

		event DataEventHandler<string> CurrentFilterChanged;

		event DataEventHandler<string> CurrentFileNameChanged;

		void Reinitialize(IEnumerable<FileBrowserEntity> displayingItems);

		void SetErrorMessage(string message);

		void SelectFileBrowserItem(string fileBrowserItemName);
	}
}
