/*
 * Lays out a header, a centered camera selector row and a video area that hosts a device preview
 * control, and keeps the panel's height in step with that preview. The constructor builds and
 * sizes the controls, then sets _isLayoutInitialized; the layout helpers return early until that
 * flag is set. SetCameras refills the combo box with its change handler detached, so filling the
 * list does not raise CameraChanged. SetDevicePreview swaps the hosted preview and listens for its
 * size changes, which recenter it and raise LayoutBoundsChanged. UpdateLayoutBounds then derives
 * the panel height from the video height.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
    /// <summary>
    /// Preview panel for the security policy watermark settings tab.
    /// Shows a centered camera combo box and an embedded device preview.
    /// </summary>
    public sealed class SecurityPolicyWatermarkPreviewPanel : BaseEditor
	{
		#region Fields And Consts

		private const int CONTENT_PADDING = 8;
		private const int LABEL_COLUMN_WIDTH = 60;
		private const int COMBO_COLUMN_WIDTH = 380;
		private const int COMBO_CONTROL_HEIGHT = 21;
		private const int MAX_VIDEO_HEIGHT = 420;
		private const int MIN_INNER_CONTENT_WIDTH = 100;
		private const int MIN_COMBO_WIDTH = 120;
		private const int MIN_PANEL_HEIGHT_EXTRA = 100;
		private const int VIDEO_PREVIEW_ROW_INDEX = 1;

		/// <summary>
		/// Default minimum width for dialog hosting when the control has not been laid out yet.
		/// </summary>
		public const int DEFAULT_MIN_WIDTH = 580;

		private const int CONFIGURATION_PANEL_ROW_HEIGHT = 26;

		private IDevicePreview _devicePreview;
		/// <summary>
		/// Set only at the end of the constructor, so the resize, move and visibility overrides do
		/// nothing while the child controls are still being created and sized.
		/// </summary>
		private readonly bool _isLayoutInitialized;

		private IContainer components;
		private NonFlickerTableLayoutPanel _rootLayout;
		private HeaderLabel3D _headerLabel;
		private NonFlickerTableLayoutPanel _contentLayout;
		private Panel _cameraRowHost;
		private Label3D _cameraLabel;
		private ComboBox _cameraComboBox;
		private Panel _videoPanel;
		private Label _messageLabel;

		#endregion

		#region Constructors

		/// <summary>
		/// Order matters: controls must exist before setupControls sizes them, and the flag must be
		/// set before UpdateLayoutBounds or it would return without computing the initial height.
		/// </summary>
		public SecurityPolicyWatermarkPreviewPanel()
		{
			InitializeComponent();
			setupControls();
			_cameraComboBox.SelectedIndexChanged += cameraComboBox_SelectedIndexChanged;
			WinFormControlAppearanceSetter.SetAppearance(this);
			applyStyle();
			_isLayoutInitialized = true;
			UpdateLayoutBounds();
		}

		#endregion

		#region Public Properties

		public event EventHandler CameraChanged;

		public event EventHandler LayoutBoundsChanged;

		/// <summary>
		/// Returns the Second value of the selected pair, which is the combo box's ValueMember, or
		/// an empty string when nothing is selected.
		/// </summary>
		public string SelectedCameraName
		{
			get
			{
				Pair<string, string> selectedItem = _cameraComboBox.SelectedItem as Pair<string, string>;
				if (selectedItem != null)
				{
					return selectedItem.Second;
				}
				return string.Empty;
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Detaches from the previous preview before replacing it. Clearing the video panel also
		/// removes the message label, so with a null preview the area stays empty and SetMessage
		/// shows nothing there.
		/// </summary>
		public void SetDevicePreview(IDevicePreview devicePreview)
		{
			if (_devicePreview != null)
			{
				_devicePreview.PreviewSizeChanged -= devicePreview_PreviewSizeChanged;
			}

			_devicePreview = devicePreview;
			_videoPanel.Controls.Clear();

			if (devicePreview == null)
			{
				return;
			}

			// Dock and Anchor are cleared because layoutVideoPreview positions and centers the
			// control by hand.
			Control control = (Control)devicePreview;
			control.Dock = DockStyle.None;
			control.Anchor = AnchorStyles.None;
			control.Margin = Padding.Empty;

			_devicePreview.PreviewSizeChanged += devicePreview_PreviewSizeChanged;
			_videoPanel.Controls.Add(control);
			// The message label is added after the preview and brought to front so it draws over
			// the video.
			_videoPanel.Controls.Add(_messageLabel);
			_messageLabel.BringToFront();

			layoutVideoPreview();
		}

		/// <summary>
		/// The handler is detached while the items are rebuilt so that clearing and reselecting
		/// does not raise CameraChanged. The camera whose Second equals selectedCameraName is
		/// selected, otherwise the first one; an empty or null list leaves the combo box disabled
		/// with no selection.
		/// </summary>
		public void SetCameras(IList<Pair<string, string>> cameras, string selectedCameraName = null)
		{
			_cameraComboBox.SelectedIndexChanged -= cameraComboBox_SelectedIndexChanged;
			_cameraComboBox.Items.Clear();

			if (cameras != null)
			{
				cameras.ForEach(camera => _cameraComboBox.Items.Add(camera));
			}

			_cameraComboBox.Enabled = _cameraComboBox.Items.Count > 0;

			if (_cameraComboBox.Items.Count > 0)
			{
				int selectedIndex = findCameraIndex(selectedCameraName);
				_cameraComboBox.SelectedIndex = selectedIndex >= 0 ? selectedIndex : 0;
			}

			_cameraComboBox.SelectedIndexChanged += cameraComboBox_SelectedIndexChanged;
		}

		/// <summary>
		/// Compares ordinally against each pair's Second and returns the first match, or -1 when
		/// the name is null, empty or absent.
		/// </summary>
		private int findCameraIndex(string cameraName)
		{
			if (cameraName.IsNullOrEmpty())
			{
				return -1;
			}

			for (int index = 0; index < _cameraComboBox.Items.Count; index++)
			{
				Pair<string, string> item = _cameraComboBox.Items[index] as Pair<string, string>;
				if (item != null && string.Equals(item.Second, cameraName, StringComparison.Ordinal))
				{
					return index;
				}
			}

			return -1;
		}

		/// <summary>
		/// Null is treated as empty; the label is visible only when there is text to show.
		/// </summary>
		public void SetMessage(string message)
		{
			_messageLabel.Text = message ?? string.Empty;
			_messageLabel.Visible = !string.IsNullOrEmpty(message);
		}

		/// <summary>
		/// Recenters the camera row once the panel sits in its host and has a real width.
		/// </summary>
		public void RelayoutAfterHosted()
		{
			if (!_isLayoutInitialized)
			{
				return;
			}

			layoutCameraRow();
			_cameraRowHost?.PerformLayout();
			PerformLayout();
		}

		/// <summary>
		/// Example with a 420-pixel video: content height = 16 padding + 26 row + 8 top margin +
		/// 420 = 470, and the panel height becomes 26 + 470 = 496.
		/// </summary>
		public void UpdateLayoutBounds()
		{
			if (!_isLayoutInitialized || _rootLayout == null || _contentLayout == null)
			{
				return;
			}

			layoutVideoPreview();
			_contentLayout.PerformLayout();

			int rowHeight = getSectionRowHeight();
			int contentHeight = _contentLayout.Padding.Vertical
				+ rowHeight
				+ _videoPanel.Margin.Top
				+ _videoPanel.Height;

			_contentLayout.Height = contentHeight;
			_rootLayout.Height = rowHeight + contentHeight;
			Height = _rootLayout.Height;
		}

        #endregion

        #region Protected Methods

        protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if (!_isLayoutInitialized)
			{
				return;
			}

			layoutCameraRow();
			layoutVideoPreview();
		}

		/// <summary>
		/// Only the camera row is recentered here, and only while visible.
		/// </summary>
		protected override void OnLocationChanged(EventArgs e)
		{
			base.OnLocationChanged(e);
			if (_isLayoutInitialized && Visible)
			{
				layoutCameraRow();
			}
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (!_isLayoutInitialized || !Visible)
			{
				return;
			}

			layoutCameraRow();
			layoutVideoPreview();
		}

		#endregion

		#region Private Methods

		private void cameraComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			CallHelper.Call(this, CameraChanged);
		}

		/// <summary>
		/// Recenters the preview first so the host sees the new height when it handles
		/// LayoutBoundsChanged.
		/// </summary>
		private void devicePreview_PreviewSizeChanged(object sender, EventArgs e)
		{
			layoutVideoPreview();
			CallHelper.Call(this, LayoutBoundsChanged);
		}

		/// <summary>
		/// 26 pixels, or 30 when the UI is Korean; every section row uses this value.
		/// </summary>
		private static int getSectionRowHeight()
		{
			return CONFIGURATION_PANEL_ROW_HEIGHT + (GlobalizationUtils.IsKorean() ? 4 : 0);
		}

		private void setupControls()
		{
			// Items are string pairs: First is shown in the list and Second is the camera name.
			_cameraComboBox.DisplayMember = "First";
			_cameraComboBox.ValueMember = "Second";

			int sectionRowHeight = getSectionRowHeight();

			_rootLayout.RowStyles.Clear();
			_rootLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, sectionRowHeight));
			_rootLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize));

			_headerLabel.Size = new Size(DEFAULT_MIN_WIDTH, sectionRowHeight);

			_contentLayout.Padding = new Padding(CONTENT_PADDING);
			_contentLayout.RowStyles.Clear();
			_contentLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, sectionRowHeight));
			// The video row starts at MAX_VIDEO_HEIGHT; layoutVideoPreview replaces this style
			// with the real preview height.
			_contentLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, MAX_VIDEO_HEIGHT));

			_cameraRowHost.Height = sectionRowHeight;
			_cameraLabel.Padding = new Padding(0, 0, CONTENT_PADDING, 0);
			_cameraLabel.Size = new Size(LABEL_COLUMN_WIDTH, sectionRowHeight);
			_cameraComboBox.Size = new Size(COMBO_COLUMN_WIDTH, COMBO_CONTROL_HEIGHT);
			_videoPanel.Margin = new Padding(0, CONTENT_PADDING, 0, 0);

			// With 26-pixel rows the minimum height is 52 + 24 + 100 = 176.
			MinimumSize = new Size(
				DEFAULT_MIN_WIDTH,
				(sectionRowHeight * 2) + (CONTENT_PADDING * 3) + MIN_PANEL_HEIGHT_EXTRA);
		}
		
		/// <summary>
		/// Gives the camera row, the video panel and the message label the OEM control background
		/// colour.
		/// </summary>
		private void applyStyle()
		{
			Color backColor = _cameraRowHost.BackColor = _videoPanel.BackColor = _messageLabel.BackColor = OemUiTuning.ControlBackColor;
		}

		/// <summary>
		/// Example with a 564-pixel row: combo width = min(380, max(120, 564 - 60 - 8)) = 380, the
		/// label and combo span 448, so the group starts at x = 58 and the combo at y = (26 - 21) /
		/// 2 = 2.
		/// </summary>
		private void layoutCameraRow()
		{
			if (!_isLayoutInitialized || _cameraRowHost == null)
			{
				return;
			}

			int rowHeight = getSectionRowHeight();
			int rowWidth = _cameraRowHost.ClientSize.Width;
			// Before the row host has been laid out its width is 0, so the content layout width
			// minus padding is used.
			if (rowWidth <= 0)
			{
				rowWidth = Math.Max(
					0,
					(_contentLayout?.ClientSize.Width ?? DEFAULT_MIN_WIDTH) - _contentLayout.Padding.Horizontal);
			}

			int comboWidth = Math.Min(
				COMBO_COLUMN_WIDTH,
				Math.Max(MIN_COMBO_WIDTH, rowWidth - LABEL_COLUMN_WIDTH - CONTENT_PADDING));

			int combinedWidth = LABEL_COLUMN_WIDTH + CONTENT_PADDING + comboWidth;
			int groupX = Math.Max(0, (rowWidth - combinedWidth) / 2);
			int comboY = Math.Max(0, (rowHeight - COMBO_CONTROL_HEIGHT) / 2);

			_cameraLabel.SetBounds(groupX, 0, LABEL_COLUMN_WIDTH, rowHeight);
			_cameraComboBox.SetBounds(
				groupX + LABEL_COLUMN_WIDTH + CONTENT_PADDING,
				comboY,
				comboWidth,
				COMBO_CONTROL_HEIGHT);
		}

		/// <summary>
		/// Uses DEFAULT_MIN_WIDTH while ClientSize is still zero, and never lets the inner width
		/// fall below 100.
		/// </summary>
		private void layoutVideoPreview()
		{
			if (!_isLayoutInitialized || _rootLayout == null || _contentLayout == null || _videoPanel == null)
			{
				return;
			}

			int layoutWidth = ClientSize.Width > 0 ? ClientSize.Width : DEFAULT_MIN_WIDTH;
			int contentWidth = Math.Max(MIN_INNER_CONTENT_WIDTH, layoutWidth - _contentLayout.Padding.Horizontal);
			int previewHeight = MAX_VIDEO_HEIGHT;

			if (_devicePreview != null)
			{
				Control previewControl = (Control)_devicePreview;
				// The preview is capped to the available width and 420 pixels before its height is
				// read, so the row and panel heights below follow the capped size.
				previewControl.MaximumSize = new Size(contentWidth, MAX_VIDEO_HEIGHT);
				previewHeight = previewControl.Height;
			}

			_rootLayout.Width = layoutWidth;
			_contentLayout.Width = layoutWidth;
			_videoPanel.Width = contentWidth;

			// The row must include the panel's top margin, otherwise the table would clip the
			// bottom of the video.
			_contentLayout.RowStyles[VIDEO_PREVIEW_ROW_INDEX] = new RowStyle(
				SizeType.Absolute,
				_videoPanel.Margin.Top + previewHeight);
			_videoPanel.Height = previewHeight;

			if (_devicePreview != null)
			{
				Control previewControl = (Control)_devicePreview;
				// Centers the preview in the video panel; the insets are clamped to 0 when the
				// preview is larger than the panel.
				int leftInset = Math.Max(0, (_videoPanel.ClientSize.Width - previewControl.Width) / 2);
				int topInset = Math.Max(0, (_videoPanel.ClientSize.Height - previewControl.Height) / 2);
				previewControl.Location = new Point(leftInset, topInset);
			}
		}

		/// <summary>
		/// Unsubscribes from the preview so its size-change events no longer reach this panel after
		/// disposal.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_devicePreview != null)
				{
					_devicePreview.PreviewSizeChanged -= devicePreview_PreviewSizeChanged;
				}

				components?.Dispose();
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
			_rootLayout = new NonFlickerTableLayoutPanel();
			_headerLabel = new HeaderLabel3D(components);
			_contentLayout = new NonFlickerTableLayoutPanel();
			_cameraRowHost = new Panel();
			_cameraLabel = new Label3D(components);
			_cameraComboBox = new ComboBox();
			_videoPanel = new Panel();
			_messageLabel = new Label();
			_rootLayout.SuspendLayout();
			_contentLayout.SuspendLayout();
			_cameraRowHost.SuspendLayout();
			SuspendLayout();
			// 
			// _rootLayout
			// 
			_rootLayout.AutoSize = false;
			_rootLayout.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
			_rootLayout.ColumnCount = 1;
			_rootLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			_rootLayout.Controls.Add(_headerLabel, 0, 0);
			_rootLayout.Controls.Add(_contentLayout, 0, 1);
			_rootLayout.Dock = DockStyle.Top;
			_rootLayout.Margin = new Padding(0);
			_rootLayout.Name = "_rootLayout";
			_rootLayout.RowCount = 2;
			// 
			// _headerLabel
			// 
			_headerLabel.ColorFrom = SystemColors.Control;
			_headerLabel.ColorTo = SystemColors.ControlDark;
			_headerLabel.Dock = DockStyle.Fill;
			_headerLabel.Gradient = LinearGradientMode.ForwardDiagonal;
			_headerLabel.ManualColoring = false;
			_headerLabel.Margin = new Padding(0);
			_headerLabel.MirrorText = false;
			_headerLabel.Name = "_headerLabel";
			_headerLabel.ShowGradient = true;
			_headerLabel.SingleLineText = false;
			_headerLabel.Text = StringResources.PasswordPolicyEditor_WatermarkPreview_Caption;
			_headerLabel.TextAlign = ContentAlignment.MiddleCenter;
			_headerLabel.VerticalText = false;
			// 
			// _contentLayout
			// 
			_contentLayout.AutoSize = false;
			_contentLayout.ColumnCount = 1;
			_contentLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			_contentLayout.Controls.Add(_cameraRowHost, 0, 0);
			_contentLayout.Controls.Add(_videoPanel, 0, 1);
			_contentLayout.Dock = DockStyle.Fill;
			_contentLayout.Name = "_contentLayout";
			_contentLayout.RowCount = 2;
			// 
			// _cameraRowHost
			// 
			_cameraRowHost.Controls.Add(_cameraLabel);
			_cameraRowHost.Controls.Add(_cameraComboBox);
			_cameraRowHost.Dock = DockStyle.Fill;
			_cameraRowHost.Margin = new Padding(0);
			_cameraRowHost.Name = "_cameraRowHost";
			// 
			// _cameraLabel
			// 
			_cameraLabel.AutoSize = false;
			_cameraLabel.Location = new Point(0, 0);
			_cameraLabel.Name = "_cameraLabel";
			_cameraLabel.TabIndex = 0;
			_cameraLabel.Text = StringResources.PasswordPolicyEditor_WatermarkPreview_Camera;
			_cameraLabel.TextAlign = ContentAlignment.MiddleRight;
			// 
			// _cameraComboBox
			// 
			_cameraComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			_cameraComboBox.Location = new Point(0, 0);
			_cameraComboBox.Margin = new Padding(0);
			_cameraComboBox.Name = "_cameraComboBox";
			_cameraComboBox.TabIndex = 1;
			// 
			// _videoPanel
			// 
			_videoPanel.Dock = DockStyle.Fill;
			_videoPanel.Name = "_videoPanel";
			// 
			// _messageLabel
			// 
			_messageLabel.Dock = DockStyle.Fill;
			_messageLabel.Name = "_messageLabel";
			_messageLabel.TextAlign = ContentAlignment.MiddleCenter;
			_messageLabel.Visible = false;
			// 
			// SecurityPolicyWatermarkPreviewPanel
			// 
			Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			AutoSize = false;
			Controls.Add(_rootLayout);
			Margin = new Padding(0);
			Name = "SecurityPolicyWatermarkPreviewPanel";
			Padding = new Padding(0);
			_cameraRowHost.ResumeLayout(false);
			_rootLayout.ResumeLayout(false);
			_contentLayout.ResumeLayout(false);
			ResumeLayout(false);
		}

		#endregion
	}
}
