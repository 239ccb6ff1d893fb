/*
 * Lets the user filter a device tree, pick a device node and choose a marker icon and a line style
 * for it, then raises add, edit or remove marker requests for the map. The constructor creates and
 * wires the controls, and constraint-based layout is set when the skin is applied. The dialog is
 * sized to the root pane minus SizeConstraints and centred on it. Selecting a node fills both
 * selectors from that node's icons and polylines, preselecting keys from any map marker with the
 * same component name. Each later selector change turns the current choices into a style and picks
 * which request event to raise.
 */
namespace DRAREREX.Framework.UI.GraphicControls.MapObjectDialog
{
    using global::System.Drawing;
    using global::System.Linq;

    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.BusinessLayer.Contracts.Map;
    using DRAREREX.Framework.UI.Contracts.GraphicControls;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Container;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.MapObjectDialog;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.VisualFormSelector;
    using DRAREREX.Framework.UI.Contracts.LayoutManager;
    using DRAREREX.Framework.UI.GraphicControls.Dialog;
    using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
    using DRAREREX.Framework.UI.LocalizableResources;
    using DRAREREX.Framework.UI.Utility;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.Utility.DependencyInjector;

    using garvito.ngp.BusinessLayer;
    using garvito.ngp.Common;

    public sealed class MapObjectDialog : global::DRAREREX.Framework.UI.GraphicControls.Dialog.Dialog, IMapObjectDialog
    {
        #region Private fields

        public const string LABEL_SKIN_ID = "{7FD9C49C-2919-4D44-BCA1-2D43BCDD1B69}";
        public const string OBJECT_TREE_PANEL_SKIN_ID = "{51636be3-8833-4fa2-bb13-eff3bc3e3d22}";
        public const string LINE_VISUAL_SELECTOR_SKIN_ID = "{b275140d-6cae-462b-a33c-0dce45c05445}";
        public const string MARKER_VISUAL_SELECTOR_SKIN_ID = "{337bf369-0a15-4378-9e73-3c94d0f9c080}";
        public const string VERTICAL_CONTAINER_SKIN_ID = "{4c13869b-ed24-4eeb-8b8d-3b261b45f3a6}";
        public const string BUTTON_GROUP_SKIN_ID = "{5d284e8c-08f3-4fc4-8f5e-a2ebf64461d9}";

        private ILabel _filterName;
        private TextBox _filterBox;
        private ILabel _treeName;
        private IMapObjectTreePanel _treeView;
        private IVerticalContainer _visualisationPanel;
        /// <summary>
        /// Main domain taken from the business layer provider through the service locator. The tree
        /// is rebuilt from it on Show and on every filter change.
        /// </summary>
        private readonly IDomain _domain;
        private IMarkerVisualFormSelector _markerSelector;
        private IVisualFormSelector _lineSelector;
        /// <summary>
        /// Holds the last non-null tree selection. A null selection hides the selectors but leaves
        /// this value unchanged, and onVisualisationChanged reads its Name.
        /// </summary>
        private IDeviceNode _selectedDeviceNode; 
        /// <summary>
        /// Its markers are searched by component name to decide between add, edit and remove.
        /// </summary>
        private readonly IMap _map;

        #endregion Private fields

        #region Constructors

        public MapObjectDialog(
            string skinId,
            DRAREREX.System.Map.Contracts.IMapSystemFactory mapSystemFactory,
            DRAREREX.Framework.UI.Contracts.Factories.IUIControlsFactory factory,
            IGraphicControlRenderer renderer,
            IMap map)
            : base(skinId, "{26C0C772-74E9-4C00-8225-E633316D1892}", factory, renderer)
        {
            // Apply and Cancel are hidden because selector changes raise marker requests at once
            // instead of waiting for confirmation.
            this.initializeControls();
            this.Layer = factory.LayerFactory.GetTopLayer();
            this.ApplyButton.IsVisible = false;
            this.CancelButton.IsVisible = false;
            // Resolved after the base constructor and initializeControls, so handlers that use it
            // only run once events fire after construction.
            _domain = ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection.MainDomain;
            _map = map;
        } 

