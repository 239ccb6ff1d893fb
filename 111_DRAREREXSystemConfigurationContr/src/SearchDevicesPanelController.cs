/*
 * Search variant that marks camera and IP server nodes as not expandable: their children get no
 * load request, and although already loaded children are still matched, none of them is scrolled
 * into view.
 */
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.TreeView;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.TreeView.SearchPanel;
using DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects;

namespace DRAREREX.System.Configuration.Controllers
{
    public class SearchDevicesPanelController : SearchPanelController
    {
        public SearchDevicesPanelController(IObjectiveTreeViewWithSearch treeView, ISearchPanel searchPanel)
            : base(treeView, searchPanel)
        {
        }

        protected override bool CanShowChildren(TreeNode node)
        {
            return !(node.Tag is CameraConfigurableObject || node.Tag is IpServerConfigurableObject);
        }
    }
}
