/*
 * Shows a resizable side panel holding a tree of domain objects, such as hosts, cameras, folders,
 * layouts and programming objects, for the view picked on a tab strip. Each rebuild runs on a
 * background task with a cancellation token, and a newer rebuild cancels any older one. The panel
 * saves and restores which items were expanded and selected across a rebuild. Checkbox state
 * follows the monitoring mode: in Map mode it mirrors an external camera collection, and otherwise
 * it mirrors the favorite layout. Clicks, checkbox changes and drags go out as events or as calls
 * on the layout manager. Most builders read _folder, which InitTreeAsync sets before it starts the
 * build.
 */
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Norvivio.Bl.Domain;
using Norvivio.Bl.Logic;
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Nbl;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.MapObjectDialog;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Utility;
using DRAREREX.Framework.UI.FocusManagement;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Model;
using Convert = System.Convert;
using DRAREREX.BusinessLayer.NblServices;
using ILayout = DRAREREX.BusinessLayer.Contracts.LogicalObjects.ILayout;
using ToggleButton = DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;

namespace DRAREREX.Framework.UI.GraphicControls
{
  public class ObjectTreePanel : Widget.Widget, IObjectTreePanel
  {
    /// <summary>
    /// Skin ids passed to the controls factory for the tab panel and the three buttons the
    /// constructor creates.
    /// </summary>
    public const string OBJECT_TREE_TAB_PANEL_SKIN_ID = "{99257C51-D421-4838-948F-20A6B80A83F5}";
    public const string TO_OBJECTTREE_BUTTON_SKIN_ID = "{B981FE64-6F2A-420D-A66D-8FCDD19D15A6}";
    public const string PIN_UNPIN_OBJECTTREE_BUTTON_SKIN_ID = "{CD2154E2-B15B-4AF1-BA71-FF6763A0DEA7}";
    public const string CAM_OR_LAYOUT_PIN_BUTTON_SKIN_ID = "{F81BA243-8230-4FC8-9D35-2058AA2B767E}";
    /// <summary>
    /// Each initTree assigns a new CancellationDisposable here, and SerialDisposable disposes the
    /// previous one, which cancels the older build's token so only the latest build fills the tree.
    /// </summary>
    private readonly SerialDisposable _cancellation = new();
    private readonly ILayoutManager _layoutManager;
    /// <summary>
    /// Camera items picked with Ctrl or Shift clicks; UpdateSelectedItems highlights them and
    /// tree_ItemDragBegin drags them together when there is more than one.
    /// </summary>
    private readonly List<UniversalControls.TreeItem> _selectedItems = [];
    private readonly IBusinessLayerProvider _businessLayerProvider;
    private readonly IObjectNamingService _namingService;
    private readonly IObjectTreeTabPanel _tabPanel;
    private readonly ItemTree _tree;
    /// <summary>
    /// Its negated toggle state is the bool passed with ObjectSelected on a plain click.
    /// </summary>
    private readonly ToggleButton.IToggleButton _openCameraOnTempLayoutOnClickButton;
    private IUIOptions _uiOptions;
    private IConfigurationManager _configurationManager;
    private IFolder _folder;
    /// <summary>
    /// Anchor for Shift-click range selection; every click updates it.
    /// </summary>
    private UniversalControls.TreeItem _prevSelected;
    /// <summary>
    /// Filter text; when it is non-empty the builders match names against it and container nodes
    /// are forced open after a rebuild.
    /// </summary>
    private string _textSearch;
    private bool _showComponentId;
    /// <summary>
    /// When true, addComponentItem keeps every component whatever the search text.
    /// </summary>
    private bool _imeMode;
    /// <summary>
    /// The Map flag decides what checkboxes mean: membership in _selectedCameras in Map mode,
    /// favorite-layout cameras otherwise.
    /// </summary>
    private MonitoringModeType _mode;
    /// <summary>
    /// Collection shared with the caller; in Map mode an item is checked when its Data is in it.
    /// </summary>
    private ObservableCollection<ICameraAdapter>? _selectedCameras;
    private ViewType _viewType;
    /// <summary>
    /// Holds the token for the pending async popup menu request; createPopupMenuToken replaces it.
    /// </summary>
    private CancellationDisposable _popupMenuToken = null!;

