using System;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDevicesView;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.WinFormControls.Button;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDeviceControlls;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.Controls;
using DRAREREX.Framework.UI.Contracts.Factories;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog
{
    partial class DeviceConfigurationDialog
    {
        private System.ComponentModel.IContainer components = null;
        private CameraControl _cameraControl;
        private GridControl _gridControl;
        private SensorControl _sensorControl;
        private MicrophoneControl _microphoneControl;
        private NotifierControl _notifierControl;
        private TestButtonControl _testButtonControl;
        private IoDeviceChannelControl _ioDeviceChannelControl;
        private DeviceNodeControl _deviceNodeControl;
        private TelemetryControl _telemetryControl;
        private HostControl _hostControl;
        private TextEventSourceControl _textEventSourceControl;
        private DomainControl _domainControl;
        private UnattachedHostControl _unattachedHostControl;
        private DiscoveredIpDeviceManager _discoveredIpDeviceManager;

        // toolbar
        private TableLayoutPanel _toolBarContainer;
        private FlowLayoutPanel _toolBarPanel;
        private FlowLayoutPanel _showUnallocatedDevicesPanel;

        private ThemeableButton _cutGroupButton;
        private ThemeableButton _copyGroupButton;
        private ThemeableButton _pasteGroupButton;
        private ThemeableButton _addNewGroupButton;
        private ThemeableButton _deleteButton;
        private ThemeableButton _showUnallocatedDevicesButton;

        private VideoPreview _videoPreview;

        private DeviceOrFolderSwitcher _deviceOrFolderSwitcher;
        private void initializeComponent(IFrameTimer frameTimer)
        {
            this.components = new System.ComponentModel.Container();
            _hostControl = new HostControl();
            _hostControl.Visible = false;
            _hostControl.Dock = DockStyle.Fill;
            _gridControls.Add(_hostControl);
            this.MainPanel.Controls.Add(_hostControl);

            _cameraControl = new CameraControl();
            _cameraControl.Visible = false;
            _cameraControl.Dock = DockStyle.Fill;
            _gridControls.Add(_cameraControl);
            this.MainPanel.Controls.Add(_cameraControl);

            _gridControl = new GridControl();
            _gridControl.Visible = false;
            _gridControl.Dock = DockStyle.Fill;
            _gridControls.Add(_gridControl);
            this.MainPanel.Controls.Add(_gridControl);

            _sensorControl = new SensorControl();
            _sensorControl.Visible = false;
            _sensorControl.Dock = DockStyle.Fill;
            _gridControls.Add(_sensorControl);
            this.MainPanel.Controls.Add(_sensorControl);

            _microphoneControl = new MicrophoneControl();
            _microphoneControl.Visible = false;
            _microphoneControl.Dock = DockStyle.Fill;
            _gridControls.Add(_microphoneControl);
            this.MainPanel.Controls.Add(_microphoneControl);

            _notifierControl = new NotifierControl();
            _notifierControl.Visible = false;
            _notifierControl.Dock = DockStyle.Fill;
            _gridControls.Add(_notifierControl);
            this.MainPanel.Controls.Add(_notifierControl);

            _testButtonControl = new TestButtonControl();
            _testButtonControl.Visible = false;
            _testButtonControl.Dock = DockStyle.Fill;
            _gridControls.Add(_testButtonControl);
            this.MainPanel.Controls.Add(_testButtonControl);

            _ioDeviceChannelControl = new IoDeviceChannelControl();
            _ioDeviceChannelControl.Visible = false;
            _ioDeviceChannelControl.Dock = DockStyle.Fill;
            _gridControls.Add(_ioDeviceChannelControl);
            this.MainPanel.Controls.Add(_ioDeviceChannelControl);

            _deviceNodeControl = new DeviceNodeControl();
            _deviceNodeControl.Visible = false;
            _deviceNodeControl.Dock = DockStyle.Fill;
            _gridControls.Add(_deviceNodeControl);
            this.MainPanel.Controls.Add(_deviceNodeControl);

            _telemetryControl = new TelemetryControl();
            _telemetryControl.Visible = false;
            _telemetryControl.Dock = DockStyle.Fill;
            _gridControls.Add(_telemetryControl);
            this.MainPanel.Controls.Add(_telemetryControl);

            _textEventSourceControl = new TextEventSourceControl(ControlsFactory, frameTimer);
            _textEventSourceControl.Visible = false;
            _textEventSourceControl.Dock = DockStyle.Fill;
            _gridControls.Add(_textEventSourceControl);
            this.MainPanel.Controls.Add(_textEventSourceControl);

            _domainControl = new DomainControl();
            _domainControl.Visible = false;
            _domainControl.Dock = DockStyle.Fill;
            this.MainPanel.Controls.Add(_domainControl);

            _unattachedHostControl = new UnattachedHostControl();
            _unattachedHostControl.Visible = false;
            _unattachedHostControl.Dock = DockStyle.Fill;
            _unattachedHostControl.AddHostToDomainButtonClick += addHostToDomain_Click;
            this.MainPanel.Controls.Add(_unattachedHostControl);

            _discoveredIpDeviceManager = new DiscoveredIpDeviceManager(ControlsFactory);
            _discoveredIpDeviceManager.Visible = false;
            _discoveredIpDeviceManager.Dock = DockStyle.Fill;
            this.MainPanel.Controls.Add(_discoveredIpDeviceManager);

            _videoPreview = new VideoPreview(DevicePreview);
            _cutGroupButton.Name = "_cutGroupButton";
            _cutGroupButton.Click += new System.EventHandler(cutGroup_ButtonClick);
            this.ToolTip.SetToolTip(this._cutGroupButton, global::DRAREREX.Framework.UI.LocalizableResources.StringResources.DeviceConfigurationDialog_Group_Cut);
            
            _copyGroupButton.Name = "_copyGroupButton";
            _copyGroupButton.Click += new System.EventHandler(copyGroup_ButtonClick);
            this.ToolTip.SetToolTip(this._copyGroupButton, global::DRAREREX.Framework.UI.LocalizableResources.StringResources.DeviceConfigurationDialog_Group_Copy);
           
            _pasteGroupButton.Name = "_pasteGroupButton";
            _pasteGroupButton.Click += new System.EventHandler(pasteGroupButton_Click);
            this.ToolTip.SetToolTip(this._pasteGroupButton, global::DRAREREX.Framework.UI.LocalizableResources.StringResources.DeviceConfigurationDialog_Group_Paste);
            
            _addNewGroupButton.Name = "_addGroupButton";
            _addNewGroupButton.Click += new System.EventHandler(addGroup_ButtonClick);
            this.ToolTip.SetToolTip(this._addNewGroupButton, global::DRAREREX.Framework.UI.LocalizableResources.StringResources.DeviceConfigurationDialog_Group_Add);

            _deleteButton.Name = "_deleteButton";
            _deleteButton.Click += new System.EventHandler(deleteButton_Click);
            this.ToolTip.SetToolTip(this._deleteButton, global::DRAREREX.Framework.UI.LocalizableResources.StringResources.DeviceConfigurationDialog_Group_Remove);

            _showUnallocatedDevicesButton.Name = "_showUnallocatedDevicesButton";
            _showUnallocatedDevicesButton.Click += new System.EventHandler(showUnallocatedDevicesButton_Click);
            this.ToolTip.SetToolTip(this._showUnallocatedDevicesButton, global::DRAREREX.Framework.UI.LocalizableResources.StringResources.DeviceConfigurationDialog_Group_ShowUnallocatedDevices);

            _toolBarPanel = new FlowLayoutPanel();
            _toolBarPanel.Name = "_toolBarPanel";
            _toolBarPanel.AutoSize = true;
            _toolBarPanel.BackColor = OemUiTuning.PanelBackColor;
            _toolBarPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _toolBarPanel.FlowDirection = FlowDirection.LeftToRight;
            _toolBarPanel.Margin = new Padding(0);
            _toolBarPanel.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            _toolBarPanel.Controls.Add(_addNewGroupButton);
            _toolBarPanel.Controls.Add(new Splitter() { Enabled = false });
            _toolBarPanel.Controls.Add(_cutGroupButton);
            _toolBarPanel.Controls.Add(_copyGroupButton);
            _toolBarPanel.Controls.Add(_pasteGroupButton);
            _toolBarPanel.Controls.Add(new Splitter() { Enabled = false });
            _toolBarPanel.Controls.Add(_deleteButton);

            _showUnallocatedDevicesPanel = new FlowLayoutPanel();
            _showUnallocatedDevicesPanel.Name = "_showUnallocatedDevicesPanel";
            _showUnallocatedDevicesPanel.AutoSize = true;
            _showUnallocatedDevicesPanel.BackColor = OemUiTuning.PanelBackColor;
            _showUnallocatedDevicesPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _showUnallocatedDevicesPanel.FlowDirection = FlowDirection.LeftToRight;
            _showUnallocatedDevicesPanel.Margin = new Padding(0);
            _showUnallocatedDevicesPanel.Anchor = AnchorStyles.Right;
            _showUnallocatedDevicesPanel.Controls.Add(_showUnallocatedDevicesButton);

            _toolBarContainer = new TableLayoutPanel();
            _toolBarContainer.Name = "_toolBarContainer";
            _toolBarContainer.AutoSize = true;
            _toolBarContainer.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _toolBarContainer.BackColor = OemUiTuning.PanelBackColor;
            _toolBarContainer.ColumnCount = 2;
            _toolBarContainer.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _toolBarContainer.ColumnStyles.Add(new ColumnStyle());
            _toolBarContainer.RowCount = 1;
            _toolBarContainer.RowStyles.Add(new RowStyle());
            _toolBarContainer.Dock = DockStyle.Top;
            _toolBarContainer.Visible = false;
            _toolBarContainer.Controls.Add(_toolBarPanel, 0, 0);
            _toolBarContainer.Controls.Add(_showUnallocatedDevicesPanel, 1, 0);

            _deviceOrFolderSwitcher = new DeviceOrFolderSwitcher();
            _deviceOrFolderSwitcher.SetActiveItem(ShowMode);
            _deviceOrFolderSwitcher.ItemClicked += deviceOrFolderSwitcher_ShowModeClicked;
            _deviceOrFolderSwitcher.Dock = DockStyle.Bottom;
            _deviceOrFolderSwitcher.Borders = BorderOptions.Top;

            LeftSideTreeViewContainer.Controls.Add(_toolBarContainer);
            LeftSideTreeViewContainer.Controls.Add(_deviceOrFolderSwitcher);
            LeftSideTreeView.BringToFront();
            this.ResumeLayout(false);
        }
    }
}
