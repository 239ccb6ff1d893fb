/*
 * A WinForms editor for one camera's archive binding: a preview snapshot, a bind checkbox, and
 * combo and numeric fields for stream, record mode, depth, buffering time, frame rate and detector
 * storyboards. The constructor only creates the controls; layout, fonts and colors are applied
 * when the skin is applied, through OnSkinApplied, then initialize, then applySkinProperties. A
 * data source swap runs BeginInit and ClearBindings before, then SetBindings and EndInit after.
 * SetBindings fills the controls at once, or after the descriptor reports its properties are
 * loaded. Edits in the controls are written to DataSource, and DataSource.PropertyChanged pushes
 * values back into the controls while the control handlers are detached, so the two sides do not
 * echo each other.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reactive;
using System.Windows.Forms;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
#endregion

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
	[InvariantAppeareranceControl]
	public class CameraToArchiveBindingEditor : BaseObjectEditor<ICameraToArchiveBindingTypeDescriptor>
	{
		/// <summary>
		/// Combo lists bound by bindDataSource are shown by their First member, and their Second
		/// member becomes SelectedValue, which the handlers cast and write to DataSource.
		/// </summary>
		private const string PAIR_FIRST_MEMBER = "First";
		private const string PAIR_SECOND_MEMBER = "Second";

		private Control _previewSeparatorLine;
		private CustomCheckBox _bindToArchiveCheckBox;
		private DeviceSnapshot _preview;
		private LegendLabel _recordPeriodTitleLabel;
		private LegendLabel _bufferingTimeTitleLabel;
		private LegendLabel _depthTitleLabel;
		private LegendLabel _customFpsTitleLabel;
		private LegendLabel _streamTitleLabel;
		private LegendLabel _bindDetectorStoryboardsLabel;
		private PictureBox _bindDetectorStoryboardsInfoIcon;
		private FlowLayoutPanel _bindDetectorStoryboardsPanel;
		private ComboBox _recordModeCombo;
		private ComboBox _specificFpsCombo;
		private ComboBox _streamCombo;
		private ComboBox _bindDetectorStoryboardsCombo;
		private NumericUpDown _bufferingTimeTextBox;
		private NumericUpDown _depthTextBox;
		private TableLayoutPanel _mainPanel;
		private TableLayoutPanel _recordSettingsPanel;
		/// <summary>
		/// Subscription to the record-mode list; it is replaced on each setControlBindings and
		/// disposed in ClearBindings, so at most one is live at a time.
		/// </summary>
		private IDisposable _recordModeValuesSubscription;

		private ICameraPreviewManager _cameraPreviewManager;
		/// <summary>
		/// Resolved from the service locator on first use and then cached in _cameraPreviewManager.
		/// </summary>
		private ICameraPreviewManager cameraPreviewManager => _cameraPreviewManager ?? (_cameraPreviewManager = ServiceLocator.GetInstance<ICameraPreviewManager>());
		/// <summary>
		/// Owned by this editor and disposed in Dispose(bool).
		/// </summary>
		private readonly ToolTip _bindDetectorStoryboardsToolTip = new ToolTip();

		/// <summary>
		/// Controls are only instantiated here; their properties and layout are set later by
		/// initialize, which runs when the skin is applied.
		/// </summary>
		public CameraToArchiveBindingEditor()
		{
			AutoSize = true;
			BackColor = WinFormControlAppearanceSetter.Style.BorderColor;
			Margin = new Padding(0);
			Name = "BaseArchiveVolumeEditor";
			Padding = new Padding(1, 0, 1, 1);
			MinimumSize = Size = new Size(200, 70);
			createControls();
		}

		public IDeviceSnapshot Preview => _preview;
		public Font BoldLabelFont { get; set; }
		public Font TitleLabelFont { get; set; }
		public Color BoundBackColor { get; set; }
		public string BindDetectorStoryboardsInfoImage { get; set; }
		public Color BorderColor { get; set; }

		#region Initialization and cleanup

		/// <summary>
		/// Suspends layout on both inner panels and on the editor itself, so the many control
		/// changes made during a data source swap cause one layout pass at EndInit.
		/// </summary>
		public override void BeginInit()
		{
			base.BeginInit();

			if (_mainPanel != null)
			{
				_recordSettingsPanel.SuspendLayout();
				_mainPanel.SuspendLayout();
			}
			SuspendLayout();
		}
		/// <summary>
		/// Resumes in the reverse order of BeginInit; inner panels first, then the editor.
		/// </summary>
		public override void EndInit()
		{
			if (_mainPanel != null)
			{
				_mainPanel.ResumeLayout();
				_recordSettingsPanel.ResumeLayout();
			}
			ResumeLayout();
			base.EndInit();
		}

		/// <summary>
		/// If the descriptor's properties are already loaded, the controls are filled at once.
		/// Otherwise the editor waits for PropertiesInitialized on the main thread and then asks
		/// for the properties. Subscribing before AcquireProperties means a signal raised during
		/// that call is still seen; the subscription is held in Cleanup.
		/// </summary>
		protected override void SetBindings()
		{
            base.SetBindings();

            if (DataSource.IsPropertyCollectionInitialized)
            {
                setControlBindings();
            }
            else
            {
                Cleanup.Add(DataSource.PropertiesInitialized.ObserveOnMain().Subscribe(_ => setControlBindings()));
                DataSource.AcquireProperties();
            }
        }

        /// <summary>
        /// Handlers are detached first so the programmatic assignments below do not fire them and
        /// write the same values back into DataSource; subscribeToEvents reattaches them at the
        /// end. Any exception is logged and swallowed, and then the remaining steps, including
        /// reattaching the handlers, are not reached.
        /// </summary>
        private void setControlBindings()
		{
			try
			{
				unsubscribeFromEvents();

				setEnabled(DataSource.IsBound);
				setBackColor();

				_bindToArchiveCheckBox.Text = DataSource.Camera.DisplayIdWithName;
				_bindToArchiveCheckBox.Checked = DataSource.IsBound;
				// NumericUpDown values are set through their Text here, not through Value.
				_bufferingTimeTextBox.Text = DataSource.BufferingTime.ToString();
				_depthTextBox.Text = DataSource.DayDepth.ToString();
				bindDataSource(_streamCombo, DataSource.CameraStreams);
				setSelectedStream();
				// The preview attached here is detached in ClearBindings using the camera's access
				// point.
				cameraPreviewManager.AttachPreview(DataSource.Camera, _preview);
				bindDataSource(_specificFpsCombo, DataSource.FpsValues);
				_specificFpsCombo.SelectedValue = DataSource.SpecificFps;
				bindDataSource(_bindDetectorStoryboardsCombo, DataSource.DetectorStoryboardsValues);
				_bindDetectorStoryboardsCombo.SelectedValue = DataSource.BindDetectorStoryboards;
				// The previous subscription is disposed before a new one is made, so updates for
				// an earlier binding cannot reach the combo.
				_recordModeValuesSubscription?.Dispose();
				_recordModeValuesSubscription = DataSource.RecordModeValues
					.ObserveOnMain()
					.Subscribe(values => {
						// The record-mode list can arrive after the other controls are filled, and
						// it can arrive more than once. Assigning a new combo DataSource moves the
						// selection, and the handler would write that item into
						// DataSource.RecordMode, so it is detached while the list is rebound and
						// the stored mode is selected again.
						_recordModeCombo.SelectedIndexChanged -= recordModeCombo_SelectedIndexChanged;
						try
						{
							bindDataSource(_recordModeCombo, values);
							setReplicationModeSelectedValue();
						}
						finally
						{
							_recordModeCombo.SelectedIndexChanged += recordModeCombo_SelectedIndexChanged;
						}
					});

				subscribeToEvents();
			}
			catch (Exception error)
			{
				Log.Error(error, "Can`t fill controls");
			}
		}
		/// <summary>
		/// DisplayMember and ValueMember are set before DataSource, so the new items are shown and
		/// valued by First and Second from the start.
		/// </summary>
		private void bindDataSource<T>(ComboBox comboBox, IList<T> values)
		{
			comboBox.DisplayMember = PAIR_FIRST_MEMBER;
			comboBox.ValueMember = PAIR_SECOND_MEMBER;
			comboBox.DataSource = values.Clone();
		}
		/// <summary>
		/// Dropping the record-mode subscription first stops late list updates for the old
		/// descriptor from touching the combo. The checkbox shows the loading text until the next
		/// setControlBindings replaces it.
		/// </summary>
		protected override void ClearBindings()
		{
			_recordModeValuesSubscription?.Dispose();
			_recordModeValuesSubscription = null;

			_bufferingTimeTextBox.DataBindings.Clear();
			_depthTextBox.DataBindings.Clear();

			unsubscribeFromEvents();
			// GetInstanceOrDefault with ?. lets this run even when no preview manager can be
			// resolved.
			if (DataSource != null)
				ServiceLocator.GetInstanceOrDefault<ICameraPreviewManager>()?.DetachPreview(DataSource.Camera.AccessPoint);

			_bindToArchiveCheckBox.Text = StringResources.Global_Loading;

			base.ClearBindings();
		}
		#endregion

		/// <summary>
		/// The bind checkbox is left out, so it stays usable while the fields are disabled, and the
		/// user can bind again.
		/// </summary>
		private void setEnabled(bool enable)
		{
			_recordModeCombo.Enabled = _bufferingTimeTextBox.Enabled = _depthTextBox.Enabled = _specificFpsCombo.Enabled =
				_streamCombo.Enabled = _bindDetectorStoryboardsCombo.Enabled = enable;
		}
		private void setBackColor()
		{
			// The preview and main panel take BoundBackColor only while the camera is bound;
			// otherwise they take the style's default back color.
			_preview.BackColor = _mainPanel.BackColor = DataSource.IsBound ? BoundBackColor : WinFormControlAppearanceSetter.Style.DefaultBackColor;
		}

		#region Set control coordinates

		private void createControls()
		{
			_bindToArchiveCheckBox = new CustomCheckBox();
			// Only the checkbox gets its appearance applied at creation time; the other controls
			// are styled in initialize and applySkinProperties.
			ServiceLocator.GetInstance<IWinFormControlAppearanceSetter>().SetAppearance(_bindToArchiveCheckBox);
			_preview = new DeviceSnapshot();
			_previewSeparatorLine = new Control();
			_recordSettingsPanel = new NonFlickerTableLayoutPanel();
			_recordPeriodTitleLabel = new LegendLabel();
			_bufferingTimeTitleLabel = new LegendLabel();
			_depthTitleLabel = new LegendLabel();
			_customFpsTitleLabel = new LegendLabel();
			_streamTitleLabel = new LegendLabel();
			_bindDetectorStoryboardsLabel = new LegendLabel();
			_bindDetectorStoryboardsInfoIcon = new PictureBox();
			_bindDetectorStoryboardsPanel = new FlowLayoutPanel();
			_recordModeCombo = new ComboBox();
			_specificFpsCombo = new ComboBox();
			_streamCombo = new ComboBox();
			_bindDetectorStoryboardsCombo = new ComboBox();
			_bufferingTimeTextBox = new NumericUpDown();
			_depthTextBox = new NumericUpDown();
			_mainPanel = new NonFlickerTableLayoutPanel();
		}
		/// <summary>
		/// Sets all layout and wiring for the controls created in createControls. It runs from
		/// OnSkinApplied, so it must follow the skin's property values being set.
		/// </summary>
		private void initialize()
		{
			BorderColor = WinFormControlAppearanceSetter.Style.BorderColor;

			_bindToArchiveCheckBox.Dock = DockStyle.Fill;
			_bindToArchiveCheckBox.Margin = new Padding(0, 0, 0, 0);
			_bindToArchiveCheckBox.Name = "_bindToArchiveCheckBox";
			_bindToArchiveCheckBox.AutoEllipsis = true;
			_bindToArchiveCheckBox.LineBreak = false;
			_bindToArchiveCheckBox.TextAlign = ContentAlignment.TopLeft;
			_bindToArchiveCheckBox.CheckAlign = ContentAlignment.TopLeft;

			_preview.Dock = DockStyle.Fill;
			_preview.Margin = new Padding(5, 5, 5, 5);
			_preview.Name = "Preview";

			_previewSeparatorLine.BackColor = BorderColor;
			_previewSeparatorLine.Dock = DockStyle.Left;
			_previewSeparatorLine.Margin = new Padding(0, 5, 0, 5);
			_previewSeparatorLine.Name = "_previewSeparatorline";
			_previewSeparatorLine.Size = new Size(1, 1);

			// Eleven columns: six field columns at even indexes, separated by 3 px spacer columns.
			// Columns 0, 2, 8 and 10 share the free width at 25% each, and the depth and buffering
			// boxes in columns 4 and 6 size to their content.
			_recordSettingsPanel.ColumnCount = 11;
			_recordSettingsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
			_recordSettingsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 3f));
			_recordSettingsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
			_recordSettingsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 3f));
			_recordSettingsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			_recordSettingsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 3f));
			_recordSettingsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			_recordSettingsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 3f));
			_recordSettingsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
			_recordSettingsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 3f));
			_recordSettingsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));

			// Row 0 holds the checkbox, spanning all 11 columns; row 1 holds the titles and row 2
			// the editors, each in the same column as its title.
			_recordSettingsPanel.Controls.Add(_bindToArchiveCheckBox, 0, 0);
			_recordSettingsPanel.Controls.Add(_streamTitleLabel, 0, 1);
			_recordSettingsPanel.Controls.Add(_streamCombo, 0, 2);
			_recordSettingsPanel.Controls.Add(_recordPeriodTitleLabel, 2, 1);
			_recordSettingsPanel.Controls.Add(_recordModeCombo, 2, 2);
			_recordSettingsPanel.Controls.Add(_depthTitleLabel, 4, 1);
			_recordSettingsPanel.Controls.Add(_depthTextBox, 4, 2);
			_recordSettingsPanel.Controls.Add(_bufferingTimeTitleLabel, 6, 1);
			_recordSettingsPanel.Controls.Add(_bufferingTimeTextBox, 6, 2);
			_recordSettingsPanel.Controls.Add(_customFpsTitleLabel, 8, 1);
			_recordSettingsPanel.Controls.Add(_specificFpsCombo, 8, 2);
			// The storyboards column takes a flow panel holding the title label and the info icon,
			// rather than a bare label.
			_recordSettingsPanel.Controls.Add(_bindDetectorStoryboardsPanel, 10, 1);
			_recordSettingsPanel.Controls.Add(_bindDetectorStoryboardsCombo, 10, 2);

			_recordSettingsPanel.SetColumnSpan(_bindToArchiveCheckBox, 11);
			_recordSettingsPanel.Dock = DockStyle.Top;
			_recordSettingsPanel.Margin = new Padding(6, 3, 6, 6);
			_recordSettingsPanel.Name = "_recordSettingsPanel";
			_recordSettingsPanel.RowCount = 3;
			// Rows are 20 + 15 + 22 = 57 px, inside the panel's 58 px height.
			_recordSettingsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			_recordSettingsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 15f));
			_recordSettingsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22f));
			_recordSettingsPanel.Padding = new Padding(0);
			_recordSettingsPanel.Size = new Size(0, 58);

			_recordPeriodTitleLabel.AutoSize = true;
			_recordPeriodTitleLabel.Name = "_recordPeriodTitleLabel";
			_recordPeriodTitleLabel.Text = StringResources.ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_RecordPeriod;
			_recordPeriodTitleLabel.Margin = new Padding(0, 0, 0, 0);
			_recordPeriodTitleLabel.Dock = DockStyle.Top;

			_bufferingTimeTitleLabel.AutoSize = true;
			_bufferingTimeTitleLabel.Name = "_bufferingTimeTitleLabel";
			_bufferingTimeTitleLabel.Text = StringResources.ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_BufferingTimeProperty;
			_bufferingTimeTitleLabel.Margin = new Padding(0, 0, 0, 0);
			
			_depthTitleLabel.AutoSize = true;
			_depthTitleLabel.Name = "_depthTitleLabel";
			_depthTitleLabel.Text = StringResources.ArchiveEditor_DepthLimitLabel;
			_depthTitleLabel.Margin = new Padding(0, 0, 0, 0);
			
			_customFpsTitleLabel.AutoSize = true;
			_customFpsTitleLabel.Name = "_customFpsTitleLabel";
			_customFpsTitleLabel.Text = StringResources.ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_CustomFrameRateProperty;
			_customFpsTitleLabel.Margin = new Padding(0, 0, 0, 0);
			_customFpsTitleLabel.Dock = DockStyle.Fill;

			_streamTitleLabel.AutoSize = true;
			_streamTitleLabel.Name = "_streamTitleLabel";
			_streamTitleLabel.Text = StringResources.ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_CameraStreamProperty;
			_streamTitleLabel.Margin = new Padding(0, 0, 0, 0);

			_bindDetectorStoryboardsPanel.WrapContents = false;
			_bindDetectorStoryboardsPanel.Margin = new Padding(0, 0, 0, 0);
			_bindDetectorStoryboardsPanel.Dock = DockStyle.Left;
			_bindDetectorStoryboardsPanel.Controls.Add(_bindDetectorStoryboardsLabel);
			_bindDetectorStoryboardsPanel.Controls.Add(_bindDetectorStoryboardsInfoIcon);

			_bindDetectorStoryboardsLabel.AutoSize = true;
			_bindDetectorStoryboardsLabel.Name = "_bindDetectorStoryboardsLabel";
			_bindDetectorStoryboardsLabel.Text = StringResources.ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_BindDetectorStoryboards;
			_bindDetectorStoryboardsLabel.Margin = new Padding(0, 0, 0, 0);

			_bindDetectorStoryboardsInfoIcon.Name = "_bindDetectorStoryboardsInfoIcon";
			_bindDetectorStoryboardsInfoIcon.Margin = new Padding(0, 0, 0, 0);
			_bindDetectorStoryboardsInfoIcon.SizeMode = PictureBoxSizeMode.CenterImage;
			_bindDetectorStoryboardsInfoIcon.Anchor = AnchorStyles.Left;

			_recordModeCombo.Name = "_recordPeriodCombo";
			_recordModeCombo.Dock = DockStyle.Top;
			_recordModeCombo.Margin = new Padding(0);
			_recordModeCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			_recordModeCombo.DropDownWidth = 250;
			// Turning off the mouse wheel stops scrolling over the dialog from changing a value;
			// the returned handle is kept in Cleanup with the editor's other subscriptions.
			Cleanup.Add(_recordModeCombo.DisableMouseWheel());

			_specificFpsCombo.Name = "_customFpsCombo";
			_specificFpsCombo.Dock = DockStyle.Top;
			_specificFpsCombo.Margin = new Padding(0);
			_specificFpsCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			_specificFpsCombo.KeyPress += onlyNumbers_KeyPress;
			_specificFpsCombo.DropDownWidth = 200;
			Cleanup.Add(_specificFpsCombo.DisableMouseWheel());

			_streamCombo.Name = "_streamCombo";
			_streamCombo.Dock = DockStyle.Top;
			_streamCombo.Margin = new Padding(0);
			_streamCombo.DropDownWidth = 250;
			_streamCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			Cleanup.Add(_streamCombo.DisableMouseWheel());

			_bindDetectorStoryboardsCombo.Name = "_bindDetectorStoryboardsCombo";
			_bindDetectorStoryboardsCombo.Dock = DockStyle.Top;
			_bindDetectorStoryboardsCombo.Margin = new Padding(0);
			_bindDetectorStoryboardsCombo.DropDownWidth = 80;
			_bindDetectorStoryboardsCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			Cleanup.Add(_bindDetectorStoryboardsCombo.DisableMouseWheel());

			// BeginInit and EndInit wrap the setup, so NumericUpDown checks its range once all
			// properties are set.
			_bufferingTimeTextBox.BeginInit();
			_bufferingTimeTextBox.AutoSize = true;
			_bufferingTimeTextBox.Margin = new Padding(0, 0, 0, 0);
			_bufferingTimeTextBox.Name = "_bufferingTimeTextBox";
			_bufferingTimeTextBox.Dock = DockStyle.Fill;
			_bufferingTimeTextBox.KeyPress += onlyNumbers_KeyPress;
			_bufferingTimeTextBox.DecimalPlaces = 0;
			// With the default Minimum of 0 and no decimal places, buffering time is a whole
			// number from 0 to 30.
			_bufferingTimeTextBox.Maximum = 30;
			Cleanup.Add(_bufferingTimeTextBox.DisableMouseWheel());
			_bufferingTimeTextBox.EndInit();

			_depthTextBox.BeginInit();
			_depthTextBox.AutoSize = true;
			_depthTextBox.Margin = new Padding(0, 0, 0, 0);
			_depthTextBox.Name = "_depthTextBox";
			_depthTextBox.Dock = DockStyle.Fill;
			_depthTextBox.KeyPress += onlyNumbers_KeyPress;
			_depthTextBox.DecimalPlaces = 0;
			// Depth is a whole number from 0 to 10000.
			_depthTextBox.Maximum = 10000;
			Cleanup.Add(_depthTextBox.DisableMouseWheel());
			_depthTextBox.EndInit();

			// 110 px for the preview, a 1 px column for the separator line, and the rest for the
			// record settings.
			_mainPanel.ColumnCount = 3;
			_mainPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110));
			_mainPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 1F));
			_mainPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			_mainPanel.Controls.Add(_preview, 0, 0);
			_mainPanel.Controls.Add(_previewSeparatorLine, 1, 0);
			_mainPanel.Controls.Add(_recordSettingsPanel, 2, 0);
			_mainPanel.Dock = DockStyle.Top;
			_mainPanel.Margin = new Padding(0);

			_mainPanel.Name = "_mainPanel";
			_mainPanel.RowCount = 1;
			_mainPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 69));
			// With Size 200x70 and Padding (1,0,1,1), this gives 198x69, which matches the 69 px
			// row.
			_mainPanel.Size = Size - Padding.Size;
			Controls.Add(_mainPanel);
		}

		/// <summary>
		/// The empty override means a parent change applies no skin here; styling happens only
		/// through OnSkinApplied.
		/// </summary>
		protected override void ApplySkinOnParentChange() { }
		protected override void OnSkinApplied()
		{
			base.OnSkinApplied();
			// initialize runs before applySkinProperties because the latter styles controls whose
			// layout initialize has set up, and it reads BorderColor after initialize has set it.
			initialize();
			applySkinProperties();
		}
		private void applySkinProperties()
		{
			_previewSeparatorLine.BackColor = BorderColor;
			_recordPeriodTitleLabel.Font = _bufferingTimeTitleLabel.Font = _depthTitleLabel.Font = _customFpsTitleLabel.Font =
				_streamTitleLabel.Font = _bindDetectorStoryboardsLabel.Font = TitleLabelFont;

			_recordPeriodTitleLabel.ForeColor = _bufferingTimeTitleLabel.ForeColor = _depthTitleLabel.ForeColor = _customFpsTitleLabel.ForeColor =
				_streamTitleLabel.ForeColor = _bindDetectorStoryboardsLabel.ForeColor = OemUiTuning.CameraToArchiveBindingsTextColor;
			// A NumericUpDown shows its text in an inner TextBox, so the font is set on the first
			// such child; First throws if there is none.
			_bindToArchiveCheckBox.Font = _recordModeCombo.Font = _bufferingTimeTextBox.Controls.OfType<System.Windows.Forms.TextBox>().First().Font =
				_depthTextBox.Controls.OfType<System.Windows.Forms.TextBox>().First().Font = _specificFpsCombo.Font = _streamCombo.Font =
				_bindDetectorStoryboardsCombo.Font = BoldLabelFont;

			// image.Size is read directly, so BindDetectorStoryboardsInfoImage must name a
			// resource that yields an image.
			Image image = ResourceManager.GetResource(BindDetectorStoryboardsInfoImage);
			_bindDetectorStoryboardsInfoIcon.Image = image;
			_bindDetectorStoryboardsInfoIcon.Size = image.Size;
			// The resource text holds literal backslash-n sequences, which are turned into real
			// line breaks for the tooltip.
			_bindDetectorStoryboardsToolTip.SetToolTip(_bindDetectorStoryboardsInfoIcon, StringResources.ArchiveConfigurationDialog_InfoIcon_ToolTip.Replace(@"\n", Environment.NewLine));
		}
		#endregion

		#region Event handlers

		/// <summary>
		/// DecimalPlaces is 0, so the cast to int matches the value shown.
		/// </summary>
		private void bufferingTimeTextBox_ValueChanged(object o, EventArgs e) { DataSource.BufferingTime = (int)_bufferingTimeTextBox.Value; }
		private void depthTextBox_ValueChanged(object o, EventArgs e) { DataSource.DayDepth = (int)_depthTextBox.Value; }
		/// <summary>
		/// SelectedValue is unboxed as double, so the Second members of FpsValues must be boxed
		/// doubles; a null selection would throw here.
		/// </summary>
		private void specificFpsCombo_SelectedIndexChanged(object sender, EventArgs e) { DataSource.SpecificFps = (double)_specificFpsCombo.SelectedValue; }
		/// <summary>
		/// Each handler added here has a matching removal in unsubscribeFromEvents; the two must
		/// stay in step, or a handler would run twice per change.
		/// </summary>
		private void subscribeToEvents()
		{
			if (DataSource != null)
				DataSource.PropertyChanged += dataSource_PropertyChanged;

			_bindToArchiveCheckBox.CheckedChanged += bindToArchiveCheckBox_CheckedChanged;
			_streamCombo.SelectedIndexChanged += streamCombo_SelectedIndexChanged;
			_bufferingTimeTextBox.ValueChanged += bufferingTimeTextBox_ValueChanged;
			_depthTextBox.ValueChanged += depthTextBox_ValueChanged;
			_specificFpsCombo.SelectedIndexChanged += specificFpsCombo_SelectedIndexChanged;
			_recordModeCombo.SelectedIndexChanged += recordModeCombo_SelectedIndexChanged;
			_bindDetectorStoryboardsCombo.SelectedIndexChanged += bindDetectorStoryboardsCombo_SelectedIndexChanged;
		}
		/// <summary>
		/// The _mainPanel check skips the control handlers before the controls exist, while the
		/// DataSource handler is still removed.
		/// </summary>
		private void unsubscribeFromEvents()
		{
			if (DataSource != null)
				DataSource.PropertyChanged -= dataSource_PropertyChanged;

			if (_mainPanel != null)
			{
				_bindToArchiveCheckBox.CheckedChanged -= bindToArchiveCheckBox_CheckedChanged;
				_recordModeCombo.SelectedIndexChanged -= recordModeCombo_SelectedIndexChanged;
				_specificFpsCombo.SelectedIndexChanged -= specificFpsCombo_SelectedIndexChanged;
				_streamCombo.SelectedIndexChanged -= streamCombo_SelectedIndexChanged;
				_bindDetectorStoryboardsCombo.SelectedIndexChanged -= bindDetectorStoryboardsCombo_SelectedIndexChanged;
				_bufferingTimeTextBox.ValueChanged -= bufferingTimeTextBox_ValueChanged;
				_depthTextBox.ValueChanged -= depthTextBox_ValueChanged;
			}
		}

		/// <summary>
		/// Only int values are forwarded, so a null or non-int SelectedValue during rebinding is
		/// ignored. Writing only on change avoids a redundant PropertyChanged round trip.
		/// </summary>
		private void streamCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			object value = _streamCombo.SelectedValue;
			if (value is int)
			{
				int id = (int)value;
				if (DataSource.StreamingId != id)
					DataSource.StreamingId = id;
			}
		}

		/// <summary>
		/// SelectedValue is unboxed as bool, so DetectorStoryboardsValues must carry boolean Second
		/// members.
		/// </summary>
		private void bindDetectorStoryboardsCombo_SelectedIndexChanged(object sender, EventArgs e) { DataSource.BindDetectorStoryboards = (bool)_bindDetectorStoryboardsCombo.SelectedValue; }
		/// <summary>
		/// RecordMode takes the selected value as an object, without a cast.
		/// </summary>
		private void recordModeCombo_SelectedIndexChanged(object sender, EventArgs e) { DataSource.RecordMode = _recordModeCombo.SelectedValue; }
		private void bindToArchiveCheckBox_CheckedChanged(object sender, EventArgs e) { DataSource.IsBound = _bindToArchiveCheckBox.Checked; }
		/// <summary>
		/// Control handlers are detached while model values are pushed into the controls. For
		/// example, BufferingTime changing to 10 sets the box's Value to 10, and without the detach
		/// ValueChanged would write 10 back into DataSource.
		/// </summary>
		private void dataSource_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			unsubscribeFromEvents();

			// IsBound is handled in its own if, apart from the else-if chain below, and re-enables
			// or disables the fields and recolors them.
			if (e.PropertyName == "IsBound")
			{
				if (!Equals(_bindToArchiveCheckBox.Checked, DataSource.IsBound))
					_bindToArchiveCheckBox.Checked = DataSource.IsBound;
				setEnabled(DataSource.IsBound);
				setBackColor();
			}
			if (e.PropertyName == "RecordMode")
				setReplicationModeSelectedValue();
			else if (e.PropertyName == PropertyName.StreamingId)
				setSelectedStream();
			else if (e.PropertyName == PropertyName.SpecificFps)
				_specificFpsCombo.SelectedValue = DataSource.SpecificFps;
			else if (e.PropertyName == PropertyName.DisplayName)
				_bindToArchiveCheckBox.Text = DataSource.Camera.DisplayIdWithName;
			else if (e.PropertyName == PropertyName.BufferingTime)
				_bufferingTimeTextBox.Value = DataSource.BufferingTime;
			else if (e.PropertyName == PropertyName.DayDepth)
				_depthTextBox.Value = DataSource.DayDepth;
			else if (e.PropertyName == PropertyName.BindDetectorStoryboards)
				_bindDetectorStoryboardsCombo.SelectedValue = DataSource.BindDetectorStoryboards;

			subscribeToEvents();
		}
		private void setSelectedStream()
		{
			_streamCombo.SelectedValue = DataSource.StreamingId;
		}
		private void setReplicationModeSelectedValue()
		{
			_recordModeCombo.SelectedValue = DataSource.RecordMode;
		}
		/// <summary>
		/// Keys below space, such as backspace (8) and Enter (13), pass through. Any other key is
		/// suppressed unless it is one of the current culture's native digits, so '7' is accepted
		/// while '-' and '.' are blocked.
		/// </summary>
		private void onlyNumbers_KeyPress(object o, KeyPressEventArgs e)
		{
			if (e.KeyChar > ' ')
			{
				if (!CultureInfo.CurrentCulture.NumberFormat.NativeDigits.Contains(e.KeyChar.ToString()))
				{
					e.Handled = true;
				}
			}
		}

		#endregion

        #region DataSource Changed Event

        /// <summary>
        /// BeginInit here is paired with EndInit in OnDataSourceUpdated, so layout stays suspended
        /// across the whole ClearBindings and SetBindings sequence.
        /// </summary>
        protected override void OnDataSourceUpdating()
        {
            base.OnDataSourceUpdating();
            BeginInit();
            ClearBindings();
        }

        protected override void OnDataSourceUpdated()
        {
            base.OnDataSourceUpdated();
            SetBindings();
            EndInit();
        }

        #endregion

        /// <summary>
        /// The tooltip is disposed only on an explicit Dispose, not from a finalizer path.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_bindDetectorStoryboardsToolTip.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