    /// <summary>
    /// Lays out an optional filter control at the top, the scrolling tree below it, the view tab
    /// panel under that and a row of buttons at the bottom: the pin toggle at bottom-left, then the
    /// open-camera toggle, then ToObjectTreeButton out to the right edge.
    /// </summary>
    public ObjectTreePanel(
      string skinId,
      IUIControlsFactory controlsFactory,      
      IGraphicControlRenderer renderer,
      ILayoutManager layoutManager,
      IBusinessLayerProvider bl,
      IGraphicControl? filterControl)
      : base(skinId, renderer, controlsFactory.LayerFactory)
    {
      _layoutManager = layoutManager;
      _layoutManager.FavoriteLayoutEnableChanged += _layoutManager_FavoriteLayoutEnableChanged;
      _businessLayerProvider = bl;
      _namingService = DependencyInjector.ServiceLocator.GetInstance<IObjectNamingService>();
      SpringLayout springLayout = new SpringLayout();
      Layout = springLayout;
      ScrollPanel scrollPanel = new ScrollPanel();
      this._tabPanel = controlsFactory.CreateObjectTreeTabPanel(OBJECT_TREE_TAB_PANEL_SKIN_ID);
      this._tabPanel.ViewSelected += new DataEventHandler<ViewType>(this.tabPanel_ViewSelected);
      this.Controls.Add(scrollPanel);
      this.Controls.Add(this._tabPanel);
      this.ToObjectTreeButton = controlsFactory.CreateCompositeBackgroundButton(TO_OBJECTTREE_BUTTON_SKIN_ID);
      // The three buttons go on the factory's top layer.
      this.ToObjectTreeButton.Layer = controlsFactory.LayerFactory.GetTopLayer();
      this.Controls.Add(this.ToObjectTreeButton);
      this.PinUnpinObjectTreeButton = controlsFactory.CreateSimpleToggleButton(PIN_UNPIN_OBJECTTREE_BUTTON_SKIN_ID);
      this.PinUnpinObjectTreeButton.Layer = controlsFactory.LayerFactory.GetTopLayer();
      this.PinUnpinObjectTreeButton.IsToggleOn = true;
      this.Controls.Add(this.PinUnpinObjectTreeButton);
      this._openCameraOnTempLayoutOnClickButton = controlsFactory.CreateSimpleToggleButton(CAM_OR_LAYOUT_PIN_BUTTON_SKIN_ID);
      this._openCameraOnTempLayoutOnClickButton.Layer = controlsFactory.LayerFactory.GetTopLayer();
      this._openCameraOnTempLayoutOnClickButton.IsToggleOn = true;
      this._openCameraOnTempLayoutOnClickButton.ToolTipInfo.Title = StringResources.ObjectTreePanel_OpenLayoutMode;
      this.Controls.Add(this._openCameraOnTempLayoutOnClickButton);
      // With a filter control, the scroll panel hangs from the filter's bottom edge; without one
      // it starts at the panel's top.
      if (filterControl != null)
      {
        this.Controls.Add(filterControl);
        springLayout.SetConstraint(Edge.Top, filterControl, 0, Edge.Top, this);
        springLayout.SetConstraint(Edge.Left, filterControl, 0, Edge.Left, this);
        // The -3 right offsets leave a thin strip at the panel's right edge, inside the 5-pixel
        // band OnMouseMove treats as the resize grip.
        springLayout.SetConstraint(Edge.Right, filterControl, -3, Edge.Right, this);
        springLayout.SetConstraint(Edge.Top, scrollPanel, 0, Edge.Bottom, (ILayoutableControl) filterControl);
      }
      else
        springLayout.SetConstraint(Edge.Top, scrollPanel, 0, Edge.Top, this);
      // Scroll panel bottom meets tab panel top, and the tab panel bottom meets the button row, so
      // the tree takes all the height that is left.
      springLayout.SetConstraint(Edge.Bottom, scrollPanel, 0, Edge.Top, this._tabPanel);
      springLayout.SetConstraint(Edge.Left, scrollPanel, 0, Edge.Left, this);
      springLayout.SetConstraint(Edge.Right, scrollPanel, -3, Edge.Right, this);
      springLayout.SetConstraint(Edge.Left, this._tabPanel, 0, Edge.Left, this);
      springLayout.SetConstraint(Edge.Right, this._tabPanel, -3, Edge.Right, this);
      springLayout.SetConstraint(Edge.Bottom, this._tabPanel, 0, Edge.Top, this.ToObjectTreeButton);
      springLayout.SetConstraint(Edge.Left, this.PinUnpinObjectTreeButton, 0, Edge.Left, this);
      springLayout.SetConstraint(Edge.Bottom, this.PinUnpinObjectTreeButton, 0, Edge.Bottom, this);
      springLayout.SetConstraint(Edge.Left, this.ToObjectTreeButton, 0, Edge.Right, this.PinUnpinObjectTreeButton);
      springLayout.SetConstraint(Edge.Right, this.ToObjectTreeButton, -1, Edge.Right, this);
      // The button is placed 2 pixels below the panel's bottom edge.
      springLayout.SetConstraint(Edge.Bottom, this.ToObjectTreeButton, 2, Edge.Bottom, this);
      springLayout.SetConstraint(Edge.Left, this._openCameraOnTempLayoutOnClickButton, 0, Edge.Right, this.PinUnpinObjectTreeButton);
      springLayout.SetConstraint(Edge.Bottom, this._openCameraOnTempLayoutOnClickButton, 0, Edge.Bottom, this);
      // A second left constraint for ToObjectTreeButton, this time against the open-camera toggle
      // rather than the pin button.
      springLayout.SetConstraint(Edge.Left, this.ToObjectTreeButton, 0, Edge.Right, this._openCameraOnTempLayoutOnClickButton);
      // Snapshot of the options that onConfigurationChanged later compares against to decide
      // whether a rebuild is needed.
      _configurationManager = _businessLayerProvider.MainConfigurationManager;
      _uiOptions = _configurationManager.UIOptions;
      _showComponentId = _uiOptions.ShowCameraId;
      _sortDeviceTreeByName = _configurationManager.UIOptions.SortDeviceTreeByName;
      _configurationManager.ConfigurationChanged += ConfigurationManager_ConfigurationChanged;
      _businessLayerProvider.RootCollection.MainRootChanged += rootCollection_MainRootChanged;
      // The checkbox image is a star when the favorite layout is enabled; setCheckItems re-applies
      // the image whenever the mode or the favorite flag changes.
      _tree = new ComponentsTree(false, false, _layoutManager.IsFavoriteLayoutEnabled ? "Button.StarCheckBox" : "Button.CheckBox")
      {
        AutoSize = true
      };
      this._tree.ItemClick += tree_ItemClick;
      this._tree.ItemButtonCheckedChanging += tree_ItemButtonCheckedChanging;
      this._tree.ItemButtonCheckedChanged += tree_ItemButtonCheckedChanged;
      this._tree.ItemDragBegin += tree_ItemDragBegin;
      scrollPanel.Content = _tree;
    }

    public ToggleButton.IToggleButton PinUnpinObjectTreeButton { get; set; }

    public ISimpleButton ToObjectTreeButton { get; set; }

    /// <summary>
    /// Drops the configuration and root handlers before base disposal so those sources stop calling
    /// into a disposed panel.
    /// </summary>
    public override void Dispose()
    {
      _configurationManager.ConfigurationChanged -= ConfigurationManager_ConfigurationChanged;
      _businessLayerProvider.RootCollection.MainRootChanged -= rootCollection_MainRootChanged;
      base.Dispose();
    }

    /// <summary>
    /// Only changes to the UIOptions group can affect item text or order, so other groups are
    /// ignored.
    /// </summary>
    public void ConfigurationManager_ConfigurationChanged(object sender, DataEventArgs<ConfigurationSettingsGroup> e)
    {
      if (e.Data != ConfigurationSettingsGroup.UIOptions)
        return;
      onConfigurationChanged();
    }


    /// <summary>
    /// Turning favorites on or off changes both the checkbox icon and what checked means, so all
    /// check marks are recomputed.
    /// </summary>
    private void _layoutManager_FavoriteLayoutEnableChanged(object sender, EventArgs e)
    {
      setCheckItems();
      _tree.InvalidateLayout();
    }

    /// <summary>
    /// Switching views rebuilds from scratch through initTree(true), and only while the panel is
    /// visible.
    /// </summary>
    private void tabPanel_ViewSelected(object sender, DataEventArgs<ViewType> e)
    {
      _viewType = e.Data;
      this.initTreeIfVisible();
    }

    /// <summary>
    /// Raised on a plain click on a component or programming object; the key is the item's Data and
    /// the value is the negated open-camera toggle.
    /// </summary>
    public event KeyValueDataEventHandler<object, bool>? ObjectSelected;

    /// <summary>
    /// Carries the camera, the new state and a CancelEventArgs that handlers can use to veto the
    /// change.
    /// </summary>
    public event DataEventHandler<(ICameraAdapter, bool, CancelEventArgs)>? CameraCheckedChanging;

    public event KeyValueDataEventHandler<ICameraAdapter, bool>? CameraCheckedChanged;

    public event DataEventHandler<object>? CameraDragStarted;

    public event EventHandler? LoadComplete;

    /// <summary>
    /// Takes the first top-level item; if it is a host with children it expands it and moves to its
    /// first child. The chosen item is then passed through the click handler and marked selected,
    /// so listeners react as if the user had clicked it.
    /// </summary>
    public void SelectFirstItem()
    {
      Framework.UI.Contracts.IItem? next = this._tree.Next((Framework.UI.Contracts.IItem) null);
      if (next == null)
        return;
      this._tree.RequestFocus();
      if (next.Data is IHost && ((ICollection<Framework.UI.Contracts.IItem>) next.Items).Count > 0)
      {
        next.As<UniversalControls.TreeItem>().Expand();
        next = ((IList<Framework.UI.Contracts.IItem>) next.Items)[0];
      }
      // EventArgs.Empty is not a MouseEventArgs, so the right-click branch is skipped and, with no
      // modifier keys held, the plain-click path runs.
      this.tree_ItemClick((object) next, EventArgs.Empty);
      this._tree.Selected = next;
    }

