/*
 * Edits two alert time limits and three flags that say whether a comment is required for alarm,
 * warning and false alerts. Each value is held in a child control and exposed through a public
 * property. SetBindings links the two time properties and the three checkboxes' Checked values to
 * DataSource. It then hooks change handlers that pass the matching data-source name to
 * OnPropertyChanged. ClearBindings undoes this in reverse order, so a rebind should go through
 * ClearBindings first.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog.AlertTimeoutDialog;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
  public sealed class AlertTimeoutSettingsEditor : BaseGeneralSettingsEditor
  {
    /// <summary>
    /// Each of the two time constants names both the editor's own property and the data-source
    /// property, so both sides must keep the same name.
    /// </summary>
    private const string BIND_PROPERTY_ALERT_PENDING_MAX_TIME_IN_SECONDS
      = "AlertPendingMaxTimeInSeconds";
    private const string BIND_PROPERTY_ALERT_PROCESSING_MAX_IDLE_TIME_IN_SECONDS
      = "AlertProcessingMaxIdleTimeInSeconds";
    /// <summary>
    /// These three names are used only on the data-source side; the checkboxes bind through their
    /// own Checked property.
    /// </summary>
    private const string BIND_PROPERTY_COMMENTED_ALLERT_ALARM
      = "IsCommentRequiredForAlarmAlert";
    private const string BIND_PROPERTY_COMMENTED_ALLERT_FALSE
      = "IsCommentRequiredForFalseAlert";
    private const string BIND_PROPERTY_COMMENTED_ALLERT_WARNING
      = "IsCommentRequiredForWarningAlert";

    /// <summary>
    /// Passed to the tooltip and the 3D labels at creation; Dispose disposes it.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private TimeIntervalPicker _alertPendingMaxTimeInSecondsNumeric;
    private TimeIntervalPicker _alertProcessingMaxIdleTimeInSecondsNumeric;
    private Label3D _alertPendingMaxTimeInSecondsLabel;
    private Label3D _alertProcessingMaxIdleTimeInSecondsLabel;
    private HeaderLabel3D _captionLabel;
    private System.Windows.Forms.Panel _bookmarkPanel;
    private HeaderLabel3D _requiredCommentLabel;
    private CustomCheckBox _falseCheckBox;
    private CustomCheckBox _alarmCheckBox;
    private CustomCheckBox _warningCheckBox;
    private System.Windows.Forms.Label _falseLabel;
    private System.Windows.Forms.Label _alarmLabel;
    private System.Windows.Forms.Label _warningLabel;
    private NonFlickerTableLayoutPanel _substrateLayoutPanel;
    private NonFlickerTableLayoutPanel _bookmarkTableLayoutPanel;
    private ToolTip _toolTip;

    public AlertTimeoutSettingsEditor()
    {
      InitializeComponent();

      setLocalizedTexts();
      createToolTips();

      // Runs after InitializeComponent has created the picker and set its Value to 0. Only the
      // pending-time picker gets this two-minute (120 second) lower limit.
      _alertPendingMaxTimeInSecondsNumeric.MinValue = TimeSpan.FromMinutes(2);


      // Called last, once every child control exists and its text is set.
      WinFormControlAppearanceSetter.SetAppearance(this);
    }

    /// <summary>
    /// Seconds as an int, read from and written to the picker; SetBindings binds this property by
    /// name through the matching constant.
    /// </summary>
    public int AlertPendingMaxTimeInSeconds
    {
      get { return _alertPendingMaxTimeInSecondsNumeric.Value; }
      set
      {
        _alertPendingMaxTimeInSecondsNumeric.Value = value;
      }
    }

    public int AlertProcessingMaxIdleTimeInSeconds
    {
      get { return _alertProcessingMaxIdleTimeInSecondsNumeric.Value; }
      set
      {
        _alertProcessingMaxIdleTimeInSecondsNumeric.Value = value;
      }
    }

    /// <summary>
    /// Mirrors the alarm checkbox, whose Checked value is also bound to the data source directly.
    /// </summary>
    public bool IsCommentRequiredForAlarmAlert
    {
      get { return _alarmCheckBox.Checked; }
      set
      {
        _alarmCheckBox.Checked = value;
      }
    }

    public bool IsCommentRequiredForFalseAlert
    {
      get { return _falseCheckBox.Checked; }
      set
      {
        _falseCheckBox.Checked = value;
      }
    }

    public bool IsCommentRequiredForWarningAlert
    {
      get { return _warningCheckBox.Checked; }
      set
      {
        _warningCheckBox.Checked = value;
      }
    }

    /// <summary>
    /// Calls the base first, then binds. Handlers are added with +=, so a second call without
    /// ClearBindings in between would attach each one twice and report every change twice.
    /// </summary>
    protected override void SetBindings()
    {
      base.SetBindings();

      this.SetBinding(this.DataBindings, BIND_PROPERTY_ALERT_PENDING_MAX_TIME_IN_SECONDS, this.DataSource, BIND_PROPERTY_ALERT_PENDING_MAX_TIME_IN_SECONDS);
      this.SetBinding(this.DataBindings, BIND_PROPERTY_ALERT_PROCESSING_MAX_IDLE_TIME_IN_SECONDS, this.DataSource, BIND_PROPERTY_ALERT_PROCESSING_MAX_IDLE_TIME_IN_SECONDS);

      SetBinding(_alarmCheckBox.DataBindings, "Checked", this.DataSource, BIND_PROPERTY_COMMENTED_ALLERT_ALARM);
      SetBinding(_falseCheckBox.DataBindings, "Checked", this.DataSource, BIND_PROPERTY_COMMENTED_ALLERT_FALSE);
      SetBinding(_warningCheckBox.DataBindings, "Checked", this.DataSource, BIND_PROPERTY_COMMENTED_ALLERT_WARNING);
      
      _alertPendingMaxTimeInSecondsNumeric.ValueChanged += alertPendingMaxTimeInSecondsNumeric_ValueChanged;
      _alertProcessingMaxIdleTimeInSecondsNumeric.ValueChanged += alertProcessingMaxIdleTimeInSecondsNumeric_ValueChanged;
      _alarmCheckBox.CheckedChanged += alarmCheckBox_ValueChanged;
      _warningCheckBox.CheckedChanged += warningCheckBox_ValueChanged;
      _falseCheckBox.CheckedChanged += falseCheckBox_ValueChanged;
    }

    /// <summary>
    /// Removes the handlers before clearing the bindings, then clears the editor's own bindings for
    /// the two time properties.
    /// </summary>
    protected override void ClearBindings()
    {
      _alertPendingMaxTimeInSecondsNumeric.ValueChanged -= alertPendingMaxTimeInSecondsNumeric_ValueChanged;
      _alertProcessingMaxIdleTimeInSecondsNumeric.ValueChanged -= alertProcessingMaxIdleTimeInSecondsNumeric_ValueChanged;
      _alarmCheckBox.CheckedChanged -= alarmCheckBox_ValueChanged;
      _warningCheckBox.CheckedChanged -= warningCheckBox_ValueChanged;
      _falseCheckBox.CheckedChanged -= falseCheckBox_ValueChanged;

      _alertPendingMaxTimeInSecondsNumeric.DataBindings.Clear();
      _alertProcessingMaxIdleTimeInSecondsNumeric.DataBindings.Clear();
      _alarmCheckBox.DataBindings.Clear();
      _warningCheckBox.DataBindings.Clear();
      _falseCheckBox.DataBindings.Clear();

      this.DataBindings.Clear();
    }

    /// <summary>
    /// Reports a picker change under the bound data-source name rather than the control's name.
    /// </summary>
    private void alertPendingMaxTimeInSecondsNumeric_ValueChanged(object sender, EventArgs e)
    {
      OnPropertyChanged(BIND_PROPERTY_ALERT_PENDING_MAX_TIME_IN_SECONDS);
    }

    private void alertProcessingMaxIdleTimeInSecondsNumeric_ValueChanged(object sender, EventArgs e)
    {
      OnPropertyChanged(BIND_PROPERTY_ALERT_PROCESSING_MAX_IDLE_TIME_IN_SECONDS);
    }

    private void alarmCheckBox_ValueChanged(object sender, EventArgs e)
    {
      OnPropertyChanged(BIND_PROPERTY_COMMENTED_ALLERT_ALARM);
    }

    private void warningCheckBox_ValueChanged(object sender, EventArgs e)
    {
      OnPropertyChanged(BIND_PROPERTY_COMMENTED_ALLERT_WARNING);
    }

    private void falseCheckBox_ValueChanged(object sender, EventArgs e)
    {
      OnPropertyChanged(BIND_PROPERTY_COMMENTED_ALLERT_FALSE);
    }

    /// <summary>
    /// Replaces the bracketed placeholder texts set in InitializeComponent; the checkboxes have no
    /// text of their own, because their captions come from the separate labels.
    /// </summary>
    private void setLocalizedTexts()
    {
      AssignText(_captionLabel, StringResources.AlertTimeoutSettingsEditor_Caption);
      AssignText(_alertPendingMaxTimeInSecondsLabel, StringResources.AlertTimeoutSettingsEditor_AlertPendingMaxTimeInSecondsGroupBox);
      AssignText(_alertProcessingMaxIdleTimeInSecondsLabel, StringResources.AlertTimeoutSettingsEditor_AlertProcessingMaxIdleTimeInSecondsGroupBox);
      AssignText(_alarmLabel, StringResources.AlertTimeoutSettingsEditor_AlarmAlert);
      AssignText(_warningLabel, StringResources.AlertTimeoutSettingsEditor_WarningAlert);
      AssignText(_falseLabel, StringResources.AlertTimeoutSettingsEditor_FalseAlert);
      AssignText(_requiredCommentLabel, StringResources.AlertTimeoutSettingsEditor_RequiredComment);
    }

    /// <summary>
    /// Only the two time labels get tooltips.
    /// </summary>
    private void createToolTips()
    {
      _toolTip.SetToolTip(_alertPendingMaxTimeInSecondsLabel, StringResources.AlertTimeoutSettingsEditor_AlertPendingMaxTimeInSeconds_ToolTip);
      _toolTip.SetToolTip(_alertProcessingMaxIdleTimeInSecondsLabel, StringResources.AlertTimeoutSettingsEditor_AlertProcessingMaxIdleTimeInSeconds_ToolTip);
    }

    protected override void Dispose(bool disposing)
    {
      // Disposes the container only on an explicit Dispose, not on the finalizer path.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Controls are added to the editor bottom-first because, with DockStyle.Top, the last one
    /// added sits highest. The stack therefore reads caption, time table, comment header, checkbox
    /// table. Each table's height is its 26-pixel rows plus one pixel per single cell border: 2 *
    /// 26 + 3 = 55 and 3 * 26 + 4 = 82.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      _toolTip = new ToolTip(components);
      _alertPendingMaxTimeInSecondsNumeric = new TimeIntervalPicker();
      _alertProcessingMaxIdleTimeInSecondsNumeric = new TimeIntervalPicker();
      _substrateLayoutPanel = new NonFlickerTableLayoutPanel();
      _alertPendingMaxTimeInSecondsLabel = new Label3D(components);
      _alertProcessingMaxIdleTimeInSecondsLabel = new Label3D(components);
      _captionLabel = new HeaderLabel3D(components);
      _bookmarkPanel = new Panel();
      _bookmarkTableLayoutPanel = new NonFlickerTableLayoutPanel();
      _alarmCheckBox = new CustomCheckBox();
      _warningCheckBox = new CustomCheckBox();
      _falseCheckBox = new CustomCheckBox();
      _alarmLabel = new Label();
      _warningLabel = new Label();
      _falseLabel = new Label();
      _requiredCommentLabel = new HeaderLabel3D(components);
      _substrateLayoutPanel.SuspendLayout();
      _bookmarkPanel.SuspendLayout();
      _bookmarkTableLayoutPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
      SuspendLayout();
      // 
      // _alertPendingMaxTimeInSecondsNumeric
      // 
      _alertPendingMaxTimeInSecondsNumeric.AutoSize = true;
      _alertPendingMaxTimeInSecondsNumeric.Margin = new Padding(0, 2, 0, 2);
      _alertPendingMaxTimeInSecondsNumeric.Name = "_alertPendingMaxTimeInSecondsNumeric";
      _alertPendingMaxTimeInSecondsNumeric.MinimumSize = new System.Drawing.Size(0, 22);
      _alertPendingMaxTimeInSecondsNumeric.TabIndex = 0;
      _alertPendingMaxTimeInSecondsNumeric.Value = 0;
      _alertPendingMaxTimeInSecondsNumeric.Dock = DockStyle.Fill;
      // 
      // _alertProcessingMaxIdleTimeInSecondsNumeric
      // 
      _alertProcessingMaxIdleTimeInSecondsNumeric.AutoSize = true;
      _alertProcessingMaxIdleTimeInSecondsNumeric.Margin = new Padding(0, 2, 0, 2);
      _alertProcessingMaxIdleTimeInSecondsNumeric.Name = "_alertProcessingMaxIdleTimeInSecondsNumeric";
      _alertProcessingMaxIdleTimeInSecondsNumeric.MinimumSize = new System.Drawing.Size(0, 22);
      _alertProcessingMaxIdleTimeInSecondsNumeric.TabIndex = 0;
      _alertProcessingMaxIdleTimeInSecondsNumeric.Value = 0;
      _alertProcessingMaxIdleTimeInSecondsNumeric.Dock = DockStyle.Fill;
      // 
      // _substrateLayoutPanel
      // 
      _substrateLayoutPanel.BackColor = Color.Transparent;
      _substrateLayoutPanel.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
      _substrateLayoutPanel.ColumnCount = 2;
      _substrateLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 58F));
      _substrateLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 42F));
      _substrateLayoutPanel.Controls.Add(_alertPendingMaxTimeInSecondsLabel, 0, 0);
      _substrateLayoutPanel.Controls.Add(_alertPendingMaxTimeInSecondsNumeric, 1, 0);
      _substrateLayoutPanel.Controls.Add(_alertProcessingMaxIdleTimeInSecondsLabel, 0, 1);
      _substrateLayoutPanel.Controls.Add(_alertProcessingMaxIdleTimeInSecondsNumeric, 1, 1);
      _substrateLayoutPanel.Dock = DockStyle.Top;
      _substrateLayoutPanel.Location = new Point(0, 22);
      _substrateLayoutPanel.Name = "_substrateLayoutPanel";
      _substrateLayoutPanel.RowCount = 2;
      _substrateLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
      _substrateLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
      _substrateLayoutPanel.Height = 2 * 26 + 3;
      _substrateLayoutPanel.TabIndex = 15;
      // 
      // _alertPendingMaxTimeInSecondsLabel
      // 
      _alertPendingMaxTimeInSecondsLabel.ColorFrom = SystemColors.Window;
      _alertPendingMaxTimeInSecondsLabel.ColorTo = SystemColors.ControlDark;
      _alertPendingMaxTimeInSecondsLabel.Dock = DockStyle.Fill;
      _alertPendingMaxTimeInSecondsLabel.Gradient = LinearGradientMode.BackwardDiagonal;
      _alertPendingMaxTimeInSecondsLabel.Margin = new Padding(0);
      _alertPendingMaxTimeInSecondsLabel.Name = "_alertPendingMaxTimeInSecondsLabel";
      _alertPendingMaxTimeInSecondsLabel.Padding = new Padding(0, 0, 4, 0);
      _alertPendingMaxTimeInSecondsLabel.TabIndex = 2;
      _alertPendingMaxTimeInSecondsLabel.Text = "<Operator response time to alert>";
      _alertPendingMaxTimeInSecondsLabel.TextAlign = ContentAlignment.MiddleRight;
      // 
      // _alertProcessingMaxIdleTimeInSecondsLabel
      // 
      _alertProcessingMaxIdleTimeInSecondsLabel.ColorFrom = SystemColors.Window;
      _alertProcessingMaxIdleTimeInSecondsLabel.ColorTo = SystemColors.ControlDark;
      _alertProcessingMaxIdleTimeInSecondsLabel.Dock = DockStyle.Fill;
      _alertProcessingMaxIdleTimeInSecondsLabel.Gradient = LinearGradientMode.BackwardDiagonal;
      _alertProcessingMaxIdleTimeInSecondsLabel.Margin = new Padding(0);
      _alertProcessingMaxIdleTimeInSecondsLabel.Name = "_alertProcessingMaxIdleTimeInSecondsLabel";
      _alertProcessingMaxIdleTimeInSecondsLabel.Padding = new Padding(0, 0, 4, 0);
      _alertProcessingMaxIdleTimeInSecondsLabel.TabIndex = 4;
      _alertProcessingMaxIdleTimeInSecondsLabel.Text = "<Time for the operator to make a decision after the alert is activated>";
      _alertProcessingMaxIdleTimeInSecondsLabel.TextAlign = ContentAlignment.MiddleRight;
      // 
      // _captionLabel
      // 
      _captionLabel.Dock = DockStyle.Top;
      _captionLabel.Gradient = LinearGradientMode.ForwardDiagonal;
      _captionLabel.Name = "_captionLabel";
      _captionLabel.ShowGradient = true;
      _captionLabel.Height = 26;
      _captionLabel.TabIndex = 15;
      _captionLabel.Text = " <System log storage depth> ";
      _captionLabel.TextAlign = ContentAlignment.MiddleCenter;
      // 
      // _bookmarkTableLayoutPanel
      // 
      _bookmarkTableLayoutPanel.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
      _bookmarkTableLayoutPanel.ColumnCount = 2;
      _bookmarkTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 58F));
      _bookmarkTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 42F));
      _bookmarkTableLayoutPanel.Controls.Add(_alarmLabel, 0, 0);
      _bookmarkTableLayoutPanel.Controls.Add(_alarmCheckBox, 1, 0);
      _bookmarkTableLayoutPanel.Controls.Add(_warningLabel, 0, 1);
      _bookmarkTableLayoutPanel.Controls.Add(_warningCheckBox, 1, 1);
      _bookmarkTableLayoutPanel.Controls.Add(_falseLabel, 0, 2);
      _bookmarkTableLayoutPanel.Controls.Add(_falseCheckBox, 1, 2);
      _bookmarkTableLayoutPanel.Dock = DockStyle.Top;
      _bookmarkTableLayoutPanel.Location = new Point(0, 22);
      _bookmarkTableLayoutPanel.Name = "_bookmarkTableLayoutPanel";
      _bookmarkTableLayoutPanel.RowCount = 3;
      _bookmarkTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
      _bookmarkTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
      _bookmarkTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
      _bookmarkTableLayoutPanel.Height = 3 * 26 + 4;
      _bookmarkTableLayoutPanel.TabIndex = 16;
      // 
      // _alarmLabel
      // 
      _alarmLabel.Text = "<Dangerous alert>";
      _alarmLabel.TextAlign = ContentAlignment.MiddleRight;
      _alarmLabel.Dock = DockStyle.Fill;
      _alarmLabel.Margin = new Padding(0);
      _alarmLabel.Padding = new Padding(0, 0, 4, 0);
      // 
      // _alarmCheckBox
      // 
      _alarmCheckBox.Dock = DockStyle.Fill;
      _alarmCheckBox.Name = "_alarmCheckBox";
      _alarmCheckBox.TabIndex = 0;
      _alarmCheckBox.UseVisualStyleBackColor = true;
      // 
      // _warningLabel
      // 
      _warningLabel.Text = "<Non-Dangerous alert>";
      _warningLabel.TextAlign = ContentAlignment.MiddleRight;
      _warningLabel.Dock = DockStyle.Fill;
      _warningLabel.Margin = new Padding(0);
      _warningLabel.Padding = new Padding(0, 0, 4, 0);
      // 
      // _warningCheckBox
      // 
      _warningCheckBox.Dock = DockStyle.Fill;
      _warningCheckBox.Name = "_warningCheckBox";
      _warningCheckBox.TabIndex = 1;
      _warningCheckBox.UseVisualStyleBackColor = true;
      // 
      // _falseLabel
      // 
      _falseLabel.Text = "<False alert>";
      _falseLabel.TextAlign = ContentAlignment.MiddleRight;
      _falseLabel.Dock = DockStyle.Fill;
      _falseLabel.Margin = new Padding(0);
      _falseLabel.Padding = new Padding(0, 0, 4, 0);
      // 
      // _falseCheckBox
      // 
      _falseCheckBox.Dock = DockStyle.Fill;
      _falseCheckBox.Name = "_falseCheckBox";
      _falseCheckBox.TabIndex = 2;
      _falseCheckBox.UseVisualStyleBackColor = true;
      // 
      // _requiredCommentLabel
      // 
      _requiredCommentLabel.Dock = DockStyle.Top;
      _requiredCommentLabel.Gradient = LinearGradientMode.ForwardDiagonal;
      _requiredCommentLabel.Name = "_requiredCommentLabel";
      _requiredCommentLabel.ShowGradient = true;
      _requiredCommentLabel.Height = 26;
      _requiredCommentLabel.TabIndex = 15;
      _requiredCommentLabel.Text = "<Required comment>";
      _requiredCommentLabel.TextAlign = ContentAlignment.MiddleCenter;
      // 
      // AlertTimeoutSettingsEditor
      // 
      AutoSize = true;
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      BorderStyle = BorderStyle.FixedSingle;
      Controls.Add(_bookmarkTableLayoutPanel);
      Controls.Add(_requiredCommentLabel);
      Controls.Add(_substrateLayoutPanel);
      Controls.Add(_captionLabel);
      Name = "AlertTimeoutSettingsEditor";
      Height = 136;
      _substrateLayoutPanel.ResumeLayout(false);
      _bookmarkPanel.ResumeLayout(false);
      _bookmarkTableLayoutPanel.ResumeLayout(false);
      _bookmarkTableLayoutPanel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
      ResumeLayout(false);
    }
  }
}
