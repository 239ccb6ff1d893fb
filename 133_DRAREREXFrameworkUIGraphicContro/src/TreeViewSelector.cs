/*
 * Implements a drop-down folder picker: a label showing the selected folder's name and a button
 * both toggle a popup tree view, which is placed on the root pane while shown. SetFolders
 * subscribes to an observable folder cache, builds a TreeNode subtree per root folder, and applies
 * adds, updates and removes on the main thread. After each batch of changes it restores the
 * selection by key and resizes the popup. While the popup is visible, a global mouse-down handler
 * hides it on clicks outside the tree, label and button. Node clicks, Enter and Escape also hide
 * it, except for the click that follows an expand or collapse.
 */
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.BaseUtils.Logging;
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Windows.Forms;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.TreeViewControl;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;

#endregion

namespace DRAREREX.Framework.UI.GraphicControls
{
    public partial class TreeViewSelector : Widget.Widget, ITreeViewSelector
    {
        #region Fields

        private IWinFormsControlAdapter<ITreeViewControl> _treeViewControlAdapter;
        private TreeView _treeView;
        private readonly ILabel _selectedFilterName;
        private readonly ISimpleButton _viewButton;
        private readonly IUIControlsFactory _factory;
        private readonly SpringLayout _springLayout;
        private readonly IGlobalEvents _globalEvents;
        /// <summary>
        /// Set when a node expands or collapses while the tree is visible, so the NodeMouseClick
        /// that follows does not hide the popup. It is cleared by that click or by BeforeSelect.
        /// </summary>
        private bool _supressSetVisibility;
        private Size _minimumTreeViewSize;
        /// <summary>
        /// Holds the subscription and derived node cache from the latest SetFolders call. It is
        /// disposed before new folders are bound and in Dispose.
        /// </summary>
        private IDisposable _cleanUp;

        #endregion

        #region c'tor

        public TreeViewSelector(string skinId, string selectedInitLabelSkinId, string comboButtonSkinId,
            IGraphicControlRenderer renderer, IUIControlsFactory factory) : base(skinId, renderer,
            factory.LayerFactory)
        {
            _factory = factory.ArgumentNotNull(nameof(factory));
            _selectedFilterName = factory.CreateLabel(selectedInitLabelSkinId, true);
            _selectedFilterName.MouseClick += selectedFilterName_MouseClick;
            // Left padding of 9 applies to the label text only; the layout constraints come from
            // setConstraints.
            _selectedFilterName.Padding = new Padding(9, 0, 0, 0);
            Controls.Add(_selectedFilterName);

            _viewButton = factory.CreateSimpleButton(comboButtonSkinId);
            _viewButton.Click += viewButton_Click;
            _viewButton.SkinApplied += viewButton_SkinApplied;
            Controls.Add(_viewButton);

            initTreeView(); // must be after button and label because of z-order

            // Constraints are not set here; setConstraints fills them in when the button skin is
            // applied or the padding changes.
            Layout = _springLayout = new SpringLayout();

            // Resolved here because setTreeViewVisibility subscribes to its GlobalMouseDown the
            // first time the popup is shown.
            _globalEvents = DependencyInjector.ServiceLocator.GetInstance<IGlobalEvents>();
        }