    /// <summary>
    /// Shows the resize cursor in the rightmost 5 pixels or while dragging. While captured the
    /// width follows the mouse X only strictly between 160 and 600; for example X = 700 leaves the
    /// width unchanged.
    /// </summary>
    protected override void OnMouseMove(ChainedMouseEventArgs e)
    {
      ObjectTreePanel objectTreePanel = this;
      Cursor? cursor;
      if (!this.Capture && e.Location.X <= this.Width - 5)
        cursor = Cursors.Default;
      else
        cursor = Cursors.SizeWE;
      objectTreePanel.SetCursor(cursor);
      if (this.Capture && e.Location.X > 160 && e.Location.X < 600)
        this.Size = new Size(e.Location.X, this.Height);
      base.OnMouseMove(e);
    }

    protected override void OnMouseDown(ChainedMouseEventArgs e)
    {
      // Capture starts on any mouse down that reaches this handler and ends on mouse up;
      // OnMouseMove resizes only while it is held.
      this.Capture = true;
      base.OnMouseDown(e);
    }

    protected override void OnMouseUp(ChainedMouseEventArgs e)
    {
      this.Capture = false;
      base.OnMouseUp(e);
    }

    /// <summary>
    /// Becoming visible triggers a full rebuild, so a hidden panel never spends time building.
    /// </summary>
    protected override void OnVisibleChanged()
    {
      base.OnVisibleChanged();
      this.initTreeIfVisible();
    }

    private void initTreeIfVisible()
    {
      if (!this.IsVisible)
        return;
      this.initTree(true);
    }

    /// <summary>
    /// Passes the mode to the tab panel and refreshes checkbox visibility and state without
    /// rebuilding the tree.
    /// </summary>
    public void SetMonitoringMode(MonitoringModeType mode)
    {
      _mode = mode;
      _tabPanel.SetMonitoringMode(_mode);
      setCheckItems();
      _tree.InvalidateLayout();
    }

    /// <summary>
    /// Hooks the external collection so check marks follow camera selections made elsewhere.
    /// </summary>
    public void Subscribe(ObservableCollection<ICameraAdapter>? selectedCameras)
    {
      _selectedCameras = selectedCameras;
      _selectedCameras.CollectionChanged += this.selectedCameras_CollectionChanged;
    }

    /// <summary>
    /// Any change to the collection, of whatever kind, re-runs the whole check pass.
    /// </summary>
    private void selectedCameras_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
      this.setCheckItems();
    }

    /// <summary>
    /// Stores every input that the builders read, then starts a build. In Layout view, when the
    /// main root reports IsService, it returns a completed task and builds nothing. With clear
    /// false the old items stay on screen until the new ones replace them.
    /// </summary>
    public Task InitTreeAsync(
      IFolder folder,
      string textSearch,
      MonitoringModeType mode,
      ObservableCollection<ICameraAdapter> selectedCameras,
      bool clear = false,
      bool imeMode = false)
    {
      this._folder = folder;
      this._textSearch = textSearch;
      this._mode = mode;
      this._selectedCameras = selectedCameras;
      this._imeMode = imeMode;
      return !(this._viewType == ViewType.Layout && this._businessLayerProvider.RootCollection.MainRoot.IsService) ? this.initTree(clear) : Task.CompletedTask;
    }

    /// <summary>
    /// Snapshots expansion and selection, shows a loading placeholder if the tree is empty, builds
    /// the items off the UI thread, drops the result if a newer build has started, then swaps in
    /// the items, restores state and check marks, and raises LoadComplete.
    /// </summary>
    private async Task initTree(bool clear = false)
    {
      if (!this.IsVisible)
        return;
      _tabPanel.SetMonitoringMode(_mode);
      // Assigning the new disposable cancels the previous build before this one starts.
      var cancellation = new CancellationDisposable();
      _cancellation.Disposable = cancellation;
      CancellationToken token = cancellation.Token;
      var expandedItems = new List<UniversalControls.TreeItem>();
      var selectedItemChain = new List<Contracts.IItem>();
      // The snapshot must come before any Clear, which removes the items being read.
      foreach (var ignored in _tree)
        getExpandedAndSelectedItems(ignored, null, expandedItems, selectedItemChain);
      if (clear)
        _tree.Clear();
      // The placeholder carries the loading status text and is shown without a checkbox until the
      // real items arrive.
      if (_tree.Count == 0)
      {
        _tree.SetCheck(false);
        _tree.Add(new TreeItemDescription(StringResources.DetectorEventInfoControl_SnapshotLoadingStatus,
         null,
         false,
         false,
         null, true, ""));
      }
      // Captured once, so the build uses the search text as it was at the start.
      string textSearch = _textSearch;
      Contracts.IItemCollection nodes;
      try
      {
        nodes = await CallHelper.AddTaskExceptionLogging(Task.Run(async () =>
        {
          var items = new UniversalControls.ItemDescriptionCollection();
          // Waits up to 300 ms before doing any work and quits if cancelled in that time. For
          // example, three keystrokes within 300 ms start three builds, and only the last one goes
          // on to query data.
          if (token.WaitHandle.WaitOne(300))
            return items;

          bool doSearch = !this._textSearch.IsNullOrEmpty();
          switch (this._viewType)
          {
            case ViewType.Device:
              return await buildDeviceViewTreeItems(textSearch, items, _namingService, doSearch, token)
                .ConfigureAwait(false);

            case ViewType.AcfaComponent:
              return await buildAcfaComponentTreeItemsAsync(textSearch, items, token).ConfigureAwait(false);

            case ViewType.Group:
              return await buildGroupViewTreeItems(textSearch, items, _namingService, doSearch, token)
                .ConfigureAwait(false);

            // Layout and Programming views fill items in place and fall through to the shared
            // return.
            case ViewType.Layout:
              buildLayoutViewTreeItems(textSearch, items, token);
              break;

            case ViewType.Programming:
              new TreeBuilder(TreeBuilder.PROGRAMMING, token, 1)
                .Build(_businessLayerProvider.RootCollection.GetRoot(_folder.Domain), textSearch, items, 0);
              break;
          }

          return items;
        }, token));
      }
      catch (Exception)
      {
        return;
      }
      // A build cancelled while awaiting must not overwrite the results of a newer build.
      if (token.IsCancellationRequested)
        return;
      _tree.Clear();
      // Checkboxes are enabled here only in Map mode; setCheckItems below also enables them when
      // the favorite layout is on.
      _tree.SetCheck(this._mode == MonitoringModeType.Map);
      _tree.AddRange(nodes);
      // Restores expansion and selection by matching the Data of the new items against the
      // snapshot.
      foreach (var ignored in this._tree)
        setExpandedAndSelectedItems(ignored, null, expandedItems, selectedItemChain);
      setCheckItems();
      CallHelper.Call(LoadComplete, this);
    }

