/*
 * Builds an abstract WinForms configuration dialog that lists displayable objects in a left-side
 * tree and edits the selected one in a main panel, with optional Apply/Cancel, Remove and Reset
 * buttons. Which controls exist is decided once by the BaseDialogFeatures flags given to the
 * constructor. Data comes in through Bind, whose change sets a TreeNodeComposer turns into tree
 * nodes. User actions go out as events such as DisplayableObjectSelected, ApplyClicked,
 * ItemDropped or ResetConfiguration. Selection handlers keep each object's IsSelected and
 * IsExpanded flags in step with the tree, and OnSkinApplied and RealignDialogControls redraw icons
 * and lay out the controls.
 */
using System.Windows.Forms;
using DRAREREX.Framework.UI.WinFormControls.Button;
using System;
using DRAREREX.Framework.BaseUtils.Logging;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.TreeView.SearchPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.TreeView;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.Utility.DependencyInjector;
using System.Collections;
using System.Reactive.Subjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;
using System.Drawing.Design;
using DRAREREX.Framework.Utility.Portability;
using System.Drawing.Imaging;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using System.Diagnostics;
using ItemDragEventArgs = DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ItemDragEventArgs;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel
{
    public abstract class BaseConfigurationDialogWithDisplayableObjects : BaseConfigurationDialog, IConfigurationDialogWithDisplayableObjects, IDialogWithSearch
    {
        /// <summary>
        /// Skin IDs passed to ThemeableButton. The Apply button uses the second one; Cancel,
        /// Remove, Reset, the reset-choice button and the "+" button all use the first.
        /// </summary>
        public const string CONFIG_PANEL_BUTTON_SKIN_ID = "{2F7E9AC3-66A5-47A3-A48A-CFDB56ED3B18}";
        public const string CONFIG_PANEL_APPLY_BUTTON_SKIN_ID = "{3BA6A571-943B-423C-AB87-4BDB3CD391BB}";
        protected const string REMOVE_MENU_ITEM_NAME = "RemoveElementMenuItem";

        private const string REMOVE_BUTTON_NAME = "RemoveButton";
        private const string RESET_BUTTON_NAME = "ResetButton";
        private const string LEFT_SIDE_TREE_VIEW_NAME = "LeftSideTreeView";


        /// <summary>
        /// Subscription returned by the last Bind call. It is disposed before the next subscription
        /// is made, so only one source feeds the tree at a time.
        /// </summary>
        private IDisposable _boundSource;
        /// <summary>
        /// Creator node most recently selected while enabled. SetContextMenu anchors its menu under
        /// this node's bounds, so it must have been set by leftSideTreeView_AfterSelect first.
        /// </summary>
        private TreeNode _creatorNode;
        private ContextMenuStrip _creationMenu;
        /// <summary>
        /// Tree selection captured in BeforeSelect when an enabled creator node is clicked.
        /// AfterSelect restores it when no handler takes up the creation request.
        /// </summary>
        private TreeNode _beforeSelectNode;
        private bool _isObjectRemoveEnabled;
        private bool _isObjectResetEnabled;
        private ContextMenuStrip _contextMenuResetChoice;
        private ThemeableButton _buttonResetChoice;
        private readonly BaseDialogFeatures _baseDialogFeatures;
        private readonly TreeNodeComposer _treeNodeComposer;
        private readonly PropertyValueStatusService _propertyValueStatusService;
        private bool _isApplyingChangesInProgress;

        /// <summary>
        /// Builds a new context-bound logger on every access instead of caching one.
        /// </summary>
        protected ILogger Log { get => DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(this); }

        protected ObjectiveTreeViewWithSearch LeftSideTreeView;
        protected UserControl LeftSideTreeViewContainer;
        protected ThemeableButton ButtonApply;
        protected ThemeableButton ButtonRemove;
        protected ThemeableButton ButtonReset;
        protected NonFlickerPanel ButtonsPanel;
        private ThemeableButton _buttonCancel;
        private ThemeableButton _sameControlButton;
        private NonFlickerPanel _leftPanel;
        private SplitContainer _splitContainer;
        private ProgressBar _progressBar;
        /// <summary>
        /// Horizontal offsets read by RealignButtons. A value of zero keeps the default
        /// right-to-left layout; any other value shifts Cancel/Apply/progress bar (right offset) or
        /// caps Remove/Reset positions (left offset).
        /// </summary>
        protected int RightAlignmentOffset;
        protected int LeftAlignmentOffset;

        protected readonly IResourceManager ResourceManager;

        /// <summary>
        /// The resource manager and feature flags must be stored before initializeComponent runs,
        /// because every is...Enabled check it makes reads _baseDialogFeatures.
        /// </summary>
        protected BaseConfigurationDialogWithDisplayableObjects(string skinId, DRAREREX.Framework.UI.Contracts.GraphicControls.SystemToolbar.ConfigurationTabs tabId, BaseDialogFeatures baseDialogFeatures)
        {
            SkinId = skinId;
            TabId = tabId;
            ResourceManager = ServiceLocator.GetInstance<IResourceManager>();
            _baseDialogFeatures = baseDialogFeatures;
            _propertyValueStatusService = new PropertyValueStatusService();

            initializeComponent();

            // Tree handlers are attached only when the TreeView flag is set, because
            // LeftSideTreeView is created only in that case.
            if (isTreeViewFeatureEnabled())
            {
                LeftSideTreeView.TreeView.BeforeSelectedNodeClear += leftSideTreeView_BeforeSelectedNodeClear;
                LeftSideTreeView.TreeView.AfterSelect += leftSideTreeView_AfterSelect;
                LeftSideTreeView.TreeView.BeforeSelect += LeftSideTreeView_BeforeSelect;
                LeftSideTreeView.TreeView.NodeMouseClick += leftSideTreeView_NodeMouseClick;
                LeftSideTreeView.TreeView.AfterExpand += treeView_AfterExpand;
                LeftSideTreeView.TreeView.AfterCollapse += treeView_AfterCollapse;
                LeftSideTreeView.TreeView.MouseDown += leftSideTreeView_MouseDown;
                LeftSideTreeView.TreeView.KeyDown += leftSideTreeView_KeyDown;

                // Drag-and-drop needs its own flag as well as the tree; without it AllowDrop stays
                // off and none of the drag events are raised.
                if ((baseDialogFeatures & BaseDialogFeatures.DragAndDrop) == BaseDialogFeatures.DragAndDrop)
                {
                    LeftSideTreeView.TreeView.AllowDrop = true;
                    LeftSideTreeView.TreeView.ItemDrag += leftSideTreeView_ItemDrag;
                    LeftSideTreeView.TreeView.DragOver += leftSideTreeView_DragOver;
                    LeftSideTreeView.TreeView.DragDrop += leftSideTreeView_DragDrop;
                }

                // The composer needs LeftSideTreeView, so it exists only when the tree feature is on.
                _treeNodeComposer = new TreeNodeComposer(LeftSideTreeView.TreeView);
                _treeNodeComposer.NodesUpdated += treeNodeComposer_NodesUpdated;
            }
        }

        /// <summary>
        /// Events raised to whoever drives the dialog. Each one is raised through CallHelper.Call
        /// with this dialog as sender.
        /// </summary>
        public event EventHandler<ItemDragEventArgs> ItemDrag;
        public event EventHandler<ItemDragOverEventArgs> ItemDragOver;
        public event EventHandler<ItemDroppedEventArgs> ItemDropped;
        public event DataEventHandler<IDisplayableObject> DisplayableObjectSelected;
        public event DataEventHandler<IDisplayableObject> DisplayableObjectDeleted;
        public event DataEventHandler<IEnumerable<IDisplayableObject>> DisplayableObjectsCollectionDeleted;
        public event EventHandler<NewDisplayableObjectRequestedEventArgs> NewDisplayableObjectRequested;
        public event DataEventHandler<IDisplayableObject> DisplayableObjectSelecting;
        public event EventHandler ApplyClicked;
        public event EventHandler CancelClicked;
        public event EventHandler<ResetConfigurationEventArgs> ResetConfiguration;
        public event EventHandler TreeUpdated;

        /// <summary>
        /// Emits true and false from showProgressBar each time IsApplyingChangesInProgress is
        /// assigned, including repeated assignments of the same value.
        /// </summary>
        public IObservable<bool> InProgress { get => _inProgress; }
        public event EventHandler SameControlVisibilityChangeRequest;
        public ISameObjectCollectionControl SameObjectCollectionControl { get; private set; }

        /// <summary>
        /// Both setters return early when the value is unchanged, so the matching On...Changed hook
        /// runs only on a real change. OnDisplayableObjectSelected relies on this by forcing both
        /// to false first.
        /// </summary>
        public void SetObjectResetEnabled(bool value)
        {
            if (_isObjectResetEnabled == value)
            {
                return;
            }

            _isObjectResetEnabled = value;
            OnObjectResetEnabledChanged();
        }

        public void SetObjectRemoveEnabled(bool value)
        {
            if (_isObjectRemoveEnabled == value)
            {
                return;
            }

            _isObjectRemoveEnabled = value;
            OnObjectRemoveEnabledChanged();
        }

        /// <summary>
        /// Depends on CreateSameObjectCollectionControls having run, since it uses
        /// _sameControlButton and SameObjectCollectionControl. The button is repositioned before it
        /// is shown, and the collection control is hidden on every real change.
        /// </summary>
        public void SetSameButtonVisibility(bool isVisible)
        {
            if (isVisible == _sameControlButton.Visible) return;

            seSameObjectCollectionControlsLocation();
            _sameControlButton.Visible = isVisible;
            SameObjectCollectionControl.Hide();
        }

        public ISearchPanel SearchPanel => LeftSideTreeView;

        public IObjectiveTreeViewWithSearch TreeViewWithSearch => LeftSideTreeView;

        /// <summary>
        /// Setting true disables the dialog and shows the progress bar; setting false re-enables
        /// it, hides the bar and puts its value back to 0. This uses _progressBar, which exists
        /// only with the Buttons feature.
        /// </summary>
        public bool IsApplyingChangesInProgress
        {
            get => _isApplyingChangesInProgress;
            set
            {
                _isApplyingChangesInProgress = value;
                IsEnabled = !value;
                showProgressBar(value);
            }
        }

        /// <summary>
        /// Backing subject for InProgress. It is never completed here.
        /// </summary>
        private readonly Subject<bool> _inProgress = new Subject<bool>();
        /// <summary>
        /// 152 x 25 is used as each button's MaximumSize, and its height of 25 is the base for the
        /// buttons panel height and for the Reset button's height.
        /// </summary>
        private readonly Size _maxButtonsSize = new Size(152, 25);

        public IDisplayableObject SelectedObject => LeftSideTreeView.TreeView.SelectedObject;

        public void InitializeObjectState()
        {
            OnObjectRemoveEnabledChanged();
            OnObjectResetEnabledChanged();
        }

        /// <summary>
        /// Usable only with the TreeView feature, because _treeNodeComposer is created only then.
        /// BeginUpdate/EndUpdate bracket the reset so the tree repaints once. Nodes and selection
        /// are cleared, the old subscription is disposed and the composer is cleaned up before the
        /// new source is subscribed.
        /// </summary>
        public virtual void Bind(IObservable<IDisplayableObjectChangeSet> source)
        {
            LeftSideTreeView.TreeView.BeginUpdate();
            try
            {
                LeftSideTreeView.TreeView.Nodes.Clear();
                LeftSideTreeView.TreeView.ClearSelectedNodes();

                _boundSource?.Dispose();
                _treeNodeComposer.Cleanup();

                // Every change set goes to the composer's Compose. A stream error is logged with
                // an empty message and ends this subscription, so nothing more is composed until
                // Bind is called again.
                _boundSource = source.Subscribe(_treeNodeComposer.Compose, ex => Log.Error(ex, ""));
            }
            finally
            {
                LeftSideTreeView.TreeView.EndUpdate();
            }
        }

        public virtual void UpdateEditingStatus(EditingStatus editingStatus)
        {
            updateApplyCancelButtonsAvailability(editingStatus);
        }

        /// <summary>
        /// Unlike the other setters here, this one wraps the change in
        /// AsyncMarshalToUIThreadIfRequired instead of setting MainPanel.Enabled directly.
        /// </summary>
        public void SetEditorControlAvailability(bool enabled)
        {
            this.AsyncMarshalToUIThreadIfRequired(() => { MainPanel.Enabled = enabled; });
        }

        public void SetToolTipAvailability(bool isToolTipAvailable)
        {
            ToolTip.Active = isToolTipAvailable;

            if (isTreeViewFeatureEnabled())
            {
                LeftSideTreeView.TreeView.ShowNodeToolTips = isToolTipAvailable;
            }
        }

        /// <summary>
        /// Does nothing if the object is already selected. Otherwise DisplayableObjectSelecting is
        /// raised with the outgoing object before the tree moves to the new one.
        /// </summary>
        public void SelectDisplayableObject(IDisplayableObject objectToSelect)
        {
            if (SelectedObject != objectToSelect)
            {
                onDisplayableObjectSelecting(SelectedObject);
                LeftSideTreeView.TreeView.SelectNodeBy(objectToSelect);
            }
        }

        public void UpdateNodeText(IDisplayableObject displayableObject)
        {
            LeftSideTreeView.TreeView.ChangeTextOfNodeWhichContains(displayableObject, displayableObject.FullDisplayName);
        }
        /// <summary>
        /// Refreshes the header only when the object equals the current selection (compared with
        /// Equals). Updates for other objects are ignored here.
        /// </summary>
        public virtual void UpdateNodeStatus(IDisplayableObject displayableObject)
        {
            if (displayableObject.Equals(SelectedObject))
            {
                UpdateDeviceHeader(displayableObject);
            }
        }

        public void UpdateTree()
        {
            LeftSideTreeView.TreeView.Invalidate();
        }

        /// <summary>
        /// The percent passes through MathHelper.FitToInterval with bounds 0 and 100, the progress
        /// bar's default range, before it is assigned.
        /// </summary>
        public void UpdateProgressBar(int percent)
        {
            _progressBar.Value = MathHelper.FitToInterval(percent, 0, 100);
        }

        /// <summary>
        /// Any creation menu still open is closed first. A new menu is shown only when the creator
        /// node is still in a tree and the menu has items. It appears just below the node: X =
        /// node's left, Y = node's bottom, in tree coordinates.
        /// </summary>
        public virtual void SetContextMenu(ContextMenuStrip menu)
        {
            var creationMenu = _creationMenu;
            if (creationMenu != null && creationMenu.Visible)
            {
                _creationMenu.Close();
            }

            if (_creatorNode.TreeView != null && menu != null && menu.Items.Count > 0)
            {
                _creationMenu = menu;
                var location = new Point(_creatorNode.Bounds.X, _creatorNode.Bounds.Bottom);
                menu.Show(LeftSideTreeView.TreeView, location);
                // Clears the multi-selection so the creator node does not remain part of a
                // selection while its menu is open.
                LeftSideTreeView.ClearSelectedNodes();
            }
        }

        protected virtual string IconPathPrefix => string.Empty;
        protected bool IsObjectRemoveEnabled => _isObjectRemoveEnabled;
        protected bool IsObjectResetEnabled => _isObjectResetEnabled;

        /// <summary>
        /// Does nothing when the Remove button was not created (no RemoveButton flag).
        /// </summary>
        protected virtual void OnObjectRemoveEnabledChanged()
        {
            if (ButtonRemove == null)
            {
                return;
            }

            ButtonRemove.Visible = IsObjectRemoveEnabled;
        }

        /// <summary>
        /// Reset is shown only when resetting is enabled, the selection is an IConfigurableObject
        /// and it offers at least one operation. The choice arrow appears only for more than one.
        /// Example: one operation shows Reset alone; three operations show Reset plus the arrow,
        /// whose menu lists all three.
        /// </summary>
        protected virtual void OnObjectResetEnabledChanged()
        {
            if (ButtonReset == null)
            {
                return;
            }

            if (IsObjectResetEnabled)
            {
                var configurable = SelectedObject as IConfigurableObject;
                if (configurable != null)
                {
                    var operations = configurable.GetResetOperations();
                    bindResetOperations(operations);
                    ButtonReset.Visible = operations?.Any() ?? false;
                    _buttonResetChoice.Visible = operations?.Count() > 1;
                    return;
                }
            }

            // Covers a disabled reset, a selection that is not configurable, and no selection;
            // both buttons are hidden.
            ButtonReset.Visible = _buttonResetChoice.Visible = false;
        }

        /// <summary>
        /// Controls are added between SuspendLayout and ResumeLayout in a fixed order. The split
        /// container comes first so MainPanel can go into Panel2; otherwise MainPanel goes straight
        /// into the dialog. The bottom-docked ButtonsPanel is added after MainPanel to the same
        /// parent.
        /// </summary>
        private void initializeComponent()
        {
            SuspendLayout();
            var panelForMainPanel = (Control)this;

            var rootColor = OemUiTuning.RootLevelColor;
            if (isLeftPanelFeatureEnabled())
            {
                createSplitContainer();
                panelForMainPanel = _splitContainer.Panel2;
                _splitContainer.Panel1.BackColor = _splitContainer.Panel2.BackColor = rootColor;
            }

            Padding = new Padding(0);
            if (isLeftPanelFeatureEnabled())
            {
                _splitContainer.Panel1.Padding = new Padding(0);
                _splitContainer.Panel2.Padding = new Padding(0);
            }

            CreateMainPanel();
            panelForMainPanel.Controls.Add(MainPanel);

            // The buttons panel exists only with Apply/Cancel or Remove. Later code that adds
            // Reset or the same-collection controls to ButtonsPanel assumes it is present.
            if (isApplyAndCancelButtonsEnabled() || isRemoveButtonEnabled())
            {
                ButtonsPanel = new NonFlickerPanel(0);
                ButtonsPanel.Dock = DockStyle.Bottom;
                panelForMainPanel.Controls.Add(ButtonsPanel);
            }


            // The left panel and the bordered container are created for either the TreeView or the
            // LeftPanel flag. The TreeView flag always implies the left panel, so
            // LeftSideTreeViewContainer exists when the tree is added to it below.
            if (isLeftPanelFeatureEnabled())
            {
                _leftPanel = new NonFlickerPanel(0);
                _splitContainer.Panel1.Controls.Add(_leftPanel);
                _leftPanel.Dock = DockStyle.Fill;

                _leftPanel.ControlAdded += leftPanel_ControlAdded;

                LeftSideTreeViewContainer = new UserControl();
                LeftSideTreeViewContainer.Dock = DockStyle.Fill;
                LeftSideTreeViewContainer.Text = string.Empty;
                LeftSideTreeViewContainer.BorderStyle = BorderStyle.FixedSingle;
                _leftPanel.Controls.Add(LeftSideTreeViewContainer);
            }

            if (isTreeViewFeatureEnabled())
            {
                // The tree gets its own empty ImageList for the AddImage... helpers and an empty
                // ContextMenu that processRightMouseButton clears and RefillContextMenu fills.
                // HideSelection is off so the selection stays visible when focus leaves the tree.
                LeftSideTreeView = new ObjectiveTreeViewWithSearch();
                LeftSideTreeView.TreeView.ImageList = new ImageList();
                LeftSideTreeView.BorderStyle = BorderStyle.None;
                LeftSideTreeView.TreeView.Name = LEFT_SIDE_TREE_VIEW_NAME;
                LeftSideTreeView.TreeView.ContextMenu = new ContextMenu();
                LeftSideTreeView.TreeView.HideSelection = false;
                LeftSideTreeView.TreeView.BorderStyle = BorderStyle.None;
                LeftSideTreeView.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                LeftSideTreeView.Dock = DockStyle.Fill;
                LeftSideTreeViewContainer.Controls.Add(LeftSideTreeView);
            }

            if (isApplyAndCancelButtonsEnabled())
            {
                _buttonCancel = new ThemeableButton(CONFIG_PANEL_BUTTON_SKIN_ID);
                _buttonCancel.Text = StringResources.Global_Cancel;
                _buttonCancel.MaximumSize = _maxButtonsSize;
                _buttonCancel.Anchor = AnchorStyles.Bottom;
                _buttonCancel.Click += buttonCancel_Click;
                ToolTip.SetToolTip(_buttonCancel, StringResources.BaseConfigurationDialog_ButtonCancel_ToolTip);
                ButtonsPanel.Controls.Add(_buttonCancel);
            }

            if (isApplyAndCancelButtonsEnabled())
            {
                ButtonApply = new ThemeableButton(CONFIG_PANEL_APPLY_BUTTON_SKIN_ID);
                ButtonApply.Text = StringResources.Global_Apply;
                ButtonApply.MaximumSize = _maxButtonsSize;
                ButtonApply.Anchor = AnchorStyles.Bottom;
                ButtonApply.Click += buttonOk_Click;
                ToolTip.SetToolTip(ButtonApply, StringResources.BaseConfigurationDialog_ButtonApply_ToolTip);
                ButtonsPanel.Controls.Add(ButtonApply);
            }

            // The progress bar is created with the Apply/Cancel pair, so showProgressBar and
            // UpdateProgressBar need that flag.
            if (isApplyAndCancelButtonsEnabled())
            {
                _progressBar = new ProgressBar();
                _progressBar.Anchor = AnchorStyles.Bottom;
                ButtonsPanel.Controls.Add(_progressBar);
            }

            if (isRemoveButtonEnabled())
            {
                ButtonRemove = new ThemeableButton(CONFIG_PANEL_BUTTON_SKIN_ID);
                ButtonRemove.Text = StringResources.Global_RemoveButtonCaption;
                ButtonRemove.MaximumSize = _maxButtonsSize;
                ButtonRemove.Anchor = AnchorStyles.Bottom;
                ButtonRemove.Click += ButtonRemove_Click;
                ButtonRemove.Name = REMOVE_BUTTON_NAME;
                ToolTip.SetToolTip(ButtonRemove, StringResources.BaseConfigurationDialog_ButtonRemove_ToolTip);
                ButtonsPanel.Controls.Add(ButtonRemove);
            }

            if (isResetButtonEnabled())
            {
                ButtonReset = new ThemeableButton(CONFIG_PANEL_BUTTON_SKIN_ID);
                ButtonReset.Text = StringResources.Global_ResetButtonCaption;
                ButtonReset.MaximumSize = _maxButtonsSize;
                ButtonReset.Anchor = AnchorStyles.Bottom;
                ButtonReset.Click += ButtonReset_Click;
                ButtonReset.Name = RESET_BUTTON_NAME;
                ToolTip.SetToolTip(ButtonReset, StringResources.BaseConfigurationDialog_ButtonReset_ToolTip);
                ButtonsPanel.Controls.Add(ButtonReset);

                // The reset-choice button is a small square next to Reset that opens
                // _contextMenuResetChoice when several reset operations exist.
                _buttonResetChoice = new ThemeableButton(CONFIG_PANEL_BUTTON_SKIN_ID);

                _contextMenuResetChoice = new ContextMenuStrip();
                ButtonsPanel.Controls.Add(_buttonResetChoice);

                // Called once now with null arguments for the first placement, then again whenever
                // Reset moves or resizes so the choice button stays attached.
                setResetChoiceBounds(null, null);
                ButtonReset.LocationChanged += setResetChoiceBounds;
                ButtonReset.SizeChanged += setResetChoiceBounds;
                _buttonResetChoice.Click += buttonResetChoice_Click;

                setContextMenuResetChoice();
            }

            if (ButtonsPanel != null)
            {
                ButtonsPanel.SizeChanged += buttonPanel_SizeChanged;
            }

            ResumeLayout();
        }

        /// <summary>
        /// Makes the choice button a square with Reset's height and places it 2 pixels inside
        /// Reset's right edge. BringToFront keeps the overlapping square drawn above Reset.
        /// Example: Reset at X 300, width 75, height 25 gives a 25 x 25 button at X 373.
        /// </summary>
        void setResetChoiceBounds(object sender, EventArgs e)
        {
            _buttonResetChoice.Size = new Size(ButtonReset.Height, ButtonReset.Height);
            _buttonResetChoice.Location = new Point(ButtonReset.Right - 2, ButtonReset.Top);
            _buttonResetChoice.BringToFront();
        }

        /// <summary>
        /// Needs ButtonsPanel and ButtonApply, so it works only with the Buttons feature. It is not
        /// called by this class. A derived dialog must call it before SetSameButtonVisibility is
        /// used.
        /// </summary>
        protected void CreateSameObjectCollectionControls()
        {
            _sameControlButton = new ThemeableButton(CONFIG_PANEL_BUTTON_SKIN_ID);

            SameObjectCollectionControl = new SameObjectCollectionControl();

            ButtonsPanel.Controls.Add(_sameControlButton);
            _sameControlButton.Visible = false;
            // The "+" button sits directly left of Apply on the same top edge. The handlers below
            // keep it there and keep it square when Apply moves, resizes, or the dialog resizes.
            _sameControlButton.Location = new Point(ButtonApply.Left - _sameControlButton.Width, ButtonApply.Top);
            _sameControlButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            _sameControlButton.Padding = new Padding(2, 3, 3, 3);
            _sameControlButton.Text = "+";


            ButtonApply.LocationChanged += (s, e) => seSameObjectCollectionControlsLocation();

            ButtonApply.SizeChanged += (s, e) =>
            {
                _sameControlButton.Size = new Size(ButtonApply.Height, ButtonApply.Height);
                seSameObjectCollectionControlsLocation();
            };
            // Positions the collection control before raising SameControlVisibilityChangeRequest,
            // so whoever shows it in response finds it already in place.
            _sameControlButton.Click += (s, e) =>
            {
                setSameObjectCollectionControlLocation();
                CallHelper.Call(this, SameControlVisibilityChangeRequest);
            };

            SameObjectCollectionControl.SizeChanged += (s, e) => setSameObjectCollectionControlLocation();

            SizeChanged += (s, e) => seSameObjectCollectionControlsLocation();
        }

        private void seSameObjectCollectionControlsLocation()
        {
            _sameControlButton.Location = new Point(ButtonApply.Left - _sameControlButton.Width, ButtonApply.Top);
            setSameObjectCollectionControlLocation();
        }

        /// <summary>
        /// Uses screen coordinates. The control's bottom edge lines up with the "+" button's top,
        /// so it opens upward from the button. Example: button top 10 and control height 120 give a
        /// panel-relative Y of -110, then converted to screen.
        /// </summary>
        private void setSameObjectCollectionControlLocation()
        {
            SameObjectCollectionControl.Location = ButtonsPanel.PointToScreen(new Point(_sameControlButton.Left, _sameControlButton.Top - SameObjectCollectionControl.Height));
        }

        private void createSplitContainer()
        {
            _splitContainer = new SplitContainer();
            _splitContainer.SplitterMoved += SplitContainer_SplitterMoved;
            Controls.Add(_splitContainer);
            _splitContainer.Dock = DockStyle.Fill;
        }

        protected virtual void SplitContainer_SplitterMoved(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// The two expand/collapse handlers copy the node's state into the object's IsExpanded.
        /// Nodes whose Tag is not an IDisplayableObject are ignored.
        /// </summary>
        void treeView_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            var displayableObject = e.Node.Tag as IDisplayableObject;
            if (displayableObject != null)
            {
                displayableObject.IsExpanded = false;
            }
        }

        void treeView_AfterExpand(object sender, TreeViewEventArgs e)
        {
            var displayableObject = e.Node.Tag as IDisplayableObject;
            if (displayableObject != null)
            {
                displayableObject.IsExpanded = true;
            }
        }

        void treeNodeComposer_NodesUpdated(object sender, EventArgs e)
        {
            CallHelper.Call(this, TreeUpdated);
        }

        /// <summary>
        /// Returns null when the tree reports no selection list. Otherwise it wraps the list in a
        /// lazy projection, so it is read again on each enumeration. Drag/drop, collection delete
        /// and reset take a ToList snapshot of it.
        /// </summary>
        protected IEnumerable<IDisplayableObject> SelectedObjects
        {
            get
            {
                var objects = LeftSideTreeView.TreeView.SelectedObjects;
                return objects == null ? null : objects.Select(item => item);
            }
        }

        private bool isRemoveButtonEnabled()
        {
            return (_baseDialogFeatures & BaseDialogFeatures.RemoveButton) == BaseDialogFeatures.RemoveButton;
        }

        private bool isResetButtonEnabled()
        {
            return _baseDialogFeatures.IsSet(BaseDialogFeatures.ResetButton);
        }

        private bool isApplyAndCancelButtonsEnabled()
        {
            return (_baseDialogFeatures & BaseDialogFeatures.Buttons) == BaseDialogFeatures.Buttons;
        }

        private bool isTreeViewFeatureEnabled()
        {
            return (_baseDialogFeatures & BaseDialogFeatures.TreeView) == BaseDialogFeatures.TreeView;
        }

        /// <summary>
        /// True when either flag is set, so a dialog can have a left panel without a tree but never
        /// a tree without a left panel.
        /// </summary>
        private bool isLeftPanelFeatureEnabled()
        {
            return (_baseDialogFeatures & BaseDialogFeatures.TreeView) == BaseDialogFeatures.TreeView ||
                   (_baseDialogFeatures & BaseDialogFeatures.LeftPanel) == BaseDialogFeatures.LeftPanel;
        }

        protected void SetSplitContainerDistance(int distance)
        {
            _splitContainer.SplitterDistance = distance;
        }

        protected virtual void UpdateDeviceHeader(IDisplayableObject displayableObject)
        {
        }

        /// <summary>
        /// The image is drawn from the bare key but stored under key + suffix. Example: key "X"
        /// with suffix "True" stores the "X" icon as "XTrue". An existing entry is kept and nothing
        /// is redrawn. A null icon is only logged.
        /// </summary>
        protected void AddImageForDisplayableObject(string key, string suffix = "")
        {
            var realKey = key + suffix;

            if (LeftSideTreeView.TreeView.ImageList.Images.ContainsKey(realKey))
            {
                return;
            }

            var image = DrawIcon(key);
            if (image != null)
            {
                LeftSideTreeView.TreeView.ImageList.Images.Add(realKey, image);
            }
            else
            {
                Log.Debug("Could not find icon with name: " + realKey);
            }
        }

        protected void ClearImages()
        {
            LeftSideTreeView.TreeView.ImageList.Images.Clear();
        }

        protected void AddImageForDisplayableObject(DisplayableObjectType objectType)
        {
            AddImageForDisplayableObject(objectType.ToString(), "");
        }

        protected void AddImagesForDisplayableObjectWithIndicators(DisplayableObjectType objectType)
        {
            AddImagesForDisplayableObjectWithIndicators(objectType.ToString());
        }

        /// <summary>
        /// Adds the plain icon under the type name, then two indicator variants under the type name
        /// plus "True" and "False", the text of the bool values.
        /// </summary>
        protected void AddImagesForDisplayableObjectWithIndicators(string objectType)
        {
            var icon = DrawIcon(objectType);

            AddImageForDisplayableObject(objectType, icon);
            addIndicators(objectType, icon);
        }

        protected void AddImagesForDisplayableObjectWithIndicators(string key, Bitmap image)
        {
            AddImageForDisplayableObject(key, image);
            addIndicators(key, image);
        }

        /// <summary>
        /// Looks up the SVG resource "DisplayableObjectType." + prefix + key. The prefix is
        /// IconPathPrefix unless isBaseResource is set. Size and color default to the tree icon
        /// style, and the resource's Bitmap is returned.
        /// </summary>
        protected Bitmap DrawIcon(string key, Color? color = null, Color? addColor = null,
            Size? size = null, bool isBaseResource = false, bool fixSvgRenderByBounds = false)
        {
            var prefix = isBaseResource ? string.Empty : IconPathPrefix;
            return ResourceManager
                .GetSvgResource(size ?? BaseStyle.TreeIconSize, $"DisplayableObjectType.{prefix}{key}", 
                    color ?? BaseStyle.TreeIconColor, addColor, fixSvgRenderByBounds).Bitmap;
        }

        protected void AddImageForDisplayableObject(string objectType, Bitmap icon, string suffix = "")
        {
            var key = objectType + suffix;
            if (!LeftSideTreeView.TreeView.ImageList.Images.ContainsKey(key))
            {
                LeftSideTreeView.TreeView.ImageList.Images.Add(key, icon);
            }
        }

        /// <summary>
        /// On Unix the SVG is redrawn into a fresh 32bpp ARGB bitmap of the state icon size, with a
        /// transparent background and shifted 2 pixels down. On other platforms the SVG bitmap is
        /// returned unchanged.
        /// </summary>
        private Bitmap drawStatusIcon(string key, Color? color = null)
        {
            if (PortabilityUtils.IsRunUnderUnix)
            {
                // avoids the error "The target device does not support the pixel format of the source image"
                // on Graphics.FromImage by drawing into a 32bpp ARGB bitmap of the state icon size.

                var svgIcon = DrawIcon(key, color, size: BaseStyle.StateIconSize, isBaseResource: true, fixSvgRenderByBounds: true);
                var bmp = new Bitmap(BaseStyle.StateIconSize.Width, BaseStyle.StateIconSize.Height, PixelFormat.Format32bppArgb);
                using (var graphics = Graphics.FromImage(bmp))
                {
                    graphics.Clear(Color.Transparent);
                    graphics.DrawImage(svgIcon, 0, 2);
                }
                return bmp;
            }

            return DrawIcon(key, color, size: BaseStyle.StateIconSize, isBaseResource: true, fixSvgRenderByBounds: true);
        }

        private void addIndicators(string objectType, Bitmap normalIcon)
        {
            var startedIcon = drawIndicator(normalIcon, true);
            AddImageForDisplayableObject(objectType, startedIcon, true.ToString());
            var stoppedIcon = drawIndicator(normalIcon, false);
            AddImageForDisplayableObject(objectType, stoppedIcon, false.ToString());
        }

        /// <summary>
        /// Copies the base icon and draws the indicator (started or stopped color) in its
        /// bottom-right corner. Example: a 16 x 16 icon with an 8 x 8 indicator gets it at (8, 8).
        /// The original image is not modified.
        /// </summary>
        private Bitmap drawIndicator(Image image, bool started)
        {
            var res = new Bitmap(image, image.Size);

            var indicatorColor = started ? BaseStyle.IndicatorStartedColor : BaseStyle.IndicatorStoppedColor;
            var indicatorIcon = DrawIcon(BaseStyle.IndicatorIconName,
                BaseStyle.IndicatorBorderColor, indicatorColor, BaseStyle.IndicatorIconSize, true);

            using (var g = Graphics.FromImage(res))
            {
                g.DrawImage(indicatorIcon, new Point(image.Size.Width - indicatorIcon.Width,
                    image.Size.Height - indicatorIcon.Height));
                return res;
            }
        }

        private void onDisplayableObjectSelecting(IDisplayableObject currentSelectedDisplayableObject)
        {
            CallHelper.Call(this, DisplayableObjectSelecting, currentSelectedDisplayableObject);
        }

        /// <summary>
        /// Returns the Processed flag that handlers set on the event args. It stays at its initial
        /// value if nobody handles the event.
        /// </summary>
        protected bool OnNewDisplayableObjectRequested(IDisplayableObject displayableObject,
            DisplayableObjectType deviceType)
        {
            var args = new NewDisplayableObjectRequestedEventArgs(displayableObject, SelectedObject, deviceType);
            CallHelper.Call(this, NewDisplayableObjectRequested, args);
            return args.Processed;
        }

        /// <summary>
        /// Hook for derived dialogs. The default reports no creatable type, so a creator node click
        /// never raises NewDisplayableObjectRequested unless it is overridden.
        /// </summary>
        protected virtual bool TryGetCreatingDisplayableObjectType(IDisplayableObject parent, out DisplayableObjectType type)
        {
            type = DisplayableObjectType.None;
            return false;
        }

        protected void ExpandNodeBy(IDisplayableObject displayableObject)
        {
            var node = LeftSideTreeView.GetNodeBy(displayableObject);
            node?.Expand();
        }

        /// <summary>
        /// Example: a 300 x 200 panel with 10-pixel padding on every side gives 280 x 180. If the
        /// padding uses up either dimension, Size.Empty is returned instead of a zero or negative
        /// size.
        /// </summary>
        protected Size MainPanelClientSize
        {
            get
            {
                var height = MainPanel.Height - MainPanel.Padding.Vertical;
                var width = MainPanel.Width - MainPanel.Padding.Horizontal;
                return (width > 0 && height > 0) ? new Size(width, height) : Size.Empty;
            }
        }

        /// <summary>
        /// Clears the flag on the outgoing object before the tree drops its selected nodes, so
        /// IsSelected does not stay set on an object that is no longer selected.
        /// </summary>
        private void leftSideTreeView_BeforeSelectedNodeClear(object sender, EventArgs e)
        {
            if (SelectedObject != null)
            {
                SelectedObject.IsSelected = false;
            }
        }

        /// <summary>
        /// Only ObjectiveNode items with a Tag start a drag. The ItemDrag handlers see the whole
        /// selection and decide through IsOperationAvailable. The node itself is the drag data,
        /// allowing Copy or Move.
        /// </summary>
        private void leftSideTreeView_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
        {
            var node = e.Item as ObjectiveNode<IDisplayableObject>;
            if (node != null && node.Tag != null)
            {
                var args = new ItemDragEventArgs(SelectedObjects);
                onItemDrag(args);
                if (args.IsOperationAvailable)
                {
                    LeftSideTreeView.TreeView.DoDragDrop(node, DragDropEffects.Copy | DragDropEffects.Move);
                }
            }
        }

        /// <summary>
        /// Drag coordinates come in screen space and are converted to tree-client space before
        /// hit-testing. Hovering over empty space or over a node without an IDisplayableObject
        /// raises nothing. The original DragEventArgs is passed on so handlers can set the drop
        /// effect.
        /// </summary>
        private void leftSideTreeView_DragOver(object sender, DragEventArgs e)
        {
            var targetPoint = LeftSideTreeView.TreeView.PointToClient(new Point(e.X, e.Y));
            var targetObject = LeftSideTreeView.TreeView.GetNodeAt(targetPoint)?.Tag as IDisplayableObject;

            if (targetObject != null)
            {
                onItemDragOver(new ItemDragOverEventArgs(SelectedObjects, targetObject, e));
            }
        }

        /// <summary>
        /// Raised only when dropped onto a node holding an IDisplayableObject. The selection is
        /// copied to a list so handlers get a fixed set even if the tree changes while they run.
        /// </summary>
        private void leftSideTreeView_DragDrop(object sender, DragEventArgs e)
        {
            var targetPoint = LeftSideTreeView.TreeView.PointToClient(new Point(e.X, e.Y));
            var targetObject = LeftSideTreeView.TreeView.GetNodeAt(targetPoint)?.Tag as IDisplayableObject;

            if (targetObject != null)
            {
                var droppedObjects = SelectedObjects.ToList();
                onItemDropped(new ItemDroppedEventArgs(droppedObjects, targetObject));
            }
        }

        private void onItemDrag(ItemDragEventArgs args)
        {
            CallHelper.Call(this, ItemDrag, args);
        }

        private void onItemDragOver(ItemDragOverEventArgs args)
        {
            CallHelper.Call(this, ItemDragOver, args);
        }

        private void onItemDropped(ItemDroppedEventArgs args)
        {
            CallHelper.Call(this, ItemDropped, args);
        }

        protected virtual void OnTreeViewKeyDown(KeyEventArgs e)
        {
        }

        protected virtual void OnApply()
        {
            CallHelper.Call(this, ApplyClicked);
        }

        protected virtual void OnCancel()
        {
            CallHelper.Call(this, CancelClicked);
        }

        /// <summary>
        /// Status icons for property grids and tree state icons are redrawn from the current skin.
        /// base.OnSkinApplied runs last, after these resources are in place.
        /// </summary>
        protected override void OnSkinApplied()
        {
            _propertyValueStatusService.ErrorIcon = DrawIcon("errorKey_small", size: BaseStyle.PropertyStatusIconSize, isBaseResource: true, fixSvgRenderByBounds: true);
            _propertyValueStatusService.ModifiedIcon = DrawIcon("modifiedKey_small", BaseStyle.PropertyStatusIconColor, size: BaseStyle.PropertyStatusIconSize, isBaseResource: true, fixSvgRenderByBounds: true);

            if (isTreeViewFeatureEnabled())
            {
                LeftSideTreeView.TreeView.ItemHeight = BaseStyle.TreeItemHeight;
                LeftSideTreeView.TreeView.ImageList.ImageSize = BaseStyle.TreeIconSize;

                //state icons are not visible in case checkboxes is set to true
                if (!LeftSideTreeView.TreeView.CheckBoxes && LeftSideTreeView.TreeView.StateImageList == null)
                {
                    // The state image list is built only once, because the null check skips it on
                    // later skin changes. It holds the keys "modifiedKey" and "errorKey", and only
                    // the modified icon gets the tree icon color.
                    var iconList = new ImageList();
                    iconList.Images.Add("modifiedKey", drawStatusIcon("modifiedKey", color: BaseStyle.TreeIconColor));
                    iconList.Images.Add("errorKey", drawStatusIcon("errorKey"));
                    LeftSideTreeView.TreeView.StateImageList = iconList;
                }
            }

            if (_buttonResetChoice != null)
            {
                _buttonResetChoice.Icon = ResourceManager.GetSvgResource(BaseStyle.ButtonResetIconSize,
                    BaseStyle.ButtonResetIconName, BaseStyle.ButtonResetIconColor).Bitmap;
            }

            base.OnSkinApplied();
        }

        protected void PlaceControlOnTheMainPanel(Control control, Control leftControl, Control topControl)
        {
            PlaceControlOnTheMainPanel(control, control.Size, control.Padding, leftControl, topControl);
        }

        /// <summary>
        /// Guard throws if BaseStyle is null. The control gets its size and padding, then is placed
        /// to the right of leftControl and below topControl, or at the default padding when either
        /// is null.
        /// </summary>
        protected void PlaceControlOnTheMainPanel(Control control, Size controlSize, Padding controlPadding, Control leftControl, Control topControl)
        {
            Guard.ArgumentNotNull(BaseStyle, nameof(BaseStyle));
            
            control.Padding = controlPadding;
            control.Size = controlSize;

            // A hidden neighbour does not push the control along; the control takes the
            // neighbour's own Left/Top instead. Example: a visible leftControl with Right 120 and
            // left padding 8 gives X 128; the same control hidden at Left 40 gives X 40.
            var left = leftControl != null ? (leftControl.Visible ? leftControl.Right + BaseStyle.DefaultPaddingForDialogControls.Left : leftControl.Left) : BaseStyle.DefaultPaddingForDialogControls.Left / 2;
            var top = topControl != null ? (topControl.Visible ? topControl.Bottom + BaseStyle.DefaultPaddingForDialogControls.Top : topControl.Top) : BaseStyle.DefaultPaddingForDialogControls.Top;

            control.Location = new Point(left, top);
        }

        /// <summary>
        /// The site gives the property grid two services. One is the status service that
        /// PropertyGrid queries through IPropertyValueUIService for value glyphs (error/modified
        /// icons from OnSkinApplied). The other is a refresh-request service bound to that grid.
        /// </summary>
        protected void AssignPropertyGridSite(string propertyGridName, IComponent propertyGrid)
        {
            var site = new PropertyGridSite(propertyGridName, propertyGrid);
            site.AddService<IPropertyValueUIService>(_propertyValueStatusService);
            site.AddService<IPropertyGridRefreshRequest>(new PropertyGridRefreshRequest(propertyGrid));

            propertyGrid.Site = site;
        }

        /// <summary>
        /// Handlers added here are run by the shared status service for every property grid sited
        /// through AssignPropertyGridSite.
        /// </summary>
        protected void RegisterPropertyStatusCustomizingHandler(PropertyValueUIHandler handler)
        {
            _propertyValueStatusService.AddPropertyValueUIHandler(handler);
        }

        private void clearTreeViewSelection()
        {
            LeftSideTreeView.TreeView.ClearSelectedNodes();
        }

        protected virtual void ButtonRemove_Click(object sender, EventArgs e)
        {
            if (SelectedObject != null)
            {
                onDisplayableObjectDeleted(SelectedObject);
            }
        }

        /// <summary>
        /// A creator node is recognised only by its node type,
        /// ObjectiveNode&lt;TreeCreatorNode&gt;; enabled comes from its Tag. Any other node reports
        /// false for both.
        /// </summary>
        protected bool IsCreatorNode(TreeNode treeNode, out bool enabled)
        {
            var creatorNode = treeNode as ObjectiveNode<TreeCreatorNode>;
            if (creatorNode != null)
            {
                enabled = creatorNode.Tag.Enabled;
                return true;
            }
            enabled = false;
            return false;
        }

        /// <summary>
        /// Apply is enabled, red and bold only for Changed. Any status other than Unchanged enables
        /// Cancel, so a status between the two can allow Cancel without Apply. The Reset* calls put
        /// the inherited color and font back.
        /// </summary>
        private void updateApplyCancelButtonsAvailability(EditingStatus editingStatus)
        {
            var isChanged = editingStatus == EditingStatus.Changed;
            if (ButtonApply != null)
            {
                if (isChanged)
                {
                    ButtonApply.Enabled = true;
                    ButtonApply.ForeColor = Color.Red;
                    ButtonApply.Font = new Font(ButtonApply.Font, FontStyle.Bold);
                }
                else
                {
                    ButtonApply.Enabled = false;
                    ButtonApply.ResetForeColor();
                    ButtonApply.ResetFont();
                }
                ButtonApply.Enabled = isChanged;
            }
            if (_buttonCancel != null)
            {
                _buttonCancel.Enabled = editingStatus != EditingStatus.Unchanged;
            }
        }
        private void onDisplayableObjectDeleted(IDisplayableObject displayableObject)
        {
            CallHelper.Call(this, DisplayableObjectDeleted, displayableObject);
        }

        protected void OnDisplayableObjectCollectionDeleted()
        {
            var displayableObjects = SelectedObjects.ToList();
            CallHelper.Call(this, DisplayableObjectsCollectionDeleted, displayableObjects);
        }

        protected void OnResetConfiguration(IReadOnlyList<string> operationIds)
        {
            var displayableObjects = SelectedObjects.ToList();
            CallHelper.Call(this, ResetConfiguration, new ResetConfigurationEventArgs(displayableObjects, operationIds));
        }

        /// <summary>
        /// Runs the operation whose ID bindResetOperations stored in the button's Tag. A sender
        /// that is not a WinForms Button, or a Tag that is not a non-empty string, does nothing.
        /// </summary>
        protected virtual void ButtonReset_Click(object sender, EventArgs e)
        {
            if (!(sender is System.Windows.Forms.Button button))
            {
                return;
            }
            onResetConfigurationByTag(button.Tag);
        }

        void buttonCancel_Click(object sender, EventArgs e)
        {
            OnCancel();
        }

        void buttonOk_Click(object sender, EventArgs e)
        {
            OnApply();
        }

        protected virtual void RefillContextMenu(TreeNode clickedNode)
        { }

        /// <summary>
        /// The tree's context menu is emptied on every right click, including clicks on empty
        /// space, so old entries never carry over. The outgoing object is announced before the
        /// selection moves to the clicked node.
        /// </summary>
        private void processRightMouseButton(TreeNode clickedNode)
        {
            LeftSideTreeView.TreeView.ContextMenu.MenuItems.Clear();

            if (clickedNode == null)
            {
                return;
            }

            var clickedItem = LeftSideTreeView.TreeView.GetObjectByNode(clickedNode);

            if (SelectedObject != clickedItem)
            {
                onDisplayableObjectSelecting(SelectedObject);
            }

            // Right-clicking inside a multi-selection keeps it; right-clicking outside it clears
            // it so the menu refers only to the clicked item.
            if (SelectedObjects != null && !SelectedObjects.Contains(clickedItem))
            {
                clearTreeViewSelection();
            }

            // Setting SelectedNode goes through the BeforeSelect/AfterSelect handlers above, so
            // selection events fire as for a left click.
            LeftSideTreeView.TreeView.SelectedNode = clickedNode;

            if (clickedItem != null)
            {
                RefillContextMenu(clickedNode);
            }
        }

        /// <summary>
        /// Padding is split so the gap between the tree and the main panel is half a padding on
        /// each side: the left panel's right padding and MainPanel's left padding are both halved.
        /// The appearance setter is applied after realignment, inside the same layout suspension.
        /// </summary>
        protected override void RealignDialogControls()
        {
            SuspendLayout();

            var padding = BaseStyle.DefaultPaddingForDialogControls;

            if (isLeftPanelFeatureEnabled())
            {
                _leftPanel.Padding = new Padding(padding.Left, padding.Top, padding.Right / 2, padding.Bottom);
            }

            MainPanel.Padding = new Padding(padding.Left/2, padding.Top, padding.Right , padding.Bottom);

            if (isApplyAndCancelButtonsEnabled())
            {
                ButtonsPanel.Padding = padding;
            }

            if (isLeftPanelFeatureEnabled() && BaseStyle != null)
            {
                setSplitContainerConstraints(BaseStyle.LeftPanelInitialWidth, BaseStyle.MainPanelMinWidth,
                    BaseStyle.LeftPanelMinWidth, BaseStyle.MainPanelMinWidth);
            }

            RealignButtons();

            ServiceLocator.GetInstance<DRAREREX.Framework.UI.Contracts.IWinFormControlAppearanceSetter>().SetAppearance(this);

            ResumeLayout();
        }

        /// <summary>
        /// Lays buttons out right to left from x. Example with panel width 600, padding right 10,
        /// margin right 3 and button width 100: x = 487 for Cancel. With margin horizontal 6, Apply
        /// goes 106 further left, the progress bar 100 more, then Remove and Reset 106 each.
        /// </summary>
        protected void RealignButtons()
        {
            var x = 0;
            var y = 0;

            if (isApplyAndCancelButtonsEnabled() || isRemoveButtonEnabled())
            {
                // Height is the maximum button height (25) plus vertical button margins; y then
                // bottom-aligns a 25-pixel button inside the panel's padding.
                ButtonsPanel.Height = _maxButtonsSize.Height + BaseStyle.DefaultMarginForButtons.Vertical;
                x = ButtonsPanel.Width - ButtonsPanel.Padding.Right - BaseStyle.DefaultMarginForButtons.Right - BaseStyle.DefaultSizeForButtons.Width;
                y = ButtonsPanel.Height - ButtonsPanel.Padding.Bottom - BaseStyle.DefaultMarginForButtons.Bottom - _maxButtonsSize.Height;
            }

            if (isApplyAndCancelButtonsEnabled())
            {
                _buttonCancel.Margin = BaseStyle.DefaultMarginForButtons;
                _buttonCancel.Size = BaseStyle.DefaultSizeForButtons;
                // A non-zero right offset moves Cancel left by that offset. Apply and the progress
                // bar are then chained off Cancel's position instead of x.
                _buttonCancel.Location = RightAlignmentOffset != 0
                    ? new Point(x - RightAlignmentOffset + BaseStyle.DefaultMarginForButtons.Right - BaseStyle.DefaultPaddingForDialogControls.Left / 2, y)
                    : new Point(x, y);

                ButtonApply.Margin = BaseStyle.DefaultMarginForButtons;
                ButtonApply.Size = BaseStyle.DefaultSizeForButtons;
                x -= BaseStyle.DefaultMarginForButtons.Horizontal + BaseStyle.DefaultSizeForButtons.Width;
                ButtonApply.Location = RightAlignmentOffset != 0
                    ? new Point(_buttonCancel.Location.X - (BaseStyle.DefaultMarginForButtons.Horizontal + BaseStyle.DefaultSizeForButtons.Width), y)
                    : new Point(x, y);

                // The progress bar is half a button high, placed a quarter of 25 (integer
                // division: 6) below y so it is centred against the buttons. Each realignment sets
                // it hidden.
                _progressBar.Size = new Size(BaseStyle.DefaultSizeForButtons.Width - 2 * BaseStyle.DefaultMarginForButtons.Horizontal, BaseStyle.DefaultSizeForButtons.Height / 2);
                _progressBar.Margin = BaseStyle.DefaultMarginForButtons;
                x -= BaseStyle.DefaultSizeForButtons.Width;
                _progressBar.Location = RightAlignmentOffset != 0
                    ? new Point(ButtonApply.Location.X - (BaseStyle.DefaultMarginForButtons.Horizontal + _progressBar.Size.Width), y + _maxButtonsSize.Height / 4)
                    : new Point(x, y + _maxButtonsSize.Height / 4);
                _progressBar.Visible = false;
            }

            if (isRemoveButtonEnabled())
            {
                ButtonRemove.Margin = BaseStyle.DefaultMarginForButtons;
                ButtonRemove.Size = BaseStyle.DefaultSizeForButtons;
                x -= BaseStyle.DefaultMarginForButtons.Horizontal + BaseStyle.DefaultSizeForButtons.Width;
                // With a left offset, Math.Min keeps Remove at or left of its computed x, so the
                // offset can only pull it left.
                ButtonRemove.Location = LeftAlignmentOffset != 0
                    ? new Point(Math.Min(LeftAlignmentOffset + BaseStyle.DefaultPaddingForDialogControls.Left - 2, x), y)
                    : new Point(x, y);
            }

            if (isResetButtonEnabled())
            {
                ButtonReset.Margin = BaseStyle.DefaultMarginForButtons;
                // Reset is 25 pixels narrower than a normal button and 25 high, which leaves room
                // for the 25 x 25 choice square that setResetChoiceBounds attaches to its right
                // edge.
                ButtonReset.Size = new Size(BaseStyle.DefaultSizeForButtons.Width - _maxButtonsSize.Height, _maxButtonsSize.Height);
                x -= BaseStyle.DefaultMarginForButtons.Horizontal + BaseStyle.DefaultSizeForButtons.Width;
                ButtonReset.Location = LeftAlignmentOffset != 0
                    ? new Point(Math.Min(LeftAlignmentOffset - BaseStyle.DefaultSizeForButtons.Width, x), y)
                    : new Point(x, y);
            }
        }

        /// <summary>
        /// Only the larger of each width pair sets the container width. The splitter distance and
        /// Panel1's minimum are fixed at 190 and 150 whatever the arguments are; only
        /// panel2MinWidth is applied as passed.
        /// </summary>
        private void setSplitContainerConstraints(int panel1Width, int panel2Width, int panel1MinWidth, int panel2MinWidth)
        {
            SuspendLayout();    // suspend/resume is VERY! important when to setting SplitContainer properties, otherwise exception occurs

            var newPanel1MinSize = Math.Max(panel1Width, panel1MinWidth);
            var newPanel2MinSize = Math.Max(panel2Width, panel2MinWidth);

            // Both minimums are zeroed before width and distance change, because SplitContainer
            // throws when a new width or SplitterDistance conflicts with the current minimum
            // sizes.
            _splitContainer.Panel1MinSize = 0;
            _splitContainer.Panel2MinSize = 0;
            _splitContainer.Width = newPanel1MinSize + newPanel2MinSize;
            _splitContainer.SplitterDistance = 190;

            // min width set later because widths after constructor and final widths are different
            _splitContainer.Panel1MinSize = 150;
            _splitContainer.Panel2MinSize = panel2MinWidth;

            ResumeLayout();
        }

        private void leftPanel_ControlAdded(object sender, ControlEventArgs e)
        {
        }

        /// <summary>
        /// [Conditional("DEBUG")] removes every call to this method from builds without the DEBUG
        /// symbol.
        /// </summary>
        [Conditional("DEBUG")]
        private void verifyPanelConsistency()
        {
            var fillNumber = 0;
            foreach (Control control in _leftPanel.Controls)
            {
                if (control.Dock == DockStyle.Fill)
                {
                    fillNumber++;
                }
            }
        }

        /// <summary>
        /// Node clicks are handled by NodeMouseClick. This handler covers only presses on empty
        /// tree space, passing a null node so a right click just empties the context menu.
        /// </summary>
        private void leftSideTreeView_MouseDown(object sender, MouseEventArgs e)
        {
            var node = LeftSideTreeView.TreeView.GetNodeAt(e.Location);
            if (node != null)
            {
                return;
            }

            processTreeClick(e.Button, null);
        }

        private void leftSideTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            processTreeClick(e.Button, e.Node);
        }

        private void processTreeClick(MouseButtons button, TreeNode node)
        {
            if (button == MouseButtons.Right)
            {
                processRightMouseButton(node);
            }
        }

        private void leftSideTreeView_KeyDown(object sender, KeyEventArgs e)
        {
            OnTreeViewKeyDown(e);
        }

        /// <summary>
        /// The subject is notified first, then the bar is shown or hidden. Hiding puts the value
        /// back to 0 so the next run starts empty.
        /// </summary>
        private void showProgressBar(bool value)
        {
            _inProgress.OnNext(value);
            _progressBar.Visible = value;
            if (!value)
            {
                _progressBar.Value = 0;
            }
        }

        private void buttonPanel_SizeChanged(object sender, EventArgs e)
        {
            RealignButtons();
        }

        /// <summary>
        /// Both flags are forced false before DisplayableObjectSelected is raised. A handler that
        /// turns either back on therefore always causes a real change, so the Remove/Reset
        /// visibility and reset operations are recomputed for the new object.
        /// </summary>
        protected virtual void OnDisplayableObjectSelected(IDisplayableObject displayableObject)
        {
            SetObjectRemoveEnabled(false);
            SetObjectResetEnabled(false);

            CallHelper.Call(this, DisplayableObjectSelected, displayableObject);
            UpdateDeviceHeader(displayableObject);
        }

        /// <summary>
        /// Creator nodes never take part in object selection. An enabled one records the current
        /// selection for AfterSelect to restore; a disabled one is cancelled. Either way the
        /// current object's IsSelected is cleared.
        /// </summary>
        protected virtual void LeftSideTreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (e.Node == null)
            {
                return;
            }

            bool enabled;
            if (IsCreatorNode(e.Node, out enabled))
            {
                if (enabled)
                {
                    _beforeSelectNode = LeftSideTreeView.SelectTreeNode;
                }
                else
                {
                    e.Cancel = true;
                }
                deselectTreeNode();
                return;
            }

            // A node named "LOADING_NODE" can never be selected.
            if (e.Node.Name == "LOADING_NODE")
            {
                e.Cancel = true;
                return;
            }

            deselectTreeNode();
            onDisplayableObjectSelecting(SelectedObject);
        }

        /// <summary>
        /// For an enabled creator node, a handler that processes the creation request ends the
        /// handling here, and the creator node stays selected for SetContextMenu. Otherwise the
        /// earlier selection is restored and handling continues as for a normal node.
        /// </summary>
        private void leftSideTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node == null)
            {
                return;
            }

            bool enabled;
            if (IsCreatorNode(e.Node, out enabled))
            {
                if (!enabled)
                {
                    return;
                }

                _creatorNode = e.Node;
                var parent = GetDisplayableObjectFrom(e.Node.Parent);
                DisplayableObjectType deviceType;
                if (TryGetCreatingDisplayableObjectType(parent, out deviceType))
                {
                    if (OnNewDisplayableObjectRequested(parent, deviceType))
                    {
                        return;
                    }
                }
                LeftSideTreeView.SelectTreeNode = _beforeSelectNode;
            }

            // Sets IsSelected on the object now selected. BeforeSelect cleared it on the previous
            // one.
            if (SelectedObject != null)
            {
                SelectedObject.IsSelected = true;
            }

            OnDisplayableObjectSelected(SelectedObject);
        }

        protected IDisplayableObject GetDisplayableObjectFrom(TreeNode node)
        {
            return node?.Tag as IDisplayableObject;
        }

        private void deselectTreeNode()
        {
            if (SelectedObject != null)
            {
                SelectedObject.IsSelected = false;
            }
        }

        /// <summary>
        /// Old menu items are unhooked and removed, and the default ID is cleared first, so an
        /// empty or null operation list leaves Reset with no target.
        /// </summary>
        private void bindResetOperations(IEnumerable<ResetConfigurationOperation> operations)
        {
            _contextMenuResetChoice.Items.ForEach(menuItem => menuItem.As<ToolStripMenuItem>().Click -= resetOperation_Click);
            _contextMenuResetChoice.Items.Clear();
            ButtonReset.Tag = null;

            if (operations == null || !operations.Any())
            {
                return;
            }

            // Menu items are built only when there is a choice. Each item carries its operation ID
            // in Tag for resetOperation_Click.
            if (operations.Count() > 1)
            {
                operations.ForEach(operation =>
                {
                    var menuItem = new ToolStripMenuItem(operation.DisplayName);
                    menuItem.ForeColor = ButtonReset.ForeColor;
                    menuItem.Tag = operation.OperationId;
                    menuItem.Click += resetOperation_Click;
                    _contextMenuResetChoice.Items.Add(menuItem);
                });
            }

            // The comparison with default(...) detects that no operation is marked IsDefault, and
            // then the first one is used. Example: three operations, none default, puts the first
            // one's ID on Reset.
            var defaultResetConfigurationOperation = operations.FirstOrDefault(operation => operation.IsDefault);
            if (defaultResetConfigurationOperation.Equals(default(ResetConfigurationOperation)))
            {
                defaultResetConfigurationOperation = operations.First();
            }

            ButtonReset.Tag = defaultResetConfigurationOperation.OperationId;
            OnResetOperationsBound(operations, defaultResetConfigurationOperation);
        }

        protected virtual void OnResetOperationsBound(IEnumerable<ResetConfigurationOperation> operations, ResetConfigurationOperation defaultOperation)
        { }

        /// <summary>
        /// The menu is hidden before the reset is raised so it does not stay open while handlers
        /// run.
        /// </summary>
        private void resetOperation_Click(object sender, EventArgs e)
        {
            var menuItem = sender as ToolStripMenuItem;
            if (menuItem == null)
            {
                return;
            }
            if (_contextMenuResetChoice.Visible)
            {
                _contextMenuResetChoice.Hide();
            }
            onResetConfigurationByTag(menuItem.Tag);
        }

        /// <summary>
        /// Null or empty IDs are ignored. The same-collection button is hidden before the reset
        /// event fires, so CreateSameObjectCollectionControls must have run. The event carries the
        /// whole current selection together with this single ID.
        /// </summary>
        private void onResetConfigurationByTag(object tag)
        {
            var operationId = tag as string;
            if (operationId == null || operationId.IsNullOrEmpty())
            {
                return;
            }
            SetSameButtonVisibility(false);
            // reset will be applied to the specific device
            // later, if need to allow applying this operation to ALL selected devices (like we have for configurations)
            // we may simpler pass SelectedObjects to extend the scope of operation to all selected objects
            OnResetConfiguration(new[] { operationId });
        }

        private void setContextMenuResetChoice()
        {
            _contextMenuResetChoice.Margin = new Padding(3);
            _contextMenuResetChoice.Name = nameof(_contextMenuResetChoice);
            _contextMenuResetChoice.ShowImageMargin = false;
            _contextMenuResetChoice.AutoSize = true;
            _contextMenuResetChoice.ForeColor = ButtonReset.ForeColor;
            _contextMenuResetChoice.BackColor = OemUiTuning.ControlBackColor;
        }

        /// <summary>
        /// The menu is resized to its preferred size and shown with a negative Y equal to its
        /// height, so its bottom edge sits on Reset's top edge and it opens upward.
        /// </summary>
        private void buttonResetChoice_Click(object sender, EventArgs e)
        {
            SetSameButtonVisibility(false);
            _contextMenuResetChoice.ForeColor = ButtonReset.ForeColor;
            _contextMenuResetChoice.Size = _contextMenuResetChoice.GetPreferredSize(System.Drawing.Size.Empty);
            _contextMenuResetChoice.Show(ButtonReset, new System.Drawing.Point(0, -_contextMenuResetChoice.Height));
        }
    }
}
