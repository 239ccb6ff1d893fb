/*
 * Shows domain objects as a filterable tree inside a scroll panel, with a filter box and two
 * toggle buttons above it, and fills the tree in one of several views picked by ViewType: devices,
 * groups, components found by a component search, layouts or programming items. RebuildTreeAsync
 * saves the expanded and selected items, builds item descriptions on a background task whose
 * cancellation replaces that of any earlier rebuild, then creates the items and restores the saved
 * state. Check boxes show either the cameras in a bound selection collection or the cameras of the
 * favorite layout, and an optional "selected cameras" node mirrors that collection. In layout
 * view, dragging items and a context menu reorder, rename and delete layouts through the layout
 * manager, and a hidden overlay control draws the drop indicator. Changes to the UI configuration
 * and to the main root trigger a rebuild that first clears the tree.
 */
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.DropDownButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Images;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.GraphicControls.Editor;
using DRAREREX.Framework.UI.GraphicControls.Images;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Views;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using Norvivio.Bl.Domain;
using Humanizer;
using IHost = garvito.ngp.BusinessLayer.IHost;
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Model;
namespace DRAREREX.Framework.UI.GraphicControls.ObjectTree
{
    /// <summary>
    /// ComponentsTreeView, held in the scroll panel, displays and edits the items; this class
    /// decides which items exist, their check states, their visibility under the filter, and what
    /// layout edits do.
    /// </summary>
    public class ObjectTreeView : Widget.Widget, IObjectTreeView
    {
        #region Consts

        /// <summary>
        /// Spacing in pixels used by setConstraints; it is negated where a control is pinned to the
        /// right edge of its anchor.
        /// </summary>
        private const int DEFAULT_PAD = 8;
        /// <summary>
        /// Height in pixels of the line drawn by drawDropIndicator at the top or bottom edge of the
        /// drop target.
        /// </summary>
        private const int DROP_INDICATOR_HEIGHT = 2;

        /// <summary>
        /// Skin identifiers handed to the controls factory; the constructor uses the view toggle
        /// and pin button identifiers.
        /// </summary>
        public const string TO_TREE_VIEW_BUTTON_SKIN_ID = "{56A33BB2-C33E-48D5-ABB9-A9FF273FE167}";
        public const string TO_THUMBNAIL_VIEW_BUTTON_SKIN_ID = "{8F872A4D-E21F-4040-9C87-93D4BB68CBC3}";
        public const string VIEW_TOGGLE_BUTTON_SKIN_ID = "{F81BA243-8230-4FC8-9D35-2058AA2B767F}";
        public const string CAM_OR_LAYOUT_PIN_BUTTON_SKIN_ID = "{F81BA243-8230-4FC8-9D35-2058AA2B767E}";
        /// <summary>
        /// Data value of the synthetic node that lists the selected cameras; selectedCamerasNode
        /// finds the node by comparing item Data with this string using Equals.
        /// </summary>
        private const string SELECTED_CAMERAS_NODE = "{6FDBABA5-72F6-4BEF-87B8-227090D2BCAD}";
        /// <summary>
        /// Size and offsets, in pixels, of the badge that GetSharedLayoutIcon draws onto the layout
        /// icon; that method works through an example with these numbers.
        /// </summary>
        private const int BADGE_WIDTH = 16;
        private const int BADGE_HEIGHT = 8;
        private const int BADGE_OFFSET_X = -2;
        private const int BADGE_OFFSET_Y = -1;
        private const string COMPOSITE_ICON_NAME = "SharedLayoutCompositeIcon";

        #endregion

        #region Fields

        /// <summary>
        /// Each rebuild assigns a new CancellationDisposable here, and SerialDisposable disposes
        /// the one before it, which cancels the token held by any rebuild still running.
        /// </summary>
        private readonly SerialDisposable _cancellation = new SerialDisposable();

        /// <summary>
        /// Holds the throttled filter subscription and the disposal of the cached shared layout
        /// icon; Dispose releases both.
        /// </summary>
        private readonly CompositeDisposable _cleanup = new CompositeDisposable();
        private readonly ComponentsTreeView _treeView;

        /// <summary>
        /// Set by InitTreeAsync; folderRoot and every build method read it, so it has to be set
        /// before the first rebuild that builds a view.
        /// </summary>
        private IFolder _folder;
        private bool _showComponentId;
        /// <summary>
        /// The next four values cache the UI options so that onConfigurationChanged rebuilds only
        /// when one of them really changes.
        /// </summary>
        private readonly IUIOptions _uiOptions;
        private bool _sortDeviceTreeByName;
        private LayoutSortMode _currentLayoutSortMode;

        /// <summary>
        /// Bound by BindSelectedCameras. The check and restore paths call Contains on it without a
        /// null check, so it has to be bound before the tree is built or checked.
        /// </summary>
        private ObservableCollection<ICameraAdapter> _selectedCameras;
        private readonly ILayoutManager _layoutManager;
        private IConfigurationManager _configurationManager;

        private readonly IGraphicControlsFactory _controlsFactory;
        private bool _showOnlyActiveDevices;

        private readonly SpringLayout _layout;
        private readonly ScrollPanel _scrollPanel;
        private readonly FilterTextBox _filterBox;
        private readonly IToggleButton _viewToggleButton;
        private readonly IToggleButton _openCameraOnTempLayoutOnClickButton;
        private readonly IBusinessLayerProvider _businessLayerProvider;
        private readonly IObjectNamingService _namingService;
        /// <summary>
        /// Fed by filter text changes and by tree item changes; the constructor throttles it so
        /// that a burst of changes produces a single onFilterChanged call.
        /// </summary>
        private readonly Subject<Unit> _filterChanged;
        private ViewType _viewType;
        /// <summary>
        /// Taken in tree_ItemClick from the selected cameras node, so that SetItemsCheckable can
        /// recreate that node with the same expanded state.
        /// </summary>
        private bool _wasSelectedNodeExpanded;
        private bool _isItemsCheckable;
        private bool _skipCommonDevices;
        private bool _skipComponents;
        /// <summary>
        /// Item the drop line is drawn against; when _insertAfter is true the line goes below this
        /// item instead of above it.
        /// </summary>
        private TreeItem _dropTargetItem;
        private TreeItem _editingTreeItem;
        private bool _insertAfter;
        private readonly DropIndicatorOverlay _dropOverlay;
        /// <summary>
        /// Created on the first draw and cleared by hideDropIndicator, so the next drag creates a
        /// new area.
        /// </summary>
        private IRectangularArea _dropIndicatorArea;
        private bool _showDropIndicator;
        private ILayout _editingLayout;
        /// <summary>
        /// The context menu button and menu are created on the first right click on a layout and
        /// reused after that.
        /// </summary>
        private IDropDownButton _contextMenuButton;
        private IContextMenu _contextMenu;
        /// <summary>
        /// Cached composite icon for shared layouts, disposed through _cleanup.
        /// </summary>
        private IBitmapWrapper _sharedLayoutIcon;

        #endregion

        #region Properties

        /// <summary>
        /// Root container for the current folder's domain; it dereferences _folder, so reading it
        /// before InitTreeAsync fails.
        /// </summary>
        private IRootContainer folderRoot => _businessLayerProvider.RootCollection.GetRoot(_folder.Domain);
        /// <summary>
        /// True while the pin button is toggled on; the constructor turns it on, so a new view
        /// starts out reporting true.
        /// </summary>
        public bool UseTempLayout => _openCameraOnTempLayoutOnClickButton.IsToggleOn;

        #endregion

        #region Events

        public event DataEventHandler<object> ObjectSelected;
        /// <summary>
        /// Subscribers get the camera, the requested check state and a CancelEventArgs they can use
        /// to veto the change before it happens.
        /// </summary>
        public event DataEventHandler<(ICameraAdapter camera, bool check, CancelEventArgs)> CameraCheckedChanging;
        public event KeyValueDataEventHandler<ICameraAdapter, bool> CameraCheckedChanged;
        public event EventHandler ItemDragBegin;
        public event EventHandler ItemClick;
        public event DataEventHandler<Guid> DeleteLayoutRequested;

        #endregion

        #region Ctors

