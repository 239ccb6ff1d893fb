using System;
using System.ComponentModel;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.Controls
{
    /// <summary>
    /// Speaker configuration panel intended for DeviceConfigurationForm
    /// </summary>
    public class SpeakerControl : NotifierControl, ISpeakerControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button _stopTestButton;

        /// <summary>
        /// Initializes a new instance of the <see cref="SpeakerControl"/> class.
        /// </summary>
        public SpeakerControl()
        {
            // This must run first, because the members below use _stopTestButton and would throw
            // if it were still null.
            InitializeComponent();
        }

        /// <summary>
        /// Subscribes for request of stopping of object testing
        /// </summary>
        public event EventHandler ObjectStopTestRequested;

        /// <summary>
        /// Enables the stop test control
        /// </summary>
        public bool StopTestComponentEnabled
        {
            get { return _stopTestButton.Enabled; }
            // This enables and shows the button, or disables and hides it. It is created with
            // Visible set to false.
            set { _stopTestButton.Enabled = value; _stopTestButton.Visible = value; }
        }

        /// <summary>
        /// Sets caption and tooltip for _stopTestButton
        /// </summary>
        /// <param name="caption">Caption</param>
        /// <param name="tooltip">Tooltip</param>
        public void SetCaptionAndTooltipForStopTestButton(string caption, string tooltip)
        {
            _stopTestButton.Text = caption;
            // This replaces the localized caption and tooltip that were set when the button was
            // created.
            ToolTip.SetToolTip(_stopTestButton, tooltip);
        }

        protected override void RealignControls()
        {
            base.RealignControls();
            // The stop button, of the test button's size, sits right of it, and the info label
            // follows it.
            if (_stopTestButton != null)
            {
                PlaceControlOnTheMainPanel(_stopTestButton, TestButton.Size, TestButton.Padding, TestButton, PropertiesGroupBox);
                ObjectTestingInfoLabel.Location = new System.Drawing.Point(_stopTestButton.Right + 10, TestButton.Top + 7);
            }
        }

        private void stopTestButton_Click(object sender, EventArgs e)
        {
            // Listeners receive this control as the sender.
            CallHelper.Call(ObjectStopTestRequested, this);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // The button is not in components. It is disposed with the Controls collection by
                // base.Dispose.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;

            _stopTestButton = new System.Windows.Forms.Button();
            _stopTestButton.Text = StringResources.DeviceConfiguration_StopTestSpeakerButton_Text;
            _stopTestButton.Click += stopTestButton_Click;
            _stopTestButton.Visible = false;
            ToolTip.SetToolTip(_stopTestButton,
                StringResources.DeviceConfiguration_StopTestSpeakerButton_ToolTip);

            Controls.Add(_stopTestButton);
        }
    }
}