        #endregion Constructors

        #region Public properties

        /// <summary>
        /// Base unit for every layout gap. With 4, the tree label sits 8 below the filter box and
        /// the visualisation panel sits 20 right of the tree.
        /// </summary>
        public int ControlsMargin { get; set; }
        public int LeftSideWidth { get; set; }
        /// <summary>
        /// Subtracted from the root pane size. A root of 1280x800 with constraints of 200x100 gives
        /// a 1080x700 dialog.
        /// </summary>
        public Size SizeConstraints { get; set; } 

        #endregion Public properties

        #region Protected methods

        /// <summary>
        /// Constraints are set before the base skin step. Sizing comes before centring because
        /// centring reads this.Width and this.Height.
        /// </summary>
        protected override void OnSkinApplied()
        {
            this.arrangeDialogControls();

            base.OnSkinApplied();

            this.updateDialogSize();
            this.setCenteredOnRootPane();
        }

        protected override void OnRootPaneSizeChanged()
        {
            // The size follows the root pane here, but the position is not recentred.
            this.updateDialogSize();
            base.OnRootPaneSizeChanged();
        }

        #endregion Protected methods

        #region Public methods

        public override void Dispose()
        {
            // Unhooks the handler that Show attached.
            if (this.ContentPanel != null)
            {
                this.ContentPanel.SizeChanged -= this.contentSizeChanged;
            }

            base.Dispose();
        }

        public override void Show(IMouseSupport owner)
        {
            // Each Show starts from an unfiltered tree, whatever text the filter box holds.
            _treeView.InitTree(_domain, "");
            this.ContentPanel.SizeChanged += this.contentSizeChanged;
            base.Show(owner);
        }

        #endregion Public methods

        #region Event handlers

        public event KeyValueDataEventHandler<string, DeviceNodeMarkerStyleInfo> RequestToAddMarker;
        public event KeyValueDataEventHandler<string, DeviceNodeMarkerStyleInfo> RequestToEditMarker;

        public event DataEventHandler<string> RequestToRemoveMarker;

        #endregion Event handlers

        #region Private methods

        /// <summary>
        /// Width is the content width minus the value of the panel's left constraint and one
        /// margin. For example, 900 - 320 - 4 gives 576. Height 0 leaves the vertical extent to the
        /// layout and the minimum size.
        /// </summary>
        private void contentSizeChanged(object sender, global::System.EventArgs eventArgs)
        {
            var width = this.ContentPanel.Width - this.ContentPanelLayout
                .GetConstraint(Edge.Left, this._visualisationPanel).GetValue() - this.ControlsMargin;

            this._visualisationPanel.Size = new Size(width, 0);
        }

        private void updateDialogSize()
        {
            var rootPane = this.GetRootPane();
            // Before the root pane has a size, subtracting SizeConstraints would produce a
            // negative size, so sizing is skipped.
            if (rootPane.Size.IsEmpty)
            {
                return;
            }

            this.Size = rootPane.Size - this.SizeConstraints;
        }

        private void setCenteredOnRootPane()
        {
            var parent = this.GetRootPane();
            
            // Each half is integer-divided separately. A 1001x800 root and a 601x400 dialog give
            // 500 - 300 = 200 and 400 - 200 = 200.
            var x = parent.Width / 2 - this.Width / 2;
            var y = parent.Height / 2 - this.Height / 2;
            
            this.Location = new Point(x, y);
        }
    
