/*
 * Repeats the test button pattern on top of the preview grid, so a preview still goes to the right
 * of the group box and the button goes below it. Clicking raises ObjectTestRequested. The Style
 * setter sizes the button and the label before realigning, and the group box height leaves room
 * for the button. Unlike in the notifier grid, SetObjectTestingInfo only sets the label text,
 * without processing pending messages.
 */
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.Controls
{
    public class TestButtonControl : GridWithPreview, ITestButtonControl
    {
        private IContainer components;
        protected System.Windows.Forms.Button TestButton;
        private Label _objectTestingInfoLabel;

        public TestButtonControl()
        {
            InitializeComponent();
            // Set after InitializeComponent, which creates the button.
            ToolTip.SetToolTip(TestButton, StringResources.DeviceConfiguration_TestNotifierButton_ToolTip);
        }

        public event EventHandler ObjectTestRequested;

        public bool TestComponentEnabled
        {
            get { return TestButton.Enabled; }
            set
            {
                TestButton.Enabled = value;
            }
        }

        /// <summary>
        /// Realigns triggered while the base constructors run come before the button exists, so the
        /// null check is needed. Only the button is placed, below the group box at the left
        /// padding.
        /// </summary>
        protected override void RealignControls()
        {
            base.RealignControls();
            if (TestButton != null)
            {
                PlaceControlOnTheMainPanel(TestButton, null, PropertiesGroupBox);
            }
        }

        public override IDeviceConfigurationDialogStyle Style
        {
            set
            {
                // The button and label sizes are applied first, so the realign done by the base
                // setter already uses them. The value must not be null because its members are read.
                _objectTestingInfoLabel.Size = value.ObjectTestingInfoLabelSize;
                TestButton.Size = value.TestButtonSize;
                base.Style = value;
            }
            get { return base.Style; }
        }

        public void SetObjectTestingInfo(string info)
        {
            // The text shows on the next paint; no messages are processed here.
            _objectTestingInfoLabel.Text = info;
        }

        public void SetCaptionAndTooltipForTestButton(string caption, string tooltip)
        {
            TestButton.Text = caption;
            ToolTip.SetToolTip(TestButton, tooltip);
        }

        protected override int PropertiesGroupBoxHeight
        {
            get
            {
                if (TestButton != null)
                {
                    // Example: base height 552 and a button 23 high with a margin of 3 above and
                    // below give 552 − 23 − 12 = 517.
                    return base.PropertiesGroupBoxHeight - TestButton.Height - 2 * TestButton.Margin.Vertical;
                }

                return base.PropertiesGroupBoxHeight;
            }
        }

        private void testButton_Click(object sender, EventArgs e)
        {
            // Raises ObjectTestRequested, passing this control.
            CallHelper.Call(ObjectTestRequested, this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.TestButton = new System.Windows.Forms.Button();
            this._objectTestingInfoLabel = new System.Windows.Forms.Label();

            this.TestButton.Text = StringResources.DeviceConfiguration_TestNotifierButton_Text;
            this.TestButton.Click += new System.EventHandler(this.testButton_Click);

            this.Controls.Add(this.TestButton);
            this.Controls.Add(this._objectTestingInfoLabel);
        }
    }
}
