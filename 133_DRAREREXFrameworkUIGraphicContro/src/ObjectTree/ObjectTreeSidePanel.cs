/*
 * A resizable side panel that stacks an object tree view, a view-switching tab control and a
 * bottom button, and turns tree interaction into layout, selection and menu actions. Tree-view
 * events are re-exposed as the panel's own. Layout-manager events keep the tree's selection and
 * contents in step with the current layout. Clicks drive layout switches, camera multi-selection
 * and context menus, and drags start drag-drop after permission and layout-mode checks. The
 * monitoring mode stored by SetMonitoringMode or InitTreeAsync decides which view tabs are shown
 * and whether tree items are checkable. Dispose removes the two layout-manager subscriptions made
 * in the constructor.
 */
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using IHost = garvito.ngp.BusinessLayer.IHost;
using DRAREREX.BusinessLayer.Utility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using Norvivio.Bl.Logic;
using Norvivio.Bl.Security;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Utility;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.ObjectTree
{
    public class ObjectTreeSidePanel : Widget.Widget, IObjectTreeSidePanel
    {
        #region Constants
        public const string OBJECT_TREE_SKIN_ID = "{8C2533DD-2128-4BA2-9D9A-4A4FA7E02A9A}";
        public const string OBJECT_TREE_TAB_CONTROL_SKIN_ID = "{99257C51-D421-4838-948F-20A6B80A83F5}";
        public const string TO_OBJECT_TREE_BUTTON_SKIN_ID = "{B981FE64-6F2A-420D-A66D-8FCDD19D15A6}";
        #endregion

        #region Events
        /// <summary>
        /// Raised with the selected object's data and the tree view's UseTempLayout flag. It is
        /// raised both when the tree view reports a selection and on a plain click on a named
        /// component or programming object.
        /// </summary>
        public event KeyValueDataEventHandler<object, bool> ObjectSelected;
        public event DataEventHandler<(ICameraAdapter, bool, CancelEventArgs)> CameraCheckedChanging
        {
            add { _treeView.CameraCheckedChanging += value; }
            remove { _treeView.CameraCheckedChanging -= value; }
        }
        public event KeyValueDataEventHandler<ICameraAdapter, bool> CameraCheckedChanged
        {
            add { _treeView.CameraCheckedChanged += value; }
            remove { _treeView.CameraCheckedChanged -= value; }
        }
        /// <summary>
        /// Write-only pass-through to the tree view; the panel keeps no copy of this value.
        /// </summary>
        public bool IsDeleteLayoutMode { set => _treeView.IsDeleteLayoutMode = value; }
        public event DataEventHandler<Guid> DeleteLayoutRequested
        {
            add
            {
                // The constructor always creates _treeView as an ObjectTreeView, so this cast
                // yields it. The event is reached through the concrete type.
                var treeView = _treeView as ObjectTreeView;
                treeView.DeleteLayoutRequested += value;
            }

            remove
            {
                var treeView = _treeView as ObjectTreeView;
                treeView.DeleteLayoutRequested -= value;
            }
        }
        /// <summary>
        /// Raised after every drag started from the tree, with the dragged item's data, even when
        /// that data is not a camera.
        /// </summary>
        public event DataEventHandler<object> CameraDragStarted;
        #endregion

        #region Private fields
        private readonly IObjectTreeTabControl _tabControl;
        private readonly IObjectTreeView _treeView;
        private MonitoringModeType _mode;
        private readonly ILayoutManager _layoutManager;
        private readonly SpringLayout _layout;
        /// <summary>
        /// Anchor for Shift-click range selection. It is updated after every handled click, right
        /// clicks included, but not when the click handler returns early.
        /// </summary>
        private TreeItem _prevSelected;
        /// <summary>
        /// Tracks the pending asynchronous popup-menu fetch; creating a new token disposes this one
        /// first.
        /// </summary>
        private CancellationDisposable _popupMenuToken;
        /// <summary>
        /// Holds only camera items, because changeSelectedStatus and the plain-click path add
        /// nothing else. It is used to drag several cameras at once.
        /// </summary>
        private readonly List<TreeItem> _selectedItems = new List<TreeItem>();
        #endregion

        #region Ctor
        public ObjectTreeSidePanel(string skinId, IGraphicControlsFactory controlsFactory, IGraphicControlRenderer renderer, ILayoutManager layoutManager, IBusinessLayerProvider bl, IGraphicControl filterControl)
            : base(skinId, renderer, controlsFactory.LayerFactory)
        {
            _layoutManager = Guard.ArgumentNotNull(layoutManager, nameof(layoutManager));
            // These handlers are detached in Dispose.
            _layoutManager.CurrentLayoutChanged += layoutManager_CurrentLayoutChanged;
            _layoutManager.LayoutConfigurationChanged += layoutManager_LayoutConfigurationChanged;

            _layout = new SpringLayout();
            Layout = _layout;

            _tabControl = controlsFactory.CreateObjectTreeTabControl(OBJECT_TREE_TAB_CONTROL_SKIN_ID);
            _tabControl.ViewSelected += tabControl_ViewSelected;

            _treeView = new ObjectTreeView(OBJECT_TREE_SKIN_ID, controlsFactory, renderer, bl, filterControl);

            Controls.Add(_treeView);
            Controls.Add(_tabControl);

            // The button must exist before setConstraints runs, because the tab control and button
            // constraints refer to it.
            ToObjectTreeButton = controlsFactory.CreateCompositeBackgroundButton(TO_OBJECT_TREE_BUTTON_SKIN_ID);
            ToObjectTreeButton.Layer = controlsFactory.LayerFactory.GetTopLayer();

            setConstraints();

            // Forwards the tree view's selection with the same sender, adding the tree view's
            // current UseTempLayout value.
            _treeView.ObjectSelected += (s, e) => CallHelper.Call(ObjectSelected, s, e.Data, _treeView.UseTempLayout);
            _treeView.ItemDragBegin += treeView_ItemDragBegin;
            _treeView.ItemClick += treeView_ItemClick;
        }

        /// <summary>
        /// Checks permissions first, then may move the layout manager into editing mode, then
        /// starts drag-drop for one item or for the whole camera selection.
        /// </summary>
        private void treeView_ItemDragBegin(object sender, EventArgs e)
        {
            // A dragged layout needs only Layouts-tab access. Any other item needs either editing
            // mode or the changing-layouts feature access.
            var isLayoutsTreeView = (sender as TreeItem)?.Data is ILayout;
            if (isLayoutsTreeView)
            {
                if (!SecurityPermissionChecker.CheckFeatureAccessForMainDomain(EFeatureAccess.FeatureAccessLayoutsTab))
                {
                    return;
                }
            }
            else if (!_layoutManager.IsEditingMode && !SecurityPermissionChecker.CheckFeatureAccessForMainDomain(EFeatureAccess.FeatureAccessChangingLayouts))
            {
                return;
            }

            if (!isLayoutsTreeView)
            {
                // When no cell of the current layout holds a board or a camera, and editing mode
                // is off, the drag creates an empty dynamic layout and starts editing it.
                if (_layoutManager.CurrentLayout.Cells.All(o => o.BoardSettings == null && o.CameraAdapter.Camera == null))
                {
                    if (!_layoutManager.IsEditingMode)
                    {
                        _layoutManager.CreateEmptyDynamicLayout();
                        _layoutManager.SwitchToOnEditingMode(_layoutManager.CurrentLayout);
                    }
                }
                else if (_layoutManager.CurrentLayout.IsDynamic)
                {
                    if (_layoutManager.CurrentLayout.Cells.Any(o => o.BoardSettings != null || o.CameraAdapter.Camera != null))
                    {
                        if (!_layoutManager.IsEditingMode)
                        {
                            _layoutManager.SwitchToOnEditingMode(_layoutManager.CurrentLayout);
                        }
                    }
                }
            }

            if (sender is TreeItem treeItem)
            {
                // Dragging a camera while two or more items are selected drags the data of every
                // selected item, all cameras, as a list. The dragged item itself need not be in
                // that list.
                if (treeItem.Data is ICameraAdapter && _selectedItems.Count > 1)
                {
                    var list = new List<ICameraAdapter>();
                    foreach (var t in _selectedItems)
                    {
                        list.Add(t.Data as ICameraAdapter);
                    }

                    _treeView.DoDragDrop(list);
                    CallHelper.Call(CameraDragStarted, this, treeItem.Data);
                    return;
                }
                _treeView.DoDragDrop(treeItem.Data);
                CallHelper.Call(CameraDragStarted, this, treeItem.Data);
            }
        }

        /// <summary>
        /// An async void handler, so every failure is caught and logged here. All click handling is
        /// skipped while the current layout is dynamic.
        /// </summary>
        private async void treeView_ItemClick(object sender, EventArgs e)
        {
            try
            {
                if (_layoutManager.CurrentLayout.IsDynamic || !(sender is TreeItem item))
                {
                    return;
                }

                var data = item.Data;
                if (e is MouseEventArgs me && me.Button == MouseButtons.Right)
                {
                    if (data is IAcfaComponentAdapter acfaComponentAdapter)
                    {
                        // ConfigureAwait(true) resumes on the captured context before
                        // PopupMenu.Show touches the UI. A new right click disposes the previous
                        // token, so an older pending fetch is superseded.
                        var popupMenu = await acfaComponentAdapter.Device.GetPopupMenuAsync(this, createPopupMenuToken().Token).ConfigureAwait(true);
                        PopupMenu.Show(item, me.Location, popupMenu);
                    }
                    else if (data is MacroConfig macro)
                    {
                        PopupMenu.Show(item, me.Location, macro.GetPopupMenu(this));
                    }
                    else if (data is ICameraAdapter camera)
                    {
                        // The camera menu collects up to four optional entries: show on map, add
                        // to map, archive search and show layout. Each entry is included only when
                        // its Try method succeeds.
                        var attachedItems = new List<ItemDescription>();
                        if (MapHelper.TryCreateShowOnMapMenuItem(camera.Name, this, out ItemDescription showOnMapItem))
                        {
                            attachedItems.Add(showOnMapItem);
                        }
                        if (MapHelper.TryCreateAddOnMapMenuItem(new[]{camera.Name}, this, out ItemDescription addOnMapItem))
                        {
                            attachedItems.Add(addOnMapItem);
                        }
                        if (TryCreateSearchArchiveMenuItem(camera, this, out ItemDescription archiveSearchItem))
                        {
                            attachedItems.Add(archiveSearchItem);
                        }
                        if (TryCreateShowLayoutMenuItem(camera, out ItemDescription showLayoutMenuItem))
                        {
                            attachedItems.Add(showLayoutMenuItem);
                        }
                        PopupMenu.Show(item, me.Location, attachedItems);
                    }
                    else if (data is IRootContainer || data is IHost || data is IFolder)
                    {
                        // For a root container, host or folder, the names of every camera beneath
                        // it are offered as one add-to-map action.
                        var cameraNames = getCameraNamesFromChildren(item);
                        if (MapHelper.TryCreateAddOnMapMenuItem(cameraNames, this, out ItemDescription addOnMapItem))
                        {
                            PopupMenu.Show(item, me.Location, new[] { addOnMapItem });
                        }
                    }
                }
                else if (Control.ModifierKeys == Keys.Control)
                {
                    // Ctrl-click toggles the clicked camera in or out of the selection.
                    changeSelectedStatus(item, true);
                    updateSelectedItems();
                }
                else if (Control.ModifierKeys == Keys.Shift)
                {
                    if (_prevSelected != null)
                    {
                        var changed = false;
                        // Walks the anchor's siblings in order and selects everything from the
                        // first endpoint found up to the second. Example: children A, B, C, D with
                        // anchor B and click on D: B sets changed and is added, C is added, D
                        // resets changed and breaks, and D is added below. The result is B, C, D,
                        // and earlier selections are kept.
                        foreach (var child in _prevSelected.Parent.Controls)
                        {
                            if (child == _prevSelected || child == item)
                            {
                                if (changed)
                                {
                                    changed = false;
                                    break;
                                }

                                changed = true;
                            }

                            if (changed)
                            {
                                if (child is TreeItem ti)
                                {
                                    changeSelectedStatus(ti, false);
                                }
                            }
                        }

                        // If the second endpoint was never reached, the selection is cleared and
                        // only the clicked item is selected below. This happens when the clicked
                        // item is the anchor itself or has a different parent.
                        if (changed)
                        {
                            _selectedItems.Clear();
                        }
                    }

                    changeSelectedStatus(item, false);
                    updateSelectedItems();
                }
                else
                {
                    // A plain click replaces any multi-selection. A layout item switches the
                    // current layout, and a camera becomes the only selected item.
                    _selectedItems.Clear();
                    if (data is ILayout layout)
                    {
                        _layoutManager.CurrentLayout = layout;
                    }
                    else if (data is INamedComponent || data is IProgrammingObject)
                    {
                        if (data is ICameraAdapter)
                        {
                            _selectedItems.Add(item);
                        }

                        CallHelper.Call(ObjectSelected, sender, data, _treeView.UseTempLayout);
                    }
                }

                _prevSelected = item;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        #endregion

        /// <summary>
        /// Disposing a System.Reactive CancellationDisposable cancels its token, so only the newest
        /// popup request stays live.
        /// </summary>
        private CancellationDisposable createPopupMenuToken()
        {
            _popupMenuToken?.Dispose();
            _popupMenuToken = new CancellationDisposable();

            return _popupMenuToken;
        }

        /// <summary>
        /// An iterative depth-first walk using a stack. Camera items are treated as leaves, and
        /// their children are not searched. Siblings are popped in reverse push order, so for a
        /// folder with cameras X then Y the result is Y, X.
        /// </summary>
        private IEnumerable<string> getCameraNamesFromChildren(IItem item)
        {
            List<string> cameras = new();
            Stack<IItem> childrens = new(1);
            childrens.Push(item);
            while (childrens.Any())
            {
                item = childrens.Pop();
                if (item.Data is ICameraAdapter camera)
                {
                    cameras.Add(camera.Name);
                }
                else
                {
                    foreach (var child in item.Items)
                    {
                        childrens.Push(child);
                    }
                }
            }

            return cameras;
        }

        /// <summary>
        /// Sets IsSelected on every item in the tree by membership in _selectedItems. Every item
        /// from AllItems must be a ListItem, or the Cast throws during enumeration.
        /// </summary>
        private void updateSelectedItems()
        {
            var allItems = _treeView.Items.AllItems().Cast<ListItem>();
            foreach (var item in allItems)
            {
                item.IsSelected = _selectedItems.Contains(item);
            }
        }

        /// <summary>
        /// Non-camera items are ignored. Remove followed by Add keeps each item at most once. With
        /// toggle set, an item already present is only removed. Without toggle, it is moved to the
        /// end, so it stays selected.
        /// </summary>
        private void changeSelectedStatus(TreeItem item, bool toggle = false)
        {
            if (item.Data is ICameraAdapter)
            {
                var contains = _selectedItems.Remove(item);
                if (!(contains && toggle))
                {
                    _selectedItems.Add(item);
                }
            }
        }

        #region IObjectTreeSidePanel members
        #region Properties
        public ISimpleButton ToObjectTreeButton { get; }
        public IEnumerable<IItem> Items => _treeView.Items;
        #endregion

        #region Methods
        /// <summary>
        /// The layout-manager handlers are detached before the base disposal.
        /// </summary>
        public override void Dispose()
        {
            _layoutManager.CurrentLayoutChanged -= layoutManager_CurrentLayoutChanged;
            _layoutManager.LayoutConfigurationChanged -= layoutManager_LayoutConfigurationChanged;

            base.Dispose();
        }

        public void SetMonitoringMode(MonitoringModeType mode, bool bookmarkListVisible)
        {
            _mode = mode;
            // Items are checkable when the ControlCenter flag is set in the mode, or when the
            // bookmark list is visible.
            _treeView.SetItemsCheckable(mode.IsSet(MonitoringModeType.ControlCenter) || bookmarkListVisible);
            setViewTabsVisibility();
        }

        protected override void OnMouseMove(ChainedMouseEventArgs e)
        {
            // The resize cursor shows within 5 pixels of the right edge, and for the whole time
            // the mouse is captured.
            this.SetCursor(!Capture && e.Location.X <= Width - 5 ? Cursors.Default : Cursors.SizeWE);

            if (Capture)
            {
                // While captured, the width follows the pointer X, but only for values from 161 to
                // 599. Example: dragging to X = 700 leaves the width at the last accepted value.
                if (e.Location.X > 160)
                {
                    if (e.Location.X < 600)
                    {
                        Size = new Size(e.Location.X, Height);
                    }
                }
            }

            base.OnMouseMove(e);
        }

        protected override void OnMouseDown(ChainedMouseEventArgs e)
        {
            // Any press that reaches the panel starts capture, and OnMouseMove then treats the
            // movement as a resize.
            Capture = true;
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(ChainedMouseEventArgs e)
        {
            Capture = false;
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Layouts and Control Center tabs are mutually exclusive: Control Center mode shows Control
        /// Center, every other mode shows Layouts. Search is hidden only in Control Center mode.
        /// These checks use exact equality, unlike the IsSet flag tests elsewhere. The Control Center
        /// tab is the tab control's Programming tab, which takes the Layout tab's place.
        /// </summary>
        private void setViewTabsVisibility()
        {
            var controlCenterMode = _mode == MonitoringModeType.ControlCenter;

            _tabControl.SetTabVisibility(ViewType.Layout, !controlCenterMode);
            _tabControl.SetTabVisibility(ViewType.Programming, controlCenterMode);
            _tabControl.SetTabVisibility(ViewType.SearchView, !controlCenterMode);
        }

        public void BindSelectedCameras(ObservableCollection<ICameraAdapter> selectedCameras) => _treeView.BindSelectedCameras(selectedCameras);

        /// <summary>
        /// Stores the mode and updates tab visibility before the tree is initialised. The checkable
        /// flag follows the same rule as SetMonitoringMode.
        /// </summary>
        public Task InitTreeAsync(IFolder folder, MonitoringModeType mode, bool bookmarkListShown = false, bool clear = false)
        {
            _mode = mode;

            setViewTabsVisibility();

            return _treeView.InitTreeAsync(folder, mode.IsSet(MonitoringModeType.ControlCenter) || bookmarkListShown, false, false, clear);
        }

        public void UpdateCheckedCamera(ICameraAdapter camera)
        {
            _treeView.UpdateCheckedCamera(camera);
        }

        public Task RebuildTreeAsync()
        {
            return _treeView.RebuildTreeAsync();
        }
        #endregion
        #endregion

        #region Private methods
        /// <summary>
        /// The controls are stacked vertically. The tree runs from the panel top to the tab
        /// control's top, the tab control's bottom sits on the button's top, and the button's
        /// bottom is tied to the panel bottom with offset 2. All right edges use offset -1. Only
        /// the tree has both top and bottom constraints, so it takes the height the others leave.
        /// </summary>
        private void setConstraints()
        {
            _layout.SetConstraint(Edge.Top, _treeView, 0, Edge.Top, this);
            _layout.SetConstraint(Edge.Bottom, _treeView, 0, Edge.Top, _tabControl);
            _layout.SetConstraint(Edge.Left, _treeView, 0, Edge.Left, this);
            _layout.SetConstraint(Edge.Right, _treeView, -1, Edge.Right, this);

            _layout.SetConstraint(Edge.Left, _tabControl, 0, Edge.Left, this);
            _layout.SetConstraint(Edge.Right, _tabControl, -1, Edge.Right, this);
            _layout.SetConstraint(Edge.Bottom, _tabControl, 0, Edge.Top, ToObjectTreeButton);

            _layout.SetConstraint(Edge.Left, ToObjectTreeButton, 0, Edge.Left, this);
            _layout.SetConstraint(Edge.Right, ToObjectTreeButton, -1, Edge.Right, this);
            _layout.SetConstraint(Edge.Bottom, ToObjectTreeButton, 2, Edge.Bottom, this);
        }

        /// <summary>
        /// Switching tabs only changes which view the tree view shows.
        /// </summary>
        private void tabControl_ViewSelected(object sender, DataEventArgs<ViewType> e)
        {
            _treeView.ViewType = e.Data;
        }

        /// <summary>
        /// Only in the Layout view, this selects the top-level item whose LayoutGuid matches the
        /// current layout. If it is already selected, the selection is not assigned again. The
        /// event's Guid payload is not used.
        /// </summary>
        private void layoutManager_CurrentLayoutChanged(object sender, DataEventArgs<Guid?> e)
        {
            if (_treeView.ViewType == ViewType.Layout && _layoutManager.CurrentLayout is { } currentLayout)
            {
                var item = _treeView.Items.FirstOrDefault(x => x.Data is ILayout layout && layout.LayoutGuid == currentLayout.LayoutGuid);
                if (item != null && !ReferenceEquals(_treeView.Selected, item))
                {
                    _treeView.Selected = item;
                }
            }
        }

        /// <summary>
        /// The tree is rebuilt only while it shows the Layout view and the panel is visible.
        /// ConfigureAwait(false) means the code after the await may run off the UI thread, and only
        /// logging follows it.
        /// </summary>
        private async void layoutManager_LayoutConfigurationChanged(object sender, EventArgs e)
        {
            try
            {
                if (_treeView.ViewType == ViewType.Layout && IsVisible)
                {
                    await _treeView.RebuildTreeAsync(false).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// The entry is offered only when the root pane contains a video monitor that is not
        /// already searching.
        /// </summary>
        private bool TryCreateSearchArchiveMenuItem(ICameraAdapter camera, GraphicControl control, out ItemDescription item)
        {
            Guard.ArgumentNotNull(camera, nameof(camera));
            Guard.ArgumentNotNull(control, nameof(control));

            if (tryGetVideoMonitor(control, out var monitor) && !monitor.IsSearchingOn)
            {
                item = new ItemDescription(
                    StringResources.MenuItem_SwitchToArchiveSearchMode,
                    () =>
                    {
                        // Everything is resolved when the entry is chosen. The action does nothing
                        // if no peer container or monitor form is found, and it does nothing when
                        // no ILayoutSwitcher is registered.
                        var originalControl = control.GetRootPane()?.PeerContainer;
                        if (originalControl == null)
                        {
                            return;
                        }

                        var deviceName = Screen.FromControl(originalControl).DeviceName;
                        if (originalControl.FindForm() is not IMonitorForm monitorForm)
                        {
                            return;
                        }

                        var channel = monitor.ChannelCollection.GetChannelBy(camera);
                        // Equipment info stays null when the monitor has no channel or controller
                        // for this camera. The search still opens with that null value.
                        var equipment = channel?.EquipmentMonitorController?.GetEquipmentInfo();
                        var cameras = new List<(ICameraAdapter Camera, EquipmentInfo Equipment)> { (camera, equipment) };
                        DependencyInjector.ServiceLocator.GetInstanceOrDefault<ILayoutSwitcher>()
                            ?.OpenSearch(monitorForm, null, cameras, null, TimeRange.Empty, deviceName, false, true, default);
                    });

                return true;
            }

            item = null;
            return false;
        }

        private bool TryCreateShowLayoutMenuItem(ICameraAdapter camera, out ItemDescription item)
        {
            Guard.ArgumentNotNull(camera, nameof(camera));

            // Whether this entry is offered is decided when the menu is built, not when it is
            // chosen. It is offered only outside editing mode.
            if (!_layoutManager.IsEditingMode)
            {
                item = new ItemDescription(
                    StringResources.SlideButton_Layout_Text,
                    () =>
                    {
                        DependencyInjector.ServiceLocator.GetInstanceOrDefault<ILayoutSwitcher>()?.OpenCameraFromMap(new[] { camera }, null, false);
                    });

                return true;
            }

            item = null;
            return false;
        }

        private bool tryGetVideoMonitor(GraphicControl control, out IVideoMonitorView monitor)
        {
            // A null control, or a root pane with no IVideoMonitorView among its controls, yields
            // false with a null monitor.
            monitor = control?.GetRootPane()?.Controls.FindControl(ctrl => ctrl is IVideoMonitorView) as IVideoMonitorView;
            return monitor != null;
        }
        #endregion
    }
}