    /// <summary>
    /// Checkboxes show in Map mode or when favorites are enabled, and the star icon is used only
    /// for favorites outside Map mode. With Map off and favorites on: check true, star icon; with
    /// Map on: check true, plain icon; with both off: check false.
    /// </summary>
    private void setCheckItems()
    {
      var favorite = !this._mode.IsSet(MonitoringModeType.Map) && _layoutManager.IsFavoriteLayoutEnabled;
      var check = this._mode.IsSet(MonitoringModeType.Map) || _layoutManager.IsFavoriteLayoutEnabled;
      this._tree.SetCheck(check, favorite ? "Button.StarCheckBox" : "Button.CheckBox");
      // Reversing the order lets children be visited before their parents when AllItems lists
      // parents first, so a parent's all-children-checked test sees its children already updated.
      this._tree.AllItems().OfType<UniversalControls.Views.CheckTreeItem>().Reverse().ForEach(treeItem =>
      {
        treeItem.SetCheck(check, favorite ? "Button.StarCheckBox" : "Button.CheckBox");
        setItemCheckedIfCameraSelected(treeItem);
      });
    }

    /// <summary>
    /// An item is checked when, in Map mode, its Data is in _selectedCameras; or, outside Map mode,
    /// it is a camera in the favorite layout; or it has children that are all checked. The
    /// checked-changed handler is detached around each set so these programmatic changes neither
    /// raise CameraCheckedChanged nor cascade.
    /// </summary>
    private void setItemCheckedIfCameraSelected(TreeItem treeItem)
    {
      if (this._mode.IsSet(MonitoringModeType.Map) && (this._selectedCameras != null) && this._selectedCameras.Contains(treeItem.Data) || 
          !_mode.IsSet(MonitoringModeType.Map) && treeItem.Data is ICameraAdapter camera && (_layoutManager.FavoriteLayout?.CameraContains(camera?.Identity) ?? false) || 
          treeItem.Items.Any() && treeItem.Items.OfType<TreeItem>().All(o => o.IsChecked))
      {
        this._tree.ItemButtonCheckedChanged -= tree_ItemButtonCheckedChanged;
        treeItem.IsChecked = true;
        _tree.ItemButtonCheckedChanged += tree_ItemButtonCheckedChanged;
      }
      else
      {
        // An item that is already unchecked is left alone, which avoids needless handler swaps.
        if (!treeItem.IsChecked)
          return;
        this._tree.ItemButtonCheckedChanged -= tree_ItemButtonCheckedChanged;
        treeItem.IsChecked = false;
        _tree.ItemButtonCheckedChanged += tree_ItemButtonCheckedChanged;
      }
    }

    /// <summary>
    /// Flips, rather than sets, every item whose Data is this camera, so a camera shown under
    /// several branches flips in each. Then each item's ancestors are recomputed, all with the
    /// handler detached for the whole pass.
    /// </summary>
    public void UpdateCheckedCamera(ICameraAdapter camera)
    {
      this._tree.ItemButtonCheckedChanged -= new EventHandler(this.tree_ItemButtonCheckedChanged);
      this._tree.AllItems().OfType<UniversalControls.TreeItem>().Reverse().ForEach(treeItem =>
      {
        if (treeItem.Data is not ICameraAdapter cameraAdapter || cameraAdapter != camera)
          return;
        treeItem.IsChecked = !treeItem.IsChecked;
        this.parentTreeUpdate(treeItem);
      });
      this._tree.ItemButtonCheckedChanged += new EventHandler(this.tree_ItemButtonCheckedChanged);
    }

    /// <summary>
    /// In search mode hosts, folders and layouts are forced open; otherwise an item opens if an
    /// item with equal Data was open before. The selection comes back only when the chain matches:
    /// a top-level item with a one-entry chain, or a child whose parent Data equals chain[0] with a
    /// two-entry chain. Example: chain [host H, camera C] reselects the C item under H. If several
    /// items were selected the chain is longer and nothing is reselected.
    /// </summary>
    private void setExpandedAndSelectedItems(Contracts.IItem item, Contracts.IItem? parent, List<UniversalControls.TreeItem> expandedItems, List<Contracts.IItem> selectedItems)
    {
      if (item is UniversalControls.TreeItem treeItem)
      {
        if (!this._textSearch.IsNullOrEmpty() && (treeItem.Data is IHost || treeItem.Data is IFolder || treeItem.Data is ILayout))
          treeItem.IsExpanded = true;
        else
          treeItem.IsExpanded |= expandedItems.Any(i => object.Equals(i.Data, treeItem.Data));
        if (selectedItems.Count > 0 && object.Equals(selectedItems.Last().Data, treeItem.Data) && ((parent == null && selectedItems.Count == 1) || (parent != null && selectedItems.Count == 2 && object.Equals(parent.Data, selectedItems[0].Data))))
          treeItem.IsSelected = true;
      }
      // Children are handled first so the all-children-checked test below sees their final state.
      foreach (var child in item.Items)
        this.setExpandedAndSelectedItems(child, item, expandedItems, selectedItems);
      if (!(item is UniversalControls.TreeItem treeItem1))
        return;
      // After its children, an item is checked when its Data is a selected camera or when it has
      // children and all of them are checked.
      if (!this._selectedCameras.Contains(treeItem1.Data) && (!item.Items.Any() || !item.Items.All(o => ((TreeItem) o).IsChecked)))
        return;
      this._tree.ItemButtonCheckedChanged -= tree_ItemButtonCheckedChanged;
      treeItem1.IsChecked = true;
      _tree.ItemButtonCheckedChanged += tree_ItemButtonCheckedChanged;
    }

    /// <summary>
    /// Depth-first snapshot; for each selected item it records the parent, when there is one,
    /// followed by the item, which is the chain format setExpandedAndSelectedItems expects.
    /// </summary>
    private void getExpandedAndSelectedItems(Contracts.IItem item, Contracts.IItem? parent, List<UniversalControls.TreeItem> expandedItems, List<Contracts.IItem> selectedItemChain)
    {
      if (item is UniversalControls.TreeItem treeItem)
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
        getExpandedAndSelectedItems(child, item, expandedItems, selectedItemChain);
    }

    /// <summary>
    /// Creates tree that looks like this:
    /// 
    /// [Domain] // DomainItem
    ///   [FirstHost] // hostItem
    ///     tag1 // acfaItems
    ///     .. // ...
    ///   [SecondHost]
    ///     ... // ...
    /// </summary>
    /// <param name="textSearch">Search text</param>
    /// <param name="nodes">Root node collection</param>
    /// <param name="token">Cancellation token</param>
    private async Task<UniversalControls.ItemDescriptionCollection?> buildAcfaComponentTreeItemsAsync(
        string textSearch,
        UniversalControls.ItemDescriptionCollection nodes,
        CancellationToken token)
    {
      // Loads the domain's components and keeps those whose display name passes the search filter.
      IRootContainer root = this._businessLayerProvider.RootCollection.GetRoot(this._folder.Domain);
      IReadOnlyList<IAcfaComponentAdapter> acfaComponents = (await root.DomainComponentCollections.SearchAcfaComponentsAsync(true, true, token).ConfigureAwait(false))
          .Where(acfa => TreeBuilder.CheckFilter(acfa.DisplayName, textSearch)).ToList();
      // A null result on cancellation is never used, because initTree checks the token before
      // reading the nodes.
      if (token.IsCancellationRequested)
        return null;
      // Do not wait to make tree's view refresh immediately
#pragma warning disable 4014
      Task.Run(async () =>
#pragma warning restore 4014
      {
        try
        {
          await root.AcfaService.SetupVisualizationAsync(acfaComponents.Select(c => c.Component), token).ConfigureAwait(false);
        }
        catch (Exception e)
        {
          DRAREREX.Framework.BaseUtils.Logging.Log.Error(e, "[ObjectTreePanel]: can't ListVisualizations");
        }
      }, token);
      if (token.IsCancellationRequested)
        return null;
      var domainItem = new UniversalControls.TreeItemDescription
      {
        Text = root.DomainDisplayName,
        Data = root,
        Expanded = true
      };
      nodes.Add(domainItem);
      // Hosts come from the distinct NodeName values and are looked up in the domain's node
      // collection, then sorted by display name.
      IEnumerable<string> hostNames = acfaComponents.Select(acfa => ((IBaseComponent)acfa).NodeName).Distinct();
      hostNames.Select(hostName => root.DomainComponentCollections.Nodes.Lookup(hostName).Value)
          .OrderBy(host => host.DisplayName)
          .ForEach(host =>
          {
            var hostItem = new TreeItemDescription
            {
              Text = host.DisplayName,
              Data = host,
              Expanded = hostNames.Count() == 1
            };
            domainItem.Items.Add(hostItem);
            addAcfaComponents(hostItem, acfaComponents.Where(acfaComponent => ((IBaseComponent)acfaComponent).NodeName == host.Name));
          });
      return nodes;
    }