        public void SetFolders(IObservableCache<IFolder, string> rootFolders)
        {
            // Disposing the old subscription before clearing keeps the previous cache from adding
            // nodes back into the emptied tree.
            _cleanUp?.Dispose();
            _treeView.Nodes.Clear();
            // Each root folder becomes a whole subtree through getTreeNodeFor, keyed by the same
            // string key as the folder cache.
            IObservableCache<TreeNode, string>
                nodes = rootFolders.Connect().Transform(getTreeNodeFor).DisposeMany().AsObservableCache();

            // The selection is captured before the batch is applied, because removing and
            // re-adding nodes can drop it. setSelectedNode then finds it again by key.
            IDisposable updater = nodes.Connect().ObserveOnMain().Subscribe(changes => {
                IFolder selected = SelectedFolder;
                foreach (Change<TreeNode, string> c in changes)
                {
                    switch (c.Reason)
                    {
                        case ChangeReason.Add:
                            _treeView.Nodes.Add(c.Current);
                            break;
                        // An update removes the old node and appends the new subtree, so an
                        // updated root moves to the end of the root collection.
                        case ChangeReason.Update:
                            _treeView.Nodes.Remove(c.Previous.Value);
                            _treeView.Nodes.Add(c.Current);
                            break;
                        case ChangeReason.Remove:
                            _treeView.Nodes.Remove(c.Current);
                            break;

                    }
                }

                setSelectedNode(selected);

                // Resizing uses the count of all nodes, expanded or not. ExpandAll keeps the rows
                // actually shown in line with that height.
                _treeViewControlAdapter.Size = getSize();
                _treeView.ExpandAll();
            });

            // Both the subscription and the derived cache are released together by a later
            // SetFolders call or by Dispose.
            _cleanUp = Disposable.Create(() => {
                updater.Dispose();
                nodes.Dispose();
            });

        }

        /// <summary>
        /// The node's Name is the folder key, so Nodes.Find in setSelectedNode and FindNodes
        /// matches on keys. Children are built recursively in the order of folder.Folders.
        /// </summary>
        private TreeNode getTreeNodeFor(IFolder folder)
        {
            TreeNode node = new TreeNode(folder.Name)
            {
                Tag = folder,
                Name = folder.Key,
            };
            foreach (IFolder f in folder.Folders)
            {
                node.Nodes.Add(getTreeNodeFor(f));
            }

            return node;
        }

        public int GetNodesCount()
        {
            return getNodesCount(_treeView.Nodes);
        }

        /// <summary>
        /// Counts every node at every depth. Example: one root with children A and B, where A has
        /// one child, gives 1 + (1 + 1) + 1 = 4.
        /// </summary>
        private int getNodesCount(TreeNodeCollection nodes)
        {
            int count = 0;
            foreach (TreeNode node in nodes)
                count += (1 + getNodesCount(node.Nodes));
            return count;
        }

        #endregion

        #region ITreeViewSelector

        public IFolder SelectedFolder
        {
            get
            {
                // Null when nothing is selected or when the selected node's tag is not an IFolder.
                return _treeView.SelectedNode?.Tag as IFolder;
            }
            set
            {
                // Goes through setSelectedNode, so a folder that is not in the tree falls back to
                // a domain match and then to the main root.
                setSelectedNode(value);
            }
        }

        /// <summary>
        /// True only when some node other than the first root node is selected.
        /// </summary>
        public bool IsSubFolderSelected => _treeView.SelectedNode != null && _treeView.Nodes.Count > 0 &&
                                           _treeView.SelectedNode != _treeView.Nodes[0];

        public event DataEventHandler<bool> SelectedNodeChanged;

        public bool IsTreeViewVisible => _treeViewControlAdapter.IsVisible;

        public event EventHandler TreeViewVisibleChanged;

        public Size MaximumTreeViewSize
        {
            get { return _treeView.MaximumSize; }
            set { _treeView.MaximumSize = value; }
        }

        public Size MinimumTreeViewSize
        {
            get { return _minimumTreeViewSize; }
            set
            {
                // Both rectangles start at the origin, so Contains holds only when the minimum
                // width and height are each no larger than the maximum. Example: a maximum of
                // 200x300 rejects a minimum of 250x100.
                Rectangle maxRect = new Rectangle(0, 0, MaximumTreeViewSize.Width, MaximumTreeViewSize.Height);
                Rectangle minRect = new Rectangle(0, 0, value.Width, value.Height);
                if (!maxRect.Contains(minRect))
                {
                    // On failure the previous minimum stays in effect.
                    Guard.LogAndFail("Minimum size of tree view must be less than maximum size.");
                    return;
                }

                _minimumTreeViewSize = value;
            }
        }

