using System;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
	/// <summary>
	/// The interface options page: one row a display option, a check box for each switch, lists for the button dock
	/// and the layout order, and the paging time in seconds. Each change raises PropertyChanged with the option's name;
	/// the page (111's UIOptionsConfigurableObject) reads the values back when it saves.
	/// </summary>
	public sealed class UIOptionsEditor : BaseGeneralSettingsEditor
	{
		private readonly System.ComponentModel.IContainer _components = new System.ComponentModel.Container();
		private readonly NonFlickerTableLayoutPanel _optionsPanel;
		private readonly CustomCheckBox _enableHWDecodingCheckBox;
		private readonly CustomCheckBox _activateImageDecimationCheckBox;
		private readonly ComboBox _videoFrameButtonDockComboBox;
		private readonly CustomCheckBox _noDateOnScreenControlsCheckBox;
		private readonly CustomCheckBox _useFullScreenOnMainCheckBox;
		private readonly CustomCheckBox _useFullScreenOnAdditionCheckBox;
		private readonly CustomCheckBox _useVideoWallModeOnMainCheckBox;
		private readonly CustomCheckBox _useVideoWallModeOnAdditionCheckBox;
		private readonly CustomCheckBox _showOnScreenControlsIfChannelSelectedCheckBox;
		private readonly CustomCheckBox _sortDeviceTreeByNameCheckBox;
		private readonly ComboBox _layoutSortModeComboBox;
		private readonly NumericUpDown _pagingTimeUpDown;
		private readonly CustomCheckBox _showCameraIdCheckBox;
		private readonly CustomCheckBox _showHintsCheckBox;
		private readonly CustomCheckBox _isSmoothMotionAllowedCheckBox;
		private readonly CustomCheckBox _showVideoRenderingStatisticsCheckBox;
		private readonly CustomCheckBox _disableAlertPreviewCheckBox;
		private readonly CustomCheckBox _mapAutoZoomOnAlertCheckBox;
		private readonly CustomCheckBox _adjustVideoFrameBorderCheckBox;
		private readonly CustomCheckBox _keepAspectRatioCheckBox;
		private readonly CustomCheckBox _hideSidePanelsCheckBox;
		private readonly CustomCheckBox _maximizeCellOnDoubleClickCheckBox;
		private readonly CustomCheckBox _showTimeInLiveModeCheckBox;
		private readonly CustomCheckBox _showOnlyActiveDevicesCheckBox;

		public UIOptionsEditor()
		{
			SuspendLayout();
			AutoSize = true;
			BorderStyle = BorderStyle.FixedSingle;

			_optionsPanel = new NonFlickerTableLayoutPanel
			{
				AutoSize = true,
				ColumnCount = 2,
				Dock = DockStyle.Top,
				CellBorderStyle = TableLayoutPanelCellBorderStyle.Single,
				MinimumSize = new System.Drawing.Size(SETTING_PANEL_DEFAULT_WIDTH, 0),
				BackColor = System.Drawing.Color.Transparent
			};
			_optionsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			_optionsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));

			_enableHWDecodingCheckBox = addCheckBox(StringResources.UIOptionsEditor_EnableHWDecoding, nameof(EnableHWDecoding));
			_activateImageDecimationCheckBox = addCheckBox(StringResources.UIOptionsEditor_ActivateImageDecimation, nameof(ActivateImageDecimation));
			_isSmoothMotionAllowedCheckBox = addCheckBox(StringResources.UIOptionsEditor_IsSmoothMotionAllowed, nameof(IsSmoothMotionAllowed));
			_showVideoRenderingStatisticsCheckBox = addCheckBox(StringResources.UIOptionsEditor_ShowVideoRenderingStatistics, nameof(ShowVideoRenderingStatistics));
			_videoFrameButtonDockComboBox = addComboBox(StringResources.UIOptionsEditor_VideoFrameButtonDockStyle, typeof(VideoFrameButtonDockStyle), nameof(VideoFrameButtonDock));
			_showOnScreenControlsIfChannelSelectedCheckBox = addCheckBox(StringResources.UIOptionsEditor_ShowOnScreenControlsIfChannelSelected, nameof(ShowOnScreenControlsIfChannelSelected));
			_noDateOnScreenControlsCheckBox = addCheckBox(StringResources.UIOptionsEditor_NoDateOnScreenControls, nameof(NoDateOnScreenControls));
			_showTimeInLiveModeCheckBox = addCheckBox(StringResources.UIOptionsEditor_ShowTimeInLiveMode, nameof(ShowTimeInLiveMode));
			_showCameraIdCheckBox = addCheckBox(StringResources.UIOptionsEditor_ShowCameraId, nameof(ShowCameraId));
			_adjustVideoFrameBorderCheckBox = addCheckBox(StringResources.UIOptionsEditor_AdjustVideoFrameBorder, nameof(AdjustVideoFrameBorder));
			_keepAspectRatioCheckBox = addCheckBox(StringResources.UIOptionsEditor_KeepAspectRatio, nameof(KeepAspectRatio));
			_maximizeCellOnDoubleClickCheckBox = addCheckBox(StringResources.UIOptionsEditor_MaximizeCellOnDoubleClick, nameof(MaximizeCellOnDoubleClick));
			_hideSidePanelsCheckBox = addCheckBox(StringResources.UIOptionsEditor_HideSidePanelsWhileVideoDisplayTileMaximized, nameof(HideSidePanelsWhileVideoDisplayTileMaximized));
			_useFullScreenOnMainCheckBox = addCheckBox(StringResources.UIOptionsEditor_UseFullScreenOnMainMonitor, nameof(UseFullScreenOnMain));
			_useFullScreenOnAdditionCheckBox = addCheckBox(StringResources.UIOptionsEditor_UseFullScreenOnAdditionalMonitor, nameof(UseFullScreenOnAddition));
			_useVideoWallModeOnMainCheckBox = addCheckBox(StringResources.UIOptionsEditor_UseVideoWallModeOnMainMonitor, nameof(UseVideoWallModeOnMain));
			_useVideoWallModeOnAdditionCheckBox = addCheckBox(StringResources.UIOptionsEditor_UseVideoWallModeOnAdditionalMonitor, nameof(UseVideoWallModeOnAddition));
			_sortDeviceTreeByNameCheckBox = addCheckBox(StringResources.UIOptionsEditor_SortDeviceTreeByName, nameof(SortDeviceTreeByName));
			_showOnlyActiveDevicesCheckBox = addCheckBox(StringResources.UIOptionsEditor_ShowOnlyActiveDevices, nameof(ShowOnlyActiveDevices));
			_layoutSortModeComboBox = addComboBox(StringResources.UIOptionsEditor_LayoutSortMode, typeof(LayoutSortMode), nameof(LayoutSortMode));
			_pagingTimeUpDown = addPagingTime();
			_disableAlertPreviewCheckBox = addCheckBox(StringResources.UIOptionsEditor_AlertPreviewOff, nameof(DisableAlertPreview));
			_mapAutoZoomOnAlertCheckBox = addCheckBox(StringResources.UIOptionsEditor_MapAutoZoomOnAlert, nameof(MapAutoZoomOnAlert));
			_showHintsCheckBox = addCheckBox(StringResources.UIOptionsEditor_ShowHintsCheckBox, nameof(ShowHintsCheckBox));

			var captionLabel = new HeaderLabel3D(_components) { Dock = DockStyle.Top, Height = 26, ShowGradient = true, TextAlign = System.Drawing.ContentAlignment.MiddleCenter };
			AssignText(captionLabel, StringResources.UIOptionsEditor_Caption);

			Controls.Add(_optionsPanel);
			Controls.Add(captionLabel);
			ResumeLayout(false);
			PerformLayout();
			WinFormControlAppearanceSetter.SetAppearance(this);
		}

		public bool EnableHWDecoding { get => _enableHWDecodingCheckBox.Checked; set => _enableHWDecodingCheckBox.Checked = value; }

		public bool ActivateImageDecimation { get => _activateImageDecimationCheckBox.Checked; set => _activateImageDecimationCheckBox.Checked = value; }

		public VideoFrameButtonDockStyle VideoFrameButtonDock
		{
			get => (VideoFrameButtonDockStyle)_videoFrameButtonDockComboBox.SelectedItem;
			set => _videoFrameButtonDockComboBox.SelectedItem = value;
		}

		public bool NoDateOnScreenControls { get => _noDateOnScreenControlsCheckBox.Checked; set => _noDateOnScreenControlsCheckBox.Checked = value; }

		public bool UseFullScreenOnMain { get => _useFullScreenOnMainCheckBox.Checked; set => _useFullScreenOnMainCheckBox.Checked = value; }

		public bool UseFullScreenOnAddition { get => _useFullScreenOnAdditionCheckBox.Checked; set => _useFullScreenOnAdditionCheckBox.Checked = value; }

		public bool UseVideoWallModeOnMain { get => _useVideoWallModeOnMainCheckBox.Checked; set => _useVideoWallModeOnMainCheckBox.Checked = value; }

		public bool UseVideoWallModeOnAddition { get => _useVideoWallModeOnAdditionCheckBox.Checked; set => _useVideoWallModeOnAdditionCheckBox.Checked = value; }

		public bool ShowOnScreenControlsIfChannelSelected { get => _showOnScreenControlsIfChannelSelectedCheckBox.Checked; set => _showOnScreenControlsIfChannelSelectedCheckBox.Checked = value; }

		public bool SortDeviceTreeByName { get => _sortDeviceTreeByNameCheckBox.Checked; set => _sortDeviceTreeByNameCheckBox.Checked = value; }

		public LayoutSortMode LayoutSortMode
		{
			get => (LayoutSortMode)_layoutSortModeComboBox.SelectedItem;
			set => _layoutSortModeComboBox.SelectedItem = value;
		}

		/// <summary>
		/// Seconds; a value out of the box's range is brought to its nearest end.
		/// </summary>
		public int PagingTime
		{
			get => (int)_pagingTimeUpDown.Value;
			set => _pagingTimeUpDown.Value = Math.Max(_pagingTimeUpDown.Minimum, Math.Min(_pagingTimeUpDown.Maximum, value));
		}

		public bool ShowCameraId { get => _showCameraIdCheckBox.Checked; set => _showCameraIdCheckBox.Checked = value; }

		public bool ShowHintsCheckBox { get => _showHintsCheckBox.Checked; set => _showHintsCheckBox.Checked = value; }

		public bool IsSmoothMotionAllowed { get => _isSmoothMotionAllowedCheckBox.Checked; set => _isSmoothMotionAllowedCheckBox.Checked = value; }

		public bool ShowVideoRenderingStatistics { get => _showVideoRenderingStatisticsCheckBox.Checked; set => _showVideoRenderingStatisticsCheckBox.Checked = value; }

		public bool DisableAlertPreview { get => _disableAlertPreviewCheckBox.Checked; set => _disableAlertPreviewCheckBox.Checked = value; }

		public bool MapAutoZoomOnAlert { get => _mapAutoZoomOnAlertCheckBox.Checked; set => _mapAutoZoomOnAlertCheckBox.Checked = value; }

		public bool AdjustVideoFrameBorder { get => _adjustVideoFrameBorderCheckBox.Checked; set => _adjustVideoFrameBorderCheckBox.Checked = value; }

		public bool KeepAspectRatio { get => _keepAspectRatioCheckBox.Checked; set => _keepAspectRatioCheckBox.Checked = value; }

		public bool HideSidePanelsWhileVideoDisplayTileMaximized { get => _hideSidePanelsCheckBox.Checked; set => _hideSidePanelsCheckBox.Checked = value; }

		public bool MaximizeCellOnDoubleClick { get => _maximizeCellOnDoubleClickCheckBox.Checked; set => _maximizeCellOnDoubleClickCheckBox.Checked = value; }

		public bool ShowTimeInLiveMode { get => _showTimeInLiveModeCheckBox.Checked; set => _showTimeInLiveModeCheckBox.Checked = value; }

		public bool ShowOnlyActiveDevices { get => _showOnlyActiveDevicesCheckBox.Checked; set => _showOnlyActiveDevicesCheckBox.Checked = value; }

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_components.Dispose();
			}
			base.Dispose(disposing);
		}

		private CustomCheckBox addCheckBox(string text, string propertyName)
		{
			var checkBox = new CustomCheckBox { Dock = DockStyle.Fill, Height = 26, Margin = new Padding(3, 0, 0, 0) };
			AssignText(checkBox, text);
			checkBox.CheckedChanged += (sender, e) => OnPropertyChanged(propertyName);
			addRow(new Label(), checkBox);
			return checkBox;
		}

		private ComboBox addComboBox(string text, Type enumType, string propertyName)
		{
			var comboBox = new ComboBox { Dock = DockStyle.Left, Width = 180, DropDownStyle = ComboBoxStyle.DropDownList };
			foreach (var value in Enum.GetValues(enumType))
			{
				comboBox.Items.Add(value);
			}
			comboBox.SelectedIndex = 0;
			comboBox.SelectedIndexChanged += (sender, e) => OnPropertyChanged(propertyName);
			addRow(createLabel(text), comboBox);
			return comboBox;
		}

		private NumericUpDown addPagingTime()
		{
			var upDown = new NumericUpDown { Dock = DockStyle.Left, Width = 60, Minimum = 1, Maximum = 3600 };
			upDown.ValueChanged += (sender, e) => OnPropertyChanged(nameof(PagingTime));
			var secondsLabel = createLabel(StringResources.UIOptionsEditor_SecondsLabel);
			secondsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			secondsLabel.Dock = DockStyle.Left;
			var panel = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Fill, WrapContents = false, Margin = new Padding(0) };
			panel.Controls.Add(upDown);
			panel.Controls.Add(secondsLabel);
			addRow(createLabel(StringResources.UIOptionsEditor_PagingTimeLabel), panel);
			return upDown;
		}

		private static Label createLabel(string text)
		{
			return new Label { Text = text, AutoSize = false, Dock = DockStyle.Fill, Height = 26, TextAlign = System.Drawing.ContentAlignment.MiddleRight, Padding = new Padding(0, 0, 4, 0) };
		}

		private void addRow(Control left, Control right)
		{
			_optionsPanel.RowCount++;
			_optionsPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			_optionsPanel.Controls.Add(left, 0, _optionsPanel.RowCount - 1);
			_optionsPanel.Controls.Add(right, 1, _optionsPanel.RowCount - 1);
		}
	}
}
