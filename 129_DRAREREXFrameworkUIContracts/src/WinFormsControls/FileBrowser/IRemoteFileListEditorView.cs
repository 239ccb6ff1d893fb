using System.Collections.Generic;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.FileBrowser
{
	/// <summary>
	/// Dialog that edits a list of remote file paths.
	/// </summary>
	public interface IRemoteFileListEditorView
	{
		/// <summary>
		/// The paths as edited; after OK it holds no empty paths.
		/// </summary>
		IEnumerable<string> Files { get; }
	}
}
