/*
 * Serves as the device configuration dialog: a tree of devices on the left and, on the right, one
 * editing pane per kind of displayable object, of which only one is visible at a time.
 * InitializeControl maps an object type to its pane and setSelectedControl swaps the visible pane
 * and realigns the bottom buttons to the grid's edge. In monitoring (folder) view a toolbar and
 * keyboard shortcuts drive cut, copy, paste, new group and delete. Cut and copy fill a shared
 * buffer and mark each object's CopyPasteState, and paste is only raised as PasteGroupRequested
 * for other code to carry out. Skin application sizes the toolbar buttons, loads their normal and
 * disabled bitmaps and rebuilds the tree's image list, which the icon swapping relies on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SystemToolbar;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDevicesView;
using DRAREREX.Framework.UI.GraphicControls.SystemToolbar;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.WinFormControls.Button;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.Controls;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDeviceControlls;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using Logicalobjects = DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using UIFrameConfigResources = DRAREREX.Framework.UI.LocalizableResources.StringResources;
using ConfigurationDialogShowMode = DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.ConfigurationDialogShowMode;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog
{
    public partial class DeviceConfigurationDialog : BaseConfigurationDialogWithPreview, IDeviceConfigurationDialog
    {
        /// <summary>
        /// Image keys passed to DrawIcon in OnSkinApplied to build LicenseFeatureTypeIcon and
        /// LicenseFeatureTypeErrorIcon.
        /// </summary>
        public const string LICENSE_FEATURE_TYPE_IMAGE_KEY = "LicenseFeature";
        public const string LICENSE_FEATURE_TYPE_ERROR_IMAGE_KEY = "LicenseFeatureError";

        #region Fields

        /// <summary>
        /// Supplies the handler registered in the constructor and gets its icon from Style whenever
        /// a skin is applied.
        /// </summary>
        private readonly PropertyStatusCustomizer _propertyStatusCustomizer;
        /// <summary>
        /// Every pane that derives from GridControl, filled by initializeComponent; these panes get
        /// BaseStyle, Style and a property grid site as a group. The domain, unattached host and
        /// discovered device panes are not in it.
        /// </summary>
        private readonly IList<GridControl> _gridControls;
        /// <summary>
        /// Toolbar bitmaps keyed by button Name plus "_normal" or "_disabled", e.g.
        /// "_cutGroupButton_disabled"; the add button's Name is "_addGroupButton", so its keys use
        /// that spelling.
        /// </summary>
        private Dictionary<string, Bitmap> icons = new Dictionary<string, Bitmap>();

        /// <summary>
        /// The cut/copy clipboard: the objects last cut or copied, each also marked through its
        /// CopyPasteState until the buffer is cleared.
        /// </summary>
        private List<IDisplayableObject> _bufferedObjects;

        /// <summary>
        /// The one pane now visible in MainPanel, or null when the last chosen object type had no
        /// pane.
        /// </summary>
        private UserControl _selectedControl;
        private bool _showUnallocatedDevicesOnly;
        private Bitmap _allDevicesIcon;
        private Bitmap _unallocatedDevicesIcon;
        #endregion

        #region Ctors
        /// <summary>
        /// The order matters: the list and ControlsFactory must exist before initializeComponent
        /// adds panes to the list and passes the factory to two of them, and the six toolbar
        /// buttons must exist because initializeComponent only names them and wires their Click
        /// events.
        /// </summary>
        public DeviceConfigurationDialog(string skinId, IUIControlsFactory controlsFactory, IFrameTimer frameTimer)
            :base(skinId, ConfigurationTabs.DeviceConfiguration, BaseDialogFeatures.Default, controlsFactory, frameTimer)
        {
            _gridControls = new List<GridControl>();
            ControlsFactory = controlsFactory;

            _cutGroupButton = new ThemeableButton(CONFIG_PANEL_BUTTON_SKIN_ID);
            _copyGroupButton = new ThemeableButton(CONFIG_PANEL_BUTTON_SKIN_ID);
            _pasteGroupButton = new ThemeableButton(CONFIG_PANEL_BUTTON_SKIN_ID);
            _addNewGroupButton = new ThemeableButton(CONFIG_PANEL_BUTTON_SKIN_ID);
            _deleteButton = new ThemeableButton(CONFIG_PANEL_BUTTON_SKIN_ID);
            _showUnallocatedDevicesButton = new ThemeableButton(CONFIG_PANEL_BUTTON_SKIN_ID);

            initializeComponent(frameTimer);
            // Keeps the right-aligned buttons clear of the camera pane's button holder.
            RightAlignmentOffset = _cameraControl.ButtonsHolderWidth;

            _microphoneControl.DevicePreview = DevicePreview;
            CreateSameObjectCollectionControls();
            // Needs the filled _gridControls, so it can only run after initializeComponent.
            assignPropertyGridSite();

            _propertyStatusCustomizer = new PropertyStatusCustomizer();
            RegisterPropertyStatusCustomizingHandler(
                _propertyStatusCustomizer.NeedManualAdjustmentStatusHandler);

            LeftSideTreeViewContainer.Text = StringResources.DeviceConfiguration_LeftGroupTitle;
            _bufferedObjects = new List<IDisplayableObject>();
            // Pushes the current BaseStyle to every grid pane now that the list is filled.
            setBaseStyle();
            // With nothing selected yet this takes the early path in UpdateCommandAvailability,
            // which disables delete, copy, cut and paste.
            UpdateCommandAvailability(CommandAvailabilityParameterObject.AllDisabled);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // A preview control with no parent is not in the form's control tree, so disposing
                // the form would not reach it; it is disposed here instead.
                if (_videoPreview.Parent == null)
                    DevicePreview.Control.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Properties
        
        public ICameraControl CameraControl
        {
            get { return _cameraControl; }
        }

        public IMicrophoneControl MicrophoneControl
        {
            get { return _microphoneControl; }
        }

        public INotifierControl NotifierControl
        {
            get { return _notifierControl; }
        }

        public ITestButtonControl TestButtonControl
        {
            get { return _testButtonControl; }
        }

        public IIoDeviceChannelControl IoDeviceChannelControl
        {
            get { return _ioDeviceChannelControl; }
        }

        public ITelemetryControl TelemetryControl
        {
            get { return _telemetryControl; }
        }

        public ITextEventSourceControl TextEventSourceControl
        {
            get { return _textEventSourceControl; }
        }

        public ISensorControl SensorControl
        {
            get { return _sensorControl; }
        }

        public IHostControl HostControl
        {
            get { return _hostControl; }
        }

        /// <summary>
        /// Typed as object, so callers get the domain pane without an interface.
        /// </summary>
        public object DomainControl
        {
            get { return _domainControl; }
        }

        public IUnattachedHostControl UnattachedHostControl
        {
            get { return _unattachedHostControl; }
        }

        public IGridControl GridControl
        {
            get { return _gridControl; }
        }

        public IUIControlsFactory ControlsFactory { get; }

        public IDiscoveredIpDeviceManager DiscoveredIpDevisesManager
        {
            get { return _discoveredIpDeviceManager; }
        }

        public IVideoPreview VideoPreview
        {
            get { return _videoPreview; }
        }

        public IDeviceConfigurationDialogStyle Style { get; set; }

        public ConfigurationDialogShowMode ShowMode { get; private set; }

        /// <summary>
        /// Passes straight through to the tree view inside LeftSideTreeView.
        /// </summary>
        public bool MultiSelect
        {
            get { return LeftSideTreeView.TreeView.MultiSelect; }
            set { LeftSideTreeView.TreeView.MultiSelect = value; }
        }

        public bool ShowUnallocatedDevicesOnly
        {
            get { return _showUnallocatedDevicesOnly; }
            // The early return skips redrawing when the value is unchanged. The setter only swaps
            // the icon; ShowUnallocatedDevicesOnlyChanged is raised by the button click handler,
            // not here.
            set
            {
                if (_showUnallocatedDevicesOnly == value)
                    return;
                _showUnallocatedDevicesOnly = value;
                setShowUnallocatedDevicesButtonIcon();
            }
        }

        public Bitmap HostIcon { get; private set; }
        public Bitmap LicenseFeatureTypeIcon { get; private set; }
        public Bitmap LicenseFeatureTypeErrorIcon { get; private set; }

        public override IConfigurationDialogStyle BaseStyle
        {
            get
            {
                return base.BaseStyle;
            }
            // Re-applies the new style to all grid panes right away, since they keep their own
            // BaseStyle.
            set
            {
                base.BaseStyle = value;
                setBaseStyle();
            }
        }
        #endregion

        #region DRAREREX.Framework.UI.Contracts.ConfigurationPanel.DeviceConfigurationDialog.IDeviceConfigurationDialog Members
        /// <summary>
        /// Picks the pane for the type and makes it the visible one. A type with no case leaves
        /// control null, so the current pane is hidden and none is shown; several types share a
        /// pane, e.g. RelayOutput, Notifier and Antennas all use the notifier pane.
        /// </summary>
        public void InitializeControl(DisplayableObjectType displayableObjectType)
        {
            UserControl control = null;

            switch (displayableObjectType)
            {
                case DisplayableObjectType.Host:
                    control = _hostControl;
                    break;

                case DisplayableObjectType.Unit:
                    control = _cameraControl;
                    break;

                case DisplayableObjectType.UnattachedHost:
                case DisplayableObjectType.VirtualHOst:
                    control = _unattachedHostControl;
                    break;

                case DisplayableObjectType.Domain:
                    control = _domainControl;
                    break;

                case DisplayableObjectType.SensorInput:
                    control = _sensorControl;
                    break;

                case DisplayableObjectType.Microphone:
                    control = _microphoneControl;
                    break;

                case DisplayableObjectType.Discovered_Ip_Device:
                    control = _discoveredIpDeviceManager;
                    break;

                case DisplayableObjectType.RelayOutput:
                case DisplayableObjectType.Notifier:
                case DisplayableObjectType.Antennas:
                    control = _notifierControl;
                    break;

                case DisplayableObjectType.TestButton:
                    control = _testButtonControl;
                    break;

                case DisplayableObjectType.IoDeviceChannel:
                    control = _ioDeviceChannelControl;
                    break;

                case DisplayableObjectType.DeviceOutput:
                    control = _deviceNodeControl;
                    break;

                case DisplayableObjectType.Telemetry:
                    control = _telemetryControl;
                    break;

                case DisplayableObjectType.TextEventSource:
                    control = _textEventSourceControl;
                    break;

                case DisplayableObjectType.DeviceGroup:
                case DisplayableObjectType.MetadataStream:
                case DisplayableObjectType.Placeholder:
                case DisplayableObjectType.Raid:
                case DisplayableObjectType.UnattachedUnit:
                case DisplayableObjectType.DiscoverComponentsFolder:
                case DisplayableObjectType.GateDescriptor:
                case DisplayableObjectType.CrossswitchInput:
                case DisplayableObjectType.CrossswitchOutput:
                case DisplayableObjectType.CrossswitchMatrix:
                case DisplayableObjectType.Gate:
                case DisplayableObjectType.CrossOutputFolder:
                case DisplayableObjectType.CrossInputFolder:
                case DisplayableObjectType.CrossOutputMatrix:
                case DisplayableObjectType.CrossInputMatrix:
                case DisplayableObjectType.CrossLockoutGroup:
                case DisplayableObjectType.CrossSwitchGate:
                case DisplayableObjectType.OnvifSettings:
                case DisplayableObjectType.LogicDeviceGroup:
                    control = _gridControl;
                    break;
            }

            // The shared generic grid is shown for many folder and group types, so its grid is
            // switched on each time it is chosen.
            if (control == _gridControl)
                _gridControl.GridVisible = true;

            setSelectedControl(control);
        }

        public event DataEventHandler<object> AddHostToDomainRequest;
        #endregion

        public void ClearSelectedNodes()
        {
            TreeViewWithSearch.ClearSelectedNodes();
        }

        #region ConfigurationDialogView Members

        public event EventHandler SwitchToDeviceViewRequested;
        public event EventHandler SwitchToFolderViewRequested;
        public event DataEventHandler<PasteCameraGroupEventArgs> PasteGroupRequested;
        public event EventHandler ShowUnallocatedDevicesOnlyChanged;

        #endregion

        #region Methods

        /// <summary>
        /// The show-unallocated toggle is enabled and disabled together with the view switcher.
        /// </summary>
        public void SetDeviceFolderSwitcherEnabled(bool enabled)
        {
            _deviceOrFolderSwitcher.Enabled = enabled;
            _showUnallocatedDevicesButton.Enabled = enabled;
        }

        /// <summary>
        /// The BaseStyle setter calls this too, and a call that comes before the constructor has
        /// created the list would otherwise throw, hence the null guard.
        /// </summary>
        private void setBaseStyle()
        {
            if (_gridControls == null)
                return;
            _gridControls.ForEach(control => control.BaseStyle = BaseStyle);
        }
        public void SetApplyButtonText(string text)
        {
            ButtonApply.Text = text;
        }
        /// <summary>
        /// Maps the availability flags onto the toolbar buttons and then swaps each button's icon
        /// to match its new state. The delete button follows the cut flag, and paste also needs
        /// isPasteOperationAllow to agree.
        /// </summary>
        public void UpdateCommandAvailability(CommandAvailabilityParameterObject commandAvailability)
        {
            // With no selected object the four object commands are disabled and the method
            // returns; the add button and the icons are left as they are on this path.
            if (SelectedObject == null)
            {
                _deleteButton.Enabled = _copyGroupButton.Enabled = _cutGroupButton.Enabled = _pasteGroupButton.Enabled = false;
                return;
            }

            _addNewGroupButton.Enabled = commandAvailability.IsAddGroupButtonEnabled;
            _copyGroupButton.Enabled = commandAvailability.IsCopyGroupButtonEnabled;
            _cutGroupButton.Enabled = commandAvailability.IsCutGroupButtonEnabled;
            _pasteGroupButton.Enabled = commandAvailability.IsPastGroupButtonEnabled && isPasteOperationAllow();
            _deleteButton.Enabled = commandAvailability.IsCutGroupButtonEnabled;
            setActionBackgroundImage();
        }
        /// <summary>
        /// Relabels the remove button for servers: for Host and DomainHost it reads as excluding
        /// the server from the domain, for all other types it is the plain remove caption. The cut
        /// button is then enabled exactly when removal is.
        /// </summary>
        protected override void OnObjectRemoveEnabledChanged()
        {
            if (ButtonRemove == null)
                return;

            base.OnObjectRemoveEnabledChanged();
            if (SelectedObject?.Type == DisplayableObjectType.DomainHost
                || SelectedObject?.Type == DisplayableObjectType.Host)
            {
                ButtonRemove.Text = StringResources.HostTypeDescriptor_ExcludeServer;
                ToolTip.SetToolTip(ButtonRemove,
                    StringResources.DeviceConfiguration_RemoveHostFromDomainMenuItem_Text);
            }
            else
            {
                ButtonRemove.Text = StringResources.Global_RemoveButtonCaption;
                ToolTip.SetToolTip(ButtonRemove,
                    StringResources.BaseConfigurationDialog_ButtonRemove_ToolTip);
            }
            _cutGroupButton.Enabled = IsObjectRemoveEnabled;
        }

        /// <summary>
        /// Expects SelectedObject to be set. For ACFA types the reset button reads as Load and its
        /// tooltip shows the default operation's name; for every other type it keeps the reset
        /// caption and tooltip.
        /// </summary>
        protected override void OnResetOperationsBound(IEnumerable<Logicalobjects.ResetConfigurationOperation> operations, Logicalobjects.ResetConfigurationOperation defaultOperation)
        {
            if (isAcfaDevice(SelectedObject.Type))
            {
                ButtonReset.Text = StringResources.Global_Load;
                ToolTip.SetToolTip(ButtonReset, defaultOperation.DisplayName);
            }
            else
            {
                ButtonReset.Text = StringResources.Global_ResetButtonCaption;
                ToolTip.SetToolTip(ButtonReset, StringResources.BaseConfigurationDialog_ButtonReset_ToolTip);
            }
        }

        /// <summary>
        /// Runs after the base has applied the skin: toolbar sizes and bitmaps first, then the tree
        /// image list, then icons drawn from it. Style-driven parts are skipped while Style is
        /// null.
        /// </summary>
        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();
            setControlStyle();
            fillImageList();

            HostIcon = DrawIcon(DisplayableObjectType.Host.ToString());
            LicenseFeatureTypeErrorIcon = DrawIcon(LICENSE_FEATURE_TYPE_ERROR_IMAGE_KEY);
            LicenseFeatureTypeIcon = DrawIcon(LICENSE_FEATURE_TYPE_IMAGE_KEY);

            if (Style != null)
            {
                _propertyStatusCustomizer.NeedManualAdjustmentStatusIcon = Style.IpDevicePropertyNeedManualAdjustmentIcon;
                _discoveredIpDeviceManager.SetStyle(Style);
                setStyle();
            }

            _deviceOrFolderSwitcher.ResetColors();
            // Re-applies the splitter position, in pixels, after the skin change.
            SetSplitContainerDistance(255);
        }
        /// <summary>
        /// Gives every grid pane's property grid a site with an empty name; the camera pane also
        /// has a second grid for stream properties, which gets one as well.
        /// </summary>
        private void assignPropertyGridSite()
        {
            foreach (var control in _gridControls)
            {
                AssignPropertyGridSite(string.Empty, control.Grid);
            }

            AssignPropertyGridSite(string.Empty, _cameraControl.Grid);
            AssignPropertyGridSite(string.Empty, _cameraControl.StreamPropertyGrid);
        }
        /// <summary>
        /// Choosing the pane already shown does nothing. Otherwise the old pane is hidden and the
        /// new one fills MainPanel inside its padding: for an 800x600 panel with 10 px padding on
        /// each side, Padding.Size is 20x20, so the pane is placed at (10,10) with size 780x580.
        /// </summary>
        private void setSelectedControl(UserControl control)
        {
            if (_selectedControl == control)
                return;

            if (_selectedControl != null)
                _selectedControl.Visible = false;
            _selectedControl = control;
            if (_selectedControl != null)
            {
                _selectedControl.Bounds = new Rectangle(
                   new Point(MainPanel.Padding.Left, MainPanel.Padding.Top),
                   MainPanel.Size - MainPanel.Padding.Size);
                _selectedControl.Visible = true;
                correctLeftButtonsOffset();
            }
        }
        // the grid width could be changed for different type of devices
        private void correctLeftButtonsOffset()
        {
            // Only grid panes move the left buttons: the offset becomes the grid's right edge plus
            // the style's right padding, so buttons line up after the grid.
            var grid = _selectedControl as GridControl;
            if (grid != null)
            {
                LeftAlignmentOffset = grid.Grid.Right + BaseStyle.DefaultPaddingForDialogControls.Right;
                RealignButtons();
            }
        }

        private void setStyle()
        {
            foreach (GridControl gridControl in _gridControls)
            {
                gridControl.Style = Style;
            }
        }

        /// <summary>
        /// Moving the splitter can change the grid's width, so the button offset is recomputed.
        /// </summary>
        protected override void SplitContainer_SplitterMoved(object sender, EventArgs e)
        {
            correctLeftButtonsOffset();
        }
        /// <summary>
        /// Whatever the parent, new objects are created as DeviceOutput, and the method always
        /// reports success.
        /// </summary>
        protected override bool TryGetCreatingDisplayableObjectType(IDisplayableObject parent,
            out DisplayableObjectType type)
        {
            type = DisplayableObjectType.DeviceOutput;
            return true;
        }
        /// <summary>
        /// Hides the buttons shared by same-type selections before the selected collection is
        /// deleted.
        /// </summary>
        protected override void ButtonRemove_Click(object sender, EventArgs e)
        {
            SetSameButtonVisibility(false);
            OnDisplayableObjectCollectionDeleted();
        }
        /// <summary>
        /// Only panes that derive from BaseConfigurationControl have a header; for other panes
        /// nothing is updated.
        /// </summary>
        protected override void UpdateDeviceHeader(IDisplayableObject displayableObject)
        {
            var configurationControl = _selectedControl as BaseConfigurationControl;
            if (configurationControl != null)
                configurationControl.SetHeaderText(displayableObject);
        }
        /// <summary>
        /// Applying, like cancelling below, empties the clipboard and unmarks its objects, then
        /// redraws a visible grid pane.
        /// </summary>
        protected override void OnApply()
        {
            base.OnApply();
            clearBufferedObjects();
            refreshGrid();
        }
        protected override void OnCancel()
        {
            base.OnCancel();
            clearBufferedObjects();
            refreshGrid();
        }

        /// <summary>
        /// RefreshView is called only when the visible pane is a grid pane; for any other pane, or
        /// none, nothing happens.
        /// </summary>
        private void refreshGrid()
        {
            (_selectedControl as GridControl)?.RefreshView(true);
        }

        /// <summary>
        /// Shortcuts only work outside device view. Each action still checks its own button's state
        /// or paste rule, so keys and toolbar obey the same availability.
        /// </summary>
        protected override void OnTreeViewKeyDown(KeyEventArgs e)
        {
            if (ShowMode == ConfigurationDialogShowMode.DeviceView)
                return;

            switch (e.KeyCode)
            {
                case Keys.Delete:
                    // Shift+Delete only cuts; a plain Delete goes to the delete check below.
                    if (e.Shift)
                        onCutGroupRequested();
                    else if (ButtonRemove.Visible || ShowMode == ConfigurationDialogShowMode.MonitoringView && _deleteButton.Enabled)
                        OnDisplayableObjectCollectionDeleted();
                    break;

                case Keys.X:
                    if (e.Control)
                        onCutGroupRequested();
                    break;

                case Keys.C:
                    if (e.Control)
                        onCopyGroupRequested();
                    break;

                case Keys.V:
                    if (e.Control)
                        onPasteGroupRequested();
                    break;

                // Ctrl+Insert copies, Shift+Insert pastes and a plain Insert adds a group; with
                // Ctrl and Shift both held, Control is tested first, so it copies.
                case Keys.Insert:
                    if (e.Control)
                        onCopyGroupRequested();
                    else if (e.Shift)
                        onPasteGroupRequested();
                    else
                        addGroupRequested();
                    break;
            }
        }

        protected override string IconPathPrefix { get { return "DeviceConfiguration."; } }
        #endregion

        #region Private methods

        /// <summary>
        /// Each buffered object's CopyPasteState returns to None before the list is emptied, so no
        /// object stays marked as cut or copied.
        /// </summary>
        private void clearBufferedObjects()
        {
            _bufferedObjects.ForEach(o => o.CopyPasteState = DragDropEffects.None);
            _bufferedObjects.Clear();
        }
        #region ConfigurationDialogShowModeClicked

        /// <summary>
        /// A click on the mode already active is ignored.
        /// </summary>
        private void deviceOrFolderSwitcher_ShowModeClicked(object sender, DataEventArgs<ConfigurationDialogShowMode> e)
        {
            if (e.Data != ShowMode)
            {
                ShowMode = e.Data;
                _deviceOrFolderSwitcher.SetActiveItem(ShowMode);
                onSwitchToViewRequests();
            }
        }
        /// <summary>
        /// The dialog is disabled and the tree container's layout suspended while the handlers
        /// switch the tree, then both are restored. The toolbar is shown only in monitoring view,
        /// and entering that view starts with an empty clipboard.
        /// </summary>
        private void onSwitchToViewRequests()
        {
            LeftSideTreeViewContainer.SuspendLayout();
            IsEnabled = false;
            switch (ShowMode)
            {
                case ConfigurationDialogShowMode.DeviceView:
                    _toolBarContainer.Visible = false;
                    CallHelper.Call(SwitchToDeviceViewRequested, this);
                    break;
                case ConfigurationDialogShowMode.MonitoringView:
                    _toolBarContainer.Visible = true;
                    CallHelper.Call(SwitchToFolderViewRequested, this);
                    clearBufferedObjects();
                    break;
            }
            IsEnabled = true;
            LeftSideTreeViewContainer.ResumeLayout();
        }
        #endregion
        /// <summary>
        /// Needs both styles, since it reads BaseStyle for sizes and is called from OnSkinApplied
        /// before the Style check there; the icons are loaded at that same button size.
        /// </summary>
        private void setControlStyle()
        {
            if (Style == null || BaseStyle == null)
                return;

            _copyGroupButton.Size = BaseStyle.TopLeftButtonSize;
            _cutGroupButton.Size = BaseStyle.TopLeftButtonSize;
            _pasteGroupButton.Size = BaseStyle.TopLeftButtonSize;
            _addNewGroupButton.Size = BaseStyle.TopLeftButtonSize;
            _deleteButton.Size = BaseStyle.TopLeftButtonSize;
            _showUnallocatedDevicesButton.Size = BaseStyle.TopLeftButtonSize;

            loadToolBarIcons();
        }

        /// <summary>
        /// The image list is cleared first so a repeated skin change starts from an empty list, and
        /// tree updates are batched between BeginUpdate and EndUpdate. Some types get a plain image
        /// and others a set with indicators, and a few entries use string keys instead of object
        /// types.
        /// </summary>
        private void fillImageList()
        {
            LeftSideTreeView.TreeView.BeginUpdate();
            ClearImages();

            AddImageForDisplayableObject(DisplayableObjectType.Host);
            AddImageForDisplayableObject("UnavailableHost", string.Empty);

            AddImagesForDisplayableObjectWithIndicators(DisplayableObjectType.Telemetry);
            AddImagesForDisplayableObjectWithIndicators(DisplayableObjectType.Unit);
            AddImagesForDisplayableObjectWithIndicators(ComponentType.GPSDevice.ToString());
            AddImagesForDisplayableObjectWithIndicators(ComponentType.GPSMap.ToString());
            AddImagesForDisplayableObjectWithIndicators(ComponentType.ZktecoDevice.ToString());
            AddImagesForDisplayableObjectWithIndicators(DisplayableObjectType.MetadataStream);
            AddImagesForDisplayableObjectWithIndicators(DisplayableObjectType.RemoteDevice);
            AddImagesForDisplayableObjectWithIndicators(DisplayableObjectType.GateDescriptor);
            AddImagesForDisplayableObjectWithIndicators(DisplayableObjectType.TextEventSource);
            AddImagesForDisplayableObjectWithIndicators(DisplayableObjectType.Microphone);
            AddImagesForDisplayableObjectWithIndicators(DisplayableObjectType.SensorInput);
            AddImagesForDisplayableObjectWithIndicators(DisplayableObjectType.TestButton);
            AddImagesForDisplayableObjectWithIndicators(DisplayableObjectType.IoDeviceChannel);
            AddImagesForDisplayableObjectWithIndicators(DisplayableObjectType.DeviceOutput);
            AddImagesForDisplayableObjectWithIndicators(DisplayableObjectType.Placeholder);
            AddImagesForDisplayableObjectWithIndicators(DisplayableObjectType.Raid);
            AddImagesForDisplayableObjectWithIndicators(DisplayableObjectType.RelayOutput);
            AddImagesForDisplayableObjectWithIndicators(DisplayableObjectType.LogicDeviceGroup);
            AddImagesForDisplayableObjectWithIndicators(DisplayableObjectType.Notifier);
            AddImagesForDisplayableObjectWithIndicators(DisplayableObjectType.Antennas);

            AddImageForDisplayableObject(DisplayableObjectType.DiscoverComponentsFolder);
            AddImageForDisplayableObject(DisplayableObjectType.Discovered_Ip_Device);
            AddImageForDisplayableObject(DisplayableObjectType.VirtualHOst);
            AddImageForDisplayableObject(DisplayableObjectType.UnattachedHost);
            AddImageForDisplayableObject(DisplayableObjectType.UnattachedUnit);
            AddImageForDisplayableObject(DisplayableObjectType.DeviceGroup);
            AddImageForDisplayableObject(DisplayableObjectType.Domain);
            AddImageForDisplayableObject(DisplayableObjectType.Crossswitch);
            AddImageForDisplayableObject(DisplayableObjectType.SinglePropertyUpdateGroup);
            AddImageForDisplayableObject(DisplayableObjectType.RuleGroup);
            AddImagesForDisplayableObjectWithIndicators(DisplayableObjectType.CrossswitchInput);
            AddImagesForDisplayableObjectWithIndicators(DisplayableObjectType.CrossswitchOutput);
            AddImagesForDisplayableObjectWithIndicators(DisplayableObjectType.CrossswitchMatrix);
            AddImagesForDisplayableObjectWithIndicators(DisplayableObjectType.Gate);
            AddImagesForDisplayableObjectWithIndicators(DisplayableObjectType.CrossOutputFolder);
            AddImagesForDisplayableObjectWithIndicators(DisplayableObjectType.CrossInputFolder);
            AddImagesForDisplayableObjectWithIndicators(DisplayableObjectType.CrossOutputMatrix);
            AddImagesForDisplayableObjectWithIndicators(DisplayableObjectType.CrossInputMatrix);
            AddImagesForDisplayableObjectWithIndicators(DisplayableObjectType.CrossLockoutGroup);
            AddImagesForDisplayableObjectWithIndicators(DisplayableObjectType.CrossSwitchGate);
            AddImagesForDisplayableObjectWithIndicators(DisplayableObjectType.OnvifSettings);
            AddImageForDisplayableObject("CreatorNode", string.Empty);

            LeftSideTreeView.TreeView.EndUpdate();
        }

        /// <summary>
        /// The ACFA unit and its device units (controller, loops, readers, ...), whose reset loads their configuration.
        /// </summary>
        private static bool isAcfaDevice(DisplayableObjectType type)
        {
            // Every ACFA type listed returns true; any other type returns false.
            switch (type)
            {
                case DisplayableObjectType.Acfa:
                case DisplayableObjectType.ACFA:
                case DisplayableObjectType.AcfaController:
                case DisplayableObjectType.AcfaLoop:
                case DisplayableObjectType.AcfaReader:
                case DisplayableObjectType.AcfaSensor:
                case DisplayableObjectType.AcfaRelay:
                case DisplayableObjectType.AcfaLock:
                case DisplayableObjectType.AcfaArea:
                case DisplayableObjectType.AcfaGroupArea:
                case DisplayableObjectType.AcfaFence:
                case DisplayableObjectType.AcfaMultiplier:
                case DisplayableObjectType.AcfaUndefined:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Each action button gets two SVG renders at the toolbar size, the disabled one tinted
        /// with the disabled color. The show-unallocated button instead gets one icon per filter
        /// state. The current icons are then applied.
        /// </summary>
        private void loadToolBarIcons()
        {
            var resourceManager = ServiceLocator.GetInstance<IResourceManager>();

            // Keys are built from the button's Name, so setActionBackgroundImage must use the same
            // Name to find them.
            void createIcon(ThemeableButton button, string resourceName)
            {
                icons.Add(button.Name + "_normal",
                    resourceManager.GetSvgResource(BaseStyle.TopLeftButtonSize, resourceName, null).Bitmap);
                icons.Add(button.Name + "_disabled",
                    resourceManager.GetSvgResource(BaseStyle.TopLeftButtonSize,
                        resourceName, OemUiTuning.ButtonDisabledColorFrom).Bitmap);
            }
            createIcon(_cutGroupButton, "Button.Cut");
            createIcon(_copyGroupButton, "Button.Copy");
            createIcon(_pasteGroupButton, "Button.Paste");
            createIcon(_addNewGroupButton, "Button.NewGroup");
            createIcon(_deleteButton, "Button.Delete");

            _allDevicesIcon = resourceManager.GetSvgResource(BaseStyle.TopLeftButtonSize, "Button.DevicesInFolder", null).Bitmap;
            _unallocatedDevicesIcon = resourceManager.GetSvgResource(BaseStyle.TopLeftButtonSize,
                "Button.DevicesOutFolder", null).Bitmap;

            setActionBackgroundImage();
            setShowUnallocatedDevicesButtonIcon();
        }

        /// <summary>
        /// Paste needs a non-empty buffer, exactly one selected target, a target that is not itself
        /// buffered and is not inside any buffered object's subtree, which would paste an object
        /// into itself.
        /// </summary>
        private bool isPasteOperationAllow()
        {
            if (_bufferedObjects.Any() == false ||
                SelectedObjects.Count() != 1 ||
                _bufferedObjects.Contains(SelectedObject))
                return false;

            if (_bufferedObjects.Count(item => item.GetAllChildDisplayableObjectCollection().Contains(SelectedObject)) > 0)
                return false;

            // prohibit move devices to the "All devices" folder
            var configurableObject = SelectedObject as IConfigurableObject;
            // Example: buffering a camera and a group and selecting a group directly under Root
            // fails here, because the camera is not a DeviceGroup; buffering groups only passes.
            if (configurableObject != null && 
                (SelectedObject.Type == DisplayableObjectType.DeviceGroup &&
                configurableObject.Parent?.Type == DisplayableObjectType.Root) &&
                _bufferedObjects.Any(item=>!(item.Type == DisplayableObjectType.DeviceGroup)))
                return false;

            return true;
        }

        /// <summary>
        /// Picks each action button's bitmap by its current Enabled state; it reads icons by key,
        /// so it can only run after loadToolBarIcons has filled them.
        /// </summary>
        private void setActionBackgroundImage()
        {
            void setBitmap(ThemeableButton button)
            {
                button.Icon = icons[button.Name + (button.Enabled ? "_normal" : "_disabled")];
                button.Invalidate();
            }

            setBitmap(_addNewGroupButton);
            setBitmap(_copyGroupButton);
            setBitmap(_cutGroupButton);
            setBitmap(_pasteGroupButton);
            setBitmap(_deleteButton);
        }

        private void setShowUnallocatedDevicesButtonIcon()
        {
            // Shows the unallocated icon while filtering and the all-devices icon otherwise;
            // before the icons are loaded both are null.
            _showUnallocatedDevicesButton.Icon = ShowUnallocatedDevicesOnly ? _unallocatedDevicesIcon : _allDevicesIcon;
            _showUnallocatedDevicesButton.Invalidate();
        }

        /// <summary>
        /// Does nothing while cutting is disabled. Otherwise the old buffer is unmarked first, then
        /// the current selection becomes the buffer, marked Move.
        /// </summary>
        private void onCutGroupRequested()
        {
            if (!_cutGroupButton.Enabled)
                return;

            clearBufferedObjects();
            _bufferedObjects = SelectedObjects.ToList();
            _bufferedObjects.ForEach(o => o.CopyPasteState = DragDropEffects.Move);
        }
        /// <summary>
        /// Does nothing while copying is disabled; otherwise the selection becomes the buffer,
        /// marked Copy.
        /// </summary>
        private void onCopyGroupRequested()
        {
            if (!_copyGroupButton.Enabled)
                return;

            _bufferedObjects = SelectedObjects.ToList();
            _bufferedObjects.ForEach(o => o.CopyPasteState = DragDropEffects.Copy);
        }
        /// <summary>
        /// The buffer is not cleared after paste, so the same objects can be pasted again. Paste is
        /// skipped when nothing handles PasteGroupRequested.
        /// </summary>
        private void onPasteGroupRequested()
        {
            if (!isPasteOperationAllow())
                return;

            if (PasteGroupRequested != null)
            {
                if (SelectedObject != null && _bufferedObjects != null)
                {

                    var args = new PasteCameraGroupEventArgs(_bufferedObjects, SelectedObject);
                    CallHelper.Call(PasteGroupRequested, this, args);
                    // Opens the target node so the pasted objects can be seen.
                    ExpandNodeBy(SelectedObject);
                }
            }
        }
        #endregion
        #region Event handlers

        private void addGroup_ButtonClick(object sender, EventArgs e)
        {
            addGroupRequested();
        }

        private void addGroupRequested()
        {
            // Kept before the request, so the node expanded afterwards is the one selected when
            // the command was given, even if the request changes the selection.
            var selectedObject = SelectedObject;

            OnNewDisplayableObjectRequested(SelectedObject, DisplayableObjectType.DeviceGroup);
            ExpandNodeBy(selectedObject);
        }

        private void copyGroup_ButtonClick(object sender, EventArgs e)
        {
            onCopyGroupRequested();
        }

        private void cutGroup_ButtonClick(object sender, EventArgs e)
        {
            onCutGroupRequested();
        }

        private void pasteGroupButton_Click(object sender, EventArgs e)
        {
            onPasteGroupRequested();
        }

        private void deleteButton_Click(object sender, EventArgs e)
        {
            OnDisplayableObjectCollectionDeleted();
        }

        /// <summary>
        /// Flips the filter, which also swaps the button icon, and then tells listeners to reload
        /// the tree.
        /// </summary>
        private void showUnallocatedDevicesButton_Click(object sender, EventArgs e)
        {
            ShowUnallocatedDevicesOnly = !ShowUnallocatedDevicesOnly;
            CallHelper.Call(ShowUnallocatedDevicesOnlyChanged, this);
        }

        private void addHostToDomain_Click(object sender, EventArgs e)
        {
            // Sends the unattached host pane as the event data.
            CallHelper.Call(AddHostToDomainRequest, this, _unattachedHostControl);
        }
        #endregion
    }
}
