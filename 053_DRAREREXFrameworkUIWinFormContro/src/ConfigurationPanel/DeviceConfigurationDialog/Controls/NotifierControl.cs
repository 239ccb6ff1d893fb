/*
 * Extends the grid with a test button below the properties group box and a label beside it that
 * shows test progress text. Clicking the button raises ObjectTestRequested, and the group box
 * height is reduced so the button fits under it. The Style setter sizes the button and the label
 * from the style before the base setter realigns.
 */
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.Controls
{
    public class NotifierControl : GridControl, INotifierControl
    {
        private IContainer components;

        protected System.Windows.Forms.Button TestButton;
        protected Label ObjectTestingInfoLabel;

        public NotifierControl()
        {
            InitializeComponent();
            // The tooltip is set after InitializeComponent because the button is created there.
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
        /// The base constructor sets a size, which realigns through this override before the button
        /// exists; the null check covers that call. The button goes below the group box, and the
        /// label sits 10 pixels to the right of it and 7 pixels lower.
        /// </summary>
        protected override void RealignControls()
        {
            base.RealignControls();
            if (TestButton != null)
            {
                PlaceControlOnTheMainPanel(TestButton, null, PropertiesGroupBox);
                ObjectTestingInfoLabel.Location = new System.Drawing.Point(TestButton.Right + 10, TestButton.Top + 7);
            }
        }

        public override IDeviceConfigurationDialogStyle Style
        {
            set
            {
                // Sizes first, so the realign done by the base setter already uses them.
                ObjectTestingInfoLabel.Size = value.ObjectTestingInfoLabelSize;
                TestButton.Size = value.TestButtonSize;
                base.Style = value;
            }
            get { return base.Style; }
        }

        public void SetObjectTestingInfo(string info)
        {
            ObjectTestingInfoLabel.Text = info;
            // DoEvents lets the new text paint at once even while the caller keeps the UI thread
            // busy. It also processes other pending messages, including input, before returning.
            Application.DoEvents();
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
                    // below give 552 − 23 − 2 × 6 = 517.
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

        #region Methods - ControlHandling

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
            this.ObjectTestingInfoLabel = new System.Windows.Forms.Label();

            this.TestButton.Text = StringResources.DeviceConfiguration_TestNotifierButton_Text;
            this.TestButton.Click += new System.EventHandler(this.testButton_Click);

            this.Controls.Add(this.TestButton);
            this.Controls.Add(this.ObjectTestingInfoLabel);
        }


        #endregion
    }
}
