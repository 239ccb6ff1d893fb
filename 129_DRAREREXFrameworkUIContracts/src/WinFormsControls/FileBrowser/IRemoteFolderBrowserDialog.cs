using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.FileBrowser
{
	/// <summary>
	/// Modal dialog that picks a folder of a remote node.
	/// </summary>
	public interface IRemoteFolderBrowserDialog
	{
		DialogResult ShowDialog(IWin32Window owner);
	}
}