    /// <summary>
    /// Builds the component hierarchy one level at a time. The first pass takes components whose
    /// ParentName is "", and each later pass takes those whose parent was added in the previous
    /// pass. Example: A (parent ""), B (parent A), C (parent B) gives A under the host, B under A,
    /// then C under B. The loop stops once every component is placed or a level comes out empty.
    /// </summary>
    private void addAcfaComponents(TreeItemDescription parentItem, IEnumerable<IAcfaComponentAdapter> acfaComponents)
    {
      var acfaItems = new Dictionary<string, TreeItemDescription>();
      var levelParents = new List<string> { "" };
      while (acfaItems.Count < acfaComponents.Count() && levelParents.Count > 0)
      {
        IEnumerable<IAcfaComponentAdapter> levelComponents = acfaComponents.Where(component => levelParents.Contains(component.ParentName));
        TreeBuilder.OrderByUIOptions(levelComponents, _businessLayerProvider).ForEach(component =>
        {
          // Colors here are fixed, white for activated and red otherwise, unlike getTextColor.
          Color textColor = component.IsActivated ? Color.White : Color.Red;
          var acfaItem = new TreeItemDescription
          {
            Text = getText(_uiOptions, component),
            Data = component,
            TextColor = textColor
          };
          // Dictionary.Add throws ArgumentException if two components share an Identity.Name.
          acfaItems.Add(component.Identity.Name, acfaItem);
          if (acfaItems.TryGetValue(component.ParentName, out var parentAcfaItem))
            parentAcfaItem.Items.Add(acfaItem);
          else if (component.ParentName.IsNullOrEmpty())
            parentItem.Items.Add(acfaItem);
        });
        levelParents = levelComponents.Select(component => component.Identity.Name).ToList();
      }
    }

    /// <summary>
    /// Device view: domain, then hosts, then components, with skipHosts false. The domain node is
    /// kept when something matched, when there is no search, or when the domain name itself
    /// contains the search text.
    /// </summary>
    private async Task<UniversalControls.ItemDescriptionCollection> buildDeviceViewTreeItems(string textSearch, UniversalControls.ItemDescriptionCollection nodes, IObjectNamingService namingService, bool doSearch, CancellationToken token)
    {
      IRootContainer rootContainer = _businessLayerProvider.RootCollection.GetRoot(_folder.Domain);
      var domainItem = new TreeItemDescription
      {
        Text = rootContainer.DomainDisplayName,
        Data = rootContainer,
        Expanded = true
      };
      bool found = false;
      found |= await addCameras(_folder, textSearch, doSearch, domainItem.Items, namingService, false, token)
          .ConfigureAwait(false);
      if (found || !doSearch || domainItem.Text.IndexOf(_textSearch, StringComparison.CurrentCultureIgnoreCase) > -1)
        nodes.Add(domainItem);
      return nodes;
    }

    /// <summary>
    /// Group view: subfolders go in first, each kept only if it or something under it matched, then
    /// the components of the current folder are listed directly without host nodes.
    /// </summary>
    private async Task<UniversalControls.ItemDescriptionCollection> buildGroupViewTreeItems(string textSearch, UniversalControls.ItemDescriptionCollection nodes, IObjectNamingService namingService, bool doSearch, CancellationToken token)
    {
      bool found = false;
      var rootContainer = _businessLayerProvider.RootCollection.GetRoot(_folder.Domain);
      var domainItem = new TreeItemDescription
      {
        Text = rootContainer.DomainDisplayName,
        Data = rootContainer,
        Expanded = true
      };
      var folders = _folder?.Folders ?? Enumerable.Empty<IFolder>();
      foreach (var folder in folders)
      {
        found |= await addFolderItem(textSearch, folder, domainItem.Items, namingService, doSearch, token).ConfigureAwait(false);
        if (token.IsCancellationRequested)
          break;
      }

      found |= await addCameras(_folder, textSearch, doSearch, domainItem.Items, namingService, true, token).ConfigureAwait(false);
      if (found || !doSearch || domainItem.Text.IndexOf(_textSearch, StringComparison.CurrentCultureIgnoreCase) > -1)
        nodes.Add(domainItem);
      return nodes;
    }

    /// <summary>
    /// A layout's display name is split on backslashes into a folder path. For "Site\Floor1\Lobby",
    /// nodes "Site" and then "Floor1" are found or created, and the layout itself is built under
    /// "Floor1".
    /// </summary>
    private void buildLayoutViewTreeItems(string textSearch, Contracts.IItemCollection nodes, CancellationToken token)
    {
      var builder = new TreeBuilder(TreeBuilder.LAYOUTS, token, 0);
      foreach (var layout in _layoutManager.SelectLayouts())
      {
        string[] parents = layout.DisplayName.Split('\\');
        Contracts.IItemCollection parentNodes = nodes;
        for (int i = 0; i < parents.Length - 1; i++)
          parentNodes = getLayoutParent(parentNodes, parents[i]);
        builder.Build(layout, textSearch, parentNodes, 0);
        if (token.IsCancellationRequested)
          return;
      }
    }

    /// <summary>
    /// Reuses the first sibling with the same text, so layouts that share a path prefix share
    /// nodes. A new node has null Data, so clicking it does nothing.
    /// </summary>
    private Contracts.IItemCollection getLayoutParent(Contracts.IItemCollection nodes, string text)
    {
      if (nodes.FirstOrDefault(o => (o.Text == text)) is { } item)
        return item.Items;
      var layout = new TreeItemDescription()
      {
        Text = text,
        Data = null
      };
      nodes.Add(layout);
      return layout.Items;
    }

    /// <summary>
    /// A folder is added when a descendant matched, when there is no search, or when its own name
    /// contains the text. It then returns true so every ancestor folder is kept as well.
    /// </summary>
    private async Task<bool> addFolderItem(string textSearch, IFolder folder, Framework.UI.Contracts.IItemCollection nodes, IObjectNamingService namingService, bool doSearch, CancellationToken token)
    {
      var folderItem = new TreeItemDescription
      {
        Text = folder.Name,
        Data = folder
      };
      bool found = false;
      found |= await addCameras(folder, textSearch, doSearch, folderItem.Items, namingService, true, token).ConfigureAwait(false);
      found |= await addFolders(folder.Folders, textSearch, doSearch, folderItem, namingService, token).ConfigureAwait(false);
      if (found || !doSearch || folderItem.Text.IndexOf(_textSearch, StringComparison.CurrentCultureIgnoreCase) > -1)
      {
        nodes.Add(folderItem);
        found = true;
      }

      return found;
    }

