using DRAREREX.Framework.UI.Contracts.WinFormsControls.TextEditorControl;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.FileBrowser
{
	/// <summary>
	/// Read-only text editor that shows a remote file path.
	/// </summary>
	public interface IFilePathTextBox : ITextEditorControl
	{
	}
}
