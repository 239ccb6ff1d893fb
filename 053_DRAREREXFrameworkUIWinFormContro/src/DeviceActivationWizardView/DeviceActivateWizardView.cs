/*
 * A modal WinForms dialog that sorts IP device entries into two lists. Entries that implement
 * IFullSupportedIpDeviceInfo go into a checkable list the user can pick from for activation; all
 * others go into a plain list under the additional-settings header. A caller fills the lists with
 * Initialize, listens to SearchRequested and ActivateIpDevicesRequested, and wraps long work in
 * SuspendActions(true/false). The _isSuspended flag is shared by SuspendActions and the ItemCheck
 * handler to decide whether Apply is enabled. The title text is drawn over the header image with a
 * font and brush created in OnCreateControl and released in Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.DeviceActivateWizardModel;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM.Properties;
using DRAREREX.Framework.UI.WinFormControls.ArchiveCreationWizardView;
using DRAREREX.Framework.UI.WinFormControls.Properties;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.DeviceActivationWizardView
{
	public sealed class DeviceActivateWizardView : Form, IDeviceActivateWizardView
	{
		private bool _isSuspended;
		private Font _headerInfoFont;
		private SolidBrush _headerInfoBrush;
		private IContainer components;
		private System.Windows.Forms.Button _cancelButton;
		private System.Windows.Forms.Button _applyButton;
		private System.Windows.Forms.Button _searchButton;
		private Panel _panelButtons;
		private TableLayoutPanel _layoutPanelButton;
		private PictureBox _pictureTitle;
		private TableLayoutPanel _layoutPanelAdditional;
		private Label3D _requireAdditionalSettingsLabel;
		private ListBox _disabledDataList;
		private CheckedListBox _fullSupportedDataList;
		private PictureBox _pictureBoxProcess;
		private TableLayoutPanel _layoutPanelDevices;
		private Label3D _devicesLabel;
		private Panel _panelAdditional;

		/// <summary>
		/// Forwards the interface event straight to Form.Shown, so subscribers get the form's own
		/// event with no separate raise.
		/// </summary>
		event EventHandler IDeviceActivateWizardView.Shown
		{
			add { this.Shown += value; }
			remove { this.Shown -= value; }
		}

		/// <summary>
		/// Localized texts overwrite the bracketed designer placeholders, so this must run after
		/// InitializeComponent has created the controls.
		/// </summary>
		public DeviceActivateWizardView(IWinFormControlAppearanceSetter appearanceSetter)
		{
			Guard.ArgumentNotNull(appearanceSetter, "appearanceSetter");
			InitializeComponent();
			this.Text = StringResources.DeviceActivateWizard_Title;
			_searchButton.Text = StringResources.DeviceActivateWizard_SearchButtonText;
			_applyButton.Text = StringResources.Global_Apply;
			_cancelButton.Text = StringResources.Global_Cancel;
			_requireAdditionalSettingsLabel.Text = StringResources.DeviceActivateWizard_RequireAdditionalSettings_Label_Text;
			_devicesLabel.Text = StringResources.DeviceActivateWizard_HeaderText;
			appearanceSetter.SetAppearance(this);
			_fullSupportedDataList.ItemCheck += fullSupportedDataList_ItemCheck;
		}

		public event DataEventHandler<IEnumerable<IIpDeviceInfo>> ActivateIpDevicesRequested;

		public event EventHandler SearchRequested;

		/// <summary>
		/// Clears both lists first, so each call replaces the previous contents rather than
		/// appending to them.
		/// </summary>
		public void Initialize(IEnumerable<IIpDeviceInfo> ipDeviceInfoCollection)
		{
			Guard.ArgumentNotNull(ipDeviceInfoCollection, "ipDeviceInfoCollection");
			clearDataListBoxes();
			foreach (var ipDeviceInfo in ipDeviceInfoCollection)
			{
				if (canDeviceCreate(ipDeviceInfo))
				{
					_fullSupportedDataList.Items.Add(ipDeviceInfo);
				}
				else
				{
					_disabledDataList.Items.Add(ipDeviceInfo);
				}
			}
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			// A 12-point font in the form's own family; the paint handler for the title uses it
			// together with the black brush.
			_headerInfoFont = new Font(this.Font.FontFamily, 12, FontStyle.Regular);
			_headerInfoBrush = new SolidBrush(Color.Black);
		}

		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated(e);
			if (_pictureBoxProcess.Visible)
			{
				_pictureBoxProcess.Refresh();
			}
		}

		/// <summary>
		/// With the designer sizes (devices panel 253, progress picture 20), the additional panel
		/// becomes 233 high while suspended and 253 otherwise. Apply ends up enabled only when not
		/// suspended and at least one device is checked.
		/// </summary>
		public void SuspendActions(bool isSuspended)
		{
			_isSuspended = isSuspended;
			_pictureBoxProcess.Visible = isSuspended;
			if (isSuspended)
			{
				_layoutPanelAdditional.Height = _layoutPanelDevices.Height - _pictureBoxProcess.Height;
			}
			else
			{
				_layoutPanelAdditional.Height = _layoutPanelDevices.Height;
			}
			_searchButton.Enabled = !isSuspended;
			_applyButton.Enabled = (_fullSupportedDataList.CheckedItems.Count > 0) && (!_isSuspended);
			_fullSupportedDataList.Enabled = !isSuspended;
		}

		/// <summary>
		/// This type test alone decides which list a device lands in.
		/// </summary>
		private bool canDeviceCreate(IIpDeviceInfo info)
		{
			return (info as IFullSupportedIpDeviceInfo) != null;
		}

		private void onActivateIpDevicesRequested()
		{
			var handler = ActivateIpDevicesRequested;
			if (handler != null)
			{
				// getSelectedDeviceInfo returns a lazy OfType sequence, so handlers see whatever
				// is checked at the moment they enumerate it.
				handler(this, new DataEventArgs<IEnumerable<IIpDeviceInfo>>(getSelectedDeviceInfo()));
			}
		}

		private void onSearchRequested()
		{
			var handler = SearchRequested;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
		private void searchButton_Click(object sender, EventArgs e)
		{
			onSearchRequested();
		}

		private void clearDataListBoxes()
		{
			_fullSupportedDataList.Items.Clear();
			_disabledDataList.Items.Clear();
		}

		private void applyButton_Click(object sender, EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			onActivateIpDevicesRequested();
			Cursor = Cursors.Default;
		}

		private IEnumerable<IIpDeviceInfo> getSelectedDeviceInfo()
		{
			return _fullSupportedDataList.CheckedItems.OfType<IIpDeviceInfo>();
		}

		/// <summary>
		/// ItemCheck fires before CheckedItems changes, so an uncheck subtracts one. With 2
		/// checked, unchecking gives 1 &gt; 0 and Apply stays enabled; with 1 checked it gives 0
		/// and Apply is disabled. While suspended, the early return leaves Apply disabled.
		/// </summary>
		private void fullSupportedDataList_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (_isSuspended)
			{
				return;
			}
			if (e.NewValue == CheckState.Checked)
			{
				_applyButton.Enabled = true;
			}
			else
			{
				_applyButton.Enabled = (_fullSupportedDataList.CheckedItems.Count - 1) > 0;
			}
		}

		private void _pictureTitle_Paint(object sender, PaintEventArgs e)
		{
			if (this.DesignMode)
			{
				return;
			}
			var m_format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
			// Offsets the text box 85 px from the left and narrows it by 200. With the designer
			// width of 612, that gives a 412-wide box starting at x 85, with the caption centered
			// in it.
			var rect = new RectangleF(_pictureTitle.Left + 85, _pictureTitle.Top, _pictureTitle.Width - 200, _pictureTitle.Height);
			var caption = StringResources.DeviceActivateWizard_Title;
			e.Graphics.DrawString(caption, _headerInfoFont, _headerInfoBrush, rect, m_format);
		}

		/// <summary>
		/// Font and brush are released only on the disposing path that also disposes components.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if ((disposing) && (components != null))
			{
				if (_headerInfoFont != null) _headerInfoFont.Dispose();
				if (_headerInfoBrush != null) _headerInfoBrush.Dispose();
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Docking works in reverse add order: the button strip docks to the bottom first, then the
		/// title to the top, then the additional panel above the buttons, and the device list fills
		/// the rest. Apply returns OK; Cancel returns Cancel and is also the form's CancelButton.
		/// </summary>
		void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceActivateWizardView));
			this._cancelButton = new System.Windows.Forms.Button();
			this._applyButton = new System.Windows.Forms.Button();
			this._searchButton = new System.Windows.Forms.Button();
			this._panelButtons = new System.Windows.Forms.Panel();
			this._layoutPanelButton = new NonFlickerTableLayoutPanel();
			this._pictureTitle = new System.Windows.Forms.PictureBox();
			this._layoutPanelAdditional = new NonFlickerTableLayoutPanel();
			this._disabledDataList = new System.Windows.Forms.ListBox();
			this._fullSupportedDataList = new System.Windows.Forms.CheckedListBox();
			this._pictureBoxProcess = new System.Windows.Forms.PictureBox();
			this._layoutPanelDevices = new NonFlickerTableLayoutPanel();
			this._panelAdditional = new System.Windows.Forms.Panel();
			this._devicesLabel = new Label3D(this.components);
			this._requireAdditionalSettingsLabel = new Label3D(this.components);
			this._panelButtons.SuspendLayout();
			this._layoutPanelButton.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._pictureTitle)).BeginInit();
			this._layoutPanelAdditional.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._pictureBoxProcess)).BeginInit();
			this._layoutPanelDevices.SuspendLayout();
			this._panelAdditional.SuspendLayout();
			this.SuspendLayout();
			// 
			// _cancelButton
			// 
			this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cancelButton.Location = new System.Drawing.Point(483, 15);
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.Size = new System.Drawing.Size(106, 23);
			this._cancelButton.TabIndex = 0;
			this._cancelButton.Text = "[cancel]";
			this._cancelButton.UseVisualStyleBackColor = true;
			// 
			// _applyButton
			// 
			this._applyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._applyButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._applyButton.Location = new System.Drawing.Point(371, 15);
			this._applyButton.Name = "_applyButton";
			this._applyButton.Size = new System.Drawing.Size(106, 23);
			this._applyButton.TabIndex = 1;
			this._applyButton.Text = "[apply]";
			this._applyButton.UseVisualStyleBackColor = true;
			this._applyButton.Click += new System.EventHandler(this.applyButton_Click);
			// 
			// _searchButton
			// 
			this._searchButton.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._searchButton.Location = new System.Drawing.Point(253, 126);
			this._searchButton.Name = "_searchButton";
			this._searchButton.Size = new System.Drawing.Size(106, 22);
			this._searchButton.TabIndex = 2;
			this._searchButton.Text = "[search]";
			this._searchButton.UseVisualStyleBackColor = true;
			this._searchButton.Click += new System.EventHandler(this.searchButton_Click);
			// 
			// _panelButtons
			// 
			this._panelButtons.Controls.Add(this._applyButton);
			this._panelButtons.Controls.Add(this._cancelButton);
			this._panelButtons.Dock = System.Windows.Forms.DockStyle.Fill;
			this._panelButtons.Location = new System.Drawing.Point(3, 2);
			this._panelButtons.Margin = new System.Windows.Forms.Padding(0);
			this._panelButtons.Name = "_panelButtons";
			this._panelButtons.Size = new System.Drawing.Size(607, 52);
			this._panelButtons.TabIndex = 8;
			// 
			// _layoutPanelButton
			// 
			this._layoutPanelButton.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Inset;
			this._layoutPanelButton.ColumnCount = 1;
			this._layoutPanelButton.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._layoutPanelButton.Controls.Add(this._panelButtons, 0, 0);
			this._layoutPanelButton.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._layoutPanelButton.Location = new System.Drawing.Point(0, 509);
			this._layoutPanelButton.Name = "_layoutPanelButton";
			this._layoutPanelButton.Padding = new System.Windows.Forms.Padding(1, 0, 0, 0);
			this._layoutPanelButton.RowCount = 1;
			this._layoutPanelButton.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._layoutPanelButton.Size = new System.Drawing.Size(612, 56);
			this._layoutPanelButton.TabIndex = 9;
			// 
			// _pictureTitle
			// 
			this._pictureTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this._pictureTitle.Image = ((System.Drawing.Image)(DRAREREX.Framework.UI.WinFormControls.Properties.Resources._pictureTitle_Device));
			this._pictureTitle.Location = new System.Drawing.Point(0, 0);
			this._pictureTitle.Name = "_pictureTitle";
			this._pictureTitle.Size = new System.Drawing.Size(612, 76);
			this._pictureTitle.TabIndex = 10;
			this._pictureTitle.TabStop = false;
			this._pictureTitle.Paint += new System.Windows.Forms.PaintEventHandler(this._pictureTitle_Paint);
			// 
			// _layoutPanelAdditional
			// 
			this._layoutPanelAdditional.BackColor = System.Drawing.Color.Transparent;
			this._layoutPanelAdditional.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Inset;
			this._layoutPanelAdditional.ColumnCount = 1;
			this._layoutPanelAdditional.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._layoutPanelAdditional.Controls.Add(this._requireAdditionalSettingsLabel, 0, 0);
			this._layoutPanelAdditional.Controls.Add(this._disabledDataList, 0, 1);
			this._layoutPanelAdditional.Controls.Add(this._searchButton, 0, 2);
			this._layoutPanelAdditional.Dock = System.Windows.Forms.DockStyle.Fill;
			this._layoutPanelAdditional.Location = new System.Drawing.Point(0, 0);
			this._layoutPanelAdditional.Margin = new System.Windows.Forms.Padding(0);
			this._layoutPanelAdditional.Name = "_layoutPanelAdditional";
			this._layoutPanelAdditional.Padding = new System.Windows.Forms.Padding(0, 1, 0, 0);
			this._layoutPanelAdditional.RowCount = 3;
			this._layoutPanelAdditional.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
			this._layoutPanelAdditional.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._layoutPanelAdditional.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 42F));
			this._layoutPanelAdditional.Size = new System.Drawing.Size(612, 160);
			this._layoutPanelAdditional.TabIndex = 4;
			// 
			// _disabledDataList
			// 
			this._disabledDataList.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._disabledDataList.Dock = System.Windows.Forms.DockStyle.Fill;
			this._disabledDataList.FormattingEnabled = true;
			this._disabledDataList.IntegralHeight = false;
			this._disabledDataList.Location = new System.Drawing.Point(3, 38);
			this._disabledDataList.Margin = new System.Windows.Forms.Padding(1);
			this._disabledDataList.Name = "_disabledDataList";
			this._disabledDataList.Size = new System.Drawing.Size(606, 75);
			this._disabledDataList.TabIndex = 8;
			// 
			// _fullSupportedDataList
			// 
			this._fullSupportedDataList.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._fullSupportedDataList.Dock = System.Windows.Forms.DockStyle.Fill;
			this._fullSupportedDataList.FormattingEnabled = true;
			this._fullSupportedDataList.IntegralHeight = false;
			this._fullSupportedDataList.Location = new System.Drawing.Point(3, 37);
			this._fullSupportedDataList.Margin = new System.Windows.Forms.Padding(0);
			this._fullSupportedDataList.Name = "_fullSupportedDataList";
			this._fullSupportedDataList.Size = new System.Drawing.Size(607, 214);
			this._fullSupportedDataList.TabIndex = 3;
			// 
			// _pictureBoxProcess
			// 
			this._pictureBoxProcess.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._pictureBoxProcess.Image = ((System.Drawing.Image)(resources.GetObject("_pictureBoxProcess.Image")));
			this._pictureBoxProcess.Location = new System.Drawing.Point(0, 160);
			this._pictureBoxProcess.Margin = new System.Windows.Forms.Padding(0);
			this._pictureBoxProcess.Name = "_pictureBoxProcess";
			this._pictureBoxProcess.Size = new System.Drawing.Size(612, 20);
			this._pictureBoxProcess.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this._pictureBoxProcess.TabIndex = 12;
			this._pictureBoxProcess.TabStop = false;
			// 
			// _layoutPanelDevices
			// 
			this._layoutPanelDevices.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Inset;
			this._layoutPanelDevices.ColumnCount = 1;
			this._layoutPanelDevices.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._layoutPanelDevices.Controls.Add(this._devicesLabel, 0, 0);
			this._layoutPanelDevices.Controls.Add(this._fullSupportedDataList, 0, 1);
			this._layoutPanelDevices.Dock = System.Windows.Forms.DockStyle.Fill;
			this._layoutPanelDevices.Location = new System.Drawing.Point(0, 76);
			this._layoutPanelDevices.Margin = new System.Windows.Forms.Padding(0);
			this._layoutPanelDevices.Name = "_layoutPanelDevices";
			this._layoutPanelDevices.Padding = new System.Windows.Forms.Padding(1, 1, 0, 0);
			this._layoutPanelDevices.RowCount = 2;
			this._layoutPanelDevices.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
			this._layoutPanelDevices.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._layoutPanelDevices.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._layoutPanelDevices.Size = new System.Drawing.Size(612, 253);
			this._layoutPanelDevices.TabIndex = 13;
			// 
			// _panelAdditional
			// 
			this._panelAdditional.Controls.Add(this._layoutPanelAdditional);
			this._panelAdditional.Controls.Add(this._pictureBoxProcess);
			this._panelAdditional.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._panelAdditional.Location = new System.Drawing.Point(0, 329);
			this._panelAdditional.Margin = new System.Windows.Forms.Padding(0);
			this._panelAdditional.Name = "_panelAdditional";
			this._panelAdditional.Size = new System.Drawing.Size(612, 180);
			this._panelAdditional.TabIndex = 14;
			// 
			// _devicesLabel
			// 
			this._devicesLabel.BackColor = System.Drawing.Color.Transparent;
			this._devicesLabel.ColorFrom = System.Drawing.SystemColors.Control;
			this._devicesLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
			this._devicesLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._devicesLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
			this._devicesLabel.Location = new System.Drawing.Point(3, 3);
			this._devicesLabel.Margin = new System.Windows.Forms.Padding(0);
			this._devicesLabel.Name = "_devicesLabel";
			this._devicesLabel.Size = new System.Drawing.Size(607, 32);
			this._devicesLabel.TabIndex = 17;
			this._devicesLabel.Text = "[select device foe activation]";
			this._devicesLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this._devicesLabel.TextStyle = DRAREREX.Framework.UI.WinFormControls.ArchiveCreationWizardView.Style3D.Indented;
			// 
			// _requireAdditionalSettingsLabel
			// 
			this._requireAdditionalSettingsLabel.BackColor = System.Drawing.Color.Transparent;
			this._requireAdditionalSettingsLabel.ColorFrom = System.Drawing.SystemColors.Control;
			this._requireAdditionalSettingsLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
			this._requireAdditionalSettingsLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._requireAdditionalSettingsLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
			this._requireAdditionalSettingsLabel.Location = new System.Drawing.Point(2, 3);
			this._requireAdditionalSettingsLabel.Margin = new System.Windows.Forms.Padding(0);
			this._requireAdditionalSettingsLabel.Name = "_requireAdditionalSettingsLabel";
			this._requireAdditionalSettingsLabel.Size = new System.Drawing.Size(608, 32);
			this._requireAdditionalSettingsLabel.TabIndex = 16;
			this._requireAdditionalSettingsLabel.Text = "[required additional settings]";
			this._requireAdditionalSettingsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this._requireAdditionalSettingsLabel.TextStyle = DRAREREX.Framework.UI.WinFormControls.ArchiveCreationWizardView.Style3D.Indented;
			// 
			// DeviceActivateWizardView
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this._cancelButton;
			this.ClientSize = new System.Drawing.Size(612, 565);
			this.ControlBox = false;
			this.Controls.Add(this._layoutPanelDevices);
			this.Controls.Add(this._panelAdditional);
			this.Controls.Add(this._pictureTitle);
			this.Controls.Add(this._layoutPanelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = DRAREREX.Framework.UI.OEM.Properties.OemResources.AppIcon;
			this.MaximizeBox = false;
			this.MinimumSize = new System.Drawing.Size(614, 567);
			this.Name = "DeviceActivateWizardView";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "[IP device wizard]";
			this._panelButtons.ResumeLayout(false);
			this._layoutPanelButton.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._pictureTitle)).EndInit();
			this._layoutPanelAdditional.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._pictureBoxProcess)).EndInit();
			this._layoutPanelDevices.ResumeLayout(false);
			this._panelAdditional.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
