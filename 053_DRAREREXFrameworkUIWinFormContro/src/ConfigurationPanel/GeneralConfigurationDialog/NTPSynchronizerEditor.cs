/*
 * Edits the NTP synchronization settings: an enable flag, a server URL, a refresh interval in
 * minutes and a flag for syncing IP devices. Each public property reads and writes one child
 * control. Each control's change event raises OnPropertyChanged with that property's name, so both
 * user edits and setter calls reach listeners. The enable checkbox decides whether the URL box,
 * the interval and the sync checkbox can be edited. Setting ServerUrl also sets the enable flag.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog;

public class NTPSynchronizerEditor : BaseGeneralSettingsEditor
{
    private IContainer components;

    private NonFlickerTableLayoutPanel _rootPanel;

    private HeaderLabel3D _ntpHeaderLabel;

    private Label3D _serverUrlLabel;

    private NonFlickerTableLayoutPanel _mainTableLayoutPanel;

    private CustomCheckBox _synchronizeCheckBox;

    private Label _synchronizeLabel;

    private System.Windows.Forms.TextBox _serverUrlTextBox;

    private CustomCheckBox _enabledСheckBox;

    private Label _enabledLabel;

    private Label3D _refreshRateLabel;

    private NonFlickerTableLayoutPanel _maxDurationHoursPanel;

    private Label3D _refreshRateMinutesNumericLabel;

    private NumericUpDown _refreshRateNumeric;

    public bool SynchronizerEnabled
    {
        get { return _enabledСheckBox.Checked; }
        set
        {
            _enabledСheckBox.Checked = value;
        }
    }

    public string ServerUrl
    {
        // The URL is trimmed when it is read and when it is written.
        get { return _serverUrlTextBox.Text.Trim(); }
        set
        {
            // Calling Trim on a null value throws, so callers must pass a string.
            _serverUrlTextBox.Text = value.Trim();
            // Trimmed text that is not empty turns the synchronizer on, and empty text turns it
            // off. For example, "  " trims to "", which disables it.
            SynchronizerEnabled = !_serverUrlTextBox.Text.IsNullOrEmpty();
            // CheckedChanged fires only when Checked actually changes, so this explicit call keeps
            // the controls in step even when the flag already had the new value.
            updateEnableState();
        }
    }

    public int RefreshRateMinutes
    {
        // NumericUpDown.Value is a decimal, and this cast drops any fraction.
        get { return (int)_refreshRateNumeric.Value; }
        set
        {
            // Values outside the 15 to 10080 range set in InitializeComponent throw. ValueChanged
            // does not fire for an equal value, so the suffix is refreshed explicitly.
            _refreshRateNumeric.Value = value;
            updateRefreshRateMinutesSuffix();
        }
    }

    public bool SyncIpDevices
    {
        get { return _synchronizeCheckBox.Checked; }
        set
        {
            _synchronizeCheckBox.Checked = value;
        }
    }

    public NTPSynchronizerEditor()
    {
        InitializeComponent();
        _enabledLabel.Text = StringResources.Global_Enable;
        _ntpHeaderLabel.Text = StringResources.NTPSynchronizerEditor_Caption;
        _serverUrlLabel.Text = StringResources.NTPSynchronizerEditor_Url;
        _synchronizeLabel.Text = StringResources.NTPSynchronizerEditor_SyncIpDevices;
        _refreshRateLabel.Text = StringResources.NTPSynchronizerEditor_RefreshRate;
        WinFormControlAppearanceSetter.SetAppearance(this);
    }

    private void serverUrlTextBox_TextChanged(object sender, EventArgs e)
    {
        OnPropertyChanged("ServerUrl");
    }

    private void synchronizeCheckBox_CheckedChanged(object sender, EventArgs e)
    {
        OnPropertyChanged("SyncIpDevices");
    }

    private void enabledСheckBox_CheckedChanged(object sender, EventArgs e)
    {
        // The dependent controls are updated before listeners are notified.
        updateEnableState();
        OnPropertyChanged("SynchronizerEnabled");
    }

    private void refreshRateNumeric_ValueChanged(object sender, EventArgs e)
    {
        updateRefreshRateMinutesSuffix();
        OnPropertyChanged("RefreshRateMinutes");
    }

    private void updateEnableState()
    {
        // The chained assignment gives all three dependent controls the enable checkbox's state.
        _synchronizeCheckBox.Enabled = (_serverUrlTextBox.Enabled = (_refreshRateNumeric.Enabled = _enabledСheckBox.Checked));
    }

    private void updateRefreshRateMinutesSuffix()
    {
        _refreshRateMinutesNumericLabel.Text = StringResourcesExtensions.GetMinuteSuffix(RefreshRateMinutes);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
            // Setting the field to null stops a second Dispose call from disposing the container
            // again.
            components = null;
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The main table has four 30-pixel rows in two 50% columns. The numeric value of 1440 is set
    /// before its ValueChanged handler is attached, so no change notification fires during
    /// construction.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        _ntpHeaderLabel = new HeaderLabel3D(components);
        _serverUrlLabel = new Label3D(components);
        _mainTableLayoutPanel = new NonFlickerTableLayoutPanel();
        _refreshRateLabel = new Label3D(components);
        _maxDurationHoursPanel = new NonFlickerTableLayoutPanel();
        _refreshRateMinutesNumericLabel = new Label3D(components);
        _refreshRateNumeric = new NumericUpDown();
        _synchronizeLabel = new Label();
        _synchronizeCheckBox = new CustomCheckBox();
        _serverUrlTextBox = new System.Windows.Forms.TextBox();
        _enabledLabel = new Label();
        _enabledСheckBox = new CustomCheckBox();
        _rootPanel = new NonFlickerTableLayoutPanel();
        _rootPanel.SuspendLayout();
        _mainTableLayoutPanel.SuspendLayout();
        _maxDurationHoursPanel.SuspendLayout();
        ((ISupportInitialize)_refreshRateNumeric).BeginInit();
        ((ISupportInitialize)this).BeginInit();
        SuspendLayout();
        _rootPanel.AutoSize = true;
        _rootPanel.ColumnCount = 1;
        _rootPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
        _rootPanel.Controls.Add(_ntpHeaderLabel, 0, 0);
        _rootPanel.Controls.Add(_mainTableLayoutPanel, 0, 1);
        _rootPanel.Dock = DockStyle.Fill;
        _rootPanel.Location = new Point(0, 0);
        _rootPanel.Margin = new Padding(0);
        _rootPanel.Name = "_rootPanel";
        _rootPanel.Padding = new Padding(0);
        _rootPanel.RowCount = 2;
        _rootPanel.RowStyles.Add(new RowStyle());
        _rootPanel.RowStyles.Add(new RowStyle());
        _ntpHeaderLabel.ColorFrom = Color.FromArgb(150, 138, 213);
        _ntpHeaderLabel.ColorTo = Color.FromArgb(150, 138, 213);
        _ntpHeaderLabel.DisabledForeColor = Color.FromArgb(70, 70, 70);
        _ntpHeaderLabel.Dock = DockStyle.Top;
        _ntpHeaderLabel.Gradient = LinearGradientMode.ForwardDiagonal;
        _ntpHeaderLabel.Location = new Point(1, 1);
        _ntpHeaderLabel.ManualColoring = false;
        _ntpHeaderLabel.Margin = new Padding(0);
        _ntpHeaderLabel.MirrorText = false;
        _ntpHeaderLabel.Name = "_ntpHeaderLabel";
        _ntpHeaderLabel.ShowGradient = true;
        _ntpHeaderLabel.SingleLineText = false;
        _ntpHeaderLabel.Size = new Size(547, 26);
        _ntpHeaderLabel.TabIndex = 9;
        _ntpHeaderLabel.Text = "NTP synchronizer";
        _ntpHeaderLabel.TextAlign = ContentAlignment.MiddleCenter;
        _ntpHeaderLabel.VerticalText = false;
        _serverUrlLabel.ColorFrom = SystemColors.Control;
        _serverUrlLabel.ColorTo = SystemColors.ControlDark;
        _serverUrlLabel.Dock = DockStyle.Fill;
        _serverUrlLabel.Gradient = LinearGradientMode.BackwardDiagonal;
        _serverUrlLabel.Location = new Point(1, 55);
        _serverUrlLabel.Margin = new Padding(0);
        _serverUrlLabel.MirrorText = false;
        _serverUrlLabel.Name = "_serverUrlLabel";
        _serverUrlLabel.Padding = new Padding(0, 0, 4, 0);
        _serverUrlLabel.SingleLineText = false;
        _serverUrlLabel.Size = new Size(273, 26);
        _serverUrlLabel.TabIndex = 0;
        _serverUrlLabel.Text = "NTP server link";
        _serverUrlLabel.TextAlign = ContentAlignment.MiddleRight;
        _serverUrlLabel.VerticalText = false;
        _mainTableLayoutPanel.AutoSize = true;
        _mainTableLayoutPanel.BackColor = Color.Transparent;
        _mainTableLayoutPanel.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
        _mainTableLayoutPanel.ColumnCount = 2;
        _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
        _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
        _mainTableLayoutPanel.Controls.Add(_enabledLabel, 0, 0);
        _mainTableLayoutPanel.Controls.Add(_enabledСheckBox, 1, 0);
        _mainTableLayoutPanel.Controls.Add(_serverUrlLabel, 0, 1);
        _mainTableLayoutPanel.Controls.Add(_serverUrlTextBox, 1, 1);
        _mainTableLayoutPanel.Controls.Add(_refreshRateLabel, 0, 2);
        _mainTableLayoutPanel.Controls.Add(_maxDurationHoursPanel, 1, 2);
        _mainTableLayoutPanel.Controls.Add(_synchronizeLabel, 0, 3);
        _mainTableLayoutPanel.Controls.Add(_synchronizeCheckBox, 1, 3);
        _mainTableLayoutPanel.Dock = DockStyle.Fill;
        _mainTableLayoutPanel.Location = new Point(0, 30);
        _mainTableLayoutPanel.Margin = new Padding(0);
        _mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
        _mainTableLayoutPanel.Padding = new Padding(0);
        _mainTableLayoutPanel.RowCount = 4;
        _mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30f));
        _mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30f));
        _mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30f));
        _mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30f));
        _mainTableLayoutPanel.TabIndex = 10;
        _refreshRateLabel.ColorFrom = SystemColors.Control;
        _refreshRateLabel.ColorTo = SystemColors.ControlDark;
        _refreshRateLabel.Dock = DockStyle.Fill;
        _refreshRateLabel.Gradient = LinearGradientMode.BackwardDiagonal;
        _refreshRateLabel.Location = new Point(1, 82);
        _refreshRateLabel.Margin = new Padding(0);
        _refreshRateLabel.MirrorText = false;
        _refreshRateLabel.Name = "_refreshRateLabel";
        _refreshRateLabel.Padding = new Padding(0, 0, 4, 0);
        _refreshRateLabel.SingleLineText = false;
        _refreshRateLabel.Size = new Size(273, 26);
        _refreshRateLabel.TabIndex = 303;
        _refreshRateLabel.Text = "Synchronization interval";
        _refreshRateLabel.TextAlign = ContentAlignment.MiddleRight;
        _refreshRateLabel.VerticalText = false;
        _maxDurationHoursPanel.ColumnCount = 2;
        _maxDurationHoursPanel.ColumnStyles.Add(new ColumnStyle());
        _maxDurationHoursPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
        _maxDurationHoursPanel.Controls.Add(_refreshRateNumeric, 0, 0);
        _maxDurationHoursPanel.Controls.Add(_refreshRateMinutesNumericLabel, 1, 0);
        _maxDurationHoursPanel.Dock = DockStyle.Fill;
        _maxDurationHoursPanel.Location = new Point(275, 82);
        _maxDurationHoursPanel.Margin = new Padding(0);
        _maxDurationHoursPanel.Name = "_maxDurationHoursPanel";
        _maxDurationHoursPanel.RowCount = 1;
        _maxDurationHoursPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
        _maxDurationHoursPanel.Size = new Size(273, 26);
        _maxDurationHoursPanel.TabIndex = 302;
        _refreshRateMinutesNumericLabel.ColorFrom = SystemColors.Window;
        _refreshRateMinutesNumericLabel.ColorTo = SystemColors.ControlDark;
        _refreshRateMinutesNumericLabel.Dock = DockStyle.Fill;
        _refreshRateMinutesNumericLabel.Gradient = LinearGradientMode.BackwardDiagonal;
        _refreshRateMinutesNumericLabel.Location = new Point(68, 0);
        _refreshRateMinutesNumericLabel.Margin = new Padding(2, 0, 0, 0);
        _refreshRateMinutesNumericLabel.MirrorText = false;
        _refreshRateMinutesNumericLabel.Name = "_refreshRateMinutesNumericLabel";
        _refreshRateMinutesNumericLabel.SingleLineText = false;
        _refreshRateMinutesNumericLabel.Size = new Size(205, 26);
        _refreshRateMinutesNumericLabel.TabIndex = 22;
        _refreshRateMinutesNumericLabel.Text = "min";
        _refreshRateMinutesNumericLabel.TextAlign = ContentAlignment.MiddleLeft;
        _refreshRateMinutesNumericLabel.VerticalText = false;
        _refreshRateNumeric.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        _refreshRateNumeric.Location = new Point(3, 3);
        _refreshRateNumeric.Margin = new Padding(5, 0, 5, 0);
        _refreshRateNumeric.Maximum = 10080m;
        _refreshRateNumeric.Minimum = 15m;
        _refreshRateNumeric.Name = "_refreshRateNumeric";
        _refreshRateNumeric.Size = new Size(60, 20);
        _refreshRateNumeric.TabIndex = 0;
        _refreshRateNumeric.Value = 1440m;
        _refreshRateNumeric.ValueChanged += refreshRateNumeric_ValueChanged;
        _synchronizeLabel.Dock = DockStyle.Fill;
        _synchronizeLabel.Location = new Point(1, 109);
        _synchronizeLabel.Margin = new Padding(0);
        _synchronizeLabel.Name = "_synchronizeLabel";
        _synchronizeLabel.Padding = new Padding(0, 0, 4, 0);
        _synchronizeLabel.Size = new Size(273, 26);
        _synchronizeLabel.TabIndex = 10;
        _synchronizeLabel.Text = "Synchronize on IP devices";
        _synchronizeLabel.TextAlign = ContentAlignment.MiddleRight;
        _synchronizeCheckBox.CheckedImage = null;
        _synchronizeCheckBox.Dock = DockStyle.Fill;
        _synchronizeCheckBox.HoverImage = null;
        _synchronizeCheckBox.IndeterminateImage = null;
        _synchronizeCheckBox.LineBreak = true;
        _synchronizeCheckBox.Location = new Point(278, 112);
        _synchronizeCheckBox.ManualColoring = false;
        _synchronizeCheckBox.Margin = new Padding(5, 0, 5, 0);
        _synchronizeCheckBox.Name = "_synchronizeCheckBox";
        _synchronizeCheckBox.NormalImage = null;
        _synchronizeCheckBox.PressedImage = null;
        _synchronizeCheckBox.Size = new Size(267, 20);
        _synchronizeCheckBox.TabIndex = 300;
        _synchronizeCheckBox.UseVisualStyleBackColor = true;
        _synchronizeCheckBox.CheckedChanged += synchronizeCheckBox_CheckedChanged;
        _serverUrlTextBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        _serverUrlTextBox.Location = new Point(278, 58);
        _serverUrlTextBox.Margin = new Padding(5, 0, 5, 0);
        _serverUrlTextBox.Name = "_serverUrlTextBox";
        _serverUrlTextBox.Size = new Size(267, 20);
        _serverUrlTextBox.TabIndex = 200;
        _serverUrlTextBox.TextChanged += serverUrlTextBox_TextChanged;
        _enabledLabel.Dock = DockStyle.Fill;
        _enabledLabel.Location = new Point(1, 28);
        _enabledLabel.Margin = new Padding(0);
        _enabledLabel.Name = "_enabledLabel";
        _enabledLabel.Padding = new Padding(0, 0, 5, 0);
        _enabledLabel.Size = new Size(273, 26);
        _enabledLabel.TabIndex = 301;
        _enabledLabel.Text = "Enable NTP synchronization";
        _enabledLabel.TextAlign = ContentAlignment.MiddleRight;
        _enabledСheckBox.CheckedImage = null;
        _enabledСheckBox.Dock = DockStyle.Fill;
        _enabledСheckBox.HoverImage = null;
        _enabledСheckBox.IndeterminateImage = null;
        _enabledСheckBox.LineBreak = true;
        _enabledСheckBox.Location = new Point(278, 31);
        _enabledСheckBox.ManualColoring = false;
        _enabledСheckBox.Margin = new Padding(5, 0, 5, 0);
        _enabledСheckBox.Name = "_enabledСheckBox";
        _enabledСheckBox.NormalImage = null;
        _enabledСheckBox.PressedImage = null;
        _enabledСheckBox.Size = new Size(267, 20);
        _enabledСheckBox.TabIndex = 100;
        _enabledСheckBox.UseVisualStyleBackColor = true;
        _enabledСheckBox.CheckedChanged += enabledСheckBox_CheckedChanged;
        AutoSize = true;
        AutoScaleDimensions = new SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.FromArgb(232, 228, 236);
        BorderStyle = BorderStyle.FixedSingle;
        Controls.Add(_rootPanel);
        Margin = new Padding(0);
        Name = "NTPSynchronizerEditor";
        Size = new Size(SETTING_PANEL_DEFAULT_WIDTH, 110);
        _rootPanel.ResumeLayout(false);
        _rootPanel.PerformLayout();
        _mainTableLayoutPanel.ResumeLayout(false);
        _mainTableLayoutPanel.PerformLayout();
        _maxDurationHoursPanel.ResumeLayout(false);
        ((ISupportInitialize)_refreshRateNumeric).EndInit();
        ((ISupportInitialize)this).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
