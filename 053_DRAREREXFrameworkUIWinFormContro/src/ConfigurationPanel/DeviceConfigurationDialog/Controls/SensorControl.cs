/*
 * Extends the grid-with-preview layout with a sensor information panel under the preview. Style
 * sets the panel's height, RealignControls matches its width to the preview and positions it, and
 * PreviewGroupBoxMaxHeight leaves room for that height plus a fixed gap.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.Controls
{
    /// <summary>
    /// Sensor control
    /// </summary>
    public class SensorControl : GridWithPreview, ISensorControl
    {
        /// <summary>
        /// Gap in pixels that PreviewGroupBoxMaxHeight reserves between the preview area and the
        /// sensor information panel, on top of the panel's own height.
        /// </summary>
        private const int LARGE_SPACE = 14;

        private IContainer components;
        /// <summary>
        /// Created in InitializeComponent, so it exists once the constructor has run and before
        /// Style can be set.
        /// </summary>
        private SensorInformation _sensorInformation;

        /// <summary>
        /// Constructor
        /// </summary>
        public SensorControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Information
        /// </summary>
        public ISensorInformation SensorInformation
        {
            get { return _sensorInformation; }
        }

        /// <summary>
        /// Style
        /// </summary>
        public override IDeviceConfigurationDialogStyle Style
        {
            get
            {
                return base.Style;
            }
            set
            {
                base.Style = value;

                // Only the height follows the style. The width is left as it is because
                // RealignControls sets it.
                _sensorInformation.Size = new Size(_sensorInformation.Width, value.SensorInformationGroupBoxHeight);
            }
        }

        /// <summary>
        /// SelfAlignment
        /// </summary>
        protected override void RealignControls()
        {
            base.RealignControls();

            if (_sensorInformation != null)
            {
                // The panel takes the preview's width, for example 400 when the preview is 400
                // wide. With no preview it falls back to PreviewGroupBoxMaxWidth.
                _sensorInformation.Size = Preview != null ? 
                    new Size(Preview.Width, _sensorInformation.Height) : 
                    new Size(PreviewGroupBoxMaxWidth, _sensorInformation.Height);

                // Positioning is done by the base helper, which receives the properties group box
                // and the preview as the controls to place it against.
                PlaceControlOnTheMainPanel(_sensorInformation, PropertiesGroupBox, Preview);
            }
        }

        /// <summary>
        /// PreviewGroupBoxMaxHeight
        /// </summary>
        protected override int PreviewGroupBoxMaxHeight
        {
            get
            {
                // For example, a client height of 600 with a style panel height of 100 gives 600 -
                // (14 + 100) = 486 for the preview.
                return ClientSize.Height - (LARGE_SPACE + Style.SensorInformationGroupBoxHeight);
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._sensorInformation = new SensorInformation();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._sensorInformation);
        }

        #endregion
    }
}
