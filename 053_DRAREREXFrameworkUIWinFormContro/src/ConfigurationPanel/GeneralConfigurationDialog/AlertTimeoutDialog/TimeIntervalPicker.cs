/*
 * Lets the user edit a duration as hours, minutes and seconds in three up-down boxes, and exposes
 * it as a whole number of seconds. Setting Value splits the seconds across the boxes. A user edit
 * in any box rebuilds the duration from all three, raises it to MinValue if it is lower, and
 * raises ValueChanged. A shared flag stops the setter's own writes into the boxes from counting as
 * user edits, so setting Value from calling code never raises ValueChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog.AlertTimeoutDialog
{
    /// <summary>
    /// Control for picking time intervals
    /// </summary>
    public class TimeIntervalPicker : UserControl
    {
        private TimeSpan _value;
        /// <summary>
        /// True only while the Value setter writes into the boxes; each write fires
        /// upDown_ValueChanged, which would otherwise rebuild _value from partly updated boxes.
        /// </summary>
        private bool isControlsValueSettingNow;

        /// <summary>
        /// .ctor
        /// </summary>
        public TimeIntervalPicker()
        {
            // Zero by default, so no clamping happens until a caller raises it.
            MinValue = new TimeSpan(0);
            InitializeComponent();
            // Runs after InitializeComponent so the localized texts replace the designer's label
            // texts.
            setLocalizedTexts();
        }

        /// <summary>
        /// Gets or sets the min value
        /// </summary>
        public TimeSpan MinValue { get; set; }

        /// <summary>
        /// Gets or sets the value
        /// </summary>
        [Bindable(true)]
        [RefreshProperties(RefreshProperties.All)]
        public int Value
        {
            get { return (int)_value.TotalSeconds; }
            set 
            {
                _value = TimeSpan.FromSeconds(value);
                isControlsValueSettingNow = true;
                try
                {
                    // Takes total hours rather than the Hours component, so 25 hours shows as 25;
                    // 3725 seconds shows as 1, 2 and 5. No box accepts a value below 0, and the
                    // hours box accepts at most 96, so NumericUpDown throws for negative input or
                    // for 97 hours or more.
                    _hoursUpDown.Value = (int)_value.TotalHours;
                    _minutesUpDown.Value = _value.Minutes;
                    _secondsUpDown.Value = _value.Seconds;
                }
                finally
                {
                    // Reset in finally so a throw from a box does not leave later user edits
                    // ignored.
                    isControlsValueSettingNow = false;
                }
            }
        }

        /// <summary>
        /// The event which is invoked when the value is changed
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// Sets the localized texts of controls
        /// </summary>
        private void setLocalizedTexts()
        {
            AssignText(_hoursLabel, StringResources.TimeIntervalPicker_HoursLabelText);
            AssignText(_minutesLabel, StringResources.TimeIntervalPicker_MinutesLabelText);
            AssignText(_secondsLabel, StringResources.TimeIntervalPicker_SecondsLabelText);
        }

        /// <summary>
        /// Assigns the text
        /// </summary>
        /// <param name="control">The control</param>
        /// <param name="text">The text</param>
        protected void AssignText(Control control, string text)
        {
            control.Text = text;
        }

        /// <summary>
        /// The handler called when the value of the updown is changed
        /// </summary>
        private void upDown_ValueChanged(object sender, EventArgs e)
        {
            if (isControlsValueSettingNow)
            {
                return;
            }

            // Built from all three boxes, not only the sender, so it matches what is shown.
            _value = new TimeSpan((int)_hoursUpDown.Value, (int)_minutesUpDown.Value, (int)_secondsUpDown.Value);

            if (_value < MinValue)
            {
                // Rewrites the boxes with the flag set; with MinValue at 30 seconds and all boxes
                // at 0, they become 0, 0 and 30 before the event is raised.
                Value = (int)MinValue.TotalSeconds;
            }

            this.Call(ValueChanged);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private NumericUpDown _hoursUpDown;
        private NumericUpDown _minutesUpDown;
        private NumericUpDown _secondsUpDown;
        private Label _hoursLabel;
        private Label _minutesLabel;
        private Label _secondsLabel;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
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
            _hoursUpDown = new NumericUpDown();
            _minutesUpDown = new NumericUpDown();
            _secondsUpDown = new NumericUpDown();
            _hoursLabel = new Label();
            _minutesLabel = new Label();
            _secondsLabel = new Label();
            
            ((ISupportInitialize)(_hoursUpDown)).BeginInit();
            ((ISupportInitialize)(_minutesUpDown)).BeginInit();
            ((ISupportInitialize)(_secondsUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // _hoursUpDown
            // 
            _hoursUpDown.Location = new Point(4, 1);
            _hoursUpDown.Maximum = new decimal(new int[] { 96, 0, 0, 0 });
            _hoursUpDown.Name = "_hoursUpDown";
            _hoursUpDown.Size = new Size(40, 20);
            _hoursUpDown.TabIndex = 0;
            _hoursUpDown.CausesValidation = true;
            _hoursUpDown.ValueChanged += upDown_ValueChanged;
            _hoursUpDown.Validating += upDown_Validating;
            // 
            // _minutesUpDown
            // 
            _minutesUpDown.Location = new Point(78, 1);
            _minutesUpDown.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            _minutesUpDown.Name = "_minutesUpDown";
            _minutesUpDown.Size = new Size(40, 20);
            _minutesUpDown.TabIndex = 1;
            _minutesUpDown.CausesValidation = true;
            _minutesUpDown.ValueChanged += upDown_ValueChanged;
            _minutesUpDown.Validating += upDown_Validating;
            // 
            // _secondsUpDown
            // 
            _secondsUpDown.Location = new Point(152, 1);
            _secondsUpDown.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            _secondsUpDown.Name = "_secondsUpDown";
            _secondsUpDown.Size = new Size(40, 20);
            _secondsUpDown.TabIndex = 2;
            _secondsUpDown.CausesValidation = true;
            _secondsUpDown.ValueChanged += upDown_ValueChanged;
            _secondsUpDown.Validating += upDown_Validating;
            // 
            // _hoursLabel
            // 
            _hoursLabel.AutoSize = true;
            _hoursLabel.Location = new Point(47, 5);
            _hoursLabel.Name = "_hoursLabel";
            _hoursLabel.Size = new Size(16, 13);
            _hoursLabel.TabIndex = 3;
            _hoursLabel.Text = "h.";
            // 
            // _minutesLabel
            // 
            _minutesLabel.AutoSize = true;
            _minutesLabel.Location = new Point(121, 5);
            _minutesLabel.Name = "_minutesLabel";
            _minutesLabel.Size = new Size(26, 13);
            _minutesLabel.TabIndex = 4;
            _minutesLabel.Text = "min.";
            // 
            // _secondsLabel
            // 
            _secondsLabel.AutoSize = true;
            _secondsLabel.Location = new Point(195, 5);
            _secondsLabel.Name = "_secondsLabel";
            _secondsLabel.Size = new Size(27, 13);
            _secondsLabel.TabIndex = 5;
            _secondsLabel.Text = "sec.";
            // 
            // TimeIntervalPicker
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            Controls.Add(_secondsLabel);
            Controls.Add(_minutesLabel);
            Controls.Add(_hoursLabel);
            Controls.Add(_secondsUpDown);
            Controls.Add(_minutesUpDown);
            Controls.Add(_hoursUpDown);
            Name = "TimeIntervalPicker";
            Size = new Size(214, 24);
            
            ((ISupportInitialize)(_hoursUpDown)).EndInit();
            ((ISupportInitialize)(_minutesUpDown)).EndInit();
            ((ISupportInitialize)(_secondsUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region private methods

        /// <summary>
        /// Called when the any of the updowns is validating
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event args</param>
        private void upDown_Validating(object sender, CancelEventArgs e)
        {
            var updown = sender.As<NumericUpDown>();
            if (string.IsNullOrEmpty(updown.Text))
            {
                // Gives an emptied box a definite value of 0 when it validates; if the value
                // changes, this goes through upDown_ValueChanged like a user edit.
                updown.Value = 0;
            }
        }
        #endregion
    }
}