        /// <summary>
        /// Creates the child controls before setConstraints positions them, then reads the
        /// configuration, builds the inner tree view and subscribes to configuration, root, tree
        /// and layout-order events. When favorite layouts are enabled the tree view starts with
        /// star check boxes, which matches what setCheckItems later picks when items are not
        /// checkable.
        /// </summary>
        public ObjectTreeView(string skinId,[Annotations.Injection.Named("GraphicControlsFactory")] IGraphicControlsFactory controlsFactory,
            [Annotations.Injection.Named("GraphicControlsRenderer")] IGraphicControlRenderer renderer, IBusinessLayerProvider bl,
            IGraphicControl filterControl = null)
            : base(skinId, renderer, controlsFactory.LayerFactory)
        {
            _layoutManager = bl.LayoutManager;

            _businessLayerProvider = bl;
            _namingService = DependencyInjector.ServiceLocator.GetInstance<IObjectNamingService>();

            _layout = new SpringLayout();

            _scrollPanel = new ScrollPanel();

            Layout = _layout;
            _controlsFactory = controlsFactory;
            Controls.Add(_scrollPanel);

            _viewToggleButton = controlsFactory.CreateSimpleToggleButton(VIEW_TOGGLE_BUTTON_SKIN_ID);

            _viewToggleButton.CheckedChanged += viewToggleButton_CheckedChanged;

            // The tooltip is filled in once here for the initial toggle state; after that,
            // viewToggleButton_CheckedChanged keeps it up to date.
            updateViewToggleButtonToolTip();

            Controls.Add(_viewToggleButton);

            _openCameraOnTempLayoutOnClickButton = controlsFactory.CreateSimpleToggleButton(CAM_OR_LAYOUT_PIN_BUTTON_SKIN_ID);
            _openCameraOnTempLayoutOnClickButton.IsToggleOn = true;
            _openCameraOnTempLayoutOnClickButton.ToolTipInfo.Title = StringResources.ObjectTreePanel_OpenLayoutMode;
            Controls.Add(_openCameraOnTempLayoutOnClickButton);

            _filterBox = new FilterTextBox(renderer, controlsFactory);
            _filterBox.FilterTextChanged += filterBox_FilterTextChanged;
            Controls.Add(_filterBox);

            // Has to run after the buttons and the filter box exist, because it anchors them to
            // each other; if a filter control is passed in, it is added above them.
            setConstraints(filterControl);

            _configurationManager = _businessLayerProvider.MainConfigurationManager;
            _showComponentId = _configurationManager.UIOptions.ShowCameraId;
            _uiOptions = _configurationManager.UIOptions;
            _sortDeviceTreeByName = _configurationManager.UIOptions.SortDeviceTreeByName;
            _currentLayoutSortMode = _configurationManager.UIOptions.LayoutSortMode;
            _showOnlyActiveDevices = _configurationManager.UIOptions.ShowOnlyActiveDevices;

            _configurationManager.ConfigurationChanged += configurationManager_ConfigurationChanged;
            _businessLayerProvider.RootCollection.MainRootChanged += rootCollection_MainRootChanged;

            _treeView = new ComponentsTreeView(false, false, _layoutManager.IsFavoriteLayoutEnabled ? "Button.StarCheckBox" : "Button.CheckBox", "", true)
            {
                AutoSize = true,
                AllowDrop = true,
            };
            _treeView.ItemClick += tree_ItemClick;
            _treeView.NodeMouseRightClick += treeView_NodeMouseRightClick;
            _treeView.ItemButtonCheckedChanging += tree_ItemButtonCheckedChanging;
            _treeView.ItemButtonCheckedChanged += tree_ItemButtonCheckedChanged;
            _treeView.ItemDragBegin += tree_ItemDragBegin;
            _treeView.ItemsChanged += treeView_ItemsChanged;
            _treeView.QueryDropAcceptance += treeView_QueryDropAcceptance;
            _treeView.DragDrop += treeView_DragDrop;
            _treeView.DragLeave += treeView_DragLeave;

            _layoutManager.LayoutsOrderChanged += layoutManager_LayoutsOrderChanged;

            _scrollPanel.Content = _treeView;

            _filterChanged = new Subject<Unit>();
            // Throttle waits until no change has come in for 250 ms and then emits once;
            // ObserveOnMain runs onFilterChanged on the main thread, because it changes item
            // visibility and expansion.
            _cleanup.Add(_filterChanged.Throttle(250.Milliseconds()).ObserveOnMain().Subscribe(_ => onFilterChanged()));
            // Disposes the composite icon together with the rest of _cleanup and clears the cache,
            // so GetSharedLayoutIcon cannot hand out a disposed bitmap.
            _cleanup.Add(Disposable.Create(() =>
            {
                _sharedLayoutIcon?.Dispose();
                _sharedLayoutIcon = null;
            }));

            // The overlay starts hidden; showDropIndicator shows it and sizes it to cover the
            // whole view.
            _dropOverlay = new DropIndicatorOverlay(this, renderer, controlsFactory.LayerFactory);
            _dropOverlay.IsVisible = false;
            Controls.Add(_dropOverlay);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Set from the view toggle button, whose on state means thumbnail view.
        /// </summary>
        public bool IsThumbnailView { get; private set; }

        /// <summary>
        /// The setter rebuilds with clearing every time it runs, even when the value has not
        /// changed.
        /// </summary>
        public ViewType ViewType
        {
            get => _viewType;
            set
            {
                _viewType = value;

                rebuildTreeWithClearing();
            }
        }

        public IEnumerable<IItem> Items => _treeView;
        public IItem Selected
        {
            get => _treeView.Selected;
            set => _treeView.Selected = value;
        }

        public bool IsDeleteLayoutMode { get; set; }

        /// <summary>
        /// Unbinds the selected cameras collection before disposing _cleanup, then detaches from
        /// the configuration manager and root collection before the base class tears down the
        /// controls.
        /// </summary>
        public override void Dispose()
        {
            _treeView.QueryDropAcceptance -= treeView_QueryDropAcceptance;
            _treeView.DragDrop -= treeView_DragDrop;
            _treeView.DragLeave -= treeView_DragLeave;
            _layoutManager.LayoutsOrderChanged -= layoutManager_LayoutsOrderChanged;

            unbindSelectedCameras();

            _cleanup.Dispose();

            _configurationManager.ConfigurationChanged -= configurationManager_ConfigurationChanged;
            _businessLayerProvider.RootCollection.MainRootChanged -= rootCollection_MainRootChanged;

            base.Dispose();
        }

        /// <summary>
        /// The layout order only affects the layout view, so a change rebuilds only when that view
        /// is visible; the returned task is not awaited.
        /// </summary>
        private void layoutManager_LayoutsOrderChanged(object sender, EventArgs e)
        {
            if (_viewType == ViewType.Layout && IsVisible)
                RebuildTreeAsync();
        }

        /// <summary>
        /// Only changes to the UI settings group can affect the cached options, so other groups are
        /// ignored.
        /// </summary>
        private void configurationManager_ConfigurationChanged(object sender, DataEventArgs<ConfigurationSettingsGroup> e)
        {
            if (e.Data == ConfigurationSettingsGroup.UI) 
                onConfigurationChanged();
        }

        /// <summary>
        /// Rebuilds with clearing on every visibility change; when the view has just become hidden,
        /// RebuildTreeAsync returns at once.
        /// </summary>
        protected override void OnVisibleChanged()
        {
            base.OnVisibleChanged();
            rebuildTreeWithClearing();
        }

        /// <summary>
        /// Adds or removes the selected cameras node when the option to show it is on. Turning
        /// checking on with no node present inserts the node at index 0 of the top level in layout
        /// view, or as the first child of the domain root item in other views, then fills it.
        /// Turning checking from on to off removes the node. The check skin and the checked states
        /// are refreshed in every case.
        /// </summary>
        public void SetItemsCheckable(bool isItemsCheckable)
        {
            if (_uiOptions.ShowSelectedCamerasTreeNode)
            {
                // True only when checking goes from on to off; a repeated call with false does
                // nothing more to the node.
                var becameUncheckable = _isItemsCheckable && !isItemsCheckable;

                if (isItemsCheckable && selectedCamerasNode == null && _treeView.IsVisible)
                {
                    TreeItemDescription selectedCamerasTreeItemDescription = createSelectedCamerasNode(_wasSelectedNodeExpanded);
                    // The saved expanded state is used only once; the next recreated node starts
                    // collapsed unless a click saves the state again.
                    _wasSelectedNodeExpanded = false;

                    if (_viewType == ViewType.Layout)
                    {
                        _treeView.Insert(0, selectedCamerasTreeItemDescription);
                    }
                    else
                    {
                        IRootContainer root = _businessLayerProvider.RootCollection.GetRoot(_folder.Domain);
                        (_treeView.AllItems().FirstOrDefault(i => i.Data == root) as TreeItem)?.Items.Insert(0, selectedCamerasTreeItemDescription);
                    }

                    addSelectedCameras();
                }
                else if (becameUncheckable && selectedCamerasNode != null)
                {
                    if (_viewType == ViewType.Layout)
                        _treeView.Remove(selectedCamerasNode);
                    else
                        selectedCamerasNode.ParentItem?.Items.Remove(selectedCamerasNode);
                }
            }

            // Has to be stored before setCheckItems, which reads it to pick the check skin and to
            // choose between selection and favorites.
            _isItemsCheckable = isItemsCheckable;
            setCheckItems();
            _treeView.InvalidateLayout();
        }

        private TreeItemDescription createSelectedCamerasNode(bool expanded = false)
        {
            return createTreeItem(getSelectedNodeText(),
                SELECTED_CAMERAS_NODE, ComponentType.NotComponent, expanded);
        }


        /// <summary>
        /// Searches every item each time it is read, and returns null while the node is absent, for
        /// example when checking is off or the option to show it is off.
        /// </summary>
        private TreeItem selectedCamerasNode =>
            _treeView.AllItems().FirstOrDefault(i => Equals(i.Data, SELECTED_CAMERAS_NODE)) as TreeItem;

        /// <summary>
        /// Detaches from any collection bound before, so only one collection drives the selected
        /// cameras node and the check states.
        /// </summary>
        public void BindSelectedCameras(ObservableCollection<ICameraAdapter> selectedCameras)
        {
            unbindSelectedCameras();

            _selectedCameras = selectedCameras;
            _selectedCameras.CollectionChanged += selectedCameras_CollectionChanged;
        }

        /// <summary>
        /// Stores the folder and flags for later rebuilds. In layout view, when the main root is a
        /// service, no rebuild happens here, and a later visibility change or view change builds
        /// the tree instead.
        /// </summary>
        public async Task InitTreeAsync(IFolder folder, bool isItemsCheckable,
            bool skipCommonDevices = false, bool skipComponents = false, bool clear = false, string[] initialSelectedCameras = null)
        {
            _folder = folder;
            _isItemsCheckable = isItemsCheckable;
            _skipCommonDevices = skipCommonDevices;
            _skipComponents = skipComponents;
            if (_viewType != ViewType.Layout || !_businessLayerProvider.RootCollection.MainRoot.IsService)
                await RebuildTreeAsync(clear, initialSelectedCameras);
        }

        /// <summary>
        /// Returns at once while the view is hidden. Otherwise it cancels any earlier rebuild,
        /// saves the expanded and selected items, builds new descriptions on a background task, and
        /// discards the result if a newer rebuild cancelled this one. It then creates the items,
        /// adds the initial cameras to the selection, restores the saved state and reapplies the
        /// check states.
        /// </summary>
        public async Task RebuildTreeAsync(bool clear = false, string[] initialSelectedCameras = null)
        {
            if (!IsVisible)
                return;

            var cancellation = new CancellationDisposable();
            _cancellation.Disposable = cancellation;
            var token = cancellation.Token;
            // The state is saved before a possible Clear so that it can be restored onto the new
            // items; items are matched later by their Data.
            var expandedItems = new List<TreeItem>();
            var selectedItemChain = new List<IItem>();
            foreach (var item in _treeView)
            {
                saveExpandedAndSelectedItems(item, null, expandedItems, selectedItemChain);
            }

            if (clear)
                _treeView.Clear();


            // An empty tree gets a single loading item with check boxes turned off, so nothing is
            // checkable until the real items arrive.
            if (_treeView.Count == 0)
            {
                _treeView.SetCheck(false, "Button.CheckBox", true);
                _treeView.Add(createTreeItem(StringResources.DetectorEventInfoControl_SnapshotLoadingStatus, null, icon: null));
            }

            ItemDescriptionCollection nodes;
            try
            {
                nodes = await CallHelper.AddTaskExceptionLogging(Task.Run(async () =>
                        {
                            var items = new ItemDescriptionCollection();
                            
                            // Waits 300 ms for cancellation before doing any work; if a newer
                            // rebuild cancels during the wait, it returns an empty collection, so
                            // a quick run of rebuild requests builds only the last one.
                            if (token.WaitHandle.WaitOne(300))
                                return items;

                            // The device, component and group views return from the switch
                            // directly, so buildStyle runs only for the layout and programming
                            // views.
                            switch (_viewType)
                            {
                                case ViewType.Device:
                                    return await buildDeviceViewTreeItems(items, token).ConfigureAwait(false);
                                case ViewType.AcfaComponent:
                                    return await buildAcfaComponentTreeItemsAsync(items, token).ConfigureAwait(false);
                                case ViewType.Group:
                                    return await buildGroupViewTreeItems(items, token).ConfigureAwait(false);
                                case ViewType.Layout:
                                    buildLayoutViewTreeItems(items);
                                    break;
                                case ViewType.Programming:
                                    TreeObjectBuilder.ProgrammingBuilder.Build(folderRoot, _filterBox.FilterText, items, 0);
                                    break;
                            }

                            buildStyle(items);
                            return items;
                        }, token));
            }
            catch (Exception)
            {
                // Any exception from the build, including a cancelled task, ends the rebuild and
                // leaves the tree as it was, possibly still showing the loading item.
                return;
            }

            // A newer rebuild has replaced this one, so its items are dropped.
            if (token.IsCancellationRequested)
                return;

            _treeView.SetCheck(_isItemsCheckable, "Button.CheckBox", true);
            _treeView.CreateItems(nodes);

            // Initial cameras are matched by Name; a camera that is already selected, or whose
            // name is not listed, is skipped. Adding them raises CollectionChanged, which
            // refreshes the selected node and the check states.
            if (!initialSelectedCameras.IsNullOrEmpty())
            {
                var cameras = new List<ICameraAdapter>();
                var find = initialSelectedCameras.ToHashSet();
                _treeView.AllItems().OfType<CameraTreeItem>().Reverse().ForEach(treeItem =>
                {
                    if (treeItem.Data is ICameraAdapter camera && find.Contains(camera.Name) && !_selectedCameras.Contains(camera))
                        cameras.Add(camera);
                });
                _selectedCameras.AddRange(cameras);
            }

            foreach (var item in _treeView)
            {
                restoreExpandedAndSelectedItems(item, null, expandedItems, selectedItemChain);
            }
            setCheckItems();
        }

        /// <summary>
        /// Flips the check state of every item whose Data is the camera, then recomputes its
        /// ancestors. The checked-changed handler is detached for the duration, so
        /// CameraCheckedChanged is not raised for these programmatic flips.
        /// </summary>
        public void UpdateCheckedCamera(ICameraAdapter camera)
        {
            _treeView.ItemButtonCheckedChanged -= tree_ItemButtonCheckedChanged;
            _treeView.AllItems().OfType<TreeItem>().Reverse().ForEach(treeItem =>
            {
                if (treeItem.Data is ICameraAdapter cameraAdapter && cameraAdapter == camera)
                {
                    treeItem.IsChecked = !treeItem.IsChecked;
                    parentTreeUpdate(treeItem);
                }
            });
            _treeView.ItemButtonCheckedChanged += tree_ItemButtonCheckedChanged;
        }

        #endregion

        #region Search

        /// <summary>
        /// Applies the current filter text to every top-level item and, through applyFilter, to all
        /// items below it.
        /// </summary>
        private void onFilterChanged()
        {
            var filter = _filterBox.FilterText;
            Items.Cast<TreeItem>().ForEach(item => applyFilter(item, filter));
        }

        /// <summary>
        /// Works bottom-up: an item is visible when its own text or data matches, or when any
        /// descendant matches. Example: with filter "cam", a folder whose text does not match but
        /// whose child camera does stays visible, and since the filter is not blank, it is also
        /// expanded.
        /// </summary>
        private bool applyFilter(TreeItem item, string filter)
        {
            var match = TreeObjectBuilder.FilterMatch(item.Text, filter, item.Data);
            // The non-short-circuit |= makes every child be visited and get its visibility set,
            // even after an earlier child has matched.
            item.Items.Cast<TreeItem>().ForEach(child => match |= applyFilter(child, filter));
            item.IsVisible = match;
            // A blank filter makes no items expand, and it leaves items that are already expanded
            // as they are.
            if (match && !string.IsNullOrWhiteSpace(filter))
                item.IsExpanded = true;
            return match;
        }
        #endregion

        #region Toggle View mode

        /// <summary>
        /// The order matters: IsThumbnailView is set before updateViewMode, because camera items
        /// read the mode when they update.
        /// </summary>
        private void viewToggleButton_CheckedChanged(object sender, EventArgs e)
        {
            IsThumbnailView = _viewToggleButton.IsToggleOn;

            updateViewToggleButtonToolTip();
            updateViewMode();
        }

        private void updateViewToggleButtonToolTip()
        {
            if (_viewToggleButton.IsToggleOn)
            {
                _viewToggleButton.ToolTipInfo.Title = StringResources.ObjectTreePanel_ThumbnailView_Tooltip_Title;
                _viewToggleButton.ToolTipInfo.Text = StringResources.ObjectTreePanel_ThumbnailView_Tooltip_Text;
            }
            else
            {
                _viewToggleButton.ToolTipInfo.Title = StringResources.ObjectTreePanel_TreeView_Tooltip_Title;
                _viewToggleButton.ToolTipInfo.Text = StringResources.ObjectTreePanel_TreeView_Tooltip_Text;
            }
        }
        
        /// <summary>
        /// Only camera items are refreshed here; the tree is not rebuilt.
        /// </summary>
        private void updateViewMode()
        {
            _treeView.AllItems().OfType<CameraTreeItem>().Reverse().ForEach(treeItem => treeItem.Update());
        }

        #endregion

        /// <summary>
        /// Anchors the pin button at the top right, the view toggle to its left, the filter box
        /// from the left edge up to the toggle, and the scroll panel from below the filter box down
        /// to the bottom. With an external filter control, that control takes the top row across
        /// the full width and the row of buttons moves below it.
        /// </summary>
        private void setConstraints(IGraphicControl filterControl)
        {
            IGraphicControl topLeft = this;
            Edge topLeftAnchor = Edge.Top;
            if (filterControl != null)
            {
                Controls.Add(filterControl);
                _layout.SetConstraint(Edge.Top, filterControl, 0, Edge.Top, this);
                _layout.SetConstraint(Edge.Left, filterControl, 0, Edge.Left, this);
                _layout.SetConstraint(Edge.Right, filterControl, 0, Edge.Right, this);
                topLeft = filterControl;
                topLeftAnchor = Edge.Bottom;
            }
            // DEFAULT_PAD (8) below the anchor's edge and 8 in from the anchor's right edge.
            _layout.SetConstraint(Edge.Top, _openCameraOnTempLayoutOnClickButton, DEFAULT_PAD, topLeftAnchor, topLeft);
            _layout.SetConstraint(Edge.Right, _openCameraOnTempLayoutOnClickButton, -DEFAULT_PAD, Edge.Right, topLeft);

            _layout.SetConstraint(Edge.Top, _viewToggleButton, DEFAULT_PAD, topLeftAnchor, topLeft);
            _layout.SetConstraint(Edge.Right, _viewToggleButton, 0, Edge.Left, _openCameraOnTempLayoutOnClickButton);

            _layout.SetConstraint(Edge.Top, _filterBox, DEFAULT_PAD, topLeftAnchor, topLeft);
            _layout.SetConstraint(Edge.Left, _filterBox, DEFAULT_PAD, Edge.Left, topLeft);
            _layout.SetConstraint(Edge.Right, _filterBox, -DEFAULT_PAD, Edge.Left, _viewToggleButton);
            
            _layout.SetConstraint(Edge.Top, _scrollPanel, DEFAULT_PAD, Edge.Bottom, _filterBox);
            _layout.SetConstraint(Edge.Bottom, _scrollPanel, 0, Edge.Bottom, this);
            _layout.SetConstraint(Edge.Left, _scrollPanel, 0, Edge.Left, this);
            // The -1 keeps the scroll panel one pixel inside the right edge of the view.
            _layout.SetConstraint(Edge.Right, _scrollPanel, -1, Edge.Right, this);
        }

        /// <summary>
        /// Updates the selected node only when the option to show it is on, and refreshes the check
        /// states in every case, so check boxes follow the collection even without the node.
        /// </summary>
        private void selectedCameras_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_uiOptions.ShowSelectedCamerasTreeNode)
                updateSelectedCamerasNode(e);