        /// <summary>
        /// Searches each root depth-first and returns the first node whose tag is the same object
        /// reference as the given one, or null.
        /// </summary>
        public TreeNode GetNodeByTag(object tag)
        {
            TreeNode node = null;

            foreach (TreeNode rootNode in _treeView.Nodes)
            {
                node = tryGetNodeByTag(rootNode, tag);
                
                if (node != null)
                {
                    break;
                }
            }

            return node;
        }

        public IEnumerable<TreeNode> FindNodes(string nodeName)
        {
            // With searchAllChildren true, this matches node Name, which getTreeNodeFor sets to
            // the folder key.
            return _treeView.Nodes.Find(nodeName, true);
        }

        #endregion

        #region Internal events

        public event EventHandler<SetSelectedTextEventArgs> SetSelectedText;

        #endregion

        protected override void OnPaddingChanged()
        {
            base.OnPaddingChanged();
            setConstraints();
        }

        #region Events Handlers

        /// <summary>
        /// The global handler is attached or detached only when visibility actually flips, so
        /// repeated calls never register it twice.
        /// </summary>
        private void setTreeViewVisibility(bool isVisible)
        {
            if (isVisible && !_treeViewControlAdapter.IsVisible)
            {
                _globalEvents.GlobalMouseDown += globalEvents_GlobalMouseDown;
            }
            else if (!isVisible && _treeViewControlAdapter.IsVisible)
            {
                _globalEvents.GlobalMouseDown -= globalEvents_GlobalMouseDown;
            }

            if (isVisible)
            {
                // Position and size are recomputed on every show, so the popup reflects the
                // current nodes and this control's current place on the root pane.
                _treeViewControlAdapter.Location = getLocation();
                _treeViewControlAdapter.Size = getSize();

                _treeViewControlAdapter.Adaptee.Control.BringToFront();
                _treeViewControlAdapter.IsVisible = true;
            }
            else
            {
                _treeViewControlAdapter.IsVisible = false;
            }

            // Raised on every call, even when the visibility did not change.
            CallHelper.Call(TreeViewVisibleChanged, this);
        }

        private bool isGlobalMouseDownToProcess(GlobalMouseEventArgs e)
        {
            // Clicks on the button or label are excluded because their own handlers toggle the
            // popup. Hiding it here as well would make that toggle reopen it.
            bool isDownFromSeveralTabs = _viewButton == e.ControlWithMouse || _selectedFilterName == e.ControlWithMouse;

            if (_treeViewControlAdapter.IsVisible)
            {
                // Bounds are in parent coordinates, so they are converted through the parent.
                // Without a parent, the client rectangle is converted instead.
                Rectangle treeScreenBounds = _treeView.Parent != null
                    ? _treeView.Parent.RectangleToScreen(_treeView.Bounds)
                    : _treeView.RectangleToScreen(_treeView.ClientRectangle);
                bool isClickFromControl = treeScreenBounds.Contains(e.Location);
                return !isDownFromSeveralTabs && !isClickFromControl;
            }

            return false;
        }

        private void globalEvents_GlobalMouseDown(object sender, GlobalMouseEventArgs e)
        {
            if (isGlobalMouseDownToProcess(e))
            {
                setTreeViewVisibility(false);
            }
        }

        #endregion

        #region Selected Composition UI

        private void viewButton_SkinApplied(object sender, EventArgs e)
        {
            // The button takes the size of its normal background image, and the layout is rebuilt
            // because the label and popup constraints are relative to the button.
            _viewButton.Size = ResourceManager.GetResourceSize(_viewButton.SimpleButtonStyle.NormalBackgroundImage);
            setConstraints();
        }

        #endregion

        #region Disposable

