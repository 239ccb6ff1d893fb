/*
 * Extends the test-button device configuration panel with an optional overview camera preview, a
 * telemetry-to-camera link control, a calibration editing toggle button and a validation summary
 * panel. AddTagNTrackControls creates these controls and adds them to the panel, and
 * RemoveTagNTrackControls detaches their handlers, removes them and nulls the fields, so the two
 * calls are meant to alternate. The layout overrides place the link control below the properties
 * group box or test button and the validation summary below the link. They also shrink the
 * properties group box height by the space these controls take. SetPreviewGroupBoxSize gives the
 * main and overview previews one common width so that both keep their video aspect ratios within
 * the free area. A change in the overview video's aspect ratio triggers a new layout pass.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.Controls
{
    /// <summary>
    /// Universal panel for device configuration.
    /// </summary>
    public class TelemetryControl : TestButtonControl, ITelemetryControl
    {
        #region Fields
        /// <summary>
        /// A null value here means the tag-n-track controls are absent; PropertiesGroupBoxHeight
        /// and RealignControls test it before using the other added controls.
        /// </summary>
        private Control _telemetryToCameraLink;
        private GroupBoxWithHeader _groupBoxForOverviewCamera;
        private IDevicePreview _previewForOverviewCamera;
        private DRAREREX.Framework.UI.GraphicControls.UniversalControls.UniversalWidget _overviewControlPanel;
        private WidgetHolder _holder;
        private ValidationSummaryPanel _validationSummaryPanel;
        private DRAREREX.Framework.UI.GraphicControls.UniversalControls.Button _calibrationEditingButton;
        /// <summary>
        /// Kept even while no button exists, so a button created later by AddTagNTrackControls
        /// starts in this state.
        /// </summary>
        private bool _calibrationEditing;
        /// <summary>
        /// Stored so that controls created later start with this visibility.
        /// </summary>
        private bool _previewForOverviewCameraVisible;
        #endregion Fields

        #region Constructors
        /// <summary>
        /// Control, which represents device configuration.
        /// </summary>
        public TelemetryControl()
        {
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Returns max height of groupbox for properties.
        /// </summary>
        protected override int PreviewGroupBoxMaxHeight => ClientSize.Height;

        /// <summary>
        /// Returns height of groupbox, which contains device properties.
        /// </summary>
        protected override int PropertiesGroupBoxHeight
        {
            get
            {
                // With no link control, the base height is used unchanged.
                if (_telemetryToCameraLink == null) return base.PropertiesGroupBoxHeight;

                // Example: base 500, link height 120 and top padding 6 give 374; a visible summary
                // 40 high then takes 46 more, leaving 328.
                int propertiesGroupBoxHeight = base.PropertiesGroupBoxHeight -
                                               _telemetryToCameraLink.Height -
                                               BaseStyle.DefaultPaddingForDialogControls.Top;

                if (_validationSummaryPanel != null && _validationSummaryPanel.Visible) propertiesGroupBoxHeight -= _validationSummaryPanel.Height + BaseStyle.DefaultPaddingForDialogControls.Top;

                return propertiesGroupBoxHeight;
            }
        }
        /// <summary>
        /// Style of the control.
        /// </summary>
        public override IDeviceConfigurationDialogStyle Style
        {
            get { return base.Style; }
            // Only an existing overview group box is updated here; a group box created later reads
            // its font from Style when it is built.
            set
            {
                base.Style = value;
                if (_groupBoxForOverviewCamera != null)
                    _groupBoxForOverviewCamera.HeaderTextFont = value.HeaderTextFont.GetFont();
            }
        }
        /// <summary>
        /// Set calibration editing mode.
        /// </summary>
        public bool CalibrationEditing
        {
            get
            {
                return _calibrationEditing;
            }
            set
            {
                // The button is updated only on a real change; this setter does not itself raise
                // CalibrationEditingChanged, which is raised only from the button handler.
                if (_calibrationEditing != value)
                {
                    _calibrationEditing = value;
                    if (_calibrationEditingButton != null)
                        _calibrationEditingButton.IsChecked = _calibrationEditing;
                }
            }
        }

        /// <summary>
        /// Transmits whether the preview of overview camera is visible.
        /// </summary>
        public bool PreviewForOverviewCameraVisible
        {
            get { return _previewForOverviewCameraVisible; }
            // Applies to both the toggle button's widget and the overview group box, but does not
            // start a layout pass.
            set
            {
                _previewForOverviewCameraVisible = value;

                if (_overviewControlPanel != null)
                    _overviewControlPanel.IsVisible = _previewForOverviewCameraVisible;

                if (_groupBoxForOverviewCamera != null)
                    _groupBoxForOverviewCamera.Visible = _previewForOverviewCameraVisible;
            }
        }
        #endregion Properties

        #region Events
        /// <summary>
        /// Occurs then calibration editing mode is changed.
        /// </summary>
        public event EventHandler CalibrationEditingChanged;
        #endregion

        #region Methods
        /// <summary>
        /// Adds targeting controls to the panel.
        /// </summary>
        /// <param name="previewForOverviewCamera">The implementation of the IDevicePreview interface, 
        /// which is used to display preview for overview camera.</param>
        /// <param name="telemetryToCameraLinkView">The implementation of the ITelemetryToCameraLink interface, 
        /// which allows to set radio and file parameters.</param>
        public void AddTagNTrackControls(IDevicePreview previewForOverviewCamera, ITelemetryToCameraLink telemetryToCameraLinkView)
        {
            // Precondition: any earlier set must be removed with RemoveTagNTrackControls before
            // this is called again.
            Guard.Verify(_previewForOverviewCamera == null, "Second add of overview camera preview.");

            _telemetryToCameraLink = telemetryToCameraLinkView.Control;

            _groupBoxForOverviewCamera = new GroupBoxWithHeader
            {
                Text = StringResources.DeviceConfiguration_TelemetryOverviewCameraPreviewTitle,
                HeaderTextFont = Style.HeaderTextFont.GetFont(),
                Visible = _previewForOverviewCameraVisible
            };

            // The toggle is checkable and starts from the stored calibration state.
            _calibrationEditingButton = new DRAREREX.Framework.UI.GraphicControls.UniversalControls.Button("Button.DetectorsButtons.Mask", false, false, false, true)
            {
                IsCheckable = true,
                IsChecked = CalibrationEditing
            };
            _calibrationEditingButton.CheckedChanged += calibrationEditingButton_CheckedChanged;
            // The button sits in a BoxLayout inside a UniversalWidget, and the WidgetHolder is the
            // WinForms control actually added to the panel.
            BoxLayout calibrationEditButtonLayout = new BoxLayout();
            calibrationEditButtonLayout.Items.Add(_calibrationEditingButton);
            _overviewControlPanel = new DRAREREX.Framework.UI.GraphicControls.UniversalControls.UniversalWidget();
            _overviewControlPanel.IsVisible = _previewForOverviewCameraVisible;
            _overviewControlPanel.Layout = calibrationEditButtonLayout;
            _holder = new WidgetHolder(_overviewControlPanel, null);
            _holder.Margin = Padding.Empty;

            // The summary starts hidden with an empty size; RealignControls places it only while
            // it is visible.
            _validationSummaryPanel = new ValidationSummaryPanel
            {
                Size = Size.Empty,
                Margin = Padding.Empty,
                Padding = Padding.Empty,
                Visible = false,
                BorderStyle = BorderStyle.FixedSingle
            };

            // Layout is suspended while four controls are added and the preview is hosted, so it
            // is laid out once when resumed.
            SuspendLayout();
            _groupBoxForOverviewCamera.SuspendLayout();
            _telemetryToCameraLink.SuspendLayout();

            Controls.Add(_holder);
            Controls.Add(_telemetryToCameraLink);
            Controls.Add(_groupBoxForOverviewCamera);
            Controls.Add(_validationSummaryPanel);

            // Assigned after the controls are added; this field is the presence check used by
            // RemoveTagNTrackControls and SetPreviewGroupBoxSize.
            _previewForOverviewCamera = previewForOverviewCamera;
            _previewForOverviewCamera.VideoAspectRatioChanged += devicePreviewForOverviewCamera_VideoAspectRatioChanged;
            _groupBoxForOverviewCamera.SetControlToContainer(_previewForOverviewCamera.Control);

            // The summary starts with no messages.
            _validationSummaryPanel.SetMessages(null);

            _groupBoxForOverviewCamera.ResumeLayout();
            _telemetryToCameraLink.ResumeLayout();
            ResumeLayout();

            // Positions the new controls before the common appearance is applied to the whole
            // control tree.
            RealignControls();

            WinFormControlAppearanceSetter.SetAppearance(this);
        }

        private void calibrationEditingButton_CheckedChanged(object sender, EventArgs e)
        {
            // The field is set directly rather than through CalibrationEditing, so the button is
            // not assigned its own value again.
            _calibrationEditing = _calibrationEditingButton.IsChecked;
            CallHelper.Call(this, CalibrationEditingChanged);
        }

        /// <summary>
        /// Removes targeting controls from the panel.
        /// </summary>
        public void RemoveTagNTrackControls()
        {
            // With nothing added, there is nothing to remove, so repeated calls return at once.
            if (_previewForOverviewCamera == null)
            {
                return;
            }
            // Handlers are detached first so that the removed preview and button no longer call
            // back into this panel.
            _previewForOverviewCamera.VideoAspectRatioChanged -= devicePreviewForOverviewCamera_VideoAspectRatioChanged;
            _calibrationEditingButton.CheckedChanged -= calibrationEditingButton_CheckedChanged;
            _groupBoxForOverviewCamera.SetControlToContainer(null);

            Controls.Remove(_groupBoxForOverviewCamera);
            Controls.Remove(_telemetryToCameraLink);
            Controls.Remove(_holder);
            Controls.Remove(_validationSummaryPanel);

            // Nulling the fields makes the presence checks elsewhere see no tag-n-track controls
            // and lets AddTagNTrackControls run again.
            _telemetryToCameraLink = null;
            _groupBoxForOverviewCamera = null;
            _previewForOverviewCamera = null;
            _holder = null;
            _validationSummaryPanel = null;

            RealignControls();
        }

        /// <summary>
        /// Sets validation status for the TelemetryToCameraLink control.
        /// </summary>
        public void SetTagNTrackParamsValidationStatus(ValidationSummaryMessage validationStatus)
        {
            // Ignored while the tag-n-track controls are absent.
            if (_validationSummaryPanel == null)
            {
                return;
            }
            // The width is capped to the properties group box before the messages are set; a null
            // status becomes no messages, and any other status becomes a one-element array.
            _validationSummaryPanel.MaximumSize = new Size(PropertiesGroupBox.Width, int.MaxValue);
            _validationSummaryPanel.SetMessages(validationStatus == null ? null : new[]{validationStatus});

            RealignControls();
        }

        /// <summary>
        /// Realigns all controls of the dialog.
        /// </summary>
        protected override void RealignControls()
        {
            base.RealignControls();

            if (_telemetryToCameraLink == null)
                return;

            // The link control goes below the test button when there is one, otherwise below the
            // properties group box.
            Control bottomControl = TestButton == null ? PropertiesGroupBox : TestButton;
            PlaceControlOnTheMainPanel(_telemetryToCameraLink, null, bottomControl);

            // A visible summary is given the group box's width and padding and is placed below the
            // link control.
            if (_validationSummaryPanel.Visible)
            {
                _validationSummaryPanel.MaximumSize = new Size(PropertiesGroupBox.Width, int.MaxValue);
                _validationSummaryPanel.Padding = PropertiesGroupBox.Padding;
                _validationSummaryPanel.Width = PropertiesGroupBox.Width;
                PlaceControlOnTheMainPanel(_validationSummaryPanel, new Size(PropertiesGroupBox.Width, _validationSummaryPanel.Height), PropertiesGroupBox.Padding, null, _telemetryToCameraLink);
            }
            // Keeps the link control as wide as the properties group box while keeping its own
            // height.
            _telemetryToCameraLink.Size = new Size(PropertiesGroupBox.Width, _telemetryToCameraLink.Height);
        }

        /// <summary>
        /// Sets size of group box which contain device preview.
        /// </summary>
        protected override void SetPreviewGroupBoxSize()
        {
            // Nothing can be sized without both the style and the main preview.
            if (BaseStyle == null || Preview == null) return;

            Preview.ShowQualitySelector = true;

            // Example: client width 1200, properties width 400 and left padding 6 give 1200 - 400
            // - 12 - 34 = 754.
            int previewGroupBoxMaxWidth = ClientSize.Width - PropertiesGroupBox.Width -
                2 * BaseStyle.DefaultPaddingForDialogControls.Left - 34;
            // Space for the overview header is reserved only when an overview preview exists.
            int overviewCameraGroupBoxHeaderHeight = _previewForOverviewCamera != null ?
                BaseStyle.DefaultPaddingForDialogControls.Top + _groupBoxForOverviewCamera.HeaderHeight : 0;
            Size totalVideoContainerMaxSize =
                new Size(previewGroupBoxMaxWidth,
                ClientSize.Height - Preview.QualitySelectorHeight - overviewCameraGroupBoxHeaderHeight);

            Size previewGroupBoxMaxSize = totalVideoContainerMaxSize;
            Size overviewCameraGroupBoxMaxSize = Size.Empty; //will be used for overview camera only

            if (_previewForOverviewCamera != null)
            {
                float totalVideoContainerAspectRatio = (float)(
                    totalVideoContainerMaxSize.Width) / (float)(totalVideoContainerMaxSize.Height);

                float mainCameraAspectRatio = Preview.DevicePreview.VideoAspectRatio;
                float overviewCameraAspectRatio = _previewForOverviewCamera.VideoAspectRatio;

                // Two videos stacked at one width W are W/a1 + W/a2 high, so together their ratio
                // is a1*a2/(a1+a2); for 16:9 (1.778) and 4:3 (1.333) that is about 0.762.
                float previewCommonAspectRatio = mainCameraAspectRatio * overviewCameraAspectRatio /
                                                 (mainCameraAspectRatio + overviewCameraAspectRatio);

                // If the container is wider than the stack, height is the limit and the width is
                // cut to match; otherwise the full width is kept. Example: 754x600 has ratio
                // 1.257, so the width becomes round(0.762*600) = 457, the main height
                // round(457/1.778) = 257, and below, the overview height round(457/1.333) = 343,
                // which together fill the 600.
                if (totalVideoContainerAspectRatio >= previewCommonAspectRatio)
                {
                    previewGroupBoxMaxSize.Width = (int)Math.Round(previewCommonAspectRatio * totalVideoContainerMaxSize.Height);
                }
                previewGroupBoxMaxSize.Height = (int)Math.Round(previewGroupBoxMaxSize.Width / mainCameraAspectRatio);

                overviewCameraGroupBoxMaxSize.Width = previewGroupBoxMaxSize.Width;
                overviewCameraGroupBoxMaxSize.Height = (int)Math.Round(overviewCameraGroupBoxMaxSize.Width / overviewCameraAspectRatio);

            }

            // Only a maximum is set; the group box size is then taken from the preview control's
            // actual size plus the quality selector.
            Preview.DevicePreview.Control.MaximumSize = previewGroupBoxMaxSize;

            Size previewGroupBoxSize =
                new Size(Preview.DevicePreview.Control.Width,
                Preview.DevicePreview.Control.Height + Preview.QualitySelectorHeight);

            // The comparison is made before assigning, so OnPreviewSizeChanged runs only on a real
            // change.
            bool previewSizeChanged = previewGroupBoxSize != Preview.Size;
            Preview.Size = previewGroupBoxSize;

            PlaceControlOnTheMainPanel(Preview, PropertiesGroupBox, null);

            if (previewSizeChanged)
            {
                OnPreviewSizeChanged();
            }

            if (_previewForOverviewCamera != null)
            {
                // The overview group box is sized from the control's actual size plus its header
                // height.
                _previewForOverviewCamera.Control.MaximumSize = overviewCameraGroupBoxMaxSize;

                _groupBoxForOverviewCamera.Size =
                    new Size(_previewForOverviewCamera.Control.Width,
                    _previewForOverviewCamera.Control.Height + _groupBoxForOverviewCamera.HeaderHeight);

                PlaceControlOnTheMainPanel(_groupBoxForOverviewCamera, PropertiesGroupBox, Preview);
                // The toggle holder sits to the right of the overview group box, its top level
                // with the video below the header and margin, as wide as the button and as tall as
                // the group box.
                _holder.Bounds = new Rectangle(new Point(_groupBoxForOverviewCamera.Right, _groupBoxForOverviewCamera.Top +
                    _groupBoxForOverviewCamera.HeaderHeight + _previewForOverviewCamera.Control.Margin.Top),
                    new Size(_calibrationEditingButton.Width, _groupBoxForOverviewCamera.Height));
            }
        }
        #endregion Methods

        #region EventHandlers
        /// <summary>
        /// A new overview aspect ratio re-runs RealignControls.
        /// </summary>
        private void devicePreviewForOverviewCamera_VideoAspectRatioChanged(object sender, EventArgs e)
        {
            RealignControls();
        }
        #endregion EventHandlers

        #region Implementation of IWinFormsControl

        /// <summary>
        /// Explicit interface member that exposes this panel itself as the control.
        /// </summary>
        Control IWinFormsControl.Control
        {
            get { return this; }
        }

        #endregion Implementation of IWinFormsControl
    }
}
