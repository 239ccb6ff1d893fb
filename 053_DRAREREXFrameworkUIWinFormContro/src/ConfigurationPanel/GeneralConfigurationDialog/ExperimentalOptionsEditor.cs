/*
 * Builds a two-column table of experimental settings, with a label on the left and one
 * NumericUpDown or CustomCheckBox on the right for each setting. Each control is tied to a
 * DataSource member of the same name. Check boxes bind directly through their Checked property.
 * The four numeric settings bind through this editor's own properties, and each spin box's
 * ValueChanged is forwarded as OnPropertyChanged with that property's name. SetBindings attaches
 * the bindings and these forwarding handlers, and ClearBindings detaches them all, so the two
 * calls can be repeated as a pair without handlers piling up.
 */
using System;
using System.Windows.Forms;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
	/// <summary>
	/// Editor component for experimental configuration options block.
	/// </summary>
	public sealed class ExperimentalOptionsEditor : BaseGeneralSettingsEditor
	{
		#region Fields

		/// <summary>
		/// SetBindings uses each of these names in two places: as the DataSource member name and,
		/// for the four numeric settings, as the name of the matching property on this editor.
		/// Renaming one of those properties therefore means changing its constant too.
		/// </summary>
		private const string BIND_PROPERTY_ARCHIVE_SWITCH_LIMIT = "ArchiveModeSwitchLimit";

		private const string BIND_PROPERTY_SHOW_INSUFFICIENT_BANDWIDTH_WARNING = "ShowInsufficientBandwidthWarning";

		private const string BIND_PROPERTY_SHOW_ARCHIVE_TIMELINE_THUMBNAIL = "ShowArchiveTimelineThumbnail";

		private const string BIND_PROPERTY_SHOW_SELECTED_CAMERAS_TREE_NODE = "ShowSelectedCamerasTreeNode";

		private const string BIND_PROPERTY_SHOW_SELECTED_LAYOUT_CELL_HIGHLIGHT = "ShowSelectedLayoutCellHighlight";

		private const string BIND_PROPERTY_MONITOR_MAIN_THREAD = "MonitorMainThread";

		private const string BIND_PROPERTY_SEARCH_TIME_RANGE_SEPARATOR_MINUTES = "SearchTimeRangeSeparatorMinutes";

		private const string BIND_PROPERTY_GREEN_STREAM_SCALE_RATIO = "GreenStreamScaleRatio";

		private const string BIND_PROPERTY_MAX_EVENTS_COUNT = "MaxEventsCount";

		private const string BIND_PROPERTY_SHOW_PAR_SEARCH = "ShowPARSearch";

		private const string BIND_PROPERTY_PRESERVE_TIMELINE_RANGE_AFTER_ACTIONS = "PreserveTimelineRangeAfterActions";

		private const string BIND_PROPERTY_LIVE_SNAPSHOT_EXPORT_FROM_ARCHIVE = "LiveSnapshotExportFromArchive";

		#endregion Fields

		#region Details
		/// <summary>
		/// Owns the HeaderLabel3D and Label3D instances that InitializeComponent creates with it,
		/// and Dispose releases them through it.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private HeaderLabel3D _layoutsCaptionLabel;
		/// <summary>
		/// The designer sets a Maximum of 256 and an initial Value of 256; Minimum keeps the
		/// NumericUpDown default of 0.
		/// </summary>
		private System.Windows.Forms.NumericUpDown _archiveModeSwitchLimitNumeric;
		/// <summary>
		/// The designer sets a range of 1 to 1440 and an initial Value of 256.
		/// </summary>
		private System.Windows.Forms.NumericUpDown _searchTimeRangeSeparatorMinutesNumeric;
		/// <summary>
		/// The designer sets a range of 1 to 1500 in steps of 1 but no Value, so raising Minimum to
		/// 1 moves the default Value from 0 to 1.
		/// </summary>
		private System.Windows.Forms.NumericUpDown _maxEventsCountNumeric;
		/// <summary>
		/// The designer sets two decimal places and a step of 0.1; Minimum and Maximum keep the
		/// NumericUpDown defaults of 0 and 100.
		/// </summary>
		private System.Windows.Forms.NumericUpDown _greenStreamScaleRatioNumeric;
		private CustomCheckBox _insufficientBandwidthWarningCheckBox;
		private CustomCheckBox _archiveTimelineThumbnailCheckBox;
		private CustomCheckBox _showSelectedCamerasTreeNodeCheckBox;
		private CustomCheckBox _showSelectedLayoutCellHighlightCheckBox;
		private CustomCheckBox _monitorMainThreadCheckBox;
		private CustomCheckBox _showPARSearchCheckBox;
		private System.Windows.Forms.Label _insufficientBandwidthWarningLabel;
		private System.Windows.Forms.Label _archiveTimelineThumbnailLabel;
		private System.Windows.Forms.Label _showSelectedCamerasTreeNodeLabel;
		private System.Windows.Forms.Label _showSelectedLayoutCellHighlightLabel;
		private System.Windows.Forms.Label _monitorMainThreadLabel;
		private System.Windows.Forms.Label _showPARSearchLabel;
		private System.Windows.Forms.Label _maxEventsCountLabel;
		private Label3D _archiveModeSwitchLimitLabel;
		private Label3D _searchTimeRangeSeparatorMinutesLabel;
		private System.Windows.Forms.Label _greenStreamScaleRatioLabel;
		private NonFlickerTableLayoutPanel _optionsLayoutPanel;
		private WarningLabel _warningLabel;
		private CustomCheckBox _preserveTimelineRangeAfterActionsCheckBox;
		private System.Windows.Forms.Label _preserveTimelineRangeAfterActionsLabel;
		private CustomCheckBox _liveSnapshotExportFromArchiveCheckBox;
		private System.Windows.Forms.Label _liveSnapshotExportFromArchiveLabel;
		#endregion Details

		#region Properties

		/// <summary>
		/// Gets/sets configured archive mode switch limit.
		/// </summary>
		public int ArchiveModeSwitchLimit
		{
			get
			{
				// Casting the decimal Value to int truncates any fraction toward zero.
				return (int)_archiveModeSwitchLimitNumeric.Value;
			}
			set
			{
				// NumericUpDown throws ArgumentOutOfRangeException for values outside
				// Minimum..Maximum rather than clamping them, so -1 or 257 fails here. A change
				// that is accepted raises ValueChanged, which is forwarded as a property change
				// once bindings are set.
				_archiveModeSwitchLimitNumeric.Value = value;
			}
		}

		/// <summary>
		/// Gets/sets value indicating whether to show insufficient bandwidth warning or not.
		/// </summary>
		public bool ShowInsufficientBandwidthWarning
		{
			get
			{
				return _insufficientBandwidthWarningCheckBox.Checked;
			}
			set
			{
				_insufficientBandwidthWarningCheckBox.Checked = value;
			}
		}

		/// <summary>
		/// Gets/sets value indicating whether to show archive timeline thumbnail or not.
		/// </summary>
		public bool ShowArchiveTimelineThumbnail
		{
			get
			{
				return _archiveTimelineThumbnailCheckBox.Checked;
			}
			set
			{
				_archiveTimelineThumbnailCheckBox.Checked = value;
			}
		}

		/// <summary>
		/// Gets/sets value indicating whether to show the selected cameras in Groups/Cameras tree nodes.
		/// </summary>
		public bool ShowSelectedCamerasTreeNode
		{
			get
			{
				return _showSelectedCamerasTreeNodeCheckBox.Checked;
			}
			set
			{
				_showSelectedCamerasTreeNodeCheckBox.Checked = value;
			}
		}

		/// <summary>
		/// Gets/sets value indicating whether to highlight the selected layout cell or not.
		/// </summary>
		public bool ShowSelectedLayoutCellHighlight
		{
			get
			{
				return _showSelectedLayoutCellHighlightCheckBox.Checked;
			}
			set
			{
				_showSelectedLayoutCellHighlightCheckBox.Checked = value;
			}
		}

		/// <summary>
		/// Gets/sets value indicating whether to use additional main thread monitoring or not.
		/// </summary>
		public bool MonitorMainThread
		{
			get
			{
				return _monitorMainThreadCheckBox.Checked;
			}
			set
			{
				_monitorMainThreadCheckBox.Checked = value;
			}
		}

		/// <summary>
		/// Gets/sets a value of ratio for scaling 'green' stream or 0 for no scaling.
		/// </summary>
		public double GreenStreamScaleRatio
		{
			get
			{
				// Converting decimal to double can lose precision in the last digits, but that
				// does not matter at two decimal places.
				return (double)_greenStreamScaleRatioNumeric.Value;
			}
			set
			{
				// The double-to-decimal cast throws OverflowException for NaN, infinity or very
				// large values. The control then throws for anything outside 0 to 100, so 150.0
				// fails while 1.5 is accepted.
				_greenStreamScaleRatioNumeric.Value = (decimal)value;
			}
		}

		/// <summary>
		/// Gets/sets value indicating the archive time range separation time in minutes.
		/// </summary>
		public int SearchTimeRangeSeparatorMinutes
		{
			get
			{
				return (int)_searchTimeRangeSeparatorMinutesNumeric.Value;
			}
			set
			{
				// Only 1 to 1440 is accepted; 0 or 1441 throws ArgumentOutOfRangeException.
				_searchTimeRangeSeparatorMinutesNumeric.Value = value;
			}
		}

		/// <summary>
		/// Gets/sets value indicating the max events count in candlestick render.
		/// </summary>
		public int MaxEventsCount
		{
			get
			{
				return (int)_maxEventsCountNumeric.Value;
			}
			set
			{
				// Only 1 to 1500 is accepted; 0 or 1501 throws ArgumentOutOfRangeException.
				_maxEventsCountNumeric.Value = value;
			}
		}

		/// <summary>
		/// Gets/sets value indicating whether PAR search is alowed or not.
		/// </summary>
		public bool ShowPARSearch
		{
			get
			{
				return _showPARSearchCheckBox.Checked;
			}
			set
			{
				_showPARSearchCheckBox.Checked = value;
			}
		}

		/// <summary>
		/// Gets/sets value indicating whether date/time range should be preserved after export screenshot/video or not.
		/// </summary>
		public bool PreserveTimelineRangeAfterActions
		{
			get
			{
				return _preserveTimelineRangeAfterActionsCheckBox.Checked;
			}
			set
			{
				_preserveTimelineRangeAfterActionsCheckBox.Checked = value;
			}
		}

		/// <summary>
		/// Live snapshot exported from archive should be used or not.
		/// </summary>
		public bool LiveSnapshotExportFromArchive
		{
			get
			{
				return _liveSnapshotExportFromArchiveCheckBox.Checked;
			}
			set
			{
				_liveSnapshotExportFromArchiveCheckBox.Checked = value;
			}
		}

		#endregion Properties

		#region Construction

		public ExperimentalOptionsEditor()
		{
			InitializeComponent();

			// In design mode the labels keep their bracketed placeholder texts and the default
			// appearance.
			if(DesignMode)
			{
				return;
			}

			// This call must follow InitializeComponent because it writes into the labels that
			// InitializeComponent creates.
			setLocalization();

			WinFormControlAppearanceSetter.SetAppearance(this);
		}

		#endregion Construction

		#region Overrides of BaseGeneralSettingsEditor

		/// <summary>
		/// The base implementation runs first. The eight check boxes then bind through Checked. The
		/// four numeric settings bind through this editor's same-named properties, so the data
		/// source sees the int or double values those properties convert, not the controls' decimal
		/// Value.
		/// </summary>
		protected override void SetBindings()
		{
			base.SetBindings();

			SetBinding(DataBindings, BIND_PROPERTY_ARCHIVE_SWITCH_LIMIT, DataSource, BIND_PROPERTY_ARCHIVE_SWITCH_LIMIT);
			SetBinding(DataBindings, BIND_PROPERTY_SEARCH_TIME_RANGE_SEPARATOR_MINUTES, DataSource, BIND_PROPERTY_SEARCH_TIME_RANGE_SEPARATOR_MINUTES);
			SetBinding(_insufficientBandwidthWarningCheckBox.DataBindings, "Checked", DataSource, BIND_PROPERTY_SHOW_INSUFFICIENT_BANDWIDTH_WARNING);
			SetBinding(_archiveTimelineThumbnailCheckBox.DataBindings, "Checked", DataSource, BIND_PROPERTY_SHOW_ARCHIVE_TIMELINE_THUMBNAIL);
			SetBinding(_showSelectedCamerasTreeNodeCheckBox.DataBindings, "Checked", DataSource, BIND_PROPERTY_SHOW_SELECTED_CAMERAS_TREE_NODE);
			SetBinding(_showSelectedLayoutCellHighlightCheckBox.DataBindings, "Checked", DataSource, BIND_PROPERTY_SHOW_SELECTED_LAYOUT_CELL_HIGHLIGHT);
			SetBinding(_monitorMainThreadCheckBox.DataBindings, "Checked", DataSource, BIND_PROPERTY_MONITOR_MAIN_THREAD);
			SetBinding(_showPARSearchCheckBox.DataBindings, "Checked", DataSource, BIND_PROPERTY_SHOW_PAR_SEARCH);
			SetBinding(DataBindings, BIND_PROPERTY_MAX_EVENTS_COUNT, DataSource, BIND_PROPERTY_MAX_EVENTS_COUNT);
			SetBinding(DataBindings, BIND_PROPERTY_GREEN_STREAM_SCALE_RATIO, DataSource, BIND_PROPERTY_GREEN_STREAM_SCALE_RATIO);
			SetBinding(_preserveTimelineRangeAfterActionsCheckBox.DataBindings, "Checked", DataSource, BIND_PROPERTY_PRESERVE_TIMELINE_RANGE_AFTER_ACTIONS);
			SetBinding(_liveSnapshotExportFromArchiveCheckBox.DataBindings, "Checked", DataSource, BIND_PROPERTY_LIVE_SNAPSHOT_EXPORT_FROM_ARCHIVE);

			// An edit in a spin box changes only the NumericUpDown. These handlers forward each
			// ValueChanged as OnPropertyChanged with the bound property name, so the change
			// reaches the binding on this editor's property.
			_archiveModeSwitchLimitNumeric.ValueChanged += archiveModeSwitchLimitNumeric_ValueChanged;
			_searchTimeRangeSeparatorMinutesNumeric.ValueChanged += searchTimeRangeSeparatorMinutesNumeric_ValueChanged;
			_greenStreamScaleRatioNumeric.ValueChanged += greenStreamScaleRatioNumeric_ValueChanged;
			_maxEventsCountNumeric.ValueChanged += maxEventsCountNumeric_ValueChanged;
		}

		/// <summary>
		/// This undoes SetBindings in reverse. The forwarding handlers are removed first so that no
		/// OnPropertyChanged is raised for properties whose bindings are being torn down. Then each
		/// check box's bindings are cleared, and finally this editor's own collection, which holds
		/// the four numeric bindings.
		/// </summary>
		protected override void ClearBindings()
		{
			_archiveModeSwitchLimitNumeric.ValueChanged -= archiveModeSwitchLimitNumeric_ValueChanged;
			_searchTimeRangeSeparatorMinutesNumeric.ValueChanged -= searchTimeRangeSeparatorMinutesNumeric_ValueChanged;
			_greenStreamScaleRatioNumeric.ValueChanged -= greenStreamScaleRatioNumeric_ValueChanged;
			_maxEventsCountNumeric.ValueChanged -= maxEventsCountNumeric_ValueChanged;

			_insufficientBandwidthWarningCheckBox.DataBindings.Clear();
			_archiveTimelineThumbnailCheckBox.DataBindings.Clear();
			_showSelectedCamerasTreeNodeCheckBox.DataBindings.Clear();
			_showSelectedLayoutCellHighlightCheckBox.DataBindings.Clear();
			_monitorMainThreadCheckBox.DataBindings.Clear();
			_showPARSearchCheckBox.DataBindings.Clear();
			_preserveTimelineRangeAfterActionsCheckBox.DataBindings.Clear();
			_liveSnapshotExportFromArchiveCheckBox.DataBindings.Clear();
			DataBindings.Clear();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Each of the four handlers passes the constant that names its editor property; that
		/// constant must be the same one used for the binding in SetBindings.
		/// </summary>
		private void archiveModeSwitchLimitNumeric_ValueChanged(object sender, EventArgs e)
		{
			OnPropertyChanged(BIND_PROPERTY_ARCHIVE_SWITCH_LIMIT);
		}

		private void searchTimeRangeSeparatorMinutesNumeric_ValueChanged(object sender, EventArgs e)
		{
			OnPropertyChanged(BIND_PROPERTY_SEARCH_TIME_RANGE_SEPARATOR_MINUTES);
		}

		private void greenStreamScaleRatioNumeric_ValueChanged(object sender, EventArgs e)
		{
			OnPropertyChanged(BIND_PROPERTY_GREEN_STREAM_SCALE_RATIO);
		}

		private void maxEventsCountNumeric_ValueChanged(object sender, EventArgs e)
		{
			OnPropertyChanged(BIND_PROPERTY_MAX_EVENTS_COUNT);
		}

		/// <summary>
		/// The caption and warning texts come from StringResources. Every other label is passed a
		/// key string through the base editor's AssignText.
		/// </summary>
		private void setLocalization()
		{
			AssignText(_layoutsCaptionLabel, StringResources.ExperimentalOptionsEditor_Caption);
			AssignText(_archiveModeSwitchLimitLabel, "ARCHIVE_MODE_SWITCH_LIMIT");
			AssignText(_searchTimeRangeSeparatorMinutesLabel, "SEARCH_TIME_RANGE_SEPARATOR_MINUTES");
			AssignText(_insufficientBandwidthWarningLabel, "SHOW_INSUFFICIENT_BANDWIDTH_WARNING");
			AssignText(_archiveTimelineThumbnailLabel, "SHOW_ARCHIVE_TIMELINE_THUMBNAIL");
			AssignText(_showSelectedCamerasTreeNodeLabel, "SHOW_SELECTED_CAMERAS_TREE_NODE");
			AssignText(_showSelectedLayoutCellHighlightLabel, "SHOW_SELECTED_LAYOUT_CELL_HIGHLIGHT");
			AssignText(_monitorMainThreadLabel, "MONITOR_MAIN_THREAD");
			AssignText(_greenStreamScaleRatioLabel, "GREEN_STREAM_SCALE_RATIO");
			AssignText(_maxEventsCountLabel, "MAX_EVENTS_COUNT");
			AssignText(_showPARSearchLabel, "SHOW_PAR_SEARCH");
			AssignText(_warningLabel, StringResources.ExperimentalOptionsEditor_Warning);
			AssignText(_preserveTimelineRangeAfterActionsLabel, "PRESERVE_TIMELINE_RANGE_AFTER_ACTIONS");
			AssignText(_liveSnapshotExportFromArchiveLabel, "LIVE_SNAPSHOT_EXPORT_FROM_ARCHIVE");
		}

		#region Visual component generated code
        
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The container is released only on explicit disposal, which disposes the labels
			// created with it. The remaining child controls are disposed by base.Dispose through
			// the Controls collection.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			_layoutsCaptionLabel = new HeaderLabel3D(components);
			_optionsLayoutPanel = new NonFlickerTableLayoutPanel();
			_warningLabel = new DRAREREX.Framework.UI.WinFormControls.WarningLabel();
			_archiveModeSwitchLimitNumeric = new System.Windows.Forms.NumericUpDown();
			_archiveModeSwitchLimitLabel = new Label3D(components);
			_searchTimeRangeSeparatorMinutesNumeric = new System.Windows.Forms.NumericUpDown();
			_maxEventsCountNumeric = new System.Windows.Forms.NumericUpDown();
			_searchTimeRangeSeparatorMinutesLabel = new Label3D(components);
			_insufficientBandwidthWarningCheckBox = new CustomCheckBox();
			_archiveTimelineThumbnailCheckBox = new CustomCheckBox();
			_showSelectedCamerasTreeNodeCheckBox = new CustomCheckBox();
			_showSelectedLayoutCellHighlightCheckBox = new CustomCheckBox();
			_preserveTimelineRangeAfterActionsCheckBox = new CustomCheckBox();
			_preserveTimelineRangeAfterActionsLabel = new System.Windows.Forms.Label();
			_liveSnapshotExportFromArchiveCheckBox = new CustomCheckBox();
			_liveSnapshotExportFromArchiveLabel = new System.Windows.Forms.Label();
			_monitorMainThreadCheckBox = new CustomCheckBox();
			_showPARSearchCheckBox = new CustomCheckBox();
			_insufficientBandwidthWarningLabel = new System.Windows.Forms.Label();
			_archiveTimelineThumbnailLabel = new System.Windows.Forms.Label();
			_showSelectedCamerasTreeNodeLabel = new System.Windows.Forms.Label();
			_showSelectedLayoutCellHighlightLabel = new System.Windows.Forms.Label();
			_maxEventsCountLabel = new System.Windows.Forms.Label();
			_monitorMainThreadLabel = new System.Windows.Forms.Label();
			_showPARSearchLabel = new System.Windows.Forms.Label();
			_greenStreamScaleRatioNumeric = new System.Windows.Forms.NumericUpDown();
			_greenStreamScaleRatioLabel = new System.Windows.Forms.Label();
			_optionsLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)_archiveModeSwitchLimitNumeric).BeginInit();
			((System.ComponentModel.ISupportInitialize)_searchTimeRangeSeparatorMinutesNumeric).BeginInit();
			((System.ComponentModel.ISupportInitialize)_greenStreamScaleRatioNumeric).BeginInit();
			((System.ComponentModel.ISupportInitialize)_maxEventsCountNumeric).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// _layoutsCaptionLabel
			// 
			_layoutsCaptionLabel.ColorFrom = System.Drawing.SystemColors.Control;
			_layoutsCaptionLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
			_optionsLayoutPanel.SetColumnSpan(_layoutsCaptionLabel, 2);
			_layoutsCaptionLabel.Dock = System.Windows.Forms.DockStyle.Top;
			_layoutsCaptionLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
			_layoutsCaptionLabel.ManualColoring = false;
			_layoutsCaptionLabel.Margin = new System.Windows.Forms.Padding(0);
			_layoutsCaptionLabel.MirrorText = false;
			_layoutsCaptionLabel.Name = "_layoutsCaptionLabel";
			_layoutsCaptionLabel.ShowGradient = true;
			_layoutsCaptionLabel.SingleLineText = false;
			_layoutsCaptionLabel.Height = 26;
			_layoutsCaptionLabel.TabIndex = 15;
			_layoutsCaptionLabel.Text = "[experimental options]";
			_layoutsCaptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			_layoutsCaptionLabel.VerticalText = false;
			// 
			// _optionsLayoutPanel
			// 
			_optionsLayoutPanel.AutoSize = true;
			_optionsLayoutPanel.BackColor = System.Drawing.Color.Transparent;
			_optionsLayoutPanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
			_optionsLayoutPanel.ColumnCount = 2;
			_optionsLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			_optionsLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			_optionsLayoutPanel.Controls.Add(_layoutsCaptionLabel, 0, 0);
			_optionsLayoutPanel.Controls.Add(_warningLabel, 0, 1);
			_optionsLayoutPanel.Controls.Add(_archiveModeSwitchLimitNumeric, 1, 2);
			_optionsLayoutPanel.Controls.Add(_archiveModeSwitchLimitLabel, 0, 2);
			_optionsLayoutPanel.Controls.Add(_greenStreamScaleRatioNumeric, 1, 3);
			_optionsLayoutPanel.Controls.Add(_greenStreamScaleRatioLabel, 0, 3);
			_optionsLayoutPanel.Controls.Add(_monitorMainThreadCheckBox, 1, 4);
			_optionsLayoutPanel.Controls.Add(_monitorMainThreadLabel, 0, 4);
			_optionsLayoutPanel.Controls.Add(_searchTimeRangeSeparatorMinutesNumeric, 1, 5);
			_optionsLayoutPanel.Controls.Add(_searchTimeRangeSeparatorMinutesLabel, 0, 5);
			_optionsLayoutPanel.Controls.Add(_archiveTimelineThumbnailCheckBox, 1, 6);
			_optionsLayoutPanel.Controls.Add(_archiveTimelineThumbnailLabel, 0, 6);
			_optionsLayoutPanel.Controls.Add(_insufficientBandwidthWarningCheckBox, 1, 7);
			_optionsLayoutPanel.Controls.Add(_insufficientBandwidthWarningLabel, 0, 7);
			_optionsLayoutPanel.Controls.Add(_showSelectedCamerasTreeNodeCheckBox, 1, 8);
			_optionsLayoutPanel.Controls.Add(_showSelectedCamerasTreeNodeLabel, 0, 8);
			_optionsLayoutPanel.Controls.Add(_showSelectedLayoutCellHighlightCheckBox, 1, 9);
			_optionsLayoutPanel.Controls.Add(_showSelectedLayoutCellHighlightLabel, 0, 9);
			_optionsLayoutPanel.Controls.Add(_maxEventsCountNumeric, 1, 10);
			_optionsLayoutPanel.Controls.Add(_maxEventsCountLabel, 0, 10);
			_optionsLayoutPanel.Controls.Add(_showPARSearchCheckBox, 1, 11);
			_optionsLayoutPanel.Controls.Add(_showPARSearchLabel, 0, 11);
			_optionsLayoutPanel.Controls.Add(_preserveTimelineRangeAfterActionsCheckBox, 1, 12);
			_optionsLayoutPanel.Controls.Add(_preserveTimelineRangeAfterActionsLabel, 0, 12);
			_optionsLayoutPanel.Controls.Add(_liveSnapshotExportFromArchiveCheckBox, 1, 13);
			_optionsLayoutPanel.Controls.Add(_liveSnapshotExportFromArchiveLabel, 0, 13);
			_optionsLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			_optionsLayoutPanel.Location = new System.Drawing.Point(0, 0);
			_optionsLayoutPanel.Name = "_optionsLayoutPanel";
			_optionsLayoutPanel.RowCount = 14;
			_optionsLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			_optionsLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			_optionsLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			_optionsLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			_optionsLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			_optionsLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			_optionsLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			_optionsLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			_optionsLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			_optionsLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			_optionsLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			_optionsLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			_optionsLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			_optionsLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			_optionsLayoutPanel.Height = 176;
			_optionsLayoutPanel.TabIndex = 61;
			// 
			// _warningLabel
			// 
			_optionsLayoutPanel.SetColumnSpan(_warningLabel, 2);
			_warningLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			_warningLabel.Name = "_warningLabel";
			_warningLabel.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
			_warningLabel.Height = 75;
			_warningLabel.TabIndex = 71;
			_warningLabel.Text = "[warning]";
			_warningLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// _archiveModeSwitchLimitNumeric
			// 
			_archiveModeSwitchLimitNumeric.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			_archiveModeSwitchLimitNumeric.Margin = new System.Windows.Forms.Padding(3, 2, 0, 2);
			_archiveModeSwitchLimitNumeric.Maximum = new decimal(new int[] {
            256,
            0,
            0,
            0});
			_archiveModeSwitchLimitNumeric.Name = "_archiveModeSwitchLimitNumeric";
			_archiveModeSwitchLimitNumeric.Size = new System.Drawing.Size(60, 20);
			_archiveModeSwitchLimitNumeric.TabIndex = 70;
			_archiveModeSwitchLimitNumeric.Value = new decimal(new int[] {
            256,
            0,
            0,
            0});
			// 
			// _archiveModeSwitchLimitLabel
			// 
			_archiveModeSwitchLimitLabel.ColorFrom = System.Drawing.SystemColors.Window;
			_archiveModeSwitchLimitLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
			_archiveModeSwitchLimitLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			_archiveModeSwitchLimitLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
			_archiveModeSwitchLimitLabel.Margin = new System.Windows.Forms.Padding(0);
			_archiveModeSwitchLimitLabel.MirrorText = false;
			_archiveModeSwitchLimitLabel.Name = "_archiveModeSwitchLimitLabel";
			_archiveModeSwitchLimitLabel.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0);
			_archiveModeSwitchLimitLabel.SingleLineText = false;
			_archiveModeSwitchLimitLabel.TabIndex = 4;
			_archiveModeSwitchLimitLabel.Text = "[archive mode switch limit]";
			_archiveModeSwitchLimitLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			_archiveModeSwitchLimitLabel.VerticalText = false;
			// 
			// _maxEventsCountNumeric
			// 
			_maxEventsCountNumeric.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			_maxEventsCountNumeric.Margin = new System.Windows.Forms.Padding(3, 2, 0, 2);
			_maxEventsCountNumeric.DecimalPlaces = 0;
			_maxEventsCountNumeric.Name = "_maxEventsCountNumeric";
			_maxEventsCountNumeric.Size = new System.Drawing.Size(60, 20);
			_maxEventsCountNumeric.TabIndex = 80;
			_maxEventsCountNumeric.Increment = 1;
			_maxEventsCountNumeric.Minimum = 1;
			_maxEventsCountNumeric.Maximum = 1500;
			// 
			// _searchTimeRangeSeparatorMinutesNumeric
			// 
			_searchTimeRangeSeparatorMinutesNumeric.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			_searchTimeRangeSeparatorMinutesNumeric.Margin = new System.Windows.Forms.Padding(3, 2, 0, 2);
			_searchTimeRangeSeparatorMinutesNumeric.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			_searchTimeRangeSeparatorMinutesNumeric.Maximum = new decimal(new int[] {
			1440,
			0,
			0,
			0});
			_searchTimeRangeSeparatorMinutesNumeric.Name = "_searchTimeRangeSeparatorMinutesNumeric";
			_searchTimeRangeSeparatorMinutesNumeric.Size = new System.Drawing.Size(60, 20);
			_searchTimeRangeSeparatorMinutesNumeric.TabIndex = 70;
			_searchTimeRangeSeparatorMinutesNumeric.Value = new decimal(new int[] {
			256,
			0,
			0,
			0});
			// 
			// _greenStreamScaleRatioNumeric
			// 
			_greenStreamScaleRatioNumeric.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			_greenStreamScaleRatioNumeric.Margin = new System.Windows.Forms.Padding(3, 2, 0, 2);
			_greenStreamScaleRatioNumeric.DecimalPlaces = 2;
			_greenStreamScaleRatioNumeric.Increment = new decimal(new int[] {
			1,
			0,
			0,
			65536});
			_greenStreamScaleRatioNumeric.Name = "_greenStreamScaleRatioNumeric";
			_greenStreamScaleRatioNumeric.Size = new System.Drawing.Size(60, 20);
			_greenStreamScaleRatioNumeric.TabIndex = 80;
			// 
			// _searchTimeRangeSeparatorMinutesLabel
			// 
			_searchTimeRangeSeparatorMinutesLabel.ColorFrom = System.Drawing.SystemColors.Window;
			_searchTimeRangeSeparatorMinutesLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
			_searchTimeRangeSeparatorMinutesLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			_searchTimeRangeSeparatorMinutesLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
			_searchTimeRangeSeparatorMinutesLabel.Margin = new System.Windows.Forms.Padding(0);
			_searchTimeRangeSeparatorMinutesLabel.MirrorText = false;
			_searchTimeRangeSeparatorMinutesLabel.Name = "_searchTimeRangeSeparatorMinutesLabel";
			_searchTimeRangeSeparatorMinutesLabel.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0);
			_searchTimeRangeSeparatorMinutesLabel.SingleLineText = false;
			_searchTimeRangeSeparatorMinutesLabel.TabIndex = 4;
			_searchTimeRangeSeparatorMinutesLabel.Text = "[SEARCH_TIME_RANGE_SEPARATOR_MINUTES]";
			_searchTimeRangeSeparatorMinutesLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			_searchTimeRangeSeparatorMinutesLabel.VerticalText = false;
			// 
			// _insufficientBandwidthWarningLabel
			// 
			_insufficientBandwidthWarningLabel.Text = "[INSUFFICIENT BANDWIDTH WARNING]";
			_insufficientBandwidthWarningLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			_insufficientBandwidthWarningLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			_insufficientBandwidthWarningLabel.Margin = new System.Windows.Forms.Padding(0);
			_insufficientBandwidthWarningLabel.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0);
			// 
			// _insufficientBandwidthWarningCheckBox
			// 
			_insufficientBandwidthWarningCheckBox.Checked = true;
			_insufficientBandwidthWarningCheckBox.CheckedImage = null;
			_insufficientBandwidthWarningCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			_insufficientBandwidthWarningCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
			_insufficientBandwidthWarningCheckBox.HoverImage = null;
			_insufficientBandwidthWarningCheckBox.IndeterminateImage = null;
			_insufficientBandwidthWarningCheckBox.ManualColoring = false;
			_insufficientBandwidthWarningCheckBox.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			_insufficientBandwidthWarningCheckBox.Name = "_insufficientBandwidthWarningCheckBox";
			_insufficientBandwidthWarningCheckBox.NormalImage = null;
			_insufficientBandwidthWarningCheckBox.PressedImage = null;
			_insufficientBandwidthWarningCheckBox.TabIndex = 40;
			_insufficientBandwidthWarningCheckBox.UseVisualStyleBackColor = true;
			// 
			// _archiveTimelineThumbnailLabel
			// 
			_archiveTimelineThumbnailLabel.Text = "[SHOW_ARCHIVE_TIMELINE_THUMBNAIL]";
			_archiveTimelineThumbnailLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			_archiveTimelineThumbnailLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			_archiveTimelineThumbnailLabel.Margin = new System.Windows.Forms.Padding(0);
			_archiveTimelineThumbnailLabel.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0);
			// 
			// _archiveTimelineThumbnailCheckBox
			// 
			_archiveTimelineThumbnailCheckBox.Checked = true;
			_archiveTimelineThumbnailCheckBox.CheckedImage = null;
			_archiveTimelineThumbnailCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			_archiveTimelineThumbnailCheckBox.Dock = System.Windows.Forms.DockStyle.Top;
			_archiveTimelineThumbnailCheckBox.HoverImage = null;
			_archiveTimelineThumbnailCheckBox.IndeterminateImage = null;
			_archiveTimelineThumbnailCheckBox.ManualColoring = false;
			_archiveTimelineThumbnailCheckBox.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			_archiveTimelineThumbnailCheckBox.Name = "_archiveTimelineThumbnailCheckBox";
			_archiveTimelineThumbnailCheckBox.NormalImage = null;
			_archiveTimelineThumbnailCheckBox.PressedImage = null;
			_archiveTimelineThumbnailCheckBox.TabIndex = 40;
			_archiveTimelineThumbnailCheckBox.UseVisualStyleBackColor = true;
			// 
			// _showSelectedCamerasTreeNodeLabel
			// 
			_showSelectedCamerasTreeNodeLabel.Text = "[SHOW_SELECTED_CAMERAS_TREE_NODE]";
			_showSelectedCamerasTreeNodeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			_showSelectedCamerasTreeNodeLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			_showSelectedCamerasTreeNodeLabel.Margin = new System.Windows.Forms.Padding(0);
			_showSelectedCamerasTreeNodeLabel.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0);
			// 
			// _showSelectedLayoutCellHighlightLabel
			// 
			_showSelectedLayoutCellHighlightLabel.Text = "[SHOW_SELECTED_LAYOUT_CELL_HIGHLIGHT]";
			_showSelectedLayoutCellHighlightLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			_showSelectedLayoutCellHighlightLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			_showSelectedLayoutCellHighlightLabel.Margin = new System.Windows.Forms.Padding(0);
			_showSelectedLayoutCellHighlightLabel.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0);
			// 
			// _monitorMainThreadLabel
			// 
			_monitorMainThreadLabel.Text = "[MONITOR_MAIN_THREAD]";
			_monitorMainThreadLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			_monitorMainThreadLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			_monitorMainThreadLabel.Margin = new System.Windows.Forms.Padding(0);
			_monitorMainThreadLabel.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0);
			// 
			// _greenStreamScaleRatioLabel
			// 
			_greenStreamScaleRatioLabel.Text = "[GREEN_STREAM_SCALE_RATIO]";
			_greenStreamScaleRatioLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			_greenStreamScaleRatioLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			_greenStreamScaleRatioLabel.Margin = new System.Windows.Forms.Padding(0);
			_greenStreamScaleRatioLabel.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0);
			// 
			// _maxEventsCountLabel
			// 
			_maxEventsCountLabel.Text = "[MAX_EVENTS_COUNT]";
			_maxEventsCountLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			_maxEventsCountLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			_maxEventsCountLabel.Margin = new System.Windows.Forms.Padding(0);
			_maxEventsCountLabel.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0);
			// 
			// _showSelectedCamerasTreeNodeCheckBox
			// 
			_showSelectedCamerasTreeNodeCheckBox.Checked = true;
			_showSelectedCamerasTreeNodeCheckBox.CheckedImage = null;
			_showSelectedCamerasTreeNodeCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			_showSelectedCamerasTreeNodeCheckBox.Dock = System.Windows.Forms.DockStyle.Top;
			_showSelectedCamerasTreeNodeCheckBox.HoverImage = null;
			_showSelectedCamerasTreeNodeCheckBox.IndeterminateImage = null;
			_showSelectedCamerasTreeNodeCheckBox.ManualColoring = false;
			_showSelectedCamerasTreeNodeCheckBox.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			_showSelectedCamerasTreeNodeCheckBox.Name = "_showSelectedCamerasTreeNodeCheckBox";
			_showSelectedCamerasTreeNodeCheckBox.NormalImage = null;
			_showSelectedCamerasTreeNodeCheckBox.PressedImage = null;
			_showSelectedCamerasTreeNodeCheckBox.TabIndex = 40;
			_showSelectedCamerasTreeNodeCheckBox.UseVisualStyleBackColor = true;
			// 
			// _showSelectedLayoutCellHighlightCheckBox
			// 
			_showSelectedLayoutCellHighlightCheckBox.Checked = true;
			_showSelectedLayoutCellHighlightCheckBox.CheckedImage = null;
			_showSelectedLayoutCellHighlightCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			_showSelectedLayoutCellHighlightCheckBox.Dock = System.Windows.Forms.DockStyle.Top;
			_showSelectedLayoutCellHighlightCheckBox.HoverImage = null;
			_showSelectedLayoutCellHighlightCheckBox.IndeterminateImage = null;
			_showSelectedLayoutCellHighlightCheckBox.ManualColoring = false;
			_showSelectedLayoutCellHighlightCheckBox.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			_showSelectedLayoutCellHighlightCheckBox.Name = "_showSelectedLayoutCellHighlightCheckBox";
			_showSelectedLayoutCellHighlightCheckBox.NormalImage = null;
			_showSelectedLayoutCellHighlightCheckBox.PressedImage = null;
			_showSelectedLayoutCellHighlightCheckBox.TabIndex = 40;
			_showSelectedLayoutCellHighlightCheckBox.UseVisualStyleBackColor = true;
			// 
			// _monitorMainThreadCheckBox
			// 
			_monitorMainThreadCheckBox.Checked = true;
			_monitorMainThreadCheckBox.CheckedImage = null;
			_monitorMainThreadCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			_monitorMainThreadCheckBox.Dock = System.Windows.Forms.DockStyle.Top;
			_monitorMainThreadCheckBox.HoverImage = null;
			_monitorMainThreadCheckBox.IndeterminateImage = null;
			_monitorMainThreadCheckBox.ManualColoring = false;
			_monitorMainThreadCheckBox.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			_monitorMainThreadCheckBox.Name = "_monitorMainThreadCheckBox";
			_monitorMainThreadCheckBox.NormalImage = null;
			_monitorMainThreadCheckBox.PressedImage = null;
			_monitorMainThreadCheckBox.UseVisualStyleBackColor = true;
			// 
			// _preserveTimelineRangeAfterActionsCheckBox
			// 
			_preserveTimelineRangeAfterActionsCheckBox.Checked = false;
			_preserveTimelineRangeAfterActionsCheckBox.CheckedImage = null;
			_preserveTimelineRangeAfterActionsCheckBox.CheckState = System.Windows.Forms.CheckState.Unchecked;
			_preserveTimelineRangeAfterActionsCheckBox.Dock = System.Windows.Forms.DockStyle.Top;
			_preserveTimelineRangeAfterActionsCheckBox.HoverImage = null;
			_preserveTimelineRangeAfterActionsCheckBox.IndeterminateImage = null;
			_preserveTimelineRangeAfterActionsCheckBox.ManualColoring = false;
			_preserveTimelineRangeAfterActionsCheckBox.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			_preserveTimelineRangeAfterActionsCheckBox.Name = "_preserveTimelineRangeAfterActionsCheckBox";
			_preserveTimelineRangeAfterActionsCheckBox.NormalImage = null;
			_preserveTimelineRangeAfterActionsCheckBox.PressedImage = null;
			_preserveTimelineRangeAfterActionsCheckBox.TabIndex = 40;
			_preserveTimelineRangeAfterActionsCheckBox.UseVisualStyleBackColor = true;
			// 
			// _preserveTimelineRangeAfterActionsLabel
			// 
			_preserveTimelineRangeAfterActionsLabel.Text = "[PRESERVE_TIMELINE_RANGE_AFTER_ACTIONS]";
			_preserveTimelineRangeAfterActionsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			_preserveTimelineRangeAfterActionsLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			_preserveTimelineRangeAfterActionsLabel.Margin = new System.Windows.Forms.Padding(0);
			_preserveTimelineRangeAfterActionsLabel.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0);
			// 
			// _liveSnapshotExportFromArchiveCheckBox
			// 
			_liveSnapshotExportFromArchiveCheckBox.Checked = true;
			_liveSnapshotExportFromArchiveCheckBox.CheckedImage = null;
			_liveSnapshotExportFromArchiveCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			_liveSnapshotExportFromArchiveCheckBox.Dock = System.Windows.Forms.DockStyle.Top;
			_liveSnapshotExportFromArchiveCheckBox.HoverImage = null;
			_liveSnapshotExportFromArchiveCheckBox.IndeterminateImage = null;
			_liveSnapshotExportFromArchiveCheckBox.ManualColoring = false;
			_liveSnapshotExportFromArchiveCheckBox.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			_liveSnapshotExportFromArchiveCheckBox.Name = "_liveSnapshotExportFromArchiveCheckBox";
			_liveSnapshotExportFromArchiveCheckBox.NormalImage = null;
			_liveSnapshotExportFromArchiveCheckBox.PressedImage = null;
			_liveSnapshotExportFromArchiveCheckBox.TabIndex = 41;
			_liveSnapshotExportFromArchiveCheckBox.UseVisualStyleBackColor = true;
			// 
			// _liveSnapshotExportFromArchiveLabel
			// 
			_liveSnapshotExportFromArchiveLabel.Text = "[LIVE_SNAPSHOT_EXPORT_FROM_ARCHIVE]";
			_liveSnapshotExportFromArchiveLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			_liveSnapshotExportFromArchiveLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			_liveSnapshotExportFromArchiveLabel.Margin = new System.Windows.Forms.Padding(0);
			_liveSnapshotExportFromArchiveLabel.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0);
			// 
			// _showPARSearchLabel
			// 
			_showPARSearchLabel.Text = "[SHOW_PAR_SEARCH]";
			_showPARSearchLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			_showPARSearchLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			_showPARSearchLabel.Margin = new System.Windows.Forms.Padding(0);
			_showPARSearchLabel.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0);
			// 
			// _showPARSearchCheckBox
			// 
			_showPARSearchCheckBox.Checked = false;
			_showPARSearchCheckBox.CheckedImage = null;
			_showPARSearchCheckBox.CheckState = System.Windows.Forms.CheckState.Unchecked;
			_showPARSearchCheckBox.Dock = System.Windows.Forms.DockStyle.Top;
			_showPARSearchCheckBox.HoverImage = null;
			_showPARSearchCheckBox.IndeterminateImage = null;
			_showPARSearchCheckBox.ManualColoring = false;
			_showPARSearchCheckBox.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			_showPARSearchCheckBox.Name = "_showPARSearchCheckBox";
			_showPARSearchCheckBox.NormalImage = null;
			_showPARSearchCheckBox.PressedImage = null;
			_showPARSearchCheckBox.TabIndex = 40;
			_showPARSearchCheckBox.UseVisualStyleBackColor = true;
			// 
			// ExperimentalOptionsEditor
			// 
			AutoSize = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(_optionsLayoutPanel);
			this.Name = "ExperimentalOptionsEditor";
			this.Height = 176;
			_optionsLayoutPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)_archiveModeSwitchLimitNumeric).EndInit();
			((System.ComponentModel.ISupportInitialize)_searchTimeRangeSeparatorMinutesNumeric).EndInit();
			((System.ComponentModel.ISupportInitialize)_greenStreamScaleRatioNumeric).EndInit();
			((System.ComponentModel.ISupportInitialize)_maxEventsCountNumeric).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		#endregion Methods
	}
}
