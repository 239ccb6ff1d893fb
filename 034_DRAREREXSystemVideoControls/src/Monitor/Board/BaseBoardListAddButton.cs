namespace DRAREREX.System.Video.Controls.Monitor.Board {
    /// <summary>
    /// Represents graphical control with filters list and add button, caption etc.
    /// </summary>
    /// <remarks>
    /// Inherited Members
    /// AlwaysEnabled
    /// BackgroundColor
    /// Focusable
    /// GraphicSystemRenderer
    /// IsEnabled
    /// IsUpdateEnabled
    /// IsVisible
    /// Layer
    /// Name
    /// Panel
    ///
    /// Constructors
    /// - Initializes a new instance of the BaseBoardListAddButton class.
    ///
    /// Properties
    /// - FilterText
    /// - FilterTree
    ///
    /// Events
    /// - AddItemRequested
    /// Occurs when the button for adding a server is pressed.
    /// - FilterTextChanged
    /// Occurs when the filter text is changed.
    /// - FilterItemSelected
    /// Occurs when a filter item is selected.
    /// - FilterItemExpanded
    /// Occurs when a filter item is expanded.
    ///
    /// Methods
    /// - SetFilterOptions
    /// </remarks>
    public class BaseBoardListAddButton : DRAREREX.Framework.UI.GraphicControls.Widget.Widget, DRAREREX.System.Video.Contracts.Controls.Boards.IBaseBoardAddButton, DRAREREX.Framework.UI.Contracts.GraphicControls.Widget.IWidget, DRAREREX.Framework.UI.Contracts.GraphicControls.IGraphicControl, DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutableControl, DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutItem, DRAREREX.Framework.Utility.CustomUIA.IUIAProviderSupport, DRAREREX.Framework.Utility.CustomUIA.IUIAObjectGuidSupport, DRAREREX.Framework.Utility.CustomUIA.IUIAHelpTextSupport, DRAREREX.Framework.UI.Contracts.GraphicControls.IMouseSupport, DRAREREX.Framework.UI.Contracts.GraphicControls.IMouseEvents, global::System.IDisposable, DRAREREX.Framework.UI.Contracts.ThemeManagement.IThemeable, DRAREREX.Framework.UI.Utility.ITraversable, DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutableContainer {
        private readonly DRAREREX.Framework.UI.Contracts.GraphicControls.Combobox.ICombobox _filterBox;
        private readonly DRAREREX.Framework.UI.GraphicControls.UniversalControls.TreeComboBox _filterTree;
        private readonly DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ISimpleButton _addFilterButton;
        private DRAREREX.Framework.UI.Contracts.IItem _selectedItem;

        /// <summary>
        /// Gets or sets a string, an entered in the filter combo box.
        /// </summary>
        /// <value>
        /// A string, an entered in the filter combo box.
        /// </value>
        public string FilterText {
            get {
                // Exactly one filter control is used; a null combobox means the widget was built
                // in tree mode, so reads and writes go to the tree.
                if (_filterBox == null) {
                    return _filterTree.Text;
                }
                return _filterBox.Text;
            }
            set {
                if (_filterBox != null) {
                    _filterBox.Text = value;
                    return;
                }
                _filterTree.Text = value;
            }
        }

        /// <summary>
        /// Gets the 'TreeComboBox' control.
        /// </summary>
        /// <value>
        /// The 'TreeComboBox' control.
        /// </value>
        public DRAREREX.Framework.UI.GraphicControls.UniversalControls.TreeComboBox FilterTree {
            get { return _filterTree; }
        }

        /// <summary>
        /// Occurs when the button for adding a server is pressed.
        /// </summary>
        public event DRAREREX.Framework.Utility.DataEventHandler<DRAREREX.Framework.UI.Contracts.IItem> AddItemRequested;

        /// <summary>
        /// Occurs when the filter text is changed.
        /// </summary>
        public event DRAREREX.Framework.Utility.DataEventHandler<string> FilterTextChanged;

        /// <summary>
        /// Occurs when a filter item is selected.
        /// </summary>
        public event DRAREREX.Framework.Utility.DataEventHandler<DRAREREX.Framework.UI.Contracts.IItem> FilterItemSelected;

        /// <summary>
        /// Occurs when a filter item is expanded.
        /// </summary>
        public event DRAREREX.Framework.Utility.DataEventHandler<DRAREREX.Framework.UI.Contracts.IItem> FilterItemExpanded;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseBoardListAddButton"/> class.
        /// </summary>
        /// <param name='tree'>
        /// Determines the type of filter.
        /// </param>
        /// <param name='renderer'>
        /// The renderer of the control.
        /// </param>
        /// <param name='controlsFactory'>
        /// The factory of graphic controls.
        /// </param>
        public BaseBoardListAddButton(bool tree, DRAREREX.Framework.UI.Contracts.GraphicControls.IGraphicControlRenderer renderer, DRAREREX.Framework.UI.Contracts.Factories.IGraphicControlsFactory controlsFactory) : base(renderer, controlsFactory.LayerFactory) {
            if (tree) {
                _filterTree = new DRAREREX.Framework.UI.GraphicControls.UniversalControls.TreeComboBox();
                // The width of 0 is a placeholder, because the spring layout stretches the filter
                // horizontally; the height stays fixed at 26.
                _filterTree.Size = new global::System.Drawing.Size(0, 26);
                _filterTree.TextChanged += filterTextBox_TextChanged;
                _filterTree.ItemSelected += filterTree_ItemSelected;
                _filterTree.ItemExpanded += treeItems_ItemExpanded;
                base.Controls.Add(_filterTree);
            } else {
                _filterBox = new DRAREREX.Framework.UI.GraphicControls.Combobox.Combobox(controlsFactory.CreateGraphicControlRenderer(), controlsFactory, true);
                _filterBox.Size = new global::System.Drawing.Size(0, 26);
                _filterBox.TextChanged += filterTextBox_TextChanged;
                // The combobox's remove request is routed to the add handler and item removal is
                // turned off, so that affordance acts as a second add button.
                _filterBox.RemoveRequested += addFilterButton_Click;
                _filterBox.IsItemRemovable = false;
                base.Controls.Add(_filterBox);
            }
            _addFilterButton = controlsFactory.CreateCompositeBackgroundButton("{917CC2FF-381E-4EF6-8AEB-C6F36C1D5292}");
            _addFilterButton.ToolTipInfo.Title = DRAREREX.Framework.UI.LocalizableResources.StringResources.StatusBoardEditor_AddServerTooltip;
            _addFilterButton.Text = DRAREREX.Framework.UI.LocalizableResources.StringResources.StatusBoardEditor_AddServer;
            _addFilterButton.Click += addFilterButton_Click;
            // The button starts disabled because the filter text starts empty; it is enabled only
            // from the text-changed handler or when the widget is re-enabled.
            _addFilterButton.IsEnabled = false;
            base.Controls.Add(_addFilterButton);
            DRAREREX.Framework.UI.Layouts.SpringLayout layout = new DRAREREX.Framework.UI.Layouts.SpringLayout();
            base.Layout = layout;
            setConstraints(layout);
            // The control is restricted to the video elements layer, and that layer is its only
            // permitted one.
            base.Layer = controlsFactory.LayerFactory.GetVideoElementsLayer();
            base.PossibleLayers = new global::System.Collections.Generic.List<DRAREREX.Framework.UI.Contracts.GraphicControls.IGraphicControlLayer> { controlsFactory.LayerFactory.GetVideoElementsLayer() };
        }

        /// <summary>
        /// Sets combobox items.
        /// </summary>
        /// <param name='items'>
        /// Combobox items.
        /// </param>
        public void SetFilterOptions(global::System.Collections.Generic.IDictionary<object, string> items) {
            _filterBox.UpdateComboboxItems(items);
        }

        private void setConstraints(DRAREREX.Framework.UI.Layouts.SpringLayout layout) {
            DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutableControl filter = _filterBox != null
                ? (DRAREREX.Framework.UI.Contracts.LayoutManager.ILayoutableControl)_filterBox
                : _filterTree;
            layout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.Top, filter, 0, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.Top, this);
            // The filter's right edge sits one unit left of the button's left edge, so the filter
            // takes whatever width the button leaves.
            layout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.Right, filter, -1, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.Left, _addFilterButton);
            layout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.Left, filter, 0, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.Left, this);
            // The button is centred vertically on the filter, shifted down by one unit.
            layout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.VerticalCenter, _addFilterButton, 1, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.VerticalCenter, filter);
            layout.SetConstraint(DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.Right, _addFilterButton, 0, DRAREREX.Framework.UI.Contracts.LayoutManager.Edge.Right, this);
        }

        private void addFilterButton_Click(object sender, global::System.EventArgs e) {
            // If nothing was picked from the tree, the typed text becomes a new item with null
            // data, so the add request always carries an item.
            DRAREREX.Framework.UI.Contracts.IItem item = _selectedItem ?? new DRAREREX.Framework.UI.GraphicControls.UniversalControls.ItemDescription(FilterText, null, "");
            DRAREREX.Framework.Utility.CallHelper.Call<DRAREREX.Framework.UI.Contracts.IItem>(this, AddItemRequested, item);
            // Clearing the text raises the text-changed handler, which drops the stored pick and
            // disables the button. The next line keeps the button disabled either way.
            FilterText = string.Empty;
            _addFilterButton.IsEnabled = false;
        }

        private void filterTextBox_TextChanged(object sender, global::System.EventArgs e) {
            // Any edit invalidates an earlier tree pick, so the next add uses the typed text
            // instead of stale data.
            _selectedItem = null;
            DRAREREX.Framework.Utility.CallHelper.Call<string>(this, FilterTextChanged, FilterText);
            // Only an empty string disables the button; whitespace-only text still enables it.
            _addFilterButton.IsEnabled = FilterText != string.Empty;
        }

        private void filterTree_ItemSelected(object sender, global::System.EventArgs e) {
            DRAREREX.Framework.UI.Contracts.IItem selected = _filterTree.Selected;
            // A null selection is ignored and any earlier pick is kept.
            if (selected == null) {
                return;
            }
            // The stored item pairs the current display text with the chosen node's data. It lasts
            // until the next text change or add.
            _selectedItem = new DRAREREX.Framework.UI.GraphicControls.UniversalControls.ItemDescription(FilterText, selected.Data, "");
            DRAREREX.Framework.Utility.CallHelper.Call<DRAREREX.Framework.UI.Contracts.IItem>(this, FilterItemSelected, _selectedItem);
        }

        private void treeItems_ItemExpanded(object sender, global::System.EventArgs e) {
            // The sender is cast with 'as', so a sender that is not a TreeItem is reported as a
            // null item.
            DRAREREX.Framework.Utility.CallHelper.Call<DRAREREX.Framework.UI.Contracts.IItem>(this, FilterItemExpanded, sender as DRAREREX.Framework.UI.GraphicControls.UniversalControls.TreeItem);
        }

        protected override void OnEnabledChanged() {
            base.OnEnabledChanged();
            if (base.IsEnabled) {
                // Re-enabling the widget recomputes the button state from the text. Disabling
                // leaves the button's own flag unchanged.
                _addFilterButton.IsEnabled = FilterText != string.Empty;
            }
        }
    }
}