    private async Task<bool> addFolders(IEnumerable<IFolder> folders, string textSearch, bool doSearch, TreeItemDescription folderItem, IObjectNamingService namingService, CancellationToken token)
    {
      bool found = false;
      foreach (var folder in folders)
      {
        found |= await addFolderItem(textSearch, folder, folderItem.Items, namingService, doSearch, token)
            .ConfigureAwait(false);
        if (token.IsCancellationRequested)
          break;
      }

      return found;
    }

    /// <summary>
    /// A non-root folder passes its id to narrow the camera search; the root folder, or no folder,
    /// passes an empty list. Devices are searched with no folder and filtered here by display name.
    /// </summary>
    private async Task<bool> addCameras(IFolder folder, string textSearch, bool doSearch, Contracts.IItemCollection nodes, IObjectNamingService namingService, 
        bool skipHosts, CancellationToken token)
    {
      bool found = false;
      var folderIdentity = Enumerable.Empty<string>();
      IRootContainer? root = null;
      if (folder != null)
      {
        if (!folder.IsRoot)
          folderIdentity = new[] { folder.Id };
        root = _businessLayerProvider.RootCollection.GetRoot(folder.Domain);
      }
      var searchCameras = await _businessLayerProvider.SearchForCameraAdaptersAsync(folderIdentity, textSearch, false, true, root, token)
          .ConfigureAwait(false);
      var duvsDevices = (await _businessLayerProvider.SearchForCommonDeviceAdaptersAsync(false, true, root, token)
          .ConfigureAwait(false)).Where(device => TreeBuilder.CheckFilter(device.DisplayName, textSearch));
      // Devices come first in the sequence, then cameras; addComponentsToBranch orders them again
      // by UI options.
      IEnumerable<IComponentAdapter> components = duvsDevices.OfType<IComponentAdapter>().Concat(searchCameras.OfType<IComponentAdapter>());
      if (skipHosts)
      {
        found |= addComponentsToBranch(components, nodes, textSearch, namingService, doSearch, token);
      }
      else
      {
        // Components are grouped under their host nodes sorted by display name. A host starts
        // expanded when it has exactly one component.
        components.Select(component => ((IBaseComponent)component).NodeName)
            .Distinct()
            .Select(hostName => root.DomainComponentCollections.Nodes.Lookup(hostName).Value)
            .OrderBy(host => host.DisplayName)
            .ForEach(host =>
            {
              var componentsByHost = components.Where(component => ((IBaseComponent)component).NodeName == host.Name);
              var hostItem = new TreeItemDescription
              {
                Text = host.DisplayName,
                Data = host,
                Expanded = componentsByHost.Count() == 1
              };
              nodes.Add(hostItem);
              found |= addComponentsToBranch(componentsByHost, hostItem.Items, textSearch, namingService, doSearch, token);
            });
      }

      return found;
    }

    /// <summary>
    /// Walks the components in UI-option order and stops on cancellation. The current found is
    /// passed in and returned unchanged when nothing is added, so the value only ever goes from
    /// false to true.
    /// </summary>
    private bool addComponentsToBranch(IEnumerable<IComponentAdapter> components, Contracts.IItemCollection branch, string searchText, IObjectNamingService namingService,
        bool doSearch, CancellationToken token)
    {
      bool found = false;
      foreach (IComponentAdapter component in TreeBuilder.OrderByUIOptions(components, _businessLayerProvider))
      {
        if (token.IsCancellationRequested)
          break;
        found |= addComponentItem(searchText, component, branch, namingService, doSearch, found, token);
      }

      return found;
    }

    /// <summary>
    /// Subcomponents are gathered first so a match on any of them keeps the parent. Example:
    /// searching for "door" keeps a camera whose own name lacks it when one of its enabled
    /// subcomponents has it in its display name. The component is also kept when there is no
    /// search, when DisplayIdWithName contains the text, or in IME mode.
    /// </summary>
    private bool addComponentItem(string textSearch, IComponentAdapter component, Contracts.IItemCollection nodes, IObjectNamingService namingService, 
        bool doSearch, bool found, CancellationToken token)
    {
      IEnumerable<INamedComponent> components = component.Equipment.GetComponents().Cast<INamedComponent>();
      var items = new List<Contracts.IItem>();
      if (addEquipmentComponents(components, namingService, doSearch, items) || 
          !doSearch || component.Identity.DisplayIdWithName.IndexOf(textSearch, StringComparison.CurrentCultureIgnoreCase) > -1 || _imeMode)
      {
        Color textColor = getTextColor(component);
        var item = new TreeItemDescription
        {
          Text = getText(_uiOptions, component),
          Data = component,
          TextColor = textColor
        };
        item.Items.AddRange(items);
        nodes.Add(item);
        found = true;
      }

      return found;
    }

    /// <summary>
    /// Only enabled subcomponents are listed, under their naming-service display names and matched
    /// against _textSearch.
    /// </summary>
    private bool addEquipmentComponents(IEnumerable<INamedComponent> components, IObjectNamingService namingService, bool doSearch, List<Contracts.IItem> items)
    {
      bool found = false;
      foreach (INamedComponent namedComponent in components.Where(c => c.As<IActivatedComponent>().Enabled))
      {
        string componentDisplayName = namingService.GetDisplayName(namedComponent);
        if (!doSearch || componentDisplayName.IndexOf(_textSearch, StringComparison.CurrentCultureIgnoreCase) != -1)
        {
          items.Add(new TreeItemDescription
          {
            Text = componentDisplayName,
            Data = namedComponent
          });
          found = true;
        }
      }

      return found;
    }

    /// <summary>
    /// Disposing the old CancellationDisposable cancels the token given to the previous popup
    /// request before a new one is issued.
    /// </summary>
    private CancellationDisposable createPopupMenuToken()
    {
      this._popupMenuToken?.Dispose();
      this._popupMenuToken = new CancellationDisposable();
      return this._popupMenuToken;
    }

