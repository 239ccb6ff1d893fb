using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;

namespace DRAREREX.Framework.UI.Contracts.TreeViewControl
{
	/// <summary>
	/// Control that wraps one tree view; hosts place Control and reach the tree through TreeView.
	/// </summary>
	public interface ITreeViewControl : IWinFormsControl
	{
		TreeView TreeView { get; }
	}
}
