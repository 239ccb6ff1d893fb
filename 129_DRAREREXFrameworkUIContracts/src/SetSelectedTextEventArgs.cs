using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Contracts
{
  public class SetSelectedTextEventArgs : System.EventArgs
  {
    public SetSelectedTextEventArgs(TreeNode selectedNode)
    {
      SelectedNode = selectedNode;
      // A null node gives an empty text rather than null.
      SelectedText = SelectedNode != null ? SelectedNode.Text : string.Empty;
    }

    public TreeNode SelectedNode 
    { 
      get; 
      private set; 
    }

    /// <summary>
    /// Selected Text that may be modified in event handler of EditLabelValidated event.
    /// </summary>
    public string SelectedText
    { 
      get; 
      set; 
    }
  }
}