    /// <summary>
    /// Does nothing while the current layout is dynamic. Right-click opens a context menu chosen by
    /// the item's Data type. Ctrl toggles the item in the multi-selection, and Shift extends it
    /// over a sibling range. A plain click clears the multi-selection and either activates a layout
    /// or raises ObjectSelected. Every path that gets this far updates the Shift anchor.
    /// </summary>
    private async void tree_ItemClick(object sender, EventArgs e)
    {
      if (this._layoutManager.CurrentLayout.IsDynamic)
        return;
      var item = sender as UniversalControls.TreeItem;
      var o = item.Data;
      // The right-click branch needs real mouse arguments, so synthetic clicks skip it.
      if (e is MouseEventArgs args && args.Button == MouseButtons.Right)
      {
        if (o is IAcfaComponentAdapter acfaComponent)
        {
          var popupMenuItems =
              await acfaComponent.Device.GetPopupMenuAsync(this, this.createPopupMenuToken().Token);
          PopupMenu.Show(item, args.Location, popupMenuItems);
        }
        else if (o is MacroConfig macroConfig)
          PopupMenu.Show(item, args.Location, macroConfig.GetPopupMenu(this));
        else if (o is CounterConfig counterConfig)
          PopupMenu.Show(item, args.Location, counterConfig.GetPopupMenu(this));
        else if (o is ICameraAdapter device2)
        {
          var p = new List<ItemDescription>();
          if (MapHelper.TryCreateShowOnMapMenuItem(device2.Name, this, out var mapItem1))
            p.Add(mapItem1);
          if (MapHelper.TryCreateAddOnMapMenuItem(new string[] { device2.Name }, this, out var mapItem2))
            p.Add(mapItem2);
          PopupMenu.Show(item, args.Location, p);
        }
        else if (o is IRootContainer || o is IHost || o is IFolder)
        {
          if (MapHelper.TryCreateAddOnMapMenuItem(getCameraNamesFromChildren(item), this, out ItemDescription mapItem))
            PopupMenu.Show(item, args.Location, new[] { mapItem });
        }
      }
      else if (Control.ModifierKeys == Keys.Control)
      {
        // toggle true removes an already-selected camera instead of adding it again.
        this.ChangeSelectedStatus(item, true);
        this.UpdateSelectedItems();
      }
      else if (Control.ModifierKeys == Keys.Shift)
      {
        if (_prevSelected != null)
        {
          bool inSelectedRange = false;
          // Walks the anchor's siblings in order and turns selection on at whichever end comes
          // first. Items up to the other end are added, and the clicked item is added after the
          // loop. Example: anchor at position 2, click at 5 adds 2, 3 and 4 in the loop and 5
          // afterwards. If the other end is never found the selection is cleared.
          foreach (Framework.UI.Contracts.GraphicControls.IGraphicControl control in (IEnumerable<Framework.UI.Contracts.GraphicControls.IGraphicControl>)_prevSelected.Parent.Controls)
          {
            if (control == (Framework.UI.Contracts.GraphicControls.IGraphicControl) _prevSelected || control == (Framework.UI.Contracts.GraphicControls.IGraphicControl) item)
            {
              if (inSelectedRange)
              {
                inSelectedRange = false;
                break;
              }
              inSelectedRange = true;
            }
            if (inSelectedRange && control is UniversalControls.TreeItem siblingItem)
              this.ChangeSelectedStatus(siblingItem);
          }
          if (inSelectedRange)
            this._selectedItems.Clear();
        }
        this.ChangeSelectedStatus(item);
        this.UpdateSelectedItems();
      }
      else
      {
        // A plain click makes a clicked camera the only selected item; other kinds of objects
        // leave the selection empty.
        this._selectedItems.Clear();
        if (o is ILayout)
          this._layoutManager.CurrentLayout = item.Data as ILayout;
        else if (o is INamedComponent || o is IProgrammingObject)
        {
          if (o is ICameraAdapter)
            this._selectedItems.Add(item);
          CallHelper.Call(this.ObjectSelected, sender, o, !this._openCameraOnTempLayoutOnClickButton.IsToggleOn);
        }
      }
      _prevSelected = item;
    }

    /// <summary>
    /// Iterative depth-first walk that collects camera names and does not descend below a camera.
    /// </summary>
    private List<string> getCameraNamesFromChildren(Contracts.IItem item)
    {
      var cameras = new List<string>();
      var stack = new Stack<Contracts.IItem>(1);
      stack.Push(item);
      while (stack.Any())
      {
        item = stack.Pop();
        if (item.Data is ICameraAdapter camera)
          cameras.Add(camera.Name);
        else
          foreach (var child in item.Items)
            stack.Push(child);
      }

      return cameras;
    }

    /// <summary>
    /// Highlights exactly the items in _selectedItems and clears the highlight on every other item.
    /// </summary>
    private void UpdateSelectedItems()
    {
      foreach (ListItem listItem in this._tree.AllItems().Cast<ListItem>())
        listItem.IsSelected = this._selectedItems.Contains<ListItem>(listItem);
    }

    /// <summary>
    /// Non-camera items are ignored. Without toggle the item is removed and re-added, so it appears
    /// once. With toggle an item already present is removed and stays out.
    /// </summary>
    private void ChangeSelectedStatus(UniversalControls.TreeItem item, bool toggle = false)
    {
      if (!(item.Data is ICameraAdapter) || this._selectedItems.Remove(item) && toggle)
        return;
      this._selectedItems.Add(item);
    }

    /// <summary>
    /// Only camera items are forwarded, so listeners can veto a camera check change; container
    /// items are not forwarded.
    /// </summary>
    private void tree_ItemButtonCheckedChanging(object sender, DataEventArgs<(bool, CancelEventArgs)> e)
    {
      if (!(sender is UniversalControls.TreeItem treeItem))
        return;
      if (treeItem.Data is ICameraAdapter data)
      {
        CallHelper.Call((object) this, this.CameraCheckedChanging,
            (data, e.Data.Item1, e.Data.Item2));
      }
    }

    /// <summary>
    /// For a camera, every copy of it in the tree is synced and CameraCheckedChanged is raised. For
    /// any other item, its state is copied to its direct children.
    /// </summary>
    private void tree_ItemButtonCheckedChanged(object sender, EventArgs e)
    {
      if (!(sender is UniversalControls.TreeItem treeItem))
        return;
      if (treeItem.Data is ICameraAdapter data)
      {
        this.updateMarkedFavoriteCamera(treeItem);
        CallHelper.Call(this.CameraCheckedChanged, this, data, treeItem.IsChecked);
      }
      else
        this.recursiveSetCheck(treeItem);
    }

    /// <summary>
    /// Climbs to the top-level ancestor, then updates every item under it that holds the same
    /// camera, with the handler detached so the sync does not re-enter.
    /// </summary>
    private void updateMarkedFavoriteCamera(UniversalControls.TreeItem item)
    {
      var parent = item.ParentItem as UniversalControls.TreeItem;
      while (parent?.ParentItem != null)
        parent = parent?.ParentItem as UniversalControls.TreeItem;
      _tree.ItemButtonCheckedChanged -= tree_ItemButtonCheckedChanged;
      this.recursiveSetFavoriteCam(parent, item.Data, item.IsChecked);
      _tree.ItemButtonCheckedChanged += tree_ItemButtonCheckedChanged;
    }

    /// <summary>
    /// Matches by reference and updates the ancestors of each matched item as well.
    /// </summary>
    private void recursiveSetFavoriteCam(
      UniversalControls.TreeItem item,
      object data,
      bool state)
    {
      if (item.Data == data)
      {
        item.IsChecked = state;
        this.parentTreeUpdate(item);
      }
      item.Items.OfType<UniversalControls.TreeItem>().ForEach(subItem => this.recursiveSetFavoriteCam(subItem, data, state));
    }

    /// <summary>
    /// Every ancestor is checked only if the item is checked and all of that ancestor's children
    /// are checked. Example: a host with cameras A and B both checked; unchecking A unchecks the
    /// host and the domain above it.
    /// </summary>
    private void parentTreeUpdate(UniversalControls.TreeItem item)
    {
      UniversalControls.TreeItem parent;
      for (parent = item.ParentItem as UniversalControls.TreeItem; parent != null; parent = parent.ParentItem as UniversalControls.TreeItem)
        parent.IsChecked = item.IsChecked && parent.Items.All(o => (o as UniversalControls.TreeItem).IsChecked);
    }