        /// <summary>
        /// The left column stacks filter label, filter box, tree label and tree from the top, each
        /// LeftSideWidth wide at minimum. The visualisation panel fills the rest to the right.
        /// Negative offsets inset from the right and bottom edges.
        /// </summary>
        private void arrangeDialogControls()
        {
            this._filterName.MinimumSize = new Size(this.LeftSideWidth, 0);

            this.ContentPanelLayout.SetConstraint(
                Edge.Top, this._filterName, this.ControlsMargin, Edge.Top, this.ContentPanel);

            this.ContentPanelLayout.SetConstraint(
                Edge.Left, this._filterName, this.ControlsMargin, Edge.Left, this.ContentPanel);

            this._filterBox.MinimumSize = new Size(this.LeftSideWidth, 0);

            this.ContentPanelLayout.SetConstraint(
                Edge.Top, this._filterBox, this.ControlsMargin, Edge.Bottom, this._filterName);

            this.ContentPanelLayout.SetConstraint(
                Edge.Left, this._filterBox, this.ControlsMargin, Edge.Left, this.ContentPanel);

            this._treeName.MinimumSize = new Size(this.LeftSideWidth, 0);

            // A doubled gap separates the filter group from the tree group.
            this.ContentPanelLayout.SetConstraint(
                Edge.Top, this._treeName, 2 * this.ControlsMargin, Edge.Bottom, this._filterBox);

            this.ContentPanelLayout.SetConstraint(
                Edge.Left, this._treeName, this.ControlsMargin, Edge.Left, this.ContentPanel);

            this._treeView.MinimumSize = new Size(this.LeftSideWidth, 0);

            this.ContentPanelLayout.SetConstraint(
                Edge.Top, this._treeView, this.ControlsMargin, Edge.Bottom, this._treeName);

            this.ContentPanelLayout.SetConstraint(
                Edge.Left, this._treeView, this.ControlsMargin , Edge.Left, this.ContentPanel);

            // Anchors the tree's bottom so it stretches with the content panel.
            this.ContentPanelLayout.SetConstraint(
                Edge.Bottom, this._treeView, -this.ControlsMargin , Edge.Bottom, this.ContentPanel);

            this.ContentPanelLayout.SetConstraint(
                Edge.Top, this._visualisationPanel, this.ControlsMargin, Edge.Top, this.ContentPanel);

            // Places the panel 5 margins to the right of the tree's right edge.
            this.ContentPanelLayout.SetConstraint(
                Edge.Left, this._visualisationPanel, 5 * this.ControlsMargin, Edge.Right, this._treeView);

            this.ContentPanelLayout.SetConstraint(
                Edge.Right, this._visualisationPanel, -this.ControlsMargin, Edge.Right, this.ContentPanel);

            this.ContentPanelLayout.SetConstraint(
                Edge.Bottom, this._visualisationPanel, -this.ControlsMargin, Edge.Bottom, this.ContentPanel);
        }

        /// <summary>
        /// Runs in the constructor, so every field that arrangeDialogControls and the handlers use
        /// exists before the skin is applied.
        /// </summary>
        private void initializeControls()
        {
            this._filterName = this.ControlsFactory.CreateLabel(LABEL_SKIN_ID, StringResources.EditObjectMapDialog_Filter);
            this._filterBox = new TextBox(true, true);
            this._filterBox.TextChanged += this.filterTextChanged;

            this._treeName = this.ControlsFactory.CreateLabel(LABEL_SKIN_ID, StringResources.EditObjectMapDialog_Devices);
            this._treeView = this.ControlsFactory.CreateMapObjectTreePanel(OBJECT_TREE_PANEL_SKIN_ID);
            this._treeView.SelectionChanged += this.treeViewObjectSelected;

            this._visualisationPanel = this.ControlsFactory.CreateVerticalContainer(VERTICAL_CONTAINER_SKIN_ID);
            this._visualisationPanel.MaxHeightChanged += this.visualisationPanelOnMaxHeigthChanged;

            this._markerSelector = this.ControlsFactory.CreateMarkerVisualSelector(MARKER_VISUAL_SELECTOR_SKIN_ID, ControlsFactory, StringResources.VisualSelector_MarkerHeader);
            this._markerSelector.SelectedItemChanged += this.onVisualisationChanged;
            // Toggling auto-open goes through the same path as changing the icon, so it also
            // updates or creates the marker.
            this._markerSelector.AutoOpenedChanged += this.onVisualisationChanged;

            this._lineSelector = this.ControlsFactory.CreateVisualSelector(LINE_VISUAL_SELECTOR_SKIN_ID, ControlsFactory, StringResources.VisualSelector_LineHeader);
            this._lineSelector.SelectedItemChanged += this.onVisualisationChanged;

            // The marker selector is added first, so it appears above the line selector.
            this._visualisationPanel.AddControl(_markerSelector);
            this._visualisationPanel.AddControl(_lineSelector);

            this.ContentPanel.Controls.Add(this._filterName);
            this.ContentPanel.Controls.Add(this._filterBox);
            this.ContentPanel.Controls.Add(this._treeName);
            this.ContentPanel.Controls.Add(this._treeView);
            this.ContentPanel.Controls.Add(this._visualisationPanel);
        }