        public override void Dispose()
        {
            _globalEvents.GlobalMouseDown -= globalEvents_GlobalMouseDown;

            _treeView.AfterSelect -= treeView_AfterSelect;
            _treeView.BeforeSelect -= treeView_BeforeSelect;
            _treeView.NodeMouseClick -= treeView_NodeMouseClick;
            _treeView.BeforeExpand -= treeView_BeforeExpand;
            _treeView.KeyDown -= treeView_KeyDown;

            // Disposes the folder subscription after the tree handlers are detached.
            _cleanUp?.Dispose();
            
            base.Dispose();
        }

        #endregion

        #region MouseEvents & Button_Click

        private void selectedFilterName_MouseClick(object sender, MouseEventArgs e)
        {
            setTreeViewVisibility(!_treeViewControlAdapter.IsVisible);
        }

        private void viewButton_Click(object sender, EventArgs e)
        {
            setTreeViewVisibility(!_treeViewControlAdapter.IsVisible);
        }

        #endregion

        #region TreeViewControl

        private void initTreeView()
        {
            // The adapter starts hidden; its VisibleChanged handler moves it onto or off the root
            // pane whenever the visibility flips.
            _treeViewControlAdapter = _factory.CreateWinFormsControlAdapter(_factory.CreateTreeViewControl());
            _treeViewControlAdapter.IsVisible = false;
            _treeViewControlAdapter.VisibleChanged += treeViewControlAdapter_VisibleChanged;

            _treeView = _treeViewControlAdapter.Adaptee.TreeView;
            _treeView.AfterSelect += treeView_AfterSelect;
            _treeView.BeforeSelect += treeView_BeforeSelect;
            _treeView.NodeMouseClick += treeView_NodeMouseClick;
            _treeView.BeforeExpand += treeView_BeforeExpand;
            _treeView.AfterCollapse += treeView_AfterCollapse;
            _treeView.KeyDown += treeView_KeyDown;
            // Keeps the selected node highlighted when the tree loses focus.
            _treeView.HideSelection = false;
            // The initial maximum is the tree control's default size. The zero minimum always
            // passes the containment check in MinimumTreeViewSize.
            MaximumTreeViewSize = _treeView.Size;
            MinimumTreeViewSize = new Size(0, 0);
        }

        private void treeViewControlAdapter_VisibleChanged(object sender, EventArgs e)
        {
            if (_treeViewControlAdapter.IsVisible)
            {
                addTreeViewToRootPane();
            }
            else
            {
                removeTreeViewFromRootPane();
            }
        }

        #endregion

        #region Layout

        private void setConstraints()
        {
            // Earlier constraints are discarded so that padding or button-size changes do not pile
            // up.
            _springLayout.DiscardConstraints();

            // The button is anchored bottom-right. The label fills from the left edge up to the
            // button, and the popup sits below the button, three widget-heights tall, between the
            // left padding and the button's left edge.
            _springLayout.SetConstraint(Edge.Bottom, _viewButton, -Padding.Bottom, Edge.Bottom, this);
            _springLayout.SetConstraint(Edge.Right, _viewButton, 0, Edge.Right, this);
            
            _springLayout.SetConstraint(Edge.Top, _selectedFilterName, 0, Edge.Top, _viewButton);
            _springLayout.SetConstraint(Edge.Bottom, _selectedFilterName, 0, Edge.Bottom, this);
            _springLayout.SetConstraint(Edge.Left, _selectedFilterName, 0, Edge.Left, this);
            _springLayout.SetConstraint(Edge.Right, _selectedFilterName, 0, Edge.Left, _viewButton);

            _springLayout.SetConstraint(Edge.Top, _treeViewControlAdapter, 0, Edge.Bottom, _viewButton);
            _springLayout.SetConstraint(Edge.Bottom, _treeViewControlAdapter, 3 * Height, Edge.Bottom, _viewButton);
            _springLayout.SetConstraint(Edge.Left, _treeViewControlAdapter, Padding.Left, Edge.Left, this);
            _springLayout.SetConstraint(Edge.Right, _treeViewControlAdapter, -Padding.Left, Edge.Left, _viewButton);
        }