    /// <summary>
    /// Affects direct children only.
    /// </summary>
    private void recursiveSetCheck(UniversalControls.TreeItem item)
    {
      bool isChecked = item.IsChecked;
      item.Items.ForEach(o => (o as UniversalControls.TreeItem).IsChecked = isChecked);
    }

    /// <summary>
    /// A drag needs editing mode or the layout-edit permission. If every cell of the current layout
    /// is empty, a dynamic layout is created and editing starts. If a dynamic layout already has
    /// content, editing starts. A camera dragged while more than one item is selected carries the
    /// whole selection; anything else carries just the item's Data.
    /// </summary>
    private void tree_ItemDragBegin(object sender, EventArgs e)
    {
      var item = sender as UniversalControls.TreeItem;
      if (item == null || !this._layoutManager.IsEditingMode && !SecurityPermissionChecker.CheckFeatureAccessForMainDomain(EFeatureAccess.LAYOUT_EDIT))
        return;
      if (this._layoutManager.CurrentLayout.Cells.All(o => (o.BoardSettings == null) && (o.CameraAdapter.Camera == null)) && !this._layoutManager.IsEditingMode)
      {
        this._layoutManager.CreateDynamicLayout(StandardLayoutId.DYNAMIC_GUID, new List<ICameraAdapter>());
        this._layoutManager.SwitchToOnEditingMode(this._layoutManager.CurrentLayout);
      }
      else if (this._layoutManager.CurrentLayout.IsDynamic && (this._layoutManager.CurrentLayout.Cells.Any(o => (o.BoardSettings != null) || (o.CameraAdapter.Camera != null))
          && !this._layoutManager.IsEditingMode))
        this._layoutManager.SwitchToOnEditingMode(this._layoutManager.CurrentLayout);
      if ((item.Data is ICameraAdapter) && (this._selectedItems.Count > 1))
      {
        var data = new List<ICameraAdapter>();
        foreach (UniversalControls.TreeItem selectedItem in this._selectedItems)
          data.Add(selectedItem.Data as ICameraAdapter);
        this.DoDragDrop(data);
      }
      else
        this.DoDragDrop(item.Data);
      CallHelper.Call(this.CameraDragStarted, this, item.Data);
    }

    /// <summary>
    /// Tree whose items are always ComponentTreeItem, so component text can refresh when activation
    /// changes.
    /// </summary>
    public class ComponentsTree : UniversalControls.ItemTree
    {
      public ComponentsTree(bool isChild = false, bool check = false, string? image = "Button.CheckBox")
        : base(isChild, check, image)
      {
      }

      /// <summary>
      /// Installs an item constructor that takes its initial check state from
      /// ItemDescription.Checked (false for any other item type) and uses the given checkbox image.
      /// </summary>
      public override void SetCheck(bool check, string image = "Button.CheckBox")
      {
        this.SetItemConstructor(item => new ComponentTreeItem(item, _isChild,
            item is UniversalControls.ItemDescription && ((UniversalControls.ItemDescription) item).Checked, image));
      }
    }

    /// <summary>
    /// Tree item that refreshes its text and color when its component's activation changes.
    /// Repeated notifications set a flag and request one relayout. The update is applied in
    /// ValidateLayout only when the item is dirty and visible, so a hidden item waits until then.
    /// </summary>
    public class ComponentTreeItem : UniversalControls.Views.CheckTreeItem
    {
      private readonly IComponentAdapter _component;

      /// <summary>
      /// Resolved once when the item is built, so the item keeps using this options object later.
      /// </summary>
      private IUIOptions uiOptions =
        DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>().MainConfigurationManager
            .UIOptions;

      private bool _isComponentChanged;

      public ComponentTreeItem(Contracts.IItem item, bool isChild, bool check, string? checkBoxIcon)
        : base(isChild, check, checkBoxIcon, "Button.ItemsBackground", true)
      {
        if (!(item.Data is IComponentAdapter data))
          return;
        this._component = data;
        this._component.IsActivatedChanged += this.component_IsComponentChanged;
      }

      private void component_IsComponentChanged(object o, EventArgs e)
      {
        if (this._isComponentChanged)
          return;
        this._isComponentChanged = true;
        this.InvalidateLayout();
      }

      public override void Dispose()
      {
        if (_component != null)
          this._component.IsActivatedChanged -= this.component_IsComponentChanged;
        base.Dispose();
      }

      public override void ValidateLayout()
      {
        if (this.IsLayoutDirty && this._component != null && this._isComponentChanged && this.IsVisible)
        {
          this.SetText(getText(uiOptions, _component), getTextColor(_component));
          this._isComponentChanged = false;
        }
        base.ValidateLayout();
      }

      /// <summary>
      /// Child trees are ComponentsTree with the same checkable flag and icon, so nested items are
      /// ComponentTreeItem too.
      /// </summary>
      protected override UniversalControls.ItemTree CreateItem(bool isChild)
      {
        return new ComponentsTree(isChild, this.Checkable, this.CheckIcon);
      }
    }

    /// <summary>
    /// Last value seen for the sort option; a change makes onConfigurationChanged rebuild.
    /// </summary>
    private bool _sortDeviceTreeByName;

    /// <summary>
    /// With ShowCameraId on, the text is DisplayIdWithName; otherwise it is just DisplayName.
    /// </summary>
    private static string getText(IUIOptions uiOptions, IComponentAdapter component)
    {
      if (!uiOptions.ShowCameraId)
        return component.Identity.DisplayName;
      return component.Identity.DisplayIdWithName;
    }

    private static Color getTextColor(IComponentAdapter component)
    {
      if (!component.IsActivated)
        return OemUiTuning.ObjectTreeInactiveTextColor;
      return OemUiTuning.ObjectTreeActiveTextColor;
    }

    /// <summary>
    /// When the main root changes, the configuration subscription moves to the new manager and the
    /// options are re-read before the change check runs.
    /// </summary>
    private void rootCollection_MainRootChanged(object sender, EventArgs e)
    {
      _configurationManager.ConfigurationChanged -= ConfigurationManager_ConfigurationChanged;
      _configurationManager = _businessLayerProvider.MainConfigurationManager;
      _uiOptions = _configurationManager.UIOptions;
      _configurationManager.ConfigurationChanged += ConfigurationManager_ConfigurationChanged;
      onConfigurationChanged();
    }

    /// <summary>
    /// Rebuilds only when ShowCameraId or SortDeviceTreeByName differs from the stored copy. For
    /// example, toggling an unrelated UI option leaves the tree as it is.
    /// </summary>
    private void onConfigurationChanged()
    {
      var option = _configurationManager.UIOptions as IUIOptions;
      var showCameraId = option.ShowCameraId;
      bool sortByName = _configurationManager.UIOptions.SortDeviceTreeByName;
      if (showCameraId == _showComponentId && sortByName == _sortDeviceTreeByName)
        return;
      _showComponentId = showCameraId;
      _sortDeviceTreeByName = sortByName;
      this.initTreeIfVisible();
    }
  }
}