            setCheckItems();
        }

        /// <summary>
        /// Replace and Move actions are ignored here; Reset is handled like Remove by dropping
        /// every node whose camera is no longer in the collection.
        /// </summary>
        private void updateSelectedCamerasNode(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    addSelectedCameras();
                    break;
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Reset:
                    removeUnselectedCameras();
                    break;
            }
        }

        /// <summary>
        /// Adds only the cameras that are not already children of the node, and updates the node's
        /// count text after each camera that is added and visible.
        /// </summary>
        private void addSelectedCameras()
        {
            if (selectedCamerasNode == null)
                return;

            _selectedCameras
                .Where(camera => !selectedCamerasNode.Items.Select(c => c.Data).Contains(camera))
                .ToList()
                .ForEach(camera =>
                {
                    if (addComponentItem(camera, selectedCamerasNode.Items, false, true))
                        selectedCamerasNode.Text = getSelectedNodeText();
                });
        }

        /// <summary>
        /// Removes child nodes whose camera has left the collection, then updates the count text;
        /// after a Reset that empties the collection, every child is removed.
        /// </summary>
        private void removeUnselectedCameras()
        {
            if (selectedCamerasNode == null)
                return;

            selectedCamerasNode.Items
                .Where(i => !_selectedCameras.Contains(i.Data))
                .ToList()
                .ForEach(cameraNode =>
                {
                    selectedCamerasNode.Items.Remove(cameraNode);
                });

            selectedCamerasNode.Text = getSelectedNodeText();
        }

        /// <summary>
        /// Starts a clearing rebuild without awaiting it; exceptions inside the build are caught by
        /// RebuildTreeAsync itself.
        /// </summary>
        private void rebuildTreeWithClearing()
        {
            RebuildTreeAsync(true);
        }

        /// <summary>
        /// When items are checkable, plain check boxes show the selection. When they are not, and
        /// favorite layouts are enabled, star check boxes show the cameras of the favorite layout.
        /// Otherwise check boxes are hidden. Each check item then gets its checked state set again.
        /// </summary>
        private void setCheckItems()
        {
            var starCheckBox = !_isItemsCheckable && _layoutManager.IsFavoriteLayoutEnabled;
            var checkable = _isItemsCheckable || _layoutManager.IsFavoriteLayoutEnabled;

            _treeView.SetCheck(checkable, starCheckBox ? "Button.StarCheckBox" : "Button.CheckBox", true);
            _treeView.AllItems()
                .OfType<CheckTreeItem>()
                .Reverse()
                .ForEach(treeItem =>
                {
                    treeItem.SetCheck(checkable, starCheckBox ? "Button.StarCheckBox" : "Button.CheckBox");
                    setItemCheckedIfCameraSelected(treeItem);
                });
        }

        /// <summary>
        /// An item is checked when its Data is a selected camera (in checkable mode), when it is a
        /// camera of the favorite layout (outside checkable mode), or when it has children and
        /// every child is checked. An item that meets none of these and is checked gets unchecked.
        /// </summary>
        private void setItemCheckedIfCameraSelected(TreeItem treeItem)
        {
            var selected = _isItemsCheckable && _selectedCameras.Contains(treeItem.Data);
            var favorite = !_isItemsCheckable
                           && treeItem.Data is ICameraAdapter cameraAdapter 
                           && (_layoutManager.FavoriteLayout?.CameraContains(cameraAdapter.Identity) ?? false);
            // Items.Any() is needed because All returns true for an empty list, which would check
            // every leaf that is not a camera.
            if (selected || favorite
                || (treeItem.Items.Any() && treeItem.Items.OfType<TreeItem>().All(o => o.IsChecked)))
                setTreeItemChecked(treeItem, true);
            else if (treeItem.IsChecked)
                setTreeItemChecked(treeItem, false);
        }

        /// <summary>
        /// Detaches the checked-changed handler around the assignment, so programmatic changes do
        /// not raise CameraCheckedChanged or cascade to children.
        /// </summary>
        private void setTreeItemChecked(TreeItem treeItem, bool isChecked)
        {
            _treeView.ItemButtonCheckedChanged -= tree_ItemButtonCheckedChanged;
            treeItem.IsChecked = isChecked;
            _treeView.ItemButtonCheckedChanged += tree_ItemButtonCheckedChanged;
        }

        /// <summary>
        /// Runs before the children: an active filter forces hosts, folders and layouts open;
        /// otherwise an item reopens when the save step recorded an item with equal Data. Selection
        /// is restored by matching the saved chain. After the children, the item is checked when it
        /// holds a selected camera or when all its children are checked.
        /// </summary>
        private void restoreExpandedAndSelectedItems(IItem item, IItem parent, List<TreeItem> expandedItems, List<IItem> selectedItems)
        {
            var treeItem = item as TreeItem;
            if (treeItem != null)
            {
                if (!_filterBox.FilterText.IsNullOrEmpty() && (
                    treeItem.Data is IHost ||
                    treeItem.Data is IFolder ||
                    treeItem.Data is ILayout)
                    )
                    treeItem.IsExpanded = true;
                else
                    treeItem.IsExpanded |= expandedItems.Any(i => Equals(i.Data, treeItem.Data));

                // A chain of one entry means a top-level item was selected; a chain of two entries
                // means a nested item whose parent's Data must match as well. Deeper positions are
                // matched only through their direct parent.
                if (selectedItems.Count > 0 && Equals(selectedItems.Last().Data, treeItem.Data))
                    if ((parent == null && selectedItems.Count == 1))
                    {
                        treeItem.IsSelected = true;
                    }
                    else if (parent != null && selectedItems.Count == 2 && Equals(parent.Data, selectedItems[0].Data))
                    {
                        treeItem.IsSelected = true;
                    }
            }

            foreach (var child in item.Items)
            {
                restoreExpandedAndSelectedItems(child, item, expandedItems, selectedItems);
            }

            // Checking runs after the recursion, so the "all children checked" test sees children
            // that have already been restored. This step only ever sets items to checked.
            if (treeItem == null)
                return;

            if (_selectedCameras.Contains(treeItem.Data) ||
                (item.Items.Any() && item.Items.All(o => ((TreeItem)o).IsChecked)))
            {
                setTreeItemChecked(treeItem, true);
            }
        }

        /// <summary>
        /// Records every expanded item, and for a selected item records its parent and then the
        /// item itself, so the last entry in the chain is the selected item.
        /// </summary>
        private void saveExpandedAndSelectedItems(IItem item, IItem parent, List<TreeItem> expandedItems, List<IItem> selectedItemChain)
        {
            if (item is TreeItem treeItem)
            {
                if (treeItem.IsExpanded)
                    expandedItems.Add(treeItem);

                if (treeItem.IsSelected)
                {
                    if (parent != null)
                        selectedItemChain.Add(parent);

                    selectedItemChain.Add(treeItem);
                }
            }

            foreach (var child in item.Items)
            {
                saveExpandedAndSelectedItems(child, item, expandedItems, selectedItemChain);
            }
        }

        /// <summary>
        /// Searches the domain's components, starts setting up their visualization on a separate
        /// task that is not awaited, then builds domain, host and component nodes. It returns null
        /// if cancelled after either step; RebuildTreeAsync then drops the result because the token
        /// is cancelled.
        /// </summary>
        private async Task<ItemDescriptionCollection> buildAcfaComponentTreeItemsAsync(ItemDescriptionCollection nodes, CancellationToken token)
        {
            var root = folderRoot;
            var availableAcfaComponents = await root.DomainComponentCollections.SearchAcfaComponentsAsync(true, false, token).ConfigureAwait(false);
            var acfaComponents = availableAcfaComponents;
            if (token.IsCancellationRequested)
                return null;

            // Errors from the visualization setup are logged and do not affect the tree that is
            // returned.
            Task.Run(async () =>
            {
                try
                {
                    await root.AcfaService.SetupVisualizationAsync(acfaComponents.Select(c => c.Component), token).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    Log.Error(e, "Can't ListVisualizations");
                }
            }, token);
            if (token.IsCancellationRequested)
                return null;

            var domainItem = createTreeItem(root.DomainDisplayName, root, ComponentType.Domain, true);
            nodes.Add(domainItem);
            // Hosts come from the components' node names; each distinct name is looked up in the
            // domain's node collection and sorted by display name.
            var hostNames = acfaComponents
                .Select(acfa => ((IBaseComponent)acfa).NodeName)
                .Distinct()
                .ToArray();

            hostNames.Select(hostName => root.DomainComponentCollections.Nodes.Lookup(hostName).Value)
                .OrderBy(host => host.DisplayName)
                .ForEach(host =>
                {
                    // A host node starts expanded only when there is exactly one host.
                    var hostItem = createTreeItem(host.DisplayName, host, ComponentType.Host, hostNames.Length == 1);
                    domainItem.Items.Add(hostItem);

                    var hostAcfaComponents = acfaComponents.Where(acfaComponent => ((IBaseComponent)acfaComponent).NodeName == host.Name);
                    addAcfaComponents(hostItem, hostAcfaComponents);
                });

            return nodes;
        }

        /// <summary>
        /// Places components level by level through ParentName. Example: A (parent ""), B (parent
        /// A), C (parent B): the first pass attaches A to parentItem, the second puts B under A,
        /// the third puts C under B. The loop stops once every component has an item or a level
        /// finds no components; a repeated component Name makes items.Add throw.
        /// </summary>
        private void addAcfaComponents(TreeItemDescription parentItem, IEnumerable<IAcfaComponentAdapter> acfaComponents)
        {
            var items = new Dictionary<string, TreeItemDescription>();
            var levelParents = new List<string> { "" };
            while (items.Count < acfaComponents.Count() && levelParents.Count > 0)
            {
                var levelComponents = acfaComponents.Where(component => levelParents.Contains(component.ParentName));
                TreeObjectBuilder.OrderByUIOptions(levelComponents, _businessLayerProvider).ForEach(component =>
                {
                    var item = createTreeItem(
                        TreeObjectBuilder.GetComponentText(_uiOptions, component),
                        component);
                    items.Add(component.Name, item);
                    if (items.TryGetValue(component.ParentName, out var parentAcfaItem))
                        parentAcfaItem.Items.Add(item);
                    else if (component.ParentName.IsNullOrEmpty())
                        parentItem.Items.Add(item);
                });

                levelParents = levelComponents.Select(component => component.Name).ToList();
            }
        }

        /// <summary>
        /// The node is added only when it is both enabled in the options and checking is on; it is
        /// filled from the current selection.
        /// </summary>
        private void addSelectedCamerasNode(IItemCollection domainItems)
        {
            if (!_uiOptions.ShowSelectedCamerasTreeNode || !_isItemsCheckable)
                return;

            var selectedCamerasTreeItemDescription = createSelectedCamerasNode(false);
            addComponentsToBranch(_selectedCameras, selectedCamerasTreeItemDescription.Items);
            domainItems.Add(selectedCamerasTreeItemDescription);
        }

        /// <summary>
        /// Builds a single expanded domain node holding the optional selected cameras node and then
        /// the folder's cameras grouped under host nodes; the domain stays visible if any camera
        /// matches the filter or the domain itself matches.
        /// </summary>
        private async Task<ItemDescriptionCollection> buildDeviceViewTreeItems(ItemDescriptionCollection nodes, CancellationToken token)
        {
            var root = folderRoot;

            var domainItem = createTreeItem(root.DomainDisplayName, root, ComponentType.Domain, true);

            addSelectedCamerasNode(domainItem.Items);

            var addCommonDeviceFolder = false;

            //add cameras
            var skipCommonDevices = _skipCommonDevices || !_folder.IsRoot;
            // Passing false as skipHosts makes addCameras group the cameras under host nodes.
            var found = await addCameras(_folder, domainItem.Items, addCommonDeviceFolder, skipCommonDevices, token).ConfigureAwait(false);
            domainItem.IsVisible = found || checkFilter(domainItem.Text, domainItem.Data);
            nodes.Add(domainItem);
            return nodes;
        }

        /// <summary>
        /// Adds one node per subfolder, recursively, and then a cameras node for the folder's own
        /// cameras, which is added only when one of them is visible under the filter.
        /// </summary>
        private async Task<ItemDescriptionCollection> buildGroupViewTreeItems(ItemDescriptionCollection nodes, CancellationToken token)
        {
            var found = false;

            var root = folderRoot;

            var domainItem = createTreeItem(root.DomainDisplayName, root, ComponentType.Domain, true);

            addSelectedCamerasNode(domainItem.Items);

            var folders = _folder?.Folders ?? Enumerable.Empty<IFolder>();
            foreach (var item in folders)
            {
                found |= await addFolderItem(item, domainItem.Items, token).ConfigureAwait(false);
                if (token.IsCancellationRequested)
                    break;
            }

            var camerasFolder = createTreeItem(StringResources.ObjectTreePanel_CamerasNode, ComponentType.CamerasFolder, ComponentType.CamerasFolder);
            if (await addCameras(_folder, camerasFolder.Items, true, true, token).ConfigureAwait(false))
            {
                camerasFolder.IsVisible = true;
                domainItem.Items.Add(camerasFolder);
                found = true;
            }

            domainItem.IsVisible = found || checkFilter(domainItem.Text, domainItem.Data);
            nodes.Add(domainItem);
            return nodes;
        }

        /// <summary>
        /// Lists the layouts that are not dynamic, sorted by the configured mode. A layout whose
        /// name GetHierarchyParts splits into [X, Y, Z] is shown as Z under folder node Y under
        /// folder node X, with missing folders created by getLayoutParent. A layout is visible when
        /// its leaf name matches the filter or one of its cameras does.
        /// </summary>
        private void buildLayoutViewTreeItems(IItemCollection nodes)
        {
            addSelectedCamerasNode(nodes);

            // The sort mode is read from the provider found through the service locator, not from
            // _configurationManager.
            var layoutSortMode = DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>().MainConfigurationManager.UIOptions.LayoutSortMode;
            LayoutSorter.SortLayouts(_layoutManager.SelectLayouts(l => !l.IsDynamic), layoutSortMode, Guid.Empty).ForEach(layout =>
            {
                var targetItems = nodes;
                var layoutNameParts = LayoutSorter.GetHierarchyParts(layout.DisplayName);

                if (layoutNameParts.Length > 1)
                {
                    for (int i = 0; i < layoutNameParts.Length - 1; i++)
                    {
                        targetItems = getLayoutParent(targetItems, layoutNameParts[i]);
                    }
                }

                var text = layoutNameParts.Last();
                var found = checkFilter(text, layout);
                // Shared layouts get the composite icon with the badge, and other layouts get the
                // plain layout icon.
                var icon = _layoutManager.IsSharedLayout(layout)
                    ? GetSharedLayoutIcon()
                    : TreeObjectBuilder.GetIcon(ResourceManager, ComponentType.Layout);
                var item = createTreeItem(text, layout, icon, false);
                found |= addComponentsToBranch(layout.ContainedCameras, item.Items);

                item.IsVisible = found;
                targetItems.Add(item);
            });
        }

        /// <summary>
        /// Reuses the first item on this level whose text equals the folder name; otherwise it
        /// creates a collapsed folder node whose Data is that text.
        /// </summary>
        private IItemCollection getLayoutParent(IItemCollection nodes, string text)
        {
            var result = nodes.FirstOrDefault(o => o.Text == text);
            if (result != null)
                return result.Items;

            var item = createTreeItem(text, text, ComponentType.Folder, false);
            nodes.Add(item);
            return item.Items;
        }

        /// <summary>
        /// Fills in missing text colors and icons for items that have Data, picking the icon from
        /// the type of that Data; items without Data are left as they are.
        /// </summary>
        private void buildStyle(IItemCollection nodes)
        {
            nodes.AllItems().OfType<TreeItemDescription>().Where(item => item.Data != null && (item.Icon.IsNullOrEmpty() || !item.TextColor.HasValue)).ForEach(node =>
            {
                node.TextColor ??= TreeObjectBuilder.TextColor;
                node.Icon = node.Data switch
                {
                    IBaseComponent component => TreeObjectBuilder.GetIcon(ResourceManager, component),
                    ILayout => TreeObjectBuilder.GetIcon(ResourceManager, ComponentType.Layout),
                    ItemDescription => TreeObjectBuilder.GetIcon(ResourceManager, ComponentType.MacroGroup),
                    IRootContainer => TreeObjectBuilder.GetIcon(ResourceManager, ComponentType.Domain),
                    IMacro => TreeObjectBuilder.GetIcon(ResourceManager, ComponentType.Macro),
                    _ => TreeObjectBuilder.GetIcon(ResourceManager, ComponentType.NotComponent)
                };
            });
        }

        /// <summary>
        /// A folder node is visible when any camera in it or in its subfolders is visible, or when
        /// its own name matches; the result is passed up so parent folders can use the same rule.
        /// </summary>
        private async Task<bool> addFolderItem(IFolder folder, IItemCollection nodes, CancellationToken token)
        {
            var folderItem = createTreeItem(folder.Name, folder, ComponentType.Folder);

            var found = await addCameras(folder, folderItem.Items, true, true, token).ConfigureAwait(false);

            // add nested folders
            found |= await addFolders(folder.Folders, folderItem, token).ConfigureAwait(false);
            
            folderItem.IsVisible = found || checkFilter(folderItem.Text, folderItem.Data);
            nodes.Add(folderItem);

            return folderItem.IsVisible;
        }

        /// <summary>
        /// Stops at the first cancellation check that sees the token cancelled; folders handled
        /// before that stay in the tree.
        /// </summary>
        private async Task<bool> addFolders(IEnumerable<IFolder> folders, TreeItemDescription folderItem, CancellationToken token)
        {
            var found = false;
            foreach (var item in folders)
            {
                found |= await addFolderItem(item, folderItem.Items, token).ConfigureAwait(false);
                if (token.IsCancellationRequested)
                    break;
            }

            return found;
        }

        /// <summary>
        /// Searches cameras under the folder (no parent filter for the root folder), adds common
        /// devices before them unless those are skipped, and adds the results directly or grouped
        /// by host. It returns false without searching when the folder is null or its domain has no
        /// root.
        /// </summary>
        private async Task<bool> addCameras(IFolder folder, IItemCollection folderItem, bool skipHosts, bool skipCommonDevices, CancellationToken token)
        {
            var found = false;
            IEnumerable<string> parents = [];
            IRootContainer root = null;
            if (folder != null)
            {
                if (!folder.IsRoot)
                    parents = new[] { folder.Id };

                root = _businessLayerProvider.RootCollection.GetRoot(folder.Domain);
            }

            if (root == null)
                return false;

            var cameras = await _businessLayerProvider.SearchForCameraAdaptersAsync(parents, "", false, false,
                root,
                token).ConfigureAwait(false);
            var components = cameras as IComponentAdapter[] ?? cameras.ToArray();

            if (!skipCommonDevices)
            {
                var commonDevices = await _businessLayerProvider.SearchForCommonDeviceAdaptersAsync(false, false, root, token).ConfigureAwait(false);
                components = commonDevices.OfType<IComponentAdapter>().Concat(cameras).ToArray();
            }

            // When hosts are skipped, the components go straight into the given collection;
            // otherwise one host node per distinct node name is created, sorted by display name.
            if (skipHosts)
            {
                found |= addComponentsToBranch(components, folderItem);
            }
            else
            {
                //add hosts
                components.Select(component => ((IBaseComponent)component).NodeName).Distinct()
                    .Select(hostName => root.DomainComponentCollections.Nodes.Lookup(hostName).Value)
                    .OrderBy(host => host.DisplayName)
                    .ForEach(host =>
                    {
                        // A host node starts expanded only when that host has exactly one
                        // component.
                        var hostComponents = components.Where(component => ((IBaseComponent)component).NodeName == host.Name) as IComponentAdapter[] ?? components.Where(component => ((IBaseComponent)component).NodeName == host.Name).ToArray();
                        var hostItem = createTreeItem(host.DisplayName, host, ComponentType.Host,
                            hostComponents.Length == 1);
                        folderItem.Add(hostItem);
                        found |= addComponentsToBranch(hostComponents, hostItem.Items);
                    });
            }

            return found;
        }

        #region CreateTreeItems

        private string getSelectedNodeText()
        {
            return StringResources.ObjectTreePanel_SelectedCamerasNodeFormat(
                _selectedCameras.Count);
        }

        /// <summary>
        /// New items are placed at sorted positions only when the branch already has items; an
        /// empty branch keeps the order from OrderByUIOptions. found is passed along, so once it
        /// becomes true it stays true.
        /// </summary>
        private bool addComponentsToBranch(IEnumerable<IComponentAdapter> components, IItemCollection branch)
        {
            bool found = false;
            bool shouldSort = branch.AllItems().Any();
            foreach (var component in TreeObjectBuilder.OrderByUIOptions(components, _businessLayerProvider))
            {
                found |= addComponentItem(component, branch, found, shouldSort);
            }

            return found;
        }

        /// <summary>
        /// Returns found unchanged when the option to show only active devices drops the component.
        /// Otherwise it builds the item with its enabled equipment as children, inserts it, and
        /// reports whether anything visible was added.
        /// </summary>
        private bool addComponentItem(IComponentAdapter component, IItemCollection nodes, bool found, bool shouldSort)
        {
            if (_showOnlyActiveDevices)
            {
                // For a camera, a broken connection excludes it; for any other component, not
                // being activated excludes it.
                var isActiveConnection = component is ICameraAdapter camera
                    ? camera.IsConnectionBroken
                    : !component.IsActivated;

                if (isActiveConnection)
                    return found;
            }

            var item = createTreeItem(TreeObjectBuilder.GetComponentText(_uiOptions, component), component);
            var hasVisibleChildren = false;
            var equipmentItems = new List<IItem>();

            if (!_skipComponents)
            {
                IEnumerable<IBaseComponent> availableComponents = component.Equipment.GetComponents().Cast<IBaseComponent>();
                hasVisibleChildren = addEquipmentComponents(availableComponents, equipmentItems);
            }
            // The item is visible if any equipment child matches the filter, or if its identity
            // text with name matches.
            item.IsVisible = hasVisibleChildren || checkFilter(component.Identity.DisplayIdWithName, component);
            item.Items.AddRange(equipmentItems);

            // findInsertIndex returns at most nodes.Count, and that value makes the item go
            // through Add instead of Insert.
            var insertIndex = shouldSort ? findInsertIndex(nodes, component) : -1;
            if (insertIndex >= 0 && insertIndex < nodes.Count)
                nodes.Insert(insertIndex, item);
            else
                nodes.Add(item);

            found |= item.IsVisible;
            return found;
        }

        /// <summary>
        /// Returns the first index whose component sorts after the new one, by display name
        /// ignoring case or by identity, depending on the options. Example: with names [Alpha,
        /// Delta] and new Charlie, index 1 is returned. Items whose Data is not a component are
        /// skipped.
        /// </summary>
        private int findInsertIndex(IItemCollection nodes, IComponentAdapter component)
        {
            IUIOptions uiOptions = _businessLayerProvider.MainConfigurationManager.UIOptions;
            ComponentIdentityComparer componentIdentityComparer = new ComponentIdentityComparer();

            for (int i = 0; i < nodes.Count; i++)
            {
                if (nodes[i].Data is IComponentAdapter sortedComponent)
                {
                    bool isSortedBefore;

                    if (uiOptions.SortDeviceTreeByName)
                    {
                        isSortedBefore = string.Compare(
                            component.DisplayName,
                            sortedComponent.DisplayName,
                            StringComparison.CurrentCultureIgnoreCase) < 0;
                    }
                    else
                    {
                        isSortedBefore = componentIdentityComparer.Compare(component.Identity, sortedComponent.Identity) < 0;
                    }

                    if (isSortedBefore)
                        return i;
                }
            }

            return nodes.Count;
        }

        /// <summary>
        /// Only enabled components become items; each one's visibility comes from matching its
        /// display name, and the result reports whether any is visible.
        /// </summary>
        private bool addEquipmentComponents(IEnumerable<IBaseComponent> components, List<IItem> items)
        {
            var found = false;

            foreach (var component in components.Where(c => c.As<IActivatedComponent>().Enabled))
            {
                var name = _namingService.GetDisplayName((INamedComponent)component);
                var item = createTreeItem(name, component);
                item.IsVisible = checkFilter(name, component);
                items.Add(item);
                found |= item.IsVisible;
            }
            return found;
        }

        private bool checkFilter(string name, object data)
        {
            return TreeObjectBuilder.FilterMatch(name, _filterBox.FilterText, data);
        }

        #endregion

        #region Events

        #region TreeEvents

        /// <summary>
        /// Changes to the item list go through the same throttle, so items created by a rebuild get
        /// the current filter applied.
        /// </summary>
        private void treeView_ItemsChanged(object sender, EventArgs e)
        {
            _filterChanged.OnNext(Unit.Default);
        }

        private void tree_ItemDragBegin(object sender, EventArgs e)
        {
            CallHelper.Call(ItemDragBegin, sender, e);
        }

        /// <summary>
        /// Accepts a drop only in layout view with custom sort mode and the delete-layout mode on,
        /// when a layout is dragged over a different layout item. The upper half of an item puts
        /// the line above it; the lower half moves the target to the next sibling, or marks the
        /// line as going below when there is no next item.
        /// </summary>
        private void treeView_QueryDropAcceptance(object sender, QueryDropAcceptanceEventArgs e)
        {
            if (_viewType != ViewType.Layout ||
                _currentLayoutSortMode != LayoutSortMode.Custom ||
                !IsDeleteLayoutMode ||
                e.Data is not ILayout draggedLayout)
                return;

            var hoveredTreeItem = _treeView.GetChildAtPoint(e.Location)?.FindAncestor<TreeItem>();

            if (hoveredTreeItem == null || hoveredTreeItem.Data is not ILayout targetLayout || targetLayout.LayoutGuid == draggedLayout.LayoutGuid)
                return;

            e.IsDropAcceptable = true;

            var relativePoint = _treeView.ClientPointToClient(hoveredTreeItem, e.Location);

            var newDropTarget = hoveredTreeItem;
            var newInsertAfter = false;

            // Example: an item 20 pixels high hovered at relative Y 12 is in the lower half, since
            // 12 > 10.
            if (relativePoint.Y > hoveredTreeItem.Height / 2)
            {
                var nextItem = GetNextLayoutItem(hoveredTreeItem);
                if (nextItem != null)
                {
                    newDropTarget = nextItem;
                }
                else
                {
                    newInsertAfter = true;
                }
            }

            // Redraws only when the target or side changes, or when the indicator is hidden, so
            // mouse movement within the same half does not redraw.
            if (_dropTargetItem != newDropTarget || _insertAfter != newInsertAfter || !_showDropIndicator)
            {
                _dropTargetItem = newDropTarget;
                _insertAfter = newInsertAfter;
                showDropIndicator();
            }
        }

        /// <summary>
        /// Returns the sibling after current in its parent list, or null when current is last or
        /// its parent is not an ItemListView.
        /// </summary>
        private TreeItem GetNextLayoutItem(TreeItem current)
        {
            var parentList = current.Parent as ItemListView;
            if (parentList == null)
                return null;

            return parentList.SkipWhile(item => item != current)
                .Skip(1)
                .FirstOrDefault() as TreeItem;
        }

        /// <summary>
        /// Uses the same conditions as the acceptance check, but passes the hovered layout with a
        /// plain upper or lower half flag to reorderLayouts. The indicator is hidden whenever the
        /// view-mode conditions are met, whether or not a reorder happened.
        /// </summary>
        private void treeView_DragDrop(object sender, Contracts.GraphicControls.DragEventArgs e)
        {
            if (_viewType != ViewType.Layout ||
                _currentLayoutSortMode != LayoutSortMode.Custom ||
                !IsDeleteLayoutMode)
                return;

            if (e.Data is ILayout draggedLayout)
            {
                var hoveredTreeItem = _treeView.GetChildAtPoint(e.Location)?.FindAncestor<TreeItem>();
                if (hoveredTreeItem != null && hoveredTreeItem.Data is ILayout targetLayout && targetLayout.LayoutGuid != draggedLayout.LayoutGuid)
                {
                    var relativePoint = _treeView.ClientPointToClient(hoveredTreeItem, e.Location);
                    bool insertAfter = relativePoint.Y > hoveredTreeItem.Height / 2;
                    reorderLayouts(draggedLayout, targetLayout, insertAfter);
                }
            }
            hideDropIndicator();
        }

        private void treeView_DragLeave(object sender, Contracts.GraphicControls.DragEventArgs e)
        {
            hideDropIndicator();
        }

        private void showDropIndicator()
        {
            _showDropIndicator = true;
            _dropOverlay.IsVisible = true;
            _dropOverlay.Bounds = new Rectangle(Point.Empty, Size);
            Invalidate();
        }

        /// <summary>
        /// Clears the target and the cached area as well, so a later draw without a new target
        /// draws nothing.
        /// </summary>
        private void hideDropIndicator()
        {
            _showDropIndicator = false;
            _dropTargetItem = null;
            _dropIndicatorArea = null;
            _dropOverlay.IsVisible = false;
            Invalidate();
        }

        /// <summary>
        /// Adds the offsets of the item, the tree view and the scroll panel to get overlay
        /// coordinates. Example: item at Y 40, tree at Y 0, scroll panel at Y 30 gives Y 70 for a
        /// line above, or 90 for a line below a 20-pixel item.
        /// </summary>
        private void drawDropIndicator(IGraphics graphics)
        {
            if (!_showDropIndicator || _dropTargetItem == null)
                return;

            if (_dropIndicatorArea == null)
            {
                _dropIndicatorArea = graphics.CreateArea<IRectangularArea>();
                _dropIndicatorArea.Images = new WidgetResourceImage("TreeView.DropIndicator", true, true);
            }

            Point itemPos = _dropTargetItem.Location;
            Point treePos = _treeView.Location;
            Point scrollPos = _scrollPanel.Location;

            int x = itemPos.X + treePos.X + scrollPos.X;
            int y = _insertAfter
                ? itemPos.Y + treePos.Y + scrollPos.Y + _dropTargetItem.Height
                : itemPos.Y + treePos.Y + scrollPos.Y;

            _dropIndicatorArea.Bounds = new RectangleF(x, y, _dropTargetItem.Width, DROP_INDICATOR_HEIGHT);
            _dropIndicatorArea.Draw(graphics);
        }

        protected override void OnDraw(IGraphics graphics, ILayerSelector selector)
        {
            base.OnDraw(graphics, selector);
        }

        /// <summary>
        /// Moves the dragged layout within the full layout list. Example: [A, B, C, D] with A
        /// dropped on the lower half of C: removing A gives [B, C, D], C is at index 1, and
        /// inserting at 2 gives [B, C, A, D]. The new order of GUIDs goes to RestoreLayoutsOrder.
        /// </summary>
        private void reorderLayouts(ILayout draggedLayout, ILayout targetLayout, bool insertAfter)
        {
            var layouts = _layoutManager.SelectLayouts().ToList();

            var draggedLayoutInList = layouts.FirstOrDefault(l => l.LayoutGuid == draggedLayout.LayoutGuid);
            var targetLayoutInList = layouts.FirstOrDefault(l => l.LayoutGuid == targetLayout.LayoutGuid);

            if (draggedLayoutInList != null && targetLayoutInList != null)
            {
                layouts.Remove(draggedLayoutInList);

                int targetIndex = layouts.IndexOf(targetLayoutInList);
                int insertIndex = insertAfter ? targetIndex + 1 : targetIndex;
                layouts.Insert(insertIndex, draggedLayoutInList);

                var newOrderList = layouts.Select(l => l.LayoutGuid).ToList();
                _layoutManager.RestoreLayoutsOrder(newOrderList);

            }
        }


        /// <summary>
        /// Saves the selected node's expanded state before raising ItemClick, for use when
        /// SetItemsCheckable recreates the node.
        /// </summary>
        private void tree_ItemClick(object sender, EventArgs e)
        {
            _wasSelectedNodeExpanded = selectedCamerasNode?.IsExpanded ?? false;

            CallHelper.Call(ItemClick, sender, e);
        }

        private void tree_ItemButtonCheckedChanging(object sender, DataEventArgs<(bool isChecked, CancelEventArgs cancel)> e)
        {
            if (sender is not TreeItem item)
                return;

            if (item.Data is ICameraAdapter camera)
                CallHelper.Call(this, CameraCheckedChanging, (camera, e.Data.isChecked, e.Data.cancel));
        }

        /// <summary>
        /// A camera item updates every item for the same camera and raises CameraCheckedChanged;
        /// any other item passes its state down to its direct children. The selected cameras node
        /// is forced back to checked, so it cannot stay unchecked.
        /// </summary>
        private void tree_ItemButtonCheckedChanged(object sender, EventArgs e)
        {
            if (sender is not TreeItem currentTreeItem)
                return;
            if (currentTreeItem.Data is ICameraAdapter cameraAdapter)
            {
                updateMarkedFavoriteCamera(currentTreeItem);
                CallHelper.Call(CameraCheckedChanged, this, cameraAdapter, currentTreeItem.IsChecked);
            }
            else
            {
                recursiveSetCheck(currentTreeItem);
            }

            if (currentTreeItem == selectedCamerasNode && !currentTreeItem.IsChecked)
                currentTreeItem.IsChecked = true;
        }

        /// <summary>
        /// Climbs to the topmost item and sets the same check state on every item below it that
        /// holds the same Data, so a camera shown under several branches stays consistent.
        /// </summary>
        private void updateMarkedFavoriteCamera(ListItem item)
        {
            var rootItem = item.ParentItem as TreeItem;
            while (rootItem?.ParentItem != null)
            {
                rootItem = rootItem.ParentItem as TreeItem;
            }

            _treeView.ItemButtonCheckedChanged -= tree_ItemButtonCheckedChanged;
            recursiveSetFavoriteCam(rootItem, item.Data, item.IsChecked);
            _treeView.ItemButtonCheckedChanged += tree_ItemButtonCheckedChanged;
        }

        private void recursiveSetFavoriteCam(ListItem item, object data, bool state)
        {
            if (item.Data == data)
            {
                item.IsChecked = state;
                parentTreeUpdate(item);
            }

            item.Items.OfType<TreeItem>().ForEach(subItem => recursiveSetFavoriteCam(subItem, data, state));
        }

        /// <summary>
        /// Each ancestor is checked only when the changed item is checked and all the ancestor's
        /// children are checked. Example: unchecking one camera unchecks its host and domain;
        /// checking the last unchecked camera checks them again.
        /// </summary>
        private void parentTreeUpdate(ListItem item)
        {
            var parentItem = item.ParentItem as TreeItem;
            while (parentItem != null)
            {
                parentItem.IsChecked = item.IsChecked && parentItem.Items.All(o => ((TreeItem)o).IsChecked);
                parentItem = parentItem.ParentItem as TreeItem;
            }
        }

        /// <summary>
        /// Only the direct children are set here.
        /// </summary>
        private void recursiveSetCheck(ListItem item)
        {
            var itemChecked = item.IsChecked;
            item.Items.Select(o => o as TreeItem).ToList().ForEach(o => o.IsChecked = itemChecked);
        }

        #endregion

        #region FilterEvents

        private void filterBox_FilterTextChanged(object sender, DataEventArgs<bool> e)
        {
            _filterChanged.OnNext(Unit.Default);
        }

        #endregion

        #region OptionsEvents

        /// <summary>
        /// Moves the configuration subscription to the new main root's manager and compares its
        /// options with the cached values.
        /// </summary>
        private void rootCollection_MainRootChanged(object sender, EventArgs e)
        {
            _configurationManager.ConfigurationChanged -= configurationManager_ConfigurationChanged;
            _configurationManager = _businessLayerProvider.MainConfigurationManager;
            _configurationManager.ConfigurationChanged += configurationManager_ConfigurationChanged;
            onConfigurationChanged();
        }

        /// <summary>
        /// Rebuilds only when one of the four cached options differs, and stores the new values
        /// first, so a repeat of the same event does not rebuild again.
        /// </summary>
        private void onConfigurationChanged()
        {
            var showComponentId = _configurationManager.UIOptions.ShowCameraId;
            var sortDeviceTreeByName = _configurationManager.UIOptions.SortDeviceTreeByName;
            var layoutSortMode = _configurationManager.UIOptions.LayoutSortMode;
            var showOnlyActiveDevices = _configurationManager.UIOptions.ShowOnlyActiveDevices;

            if (showComponentId != _showComponentId
                || sortDeviceTreeByName != _sortDeviceTreeByName
                || _currentLayoutSortMode != layoutSortMode
                || _showOnlyActiveDevices != showOnlyActiveDevices
                )
            {
                _showComponentId = showComponentId;
                _sortDeviceTreeByName = sortDeviceTreeByName;
                _currentLayoutSortMode = layoutSortMode;
                _showOnlyActiveDevices = showOnlyActiveDevices;
                rebuildTreeWithClearing();
            }
        }

        #endregion

        #endregion

        #region Util

        /// <summary>
        /// The component overload picks an icon for the component, the type overload picks one for
        /// the component type, and all three build a visible description owned by this view.
        /// </summary>
        private TreeItemDescription createTreeItem(string text, IBaseComponent component, bool expanded = false)
        {
            var icon = TreeObjectBuilder.GetIcon(ResourceManager, component);
            return createTreeItem(text, component, icon, expanded);
        }

        private TreeItemDescription createTreeItem(string text, object data, ComponentType type, bool expanded = false)
        {
            var icon = TreeObjectBuilder.GetIcon(ResourceManager, type);
            return createTreeItem(text, data, icon, expanded);
        }

        private TreeItemDescription createTreeItem(string text, object data, IBitmapWrapper icon, bool expanded = false)
        {
            return new ComponentTreeItemDescription { Owner = this,
                Text = text,
                TextColor = TreeObjectBuilder.TextColor,
                Data = data,
                Icon = icon,
                Expanded = expanded,
                IsVisible = true,
            };
        }

        private void unbindSelectedCameras()
        {
            if (_selectedCameras == null)
                return;

            _selectedCameras.CollectionChanged -= selectedCameras_CollectionChanged;
            _selectedCameras = null;
        }

        /// <summary>
        /// Only layout items open a menu; the item is selected first, which the rename entry
        /// requires, and the menu is anchored at the item's bottom-right corner in root
        /// coordinates.
        /// </summary>
        private void treeView_NodeMouseRightClick(object sender, NodeMouseRightClickEventArgs e)
        {
            var item = e.Node;

            if (item == null || item.Data is not ILayout layout)
                return;

            _treeView.Selected = item;
            var relativePoint = _treeView.ClientPointToRoot(item.Location);

            var treeItemRightBottomPoint = new Point(relativePoint.X + item.Width, relativePoint.Y + item.Height);
            showLayoutContextMenu(layout, item, treeItemRightBottomPoint);
        }

        /// <summary>
        /// Creates a hidden drop-down button on the root pane once and moves it to the anchor
        /// point, reuses the menu after clearing it, adds the entries allowed by permissions and
        /// modes, and opens the menu only if at least one entry was added.
        /// </summary>
        private void showLayoutContextMenu(
            ILayout layout,
            TreeItem treeItem,
            Point location)
        {
            var rootPane = GetRootPane();
            if (rootPane == null)
                return;

            if (_contextMenuButton == null)
            {
                _contextMenuButton = _controlsFactory.CreateDropDownButton("TempButton");
                _contextMenuButton.IsVisible = false;
                rootPane.Controls.Add(_contextMenuButton);
            }

            _contextMenuButton.Location = location;

            if (_contextMenu == null)
            {
                _contextMenu = _controlsFactory.CreateDropDownMenu("{52CE4E76-E4CD-4fd0-B3D5-04ACB535706A}");
                _contextMenuButton.DropDownMenu = _contextMenu;
            }
            else
            {
                _contextMenu.Clear();
            }

            // Rename needs the layout to be the selected item and access to the feature for
            // changing layouts in the main domain.
            if (_treeView.Selected?.Data == layout && SecurityPermissionChecker.CheckFeatureAccessForMainDomain(EFeatureAccess.FeatureAccessChangingLayouts))
            {
                addMenuItem(StringResources.ObjectTreeView_Rename, () =>
                {
                    startRenameLayout(layout, treeItem);
                });
            }

            // Moving to the top or bottom is offered only in custom sort mode with the
            // delete-layout mode on; deleting needs only that mode.
            if (IsDeleteLayoutMode && _currentLayoutSortMode == LayoutSortMode.Custom)
            {
                addMenuItem(StringResources.ObjectTreeView_MoveToTop, () =>
                {
                    moveLayout(layout, false);
                });

                addMenuItem(StringResources.ObjectTreeView_MoveToBottom, () =>
                {
                    moveLayout(layout, true);
                });
            }

            if (IsDeleteLayoutMode)
            {
                addMenuItem(StringResources.ObjectTreeView_Delete, () =>
                {
                    deleteLayout(layout);
                });
            }

            if (_contextMenu.Items.Any())
                _contextMenuButton.ShowOrHideMenu();
        }

        /// <summary>
        /// A click runs the action and then hides the menu.
        /// </summary>
        private void addMenuItem(string text, Action action)
        {
            var menuItem = _controlsFactory.CreateDropDownMenuItem(
                "{A4654989-2CA8-41b2-865D-9D153DAE72AD}",
                               "{13445D02-97CA-49F8-902F-D270DBA9114E}",
                               text);
            menuItem.Click += (s, e) =>
            {
                action();
                closeAndDisposeMenu();
            };
            _contextMenu.Add(menuItem);
        }

        private void closeAndDisposeMenu()
        {
            _contextMenu?.Hide();
        }

        /// <summary>
        /// Moves the layout to the first or last position of the full list, saves the order, and
        /// then rebuilds with clearing; errors from the rebuild are logged, and there is no caller
        /// to receive them.
        /// </summary>
        private async void moveLayout(ILayout layout, bool toBottom)
        {
            var layouts = _layoutManager.SelectLayouts().ToList();

            var targetLayout = layouts.FirstOrDefault(l => l.LayoutGuid == layout.LayoutGuid);
            if (targetLayout != null)
            {
                layouts.Remove(targetLayout);
                if (toBottom)
                {
                    layouts.Add(targetLayout);
                }
                else
                {
                    layouts.Insert(0, targetLayout);
                }

                var newOrderList = layouts.Select(l => l.LayoutGuid).ToList();

                _layoutManager.RestoreLayoutsOrder(newOrderList);

                try
                {
                    await RebuildTreeAsync(true).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Failed to rebuild tree after moving layout");
                }

            }
        }

        /// <summary>
        /// Ignores a request for the item already being edited; any other edit in progress is ended
        /// first, and its text handler is detached so that it cannot rename a layout.
        /// </summary>
        private void startRenameLayout(ILayout layout, TreeItem treeItem)
        {
            if (treeItem == null)
                return;

            if (_editingTreeItem == treeItem)
                return;

            if (_editingTreeItem != null)
            {
                _editingTreeItem.TextChanged -= onTreeItemTextChanged;
                _editingTreeItem.EndEdit(false);
            }

            _editingTreeItem = treeItem;
            _editingLayout = layout;

            treeItem.TextChanged += onTreeItemTextChanged;
            treeItem.BeginEdit();
        }

        /// <summary>
        /// Detaches itself first so it runs once per edit. The edited text replaces only the last
        /// part of a hierarchical name. Example: a name whose last part is "Old", edited to "New",
        /// keeps everything before the last "Old" and ends in "New". An empty result, or a name
        /// equal to the current one, changes nothing.
        /// </summary>
        private void onTreeItemTextChanged(object sender, DataEventArgs<string> e)
        {
            if (sender is not TreeItem treeItem)
                return;

            treeItem.TextChanged -= onTreeItemTextChanged;

            if (_editingLayout == null)
                return;

            var layout = _editingLayout;
            _editingLayout = null;
            _editingTreeItem = null;

            var newName = e.Data;
            var nameParts = LayoutSorter.GetHierarchyParts(layout.DisplayName);
            if (!string.IsNullOrEmpty(e.Data) && nameParts.Length > 1)
            {
                var leafIndex = layout.DisplayName.LastIndexOf(nameParts.Last(), StringComparison.Ordinal);
                if (leafIndex >= 0)
                    newName = layout.DisplayName.Substring(0, leafIndex) + e.Data;
            }

            if (!string.IsNullOrEmpty(e.Data) && newName != layout.DisplayName)
            {
                _layoutManager.RenameLayout(layout.LayoutGuid, newName);
                treeItem.Text = e.Data;
            }
        }

        /// <summary>
        /// Removes the item from the tree at once and raises DeleteLayoutRequested with the layout
        /// GUID; this method does not delete the layout from the layout manager.
        /// </summary>
        private void deleteLayout(ILayout layout)
        {
            var treeItemToRemove = findTreeItemByLayout(layout);
            if (treeItemToRemove != null)
            {
                _treeView.Remove(treeItemToRemove);
            }

            CallHelper.Call(this, DeleteLayoutRequested, layout.LayoutGuid);
        }

        private TreeItem findTreeItemByLayout(ILayout layout)
        {
            return _treeView.AllItems()
                .OfType<TreeItem>()
                .FirstOrDefault(item => item.Data == layout);
        }
        #endregion

        #region Shared layout icon

        /// <summary>
        /// Returns the cached composite, or builds it by drawing the badge over the bottom-left of
        /// the layout icon, which it reads through a property named Image or Bitmap. Example: a
        /// 16×16 icon gives offsetX 2, baseY 16-8-1 = 7, no extra height, an 18×16 canvas, the icon
        /// at x 2 and the badge at (0, 7) sized 16×8.
        /// </summary>
        private IBitmapWrapper GetSharedLayoutIcon()
        {
            if (_sharedLayoutIcon != null)
                return _sharedLayoutIcon;

            var baseIcon = TreeObjectBuilder.GetIcon(ResourceManager, ComponentType.Layout);
            var baseImageProperty = baseIcon.GetType().GetProperty("Image") ?? baseIcon.GetType().GetProperty("Bitmap");
            var baseImage = baseImageProperty?.GetValue(baseIcon) as Image;

            var badge = ResourceManager.GetResource("Shared.shareICO") as Image;
            // Without both images the plain icon is returned and nothing is cached, so the next
            // call tries again.
            if (baseImage == null || badge == null)
                return baseIcon;

            int offsetX = Math.Abs(BADGE_OFFSET_X);
            int baseY = baseImage.Height - BADGE_HEIGHT + BADGE_OFFSET_Y;
            int extraHeight = baseY + BADGE_HEIGHT > baseImage.Height
                ? (baseY + BADGE_HEIGHT) - baseImage.Height
                : 0;
            int compositeWidth = baseImage.Width + offsetX;
            int compositeHeight = baseImage.Height + extraHeight;

            Bitmap composite = null;
            try
            {
                composite = new Bitmap(compositeWidth, compositeHeight);
                using (Graphics g = Graphics.FromImage(composite))
                {
                    g.DrawImage(baseImage, offsetX, 0, baseImage.Width, baseImage.Height);
                    int badgeX = offsetX + BADGE_OFFSET_X;
                    g.DrawImage(badge, new Rectangle(badgeX, baseY, BADGE_WIDTH, BADGE_HEIGHT));
                }
                _sharedLayoutIcon = new DRAREREX.Framework.UI.Component.BitmapWrapper(COMPOSITE_ICON_NAME, composite, true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Cannot create composite shared layout icon.");
                composite?.Dispose();
            }

            // If building fails, the error is logged, the partial bitmap is disposed, and the
            // plain icon is returned.
            return _sharedLayoutIcon ?? baseIcon;
        }
        #endregion

        /// <summary>
        /// A control that covers the view and takes no mouse input, because it has no children and
        /// contains no point, so the tree under it still receives drag events; it draws only
        /// through its owner's drawDropIndicator.
        /// </summary>
        private sealed class DropIndicatorOverlay : GraphicControl
        {
            private readonly ObjectTreeView _owner;

            public DropIndicatorOverlay(ObjectTreeView owner, IGraphicControlRenderer renderer, Contracts.Factories.IGraphicControlLayerFactory layerFactory)
                : base(string.Empty, renderer, layerFactory)
            {
                _owner = owner;
                IsFocusable = false;
            }

            public override IEnumerable<IMouseSupport> GetDirectChildren(Point point, Func<IGraphicControl, bool> predicate = null)
            {
                return Enumerable.Empty<IMouseSupport>();
            }

            public override bool ContainsPoint(Point point)
            {
                return false;
            }

            protected override void OnDraw(IGraphics graphics, ILayerSelector selector)
            {
                _owner.drawDropIndicator(graphics);
            }
        }
    }
}
