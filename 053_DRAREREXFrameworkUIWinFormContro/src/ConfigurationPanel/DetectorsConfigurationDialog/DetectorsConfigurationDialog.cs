using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SystemToolbar;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog.Controls;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using CommandAvailabilityParameterObject = DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.CommandAvailabilityParameterObject;
using IGridControl = DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.IGridControl;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog
{
	using Button = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Button;
	using UniversalWidget = DRAREREX.Framework.UI.GraphicControls.UniversalControls.UniversalWidget;
	using MacroActionsPanel = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.MacroActionsPanel;
	using MacroDataSource = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.MacroDataSource;
	/// <summary>
	/// Detectors and sensors of the cameras in the tree (by device or by device group). For a
	/// detector or sensor the main panel shows its property grid beside the camera preview, with
	/// the strip of its events under the preview; a camera without a detector shows the preview
	/// alone; a server, a real-time recognizer and a global tracker each have a panel of their own.
	/// </summary>
	public partial class DetectorsConfigurationDialog : BaseConfigurationDialogWithPreview, IDetectorsConfigurationDialog
	{
		public const string PRIMITIVE_VIEW_SKIN_ID = "{FC02BBB1-A9BB-4548-81F1-0A5D072B89D9}";

		private const int GRID_WIDTH = 420;

		private readonly GridControl _gridControl = new GridControl();
		private readonly HostInfoControl _hostControl = new HostInfoControl();
		private readonly GlobalTrackerControl _globalTrackerControl = new GlobalTrackerControl();
		private readonly DetectorEventsStrip _eventsStrip = new DetectorEventsStrip();
		private readonly Panel _objectPanel = new Panel();
		private readonly Panel _previewPanel = new Panel();
		private readonly RadioButton _devicesModeButton = new RadioButton();
		private readonly RadioButton _groupsModeButton = new RadioButton();
		private ControlsAvailabilityParameterObject _availability = ControlsAvailabilityParameterObject.AllDisabled;
		private IBaseObjectDescriptor _shownDescriptor;
		private Control _selectedControl;
		private bool _applyEnabled = true;
		private bool _needToBanSaving;
		private readonly UniversalWidget _buttonsPanel = new UniversalWidget();
		private WidgetHolder _buttonsHolder;
		private readonly WidgetHolder _macroHolder;

		public DetectorsConfigurationDialog(string skinId, IUIControlsFactory controlsFactory, IFrameTimer frameTimer)
			: base(skinId, ConfigurationTabs.Detectors, BaseDialogFeatures.Default, controlsFactory, frameTimer)
		{
			var graphicControlsFactory = (IGraphicControlsFactory)controlsFactory;
			PrimitiveView = graphicControlsFactory.PrimitiveFactory.CreatePrimitiveView(PRIMITIVE_VIEW_SKIN_ID);
			ThreeDPrimitiveView = graphicControlsFactory.PrimitiveFactory.CreatePrimitiveView(PRIMITIVE_VIEW_SKIN_ID);
			HumanSizePrimitiveView = graphicControlsFactory.CreateExportPrimitiveEditor(PRIMITIVE_VIEW_SKIN_ID);
			MinPrimitiveView = graphicControlsFactory.CreateExportPrimitiveEditor(PRIMITIVE_VIEW_SKIN_ID);
			MaxPrimitiveView = graphicControlsFactory.CreateExportPrimitiveEditor(PRIMITIVE_VIEW_SKIN_ID);
			InitializeButtons();
			Style = new DetectorsConfigurationDialogStyle();

			var preview = DevicePreview.Control;
			preview.Dock = DockStyle.Fill;
			_eventsStrip.Dock = DockStyle.Bottom;
			_previewPanel.Dock = DockStyle.Fill;
			_previewPanel.Controls.Add(preview);
			_previewPanel.Controls.Add(_buttonsHolder);
			_previewPanel.Controls.Add(_eventsStrip);

			_gridControl.Dock = DockStyle.Left;
			_gridControl.Width = GRID_WIDTH;
			_objectPanel.Controls.Add(_previewPanel);
			_objectPanel.Controls.Add(_gridControl);
			_macroHolder = new WidgetHolder(MacroPanel, null) { Dock = DockStyle.Right, Width = GRID_WIDTH, Visible = false };
			_objectPanel.Controls.Add(_macroHolder);

			_hostControl.Visible = _globalTrackerControl.Visible = _objectPanel.Visible = false;
			MainPanel.Controls.Add(_objectPanel);
			MainPanel.Controls.Add(_hostControl);
			MainPanel.Controls.Add(_globalTrackerControl);
			MainPanel.Resize += (s, e) => placeSelectedControl();

			createShowModeSwitcher();
			ServiceLocator.GetInstance<IWinFormControlAppearanceSetter>().SetAppearance(this);
		}

		public IDetectorsConfigurationDialogStyle Style { get; set; }

		public IPrimitiveView PrimitiveView { get; }

		/// <summary>
		/// The detector's primitives drawn in depth (lines along Z), shown while PerspectiveButton is checked.
		/// </summary>
		public IPrimitiveView ThreeDPrimitiveView { get; }

		/// <summary>
		/// Areas over the preview that set the detector's human size and its smallest and largest object.
		/// </summary>
		public IExportPrimitiveEditor HumanSizePrimitiveView { get; }

		public IExportPrimitiveEditor MinPrimitiveView { get; }

		public IExportPrimitiveEditor MaxPrimitiveView { get; }

		/// <summary>
		/// Checkable buttons beside the preview: the controller keeps one of the overlay buttons checked.
		/// </summary>
		public Button PauseButton { get; private set; }

		public Button MaskButton { get; private set; }

		public Button HumanSizeButton { get; private set; }

		public Button MinButton { get; private set; }

		public Button MaxButton { get; private set; }

		public Button PerspectiveButton { get; private set; }

		/// <summary>
		/// The automatic rule of the selected detector, beside its preview.
		/// </summary>
		public MacroActionsPanel MacroPanel { get; } = new MacroActionsPanel();

		/// <summary>
		/// Shows the rule in MacroPanel; null clears the panel and hides it.
		/// </summary>
		public void SetDataSource(MacroDataSource dataSource)
		{
			MacroPanel.DataSource = dataSource;
			_macroHolder.Visible = dataSource != null;
		}

		public IDetectorEventsStrip DetectorEventsStrip => _eventsStrip;

		public IHostInfoControl HostControl => _hostControl;

		public IGridControl GridControl => _gridControl;

		public IGlobalTrackerControl GlobalTrackerControl => _globalTrackerControl;

		public ConfigurationDialogShowMode ShowMode { get; private set; }

		public event EventHandler DeviceOrFolderModeChanged;

		/// <summary>
		/// While set, Apply stays disabled whatever SetApplyButtonEnabled asked for.
		/// </summary>
		public bool NeedToBanSaving
		{
			get { return _needToBanSaving; }
			set
			{
				_needToBanSaving = value;
				updateApplyButton();
			}
		}

		public void SetApplyButtonText(string text)
		{
			ButtonApply.Text = text;
		}

		public void SetApplyButtonEnabled(bool enabled)
		{
			_applyEnabled = enabled;
			updateApplyButton();
		}

		/// <summary>
		/// The remove button follows the cut flag, as in the devices dialog.
		/// </summary>
		public void UpdateCommandAvailability(CommandAvailabilityParameterObject commandAvailability)
		{
			SetObjectRemoveEnabled(SelectedObject != null && commandAvailability.IsCutGroupButtonEnabled);
		}

		public void InitializeControl(DisplayableObjectType displayableObjectType)
		{
			switch (displayableObjectType)
			{
				case DisplayableObjectType.Host:
					ShowControlsIfHostIsSelected();
					break;
				case DisplayableObjectType.RealtimeRecognizerExternal:
					ShowControlsIfRealtimeRecognizerIsSelected();
					break;
				case DisplayableObjectType.GlobalTracker:
					ShowControlsIfGlobalTrackerIsSelected();
					break;
				default:
					ShowControlsIfDummyObjectIsSelected();
					break;
			}
		}

		public void RefreshView(bool resetExpandedState = false)
		{
			_gridControl.UpdateGrid(_shownDescriptor, resetExpandedState);
		}

		/// <summary>
		/// isRuleEngine: the detector has no events of its own, so it is set up by automatic rules
		/// and has no event strip; hideProgrammingTab: its rules are not programmed here.
		/// </summary>
		public void ShowControlsIfDetectorIsSelected(IBaseObjectDescriptor configurationObject, bool isRuleEngine, bool hideProgrammingTab, bool isEditAllowed, bool isCalibrationSupport = false)
		{
			showObject(configurationObject, new ControlsAvailabilityParameterObject
			{
				EditAllowed = isEditAllowed,
				ObjectPropertiesGroup = true,
				DetectorEventsStrip = !isRuleEngine,
				AutoRuleView = isRuleEngine && !hideProgrammingTab,
				PerspectiveButton = isCalibrationSupport,
			});
		}

		/// <summary>
		/// Perspective calibration is offered by the controller through PrimitiveView; the flag is
		/// kept with the shown object's other availabilities.
		/// </summary>
		public void UpdatePerspectiveCalibrationAvailability(bool isCalibrationSupport)
		{
			_availability.PerspectiveButton = isCalibrationSupport;
			updateButtonsVisibility();
		}

		/// <summary>
		/// The preview and its buttons go while the selection has no camera to show.
		/// </summary>
		public void RemoveDevicePreview()
		{
			DevicePreview.Control.Visible = _buttonsHolder.Visible = false;
		}

		public void AddDevicePreview()
		{
			DevicePreview.Control.Visible = _buttonsHolder.Visible = true;
		}

		public void ShowControlsIfSensorIsSelected(object configurationObject, bool editAllowed, bool autoRuleView, bool eventStrip)
		{
			showObject(configurationObject as IBaseObjectDescriptor, new ControlsAvailabilityParameterObject
			{
				EditAllowed = editAllowed,
				ObjectPropertiesGroup = true,
				DetectorEventsStrip = eventStrip,
				AutoRuleView = autoRuleView,
			});
		}

		/// <summary>
		/// A camera or folder without a detector: the preview alone.
		/// </summary>
		public void ShowControlsIfDummyObjectIsSelected()
		{
			showObject(null, ControlsAvailabilityParameterObject.AllDisabled);
		}

		public void ShowControlsIfHostIsSelected()
		{
			_availability = new ControlsAvailabilityParameterObject { HostInfo = true };
			setSelectedControl(_hostControl);
		}

		public void ShowControlsIfRealtimeRecognizerIsSelected()
		{
			_availability = new ControlsAvailabilityParameterObject { Recognizer = true, ObjectPropertiesGroup = true };
			_gridControl.Dock = DockStyle.Fill;
			_previewPanel.Visible = false;
			setSelectedControl(_objectPanel);
		}

		public void ShowControlsIfGlobalTrackerIsSelected()
		{
			_availability = new ControlsAvailabilityParameterObject { GlobalTracker = true };
			setSelectedControl(_globalTrackerControl);
		}

		protected override string IconPathPrefix => "DetectorsConfiguration.";

		/// <summary>
		/// The panels' styles are set once the theme has filled the dialog's style.
		/// </summary>
		protected override void OnSkinApplied()
		{
			base.OnSkinApplied();
			if (Style?.HeaderTextFont == null)
				return;

			foreach (var gridControl in new GridControl[] { _gridControl, _hostControl, _globalTrackerControl })
			{
				gridControl.BaseStyle = BaseStyle;
				gridControl.Style = Style;
			}
			_eventsStrip.Height = Style.DetectorEventStripSize.Height;
		}

		private void showObject(IBaseObjectDescriptor descriptor, ControlsAvailabilityParameterObject availability)
		{
			// The size buttons are offered for the detectors that have the properties they set.
			availability.HumanSizeButton = descriptor != null && descriptor[PropertyName.HumanSize].HasValue;
			availability.MinMaxButtons = descriptor != null && descriptor[PropertyName.MinObjWidth].HasValue;
			_availability = availability;
			_shownDescriptor = descriptor;
			updateButtonsVisibility();

			_gridControl.Dock = DockStyle.Left;
			_gridControl.Visible = availability.ObjectPropertiesGroup;
			_gridControl.GridEnabled = availability.EditAllowed;
			_gridControl.UpdateGrid(descriptor, true);
			_eventsStrip.Visible = availability.DetectorEventsStrip;
			_previewPanel.Visible = true;
			setSelectedControl(_objectPanel);
		}

		private void setSelectedControl(Control control)
		{
			if (_selectedControl != control)
			{
				if (_selectedControl != null)
					_selectedControl.Visible = false;
				_selectedControl = control;
			}
			placeSelectedControl();
			_selectedControl.Visible = true;
		}

		/// <summary>
		/// The shown panel fills the main panel inside its padding.
		/// </summary>
		private void placeSelectedControl()
		{
			if (_selectedControl != null)
				_selectedControl.Bounds = new Rectangle(
					new Point(MainPanel.Padding.Left, MainPanel.Padding.Top),
					MainPanel.Size - MainPanel.Padding.Size);
		}

		private void updateButtonsVisibility()
		{
			HumanSizeButton.IsVisible = _availability.HumanSizeButton;
			MinButton.IsVisible = MaxButton.IsVisible = _availability.MinMaxButtons;
			PerspectiveButton.IsVisible = _availability.PerspectiveButton;
		}

		private void updateApplyButton()
		{
			ButtonApply.Enabled = _applyEnabled && !_needToBanSaving;
		}

		/// <summary>
		/// Two radio buttons under the tree: detectors by device, or by device group.
		/// </summary>
		private void createShowModeSwitcher()
		{
			_devicesModeButton.Text = StringResources.DeviceConfigurationDialog_Devices;
			_devicesModeButton.AutoSize = true;
			_devicesModeButton.Checked = true;
			_groupsModeButton.Text = StringResources.LayoutSelectorView_Thumbnail_VideocameraGroups;
			_groupsModeButton.AutoSize = true;
			_groupsModeButton.CheckedChanged += (s, e) =>
			{
				ShowMode = _groupsModeButton.Checked ? ConfigurationDialogShowMode.Folders : ConfigurationDialogShowMode.Devices;
				CallHelper.Call(this, DeviceOrFolderModeChanged);
			};

			var switcher = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
			switcher.Controls.Add(_devicesModeButton);
			switcher.Controls.Add(_groupsModeButton);
			LeftSideTreeViewContainer.Controls.Add(switcher);
		}

		/// <summary>
		/// The preview's buttons, in a column to the right of it.
		/// </summary>
		private void InitializeButtons()
		{
			PauseButton = new Button("Button.DetectorsButtons.Pause");
			MaskButton = new Button("Button.DetectorsButtons.Mask");
			HumanSizeButton = new Button("Button.DetectorsButtons.HumanSize");
			MinButton = new Button("Button.DetectorsButtons.minArea");
			MaxButton = new Button("Button.DetectorsButtons.maxArea");
			PerspectiveButton = new Button("Button.DetectorsButtons.Perspective");
			//
			// PauseButton
			//
			PauseButton.IsCheckable = true;
			//
			// MaskButton
			//
			MaskButton.IsCheckable = true;
			//
			// HumanSizeButton
			//
			HumanSizeButton.IsCheckable = true;
			//
			// MinButton
			//
			MinButton.IsCheckable = true;
			//
			// MaxButton
			//
			MaxButton.IsCheckable = true;
			//
			// PerspectiveButton
			//
			PerspectiveButton.IsCheckable = true;
			TableLayout tableLayout = new TableLayout();
			tableLayout.Add(PauseButton, row: 0, column: 0, alignment: null);
			tableLayout.Add(MaskButton, row: 1, column: 0, alignment: null);
			tableLayout.Add(HumanSizeButton, row: 2, column: 0, alignment: null);
			tableLayout.Add(MinButton, row: 3, column: 0, alignment: null);
			tableLayout.Add(MaxButton, row: 4, column: 0, alignment: null);
			tableLayout.Add(PerspectiveButton, row: 5, column: 0, alignment: null);
			_buttonsPanel.Layout = tableLayout;
			_buttonsHolder = new WidgetHolder(_buttonsPanel, null);
			_buttonsHolder.Margin = Padding.Empty;
			_buttonsHolder.Size = new Size(34, 250);
			_buttonsHolder.Dock = DockStyle.Right;
			updateButtonsVisibility();
		}
	}
}