        /// <summary>
        /// Builds a style from both current selections. If either the icon or the line key is
        /// non-blank, it raises edit when a marker with this component name exists and add
        /// otherwise. If both are blank it raises remove, but only when such a marker exists; with
        /// both blank and no marker, nothing is raised.
        /// </summary>
        private void onVisualisationChanged(object sender, global::System.EventArgs eventArgs)
        {
            var componentName = _selectedDeviceNode.Name;

            var marker = _map.Markers.OfType<IDeviceNodeMarker>().FirstOrDefault(m => m.ComponentName == componentName);

            var styleInfo = new DeviceNodeMarkerStyleInfo(_markerSelector.SelectedItem, _lineSelector.SelectedItem, _markerSelector.AutoOpened);
            if (!string.IsNullOrWhiteSpace(styleInfo.IconKey) || !string.IsNullOrWhiteSpace(styleInfo.LineKey))
            {
                CallHelper.Call(marker != null ? RequestToEditMarker : RequestToAddMarker, this, componentName, styleInfo);
            }
            else if (marker != null)
            {
                CallHelper.Call(RequestToRemoveMarker, this, componentName);
            } 
        }

        private void visualisationPanelOnMaxHeigthChanged(object sender, global::System.EventArgs eventArgs)
        {
            // Reserves the height the stacked selectors need, then revalidates so the new minimum
            // takes effect.
            this._visualisationPanel.MinimumSize = new Size(0, this._visualisationPanel.GetControlsContainerMaxHeight());
            this.ValidateLayout();
        }

        private void filterTextChanged(object sender, global::System.EventArgs eventArgs)
        {
            // Each text change rebuilds the whole tree with the box's text as filter.
            _treeView.InitTree(_domain, _filterBox.Text);
        }

        private void treeViewObjectSelected(object sender, DataEventArgs<IDeviceNode> e)
        {
            // Clearing the selection hides both selectors rather than emptying them.
            if (e.Data == null)
            {
                this._markerSelector.IsVisible = false;
                this._lineSelector.IsVisible = false;

                return;
            }
            
            _selectedDeviceNode = e.Data;
            var m = _map.Markers.OfType<IDeviceNodeMarker>().FirstOrDefault(marker => marker.ComponentName == _selectedDeviceNode.Name);

            // Maps each icon Name to its DisplayName. ToDictionary throws if two icons of a node
            // share a Name.
            var icons = e.Data.MapVisualisation.Icons.ToDictionary(k => k.Name, v => v.DisplayName);
            // Preselects the first key of the existing marker that names one of this node's icons,
            // or an empty key when there is none.
            this._markerSelector.AddVisualDescription(icons, m?.VisualKeys.FirstOrDefault(icons.ContainsKey) ?? string.Empty);
            // Auto-open is checked only when an existing marker has AutoOpen set.
            this._markerSelector.AutoOpened = m != null && m.AutoOpen;
            // A selector stays hidden when the node offers no entries of its kind.
            this._markerSelector.IsVisible = icons.Any();

            var polylines = e.Data.MapVisualisation.Polylines.ToDictionary(k => k.Name, v => v.DisplayName);
            this._lineSelector.IsVisible = polylines.Any();
            this._lineSelector.AddVisualDescription(polylines, m?.VisualKeys.FirstOrDefault(polylines.ContainsKey) ?? string.Empty);
        } 

        #endregion Private methods
    }
}