        #endregion

        /// <summary>
        /// The popup is hosted on the root pane, and getLocation gives its position in root
        /// coordinates. Without a root pane this only logs, and the popup is not added.
        /// </summary>
        private void addTreeViewToRootPane()
        {
            IBaseRootPane rootPane = GetRootPane();
            if (rootPane == null)
            {
                Log.Debug("[TreeViewSelector]: Cannot get RootPane during tree view  is adding to RootPane.");
                return;
            }

            // The Contains check prevents adding the adapter twice.
            if (rootPane.Controls.Contains(_treeViewControlAdapter))
            {
                return;
            }

            rootPane.Controls.Add(_treeViewControlAdapter);
        }

        private void removeTreeViewFromRootPane()
        {
            IBaseRootPane rootPane = GetRootPane();
            if (rootPane == null)
            {
                Log.Debug("[TreeViewSelector]: Cannot get RootPane during tree view is removing from RootPane.");
                return;
            }

            if (rootPane.Controls.Contains(_treeViewControlAdapter))
            {
                rootPane.Controls.Remove(_treeViewControlAdapter);
            }
        }

        private void treeView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Escape)
                setTreeViewVisibility(false);
        }

        /// <summary>
        /// Set only while the tree is shown, so programmatic collapses such as those during
        /// SetFolders leave the flag alone.
        /// </summary>
        private void treeView_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            if (_treeView.Visible)
                _supressSetVisibility = true;
        }

        private void treeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            if (_treeView.Visible)
                _supressSetVisibility = true;
        }

        /// <summary>
        /// Hides the popup on a node click unless an expand or collapse just set the flag. In that
        /// case the flag is consumed and the popup stays open.
        /// </summary>
        private void treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (_supressSetVisibility == true)
            {
                _supressSetVisibility = false;
                return;
            }
            setTreeViewVisibility(false);
        }

        private void treeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // Selecting a node clears the flag, so a click that changes the selection hides the
            // popup.
            _supressSetVisibility = false;
        }

        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            setSelectedFilterLabelText();
            // User selection raises SelectedNodeChanged with false.
            CallHelper.Call(SelectedNodeChanged, this, false);
        }

        /// <summary>
        /// Lookup order: an exact key match anywhere in the tree, then the first root whose folder
        /// has the same Domain, then the root of the main domain from the business layer. Example:
        /// an unknown key in domain D selects D's root when one exists.
        /// </summary>
        private void setSelectedNode(IFolder selectedFolder)
        {
            TreeNode selectedNode = null;
            IEnumerable<TreeNode> nodes = _treeView.Nodes.Cast<TreeNode>();
            if (selectedFolder != null)
            {
                TreeNode[] treeNodes = _treeView.Nodes.Find(selectedFolder.Key, true);
                selectedNode = treeNodes.Length > 0 ? treeNodes[0] 
                    : nodes.FirstOrDefault( node => node.Tag.As<IFolder>().Domain == selectedFolder.Domain );
            }

            //not found selectedNode in selected node's domain
            //selecting main root node
            if (selectedNode == null)
            {
                string mainDomainName = DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>()
                    .RootCollection.MainRoot.DomainName;
                selectedNode = nodes.FirstOrDefault(node => node.Tag.As<IFolder>().Domain == mainDomainName);
            }

            // The flag is true when the selection actually changes. Assigning a different node
            // also fires AfterSelect, which raises SelectedNodeChanged with false before the call
            // below raises it with whether null was passed.
            bool silent = selectedNode != _treeView.SelectedNode;
            _treeView.SelectedNode = selectedNode;
            setSelectedFilterLabelText();

            if (silent)
            {
                CallHelper.Call(SelectedNodeChanged, this, selectedFolder == null);
            }
        }

        private void setSelectedFilterLabelText()
        {
            _selectedFilterName.Text = _treeView.SelectedNode?.Text ?? string.Empty;
        }

        /// <summary>
        /// Pre-order search: the node itself is checked before its children, in collection order.
        /// </summary>
        private static TreeNode tryGetNodeByTag(TreeNode node, object tag)
        {
            if (node.Tag == tag)
            {
                return node;
            }

            foreach (TreeNode child in node.Nodes)
            {
                TreeNode res = tryGetNodeByTag(child, tag);

                if (res != null)
                {
                    return res;
                }
            }

            return null;
        }

        #region Set Size & Location

        /// <summary>
        /// Places the popup directly under the label, in root-pane coordinates.
        /// </summary>
        private Point getLocation()
        {
            Point screenPoint = this.ClientPointToRoot(Point.Empty);
            return new Point(screenPoint.X, screenPoint.Y + _selectedFilterName.Location.Y + _selectedFilterName.Height);
        }


        /// <summary>
        /// With no roots the popup is sized to zero. Example: ItemHeight 16, 10 nodes and a
        /// vertical margin of 6 give 166; with a maximum height of 150 the result is 150 and the
        /// scrollable value becomes 1.
        /// </summary>
        private Size getSize()
        {
            if (_treeViewControlAdapter.Adaptee.TreeView.Nodes.Count == 0)
            {
                return Size.Empty;
            }

            int scrollable = 0;
            int nodesHeight = _treeView.ItemHeight * _treeView.GetNodeCount(true) + _treeView.Margin.Vertical;
            int treeViewHeight = getTreeViewHeight(nodesHeight, ref scrollable);

            int nodesWidth = getWidthBounds() + _treeView.Margin.Horizontal;
            int treeViewWidth = getTreeViewWidth(nodesWidth, ref scrollable);

            // Scrollbars are enabled when either dimension was clamped to its maximum. Height adds
            // 1 and width adds 2.
            _treeView.Scrollable = scrollable > 0;

            // A fixed 20 is added to the clamped width.
            return new Size(treeViewWidth + 20, treeViewHeight);
        }

        /// <summary>
        /// The minimum is checked first. Growing to the minimum never enables scrolling; only
        /// clamping to the maximum does.
        /// </summary>
        private int getTreeViewHeight(int nodesHeight, ref int scrollable)
        {
            int resultHeight = nodesHeight;
            if (resultHeight < MinimumTreeViewSize.Height)
            {
                resultHeight = MinimumTreeViewSize.Height;
            }
            else if (resultHeight > MaximumTreeViewSize.Height)
            {
                resultHeight = MaximumTreeViewSize.Height;
                scrollable += 1;
            }

            return resultHeight;
        }

        private int getTreeViewWidth(int nodesWidth, ref int scrollable)
        {
            int resultWidth = nodesWidth;
            if (resultWidth < MinimumTreeViewSize.Width)
            {
                resultWidth = MinimumTreeViewSize.Width;
            }
            else if (resultWidth > MaximumTreeViewSize.Width)
            {
                resultWidth = MaximumTreeViewSize.Width;
                scrollable += 2;
            }

            return resultWidth;
        }

        /// <summary>
        /// The widest node text plus its indent level, plus one more Indent, taken over all nodes.
        /// </summary>
        private int getWidthBounds()
        {
            int rightBounds = 0;
            foreach (TreeNode node in _treeView.Nodes)
            {
                rightBounds = getWidthBounds(node, rightBounds);
            }

            return rightBounds + _treeView.Indent;
        }

        private int getWidthBounds(TreeNode node, int rightBounds)
        {
            // Measures the text in the tree's font and shifts it right by Level times Indent.
            // Example: level 2 with Indent 19 adds 38.
            int rightPos = TextRenderer.MeasureText(node.Text, _treeView.Font).Width + node.Level * _treeView.Indent;
            if (rightBounds < rightPos)
                rightBounds = rightPos;
            foreach (TreeNode child in node.Nodes)
                rightBounds = getWidthBounds(child, rightBounds);

            return rightBounds;
        }

        #endregion
    }
}
