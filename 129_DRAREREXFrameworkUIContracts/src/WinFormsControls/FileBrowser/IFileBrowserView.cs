using System;
using System.Collections.Generic;
using DRAREREX.Framework.Utility;
using Norvivio.Bl.Config;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.FileBrowser
{
	/// <summary>
	/// Browser of the files and folders of a remote node: one folder's contents, a file name box
	/// and a filter list.
	/// </summary>
	public interface IFileBrowserView : IWinFormsControl
	{
		/// <summary>
		/// Pairs of filter display text and pattern.
		/// </summary>
		KeyValuePair<String, String>[] FileFilters { get; set; }

		int CurrentFilter { get; set; }

		/// <summary>
		/// Whether a file name that does not exist yet may be typed.
		/// </summary>
		bool CanCreateNewFile { get; set; }

		String SelectedFileText { get; set; }

		String SelectedFileLabel { set; }

		Boolean IsFileFilterVisible { set; }

		/// <summary>
		/// The selected item when it is a folder; null otherwise.
		/// </summary>
		FileInfo SelectedFolder { get; }

		event EventHandler BackwardRequested;

		event DataEventHandler<FileInfo> OpenFolderRequested;

		event DataEventHandler<String> CurrentFilterChanged;

		event DataEventHandler<FileInfo> SelectedFileChanged;

		event DataEventHandler<String> CurrentFileNameChanged;

		/// <summary>
		/// BeginUpdate and EndUpdate bracket a refill of the list.
		/// </summary>
		void BeginUpdate();

		void EndUpdate();

		void Reinitialize(IEnumerable<FileInfo> displayingItems);

		void SetErrorMessage(String message);

		void SelectFileBrowserItem(string fileBrowserItemName);
	}
}
