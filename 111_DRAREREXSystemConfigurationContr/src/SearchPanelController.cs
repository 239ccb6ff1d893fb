/*
 * Drives incremental search over a tree view. While started, each change of the search string
 * cancels the previous token and hands search to CallHelper.Delay with 500 and a fresh token. A
 * run walks the tree depth-first and collects matches into _result in tree order. It flags objects
 * with pending children for loading, scrolls the first match into view once per search string, and
 * tags the matches in the tree. Next and previous requests cycle the selection through _result,
 * and each selection refreshes the "n of total" text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.TreeView;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.TreeView.SearchPanel;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Contracts.Devices.ConfigurableObject;

namespace DRAREREX.System.Configuration.Controllers
{
    public class SearchPanelController
    {
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<SearchPanelController>();
        private readonly string _emptySearch;
        private readonly IObjectiveTreeViewWithSearch _treeView;
        private readonly ISearchPanel _searchPanel;
        /// <summary>
        /// Matches of the last run in tree order. Positions in this list drive the counter and
        /// navigation.
        /// </summary>
        private readonly IList<TreeNode> _result;
        private bool _isStarted;
        private TreeNode _selectedNode;
        private CancellationTokenSource _searchCancellationTokenSource;
        /// <summary>
        /// Match already scrolled into view for the current search string. It is reset on string
        /// change and on Stop, so a rerun from UpdateResultCollection does not move the view again.
        /// </summary>
        private TreeNode _shownNode;
        /// <summary>
        /// First match of the current run within expandable nodes; it is the candidate for
        /// _shownNode.
        /// </summary>
        private TreeNode _nodeToShow;

        public SearchPanelController(IObjectiveTreeViewWithSearch treeView, ISearchPanel searchPanel)
        {
            _treeView = Guard.ArgumentNotNull(treeView, nameof(treeView));
            _searchPanel = Guard.ArgumentNotNull(searchPanel, nameof(searchPanel));
            _result = new List<TreeNode>();
            _emptySearch = $"0 {StringResources.ObjectiveTreeViewWithSearch_Of} 0";
        }

        public void Start()
        {
            if (_isStarted)
            {
                Log.Debug("Controller already started.");
                return;
            }

            _isStarted = true;
            _treeView.TreeViewAfterSelect += treeView_AfterSelect;
            _searchPanel.SearchStringChanged += searchPanel_SearchStringChanged;
            _searchPanel.SelectNextNodeRequest += searchPanel_SelectNextNodeRequest;
            _searchPanel.SelectPreviousNodeRequest += searchPanel_SelectPreviousNodeRequest;
        }

        public void Stop()
        {
            if (!_isStarted)
            {
                Log.Debug("Controller already stopped.");
                return;
            }

            _isStarted = false;
            _shownNode = null;

            if (_searchCancellationTokenSource != null)
            {
                _searchCancellationTokenSource.Cancel();
                _searchCancellationTokenSource.Dispose();
                _searchCancellationTokenSource = null;
            }

            _treeView.TreeViewAfterSelect -= treeView_AfterSelect;
            _searchPanel.SearchStringChanged -= searchPanel_SearchStringChanged;
            _searchPanel.SelectNextNodeRequest -= searchPanel_SelectNextNodeRequest;
            _searchPanel.SelectPreviousNodeRequest -= searchPanel_SelectPreviousNodeRequest;
        }

        public void UpdateResultCollection()
        {
            // Reruns only while started and with a non-empty search string. _shownNode is kept, so
            // the view stays put.
            if (!_isStarted || _searchPanel.SearchString.Length == 0)
            {
                return;
            }

            startSearch();
        }

        private void search()
        {
            _result.Clear();

            string searchString = _searchPanel.SearchString.ToLower();
            if (searchString.Length > 0)
            {
                _nodeToShow = null;
                // Digits and dots only turn on IP matching: "192.168" is an IP search, "cam1" is
                // not.
                findAndAddNodes(_treeView.Nodes, searchString, Regex.IsMatch(searchString, @"^[\d\.]+$"));
                showFoundNode();
            }

            // An empty string skips the walk, so the counter shows zero and SetTaggedNodes
            // receives an empty list.
            setResultInfo();
            _treeView.SetTaggedNodes(_result);
        }

        private void findAndAddNodes(IEnumerable<TreeNode> nodes, string searchString, bool isIpSearch, bool canExpand = true)
        {
            foreach (TreeNode node in nodes)
            {
                // Loading placeholders are skipped together with their subtrees. Creator nodes are
                // never matched, but their subtrees are still searched.
                if (node.Name == "LOADING_NODE")
                {
                    continue;
                }

                if (node.Name != "CreatorNode" && isMatched(node, searchString, isIpSearch))
                {
                    _result.Add(node);
                    // Only a match reached with canExpand set, and only while nothing is shown
                    // yet, becomes the node to scroll to.
                    if (canExpand && _shownNode == null && _nodeToShow == null)
                    {
                        _nodeToShow = node;
                    }
                }

                // canExpand is inherited. Once a node refuses to show children, every node beneath
                // it is walked without load requests and cannot become the node to show.
                bool showChildren = canExpand && CanShowChildren(node);
                if (showChildren)
                {
                    requestChildrenLoading(node);
                }

                // The walk sees only the nodes GetNodes returns now, so children requested above
                // may appear only in a later run.
                findAndAddNodes(_treeView.GetNodes(node).OfType<TreeNode>(), searchString, isIpSearch, showChildren);
            }
        }

        private static bool isMatched(TreeNode node, string searchString, bool isIpSearch)
        {
            if (node.Text.IndexOf(searchString, StringComparison.CurrentCultureIgnoreCase) > -1)
            {
                return true;
            }

            return isIpSearch && isIpAddressMatched(node, searchString);
        }

        private static bool isIpAddressMatched(TreeNode node, string searchString)
        {
            if (!(node.Tag is IConfigurableObject configurableObject))
            {
                return false;
            }

            // Cameras with BelongsToIpServer are not matched by address. Other cameras use
            // IpDeviceUnit, and any other object is checked through a BusinessObject that
            // implements IIpDeviceUnitTypeDescriptor.
            IIpDeviceUnitTypeDescriptor ipDeviceUnit = configurableObject is ICameraConfigurableObject camera
                ? (camera.BelongsToIpServer ? null : camera.IpDeviceUnit)
                : configurableObject.BusinessObject as IIpDeviceUnitTypeDescriptor;

            if (ipDeviceUnit == null)
            {
                return false;
            }

            // A null IpAddress makes the lifted comparison null > -1 false, so the node does not
            // match.
            return ipDeviceUnit.IpAddress?.IndexOf(searchString, StringComparison.CurrentCultureIgnoreCase) > -1;
        }

        private void requestChildrenLoading(TreeNode node)
        {
            // Only objects whose children are still pending get flagged.
            if (!(node.Tag is IConfigurableObject configurableObject) || !configurableObject.ChildrenLoadPending)
            {
                return;
            }

            configurableObject.ShouldLoadChildren = true;
        }

        private void showFoundNode()
        {
            // At most one node is scrolled into view per search string.
            if (_shownNode != null || _nodeToShow == null)
            {
                return;
            }

            _shownNode = _nodeToShow;
            _treeView.EnsureVisible(_shownNode);
        }

        protected virtual bool CanShowChildren(TreeNode node)
        {
            return true;
        }

        private void setSelectedNodeInTree()
        {
            if (_selectedNode == null)
            {
                return;
            }

            // The node is made visible first. The existing multi-selection is then cleared so only
            // this node is selected, and focus moves to the tree.
            _treeView.EnsureVisible(_selectedNode);
            _treeView.ClearSelectedNodes();
            _treeView.SelectTreeNode = _selectedNode;
            _treeView.FocusTreeView();
        }

        private void setResultInfo()
        {
            if (_result.Count > 0)
            {
                // Shows the selected node's position plus one: with five matches and the third
                // selected it reads "3 of 5". A selection outside the results reads "0 of 5".
                _searchPanel.SetResultInformation(
                    $"{getCurrentSelectedIndex() + 1} {StringResources.ObjectiveTreeViewWithSearch_Of} {_result.Count}");
            }
            else
            {
                _searchPanel.SetResultInformation(_emptySearch);
            }
        }

        private void searchPanel_SelectPreviousNodeRequest(object sender, EventArgs e)
        {
            selectPreviousNode();
        }

        private void searchPanel_SelectNextNodeRequest(object sender, EventArgs e)
        {
            selectNextNode();
        }

        private void treeView_AfterSelect(object sender, TreeViewEventArgs args)
        {
            // Selections made directly in the tree also refresh the counter, even when the node is
            // not among the results.
            _selectedNode = args.Node;
            setResultInfo();
        }

        private void selectPreviousNode()
        {
            // Going backward needs at least two matches, while going forward works with one.
            if (_result.Count <= 1)
            {
                return;
            }

            _selectedNode = _result[getPreviousIndex()];
            setSelectedNodeInTree();
            setResultInfo();
        }

        private int getPreviousIndex()
        {
            int index = getCurrentSelectedIndex();
            // The first match, or a selection outside the results, wraps to the last: with three
            // matches, index 0 gives 2.
            if (index <= 0)
            {
                return _result.Count - 1;
            }

            return --index;
        }

        private void selectNextNode()
        {
            if (_result.Count == 0)
            {
                return;
            }

            _selectedNode = _result[getNextIndex()];
            setSelectedNodeInTree();
            setResultInfo();
        }

        private int getNextIndex()
        {
            int index = getCurrentSelectedIndex();

            // With three matches, index 2 wraps to 0, and a selection outside the results (-1)
            // moves to index 0.
            if ((_result.Count - 1) <= index)
            {
                return 0;
            }

            return ++index;
        }

        private int getCurrentSelectedIndex()
        {
            return _result.IndexOf(_selectedNode);
        }

        private void searchPanel_SearchStringChanged(object sender, EventArgs e)
        {
            _shownNode = null;
            startSearch();
        }

        private void startSearch()
        {
            // The previous token is cancelled and disposed before a new one goes to
            // CallHelper.Delay, so each call schedules a run tied to its own token.
            if (_searchCancellationTokenSource != null)
            {
                _searchCancellationTokenSource.Cancel();
                _searchCancellationTokenSource.Dispose();
            }

            _searchCancellationTokenSource = new CancellationTokenSource();
            CallHelper.Delay(500, search, _searchCancellationTokenSource.Token);
        }
    }
}
