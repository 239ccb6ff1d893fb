/*
 * Provides a fixed-size WinForms control for picking a time of day. It has a text box plus up/down
 * buttons for 5-minute steps and page-up/page-down buttons for 1-hour steps. Each button goes
 * through addTime. addTime reads the current value from the text, wraps it into a one-day window,
 * rounds it down to a 5-minute boundary, writes it back through Time and raises ValueChanged. Text
 * and the _time field are kept in sync by the Time setter. Leaving the text box reformats whatever
 * was typed and also raises ValueChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.WinFormControls.DataGridViewControls;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog.ScheduledRecordingDialog
{
    public class UpDownTimer : UserControl
    {
        #region Constants
        /// <summary>
        /// MIN_TIME_VALUE and MAX_TIME_VALUE are exactly one day apart, and CORRECTION is that same
        /// day. addTime uses them to wrap results into [MIN, MAX).
        /// </summary>
        private static readonly DateTime MIN_TIME_VALUE = new DateTime(10, 10, 11);
        private static readonly DateTime MAX_TIME_VALUE = new DateTime(10, 10, 12);
        private static readonly TimeSpan CORRECTION = new TimeSpan(1, 0, 0, 0);
        private static readonly TimeSpan INCREMENT_TIMESPAN = TimeSpan.FromMinutes(5);
        private static readonly TimeSpan PAGE_INCREMENT_TIMESPAN = TimeSpan.FromHours(1);
        /// <summary>
        /// Matches one or more 't' designators, with any surrounding spaces, in a culture's short
        /// time pattern. TimeFormat uses this to tell 12-hour from 24-hour patterns.
        /// </summary>
        private static readonly Regex _regex = new Regex("\\s*t+\\s*", RegexOptions.Compiled);

        #endregion

        #region Fields

        /// <summary>
        /// Holds the last value written through the Time setter, starting at MIN_TIME_VALUE. It is
        /// passed to ToShortTime together with the text on every read.
        /// </summary>
        private DateTime _time = MIN_TIME_VALUE;
        /// <summary>
        /// Keyed by button and visual state. Entries exist only once a setter has run.
        /// </summary>
        private readonly IDictionary<BackgroundImageType, Image> _backgroundImages = new Dictionary<BackgroundImageType, Image>();

        #endregion

        public UpDownTimer()
        {
            InitializeComponent();
            // Must come after InitializeComponent, which creates the text box. The initial text is
            // the MIN_TIME_VALUE time in the current culture's format.
            _timeInputTextBox.Text = _time.ToString(TimeFormat);
            // Runs last, so the appearance is applied to the fully built child controls.
            ServiceLocator.GetInstance<IWinFormControlAppearanceSetter>().SetAppearance(this);
        }

        /// <summary>
        /// Format of notation time: 12h or 24h
        /// </summary>
        public static string TimeFormat
        {
            get
            {
                // For example, the pattern "h:mm tt" contains a 't' and yields "hh:mm tt" (12-hour
                // with AM/PM), while "HH:mm" has none and yields "HH:mm". The result is read from
                // the current culture on every call.
                return _regex.IsMatch(CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern)
                           ? "hh:mm tt"
                           : "HH:mm";
            }
        }

        [Category("Data")]
        [DefaultValue(0)]
        public DateTime Time
        {
            get
            {
                // The value is re-parsed from the text box on each read, so text typed but not yet
                // committed is included. The stored _time is passed along with it.
                return HourSelectorCell.ToShortTime(_timeInputTextBox.Text, _time);
            }

            set
            {
                // The text is written before _time is updated. The displayed value always uses the
                // current TimeFormat.
                _timeInputTextBox.Text = value.ToString(TimeFormat);
                _time = value;
            }
        }

        #region Properties

        #region Background images

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image PageDownButtonImageNormal
        {
            get
            {
                // Each image property reads and writes one slot of _backgroundImages. An unset
                // slot reads as null.
                return getButtonBackgroundImage(BackgroundImageType.PageDownNormal);
            }
            set
            {
                setButtonBackgroundImage(BackgroundImageType.PageDownNormal, value);
            }
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image PageDownButtonImageHovered
        {
            get
            {
                return getButtonBackgroundImage(BackgroundImageType.PageDownHovered);
            }
            set
            {
                setButtonBackgroundImage(BackgroundImageType.PageDownHovered, value);
            }
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image PageDownButtonImagePressed
        {
            get
            {
                return getButtonBackgroundImage(BackgroundImageType.PageDownPressed);
            }
            set
            {
                setButtonBackgroundImage(BackgroundImageType.PageDownPressed, value);
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image DownButtonImageNormal
        {
            get
            {
                return getButtonBackgroundImage(BackgroundImageType.DownNormal);
            }
            set
            {
                setButtonBackgroundImage(BackgroundImageType.DownNormal, value);
            }
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image DownButtonImageHovered
        {
            get
            {
                return getButtonBackgroundImage(BackgroundImageType.DownHovered);
            }
            set
            {
                setButtonBackgroundImage(BackgroundImageType.DownHovered, value);
            }
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image DownButtonImagePressed
        {
            get
            {
                return getButtonBackgroundImage(BackgroundImageType.DownPressed);
            }
            set
            {
                setButtonBackgroundImage(BackgroundImageType.DownPressed, value);
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image PageUpButtonImageNormal
        {
            get
            {
                return getButtonBackgroundImage(BackgroundImageType.PageUpNormal);
            }
            set
            {
                setButtonBackgroundImage(BackgroundImageType.PageUpNormal, value);
            }
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image PageUpButtonImageHovered
        {
            get
            {
                return getButtonBackgroundImage(BackgroundImageType.PageUpHovered);
            }
            set
            {
                setButtonBackgroundImage(BackgroundImageType.PageUpHovered, value);
            }
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image PageUpButtonImagePressed
        {
            get
            {
                return getButtonBackgroundImage(BackgroundImageType.PageUpPressed);
            }
            set
            {
                setButtonBackgroundImage(BackgroundImageType.PageUpPressed, value);
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image UpButtonImageNormal
        {
            get
            {
                return getButtonBackgroundImage(BackgroundImageType.UpNormal);
            }
            set
            {
                setButtonBackgroundImage(BackgroundImageType.UpNormal, value);
            }
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image UpButtonImageHovered
        {
            get
            {
                return getButtonBackgroundImage(BackgroundImageType.UpHovered);
            }
            set
            {
                setButtonBackgroundImage(BackgroundImageType.UpHovered, value);
            }
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image UpButtonImagePressed
        {
            get
            {
                return getButtonBackgroundImage(BackgroundImageType.UpPressed);
            }
            set
            {
                setButtonBackgroundImage(BackgroundImageType.UpPressed, value);
            }
        }
        #endregion

        #endregion

        #region Events

        /// <summary>
        /// Raised after every button step and after the text box loses focus.
        /// </summary>
        public event EventHandler ValueChanged;

        #endregion
        #region Methods

        /// <summary>
        /// Runs the same step as a click on the down button, then moves focus to that button.
        /// </summary>
        protected void OnDownClicked()
        {
            buttonDown_Click(buttonDown, EventArgs.Empty);
            buttonDown.Select();
        }
        /// <summary>
        /// Runs the same step as a click on the up button, then moves focus to that button.
        /// </summary>
        protected void OnUpClicked()
        {
            buttonUp_Click(buttonUp, EventArgs.Empty);
            buttonUp.Select();
        }
        /// <summary>
        /// Page steps reuse the click handlers but do not move focus.
        /// </summary>
        protected void OnPageDownClicked()
        {
            buttonPageDown_Click(buttonPageDown, EventArgs.Empty);
        }
        protected void OnPageUpClicked()
        {
            buttonPageUp_Click(buttonPageUp, EventArgs.Empty);
        }

        #region Private methods

        private Image getButtonBackgroundImage(BackgroundImageType imageType)
        {
            // Returns null instead of throwing when no image was ever set for this state.
            if (!_backgroundImages.ContainsKey(imageType))
            {
                return null;
            }

            return _backgroundImages[imageType];
        }
        private void setButtonBackgroundImage(BackgroundImageType imageType, Image image)
        {
            // Adds the entry on first use and overwrites it afterwards. Setting null stores null
            // rather than removing the key.
            if (!_backgroundImages.ContainsKey(imageType))
            {
                _backgroundImages.Add(imageType, image);
            }
            else
            {
                _backgroundImages[imageType] = image;
            }
        }

        #endregion

        /// <summary>
        /// Shared by the up and down buttons. Left and Right are flagged as input keys, so the
        /// button receives them as key input instead of WinForms treating them as focus navigation.
        /// </summary>
        private void onPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Left:
                case Keys.Right:
                    e.IsInputKey = true;
                    break;
            }
        }

        /// <summary>
        /// Steps the current time by dt with wrap-around inside one day, then snaps it down to a
        /// 5-minute boundary.
        /// </summary>
        private void addTime(TimeSpan dt)
        {
            try
            {
                var newTime = Time + dt;
                // For a value on the MIN_TIME_VALUE day, 23:58 plus 5 minutes gives 00:03 on the
                // next day. That reaches MAX_TIME_VALUE, so a day is removed and the result is
                // 00:03.
                if (newTime >= MAX_TIME_VALUE)
                {
                    newTime -= CORRECTION;
                }

                // Likewise, 00:02 minus 5 minutes falls before MIN_TIME_VALUE. A day is added,
                // giving 23:57.
                if (newTime < MIN_TIME_VALUE)
                {
                    newTime += CORRECTION;
                }

                // Drops minutes back to a multiple of 5, so 00:03 becomes 00:00 and 23:57 becomes
                // 23:55. Only minutes are removed, so the hour and day never change and the wrap
                // result stays inside the window.
                newTime -= TimeSpan.FromMinutes(newTime.Minute - (newTime.Minute / INCREMENT_TIMESPAN.Minutes) * INCREMENT_TIMESPAN.Minutes);

                // Assigning through the setter updates both the text and _time before listeners
                // are notified.
                Time = newTime;
                // If anything above throws, the empty catch swallows it. An exception before this
                // point leaves Time unchanged and raises no event.
                OnValueChanged();
            }
            catch (Exception)
            {
            }


        }

        /// <summary>
        /// Raises ValueChanged through CallHelper with this control as the sender. Derived classes
        /// can override it to react to every change.
        /// </summary>
        protected virtual void OnValueChanged()
        {
            CallHelper.Call(ValueChanged, this);
        }

        private void buttonUp_Click(object sender, EventArgs e)
        {
            // One click moves the time forward by 5 minutes, with the result rounded down as
            // addTime describes.
            addTime(INCREMENT_TIMESPAN);
        }

        private void buttonPageUp_Click(object sender, EventArgs e)
        {
            // Page up moves the time forward by one hour. Minutes are then snapped to a multiple
            // of 5.
            addTime(PAGE_INCREMENT_TIMESPAN);
        }

        private void buttonDown_Click(object sender, EventArgs e)
        {
            // Down moves the time back by 5 minutes, wrapping past midnight when needed.
            addTime(-INCREMENT_TIMESPAN);
        }

        private void buttonPageDown_Click(object sender, EventArgs e)
        {
            // Page down moves the time back by one hour, wrapping past midnight when needed.
            addTime(-PAGE_INCREMENT_TIMESPAN);
        }

        private void buttonDown_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            this.onPreviewKeyDown(e);
        }

        private void buttonUp_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            this.onPreviewKeyDown(e);
        }

        private void timeInputTextBox_Leave(object sender, EventArgs e)
        {
            // Parses the typed text the same way the Time getter does.
            var time = HourSelectorCell.ToShortTime(_timeInputTextBox.Text, _time);
            // Rewrites the box in canonical TimeFormat, so partial or differently formatted input
            // is shown normalized. The _time field is not touched here.
            _timeInputTextBox.Text = time.ToString(TimeFormat);
            OnValueChanged();
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Releases the designer container's components only on explicit disposal, then lets the
        /// base class dispose the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Visual designer part

        /// <summary>
        /// Twelve keys: four buttons times three visual states (normal, hovered, pressed). Used
        /// only as keys into _backgroundImages.
        /// </summary>
        private enum BackgroundImageType
        {
            PageDownNormal,
            PageDownHovered,
            PageDownPressed,

            DownNormal,
            DownHovered,
            DownPressed,

            PageUpNormal,
            PageUpHovered,
            PageUpPressed,

            UpNormal,
            UpHovered,
            UpPressed
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonDown;
        private System.Windows.Forms.Button buttonPageUp;
        private System.Windows.Forms.Button buttonUp;
        private System.Windows.Forms.Button buttonPageDown;
        private System.Windows.Forms.Panel panelHour;
        /// <summary>
        /// The only source of the value. Time reads it on every access and the setter writes it.
        /// </summary>
        private TimeFormattedInputTextBox _timeInputTextBox;

        /// <summary>
        /// required method for designer support - do not modify the contents of this method with the code editor
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpDownTimer));
            this.buttonPageUp = new System.Windows.Forms.Button();
            this.buttonUp = new System.Windows.Forms.Button();
            this.buttonPageDown = new System.Windows.Forms.Button();
            this.buttonDown = new System.Windows.Forms.Button();
            this.panelHour = new System.Windows.Forms.Panel();
            this._timeInputTextBox = new DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog.ScheduledRecordingDialog.TimeFormattedInputTextBox();
            this.panelHour.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonPageUp
            // 
            this.buttonPageUp.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonPageUp.BackgroundImage")));
            this.buttonPageUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonPageUp.FlatAppearance.BorderSize = 0;
            this.buttonPageUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonPageUp.Location = new System.Drawing.Point(141, 3);
            this.buttonPageUp.Name = "buttonPageUp";
            this.buttonPageUp.Size = new System.Drawing.Size(23, 16);
            this.buttonPageUp.TabIndex = 2;
            this.buttonPageUp.UseVisualStyleBackColor = true;
            this.buttonPageUp.Click += new System.EventHandler(this.buttonPageUp_Click);
            // 
            // buttonUp
            // 
            this.buttonUp.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonUp.BackgroundImage")));
            this.buttonUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonUp.FlatAppearance.BorderSize = 0;
            this.buttonUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonUp.Location = new System.Drawing.Point(120, 3);
            this.buttonUp.Name = "buttonUp";
            this.buttonUp.Size = new System.Drawing.Size(22, 16);
            this.buttonUp.TabIndex = 0;
            this.buttonUp.UseVisualStyleBackColor = true;
            this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
            this.buttonUp.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.buttonUp_PreviewKeyDown);
            // 
            // buttonPageDown
            // 
            this.buttonPageDown.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonPageDown.BackgroundImage")));
            this.buttonPageDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonPageDown.FlatAppearance.BorderSize = 0;
            this.buttonPageDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonPageDown.Location = new System.Drawing.Point(0, 3);
            this.buttonPageDown.Name = "buttonPageDown";
            this.buttonPageDown.Size = new System.Drawing.Size(23, 16);
            this.buttonPageDown.TabIndex = 3;
            this.buttonPageDown.UseVisualStyleBackColor = true;
            this.buttonPageDown.Click += new System.EventHandler(this.buttonPageDown_Click);
            // 
            // buttonDown
            // 
            this.buttonDown.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonDown.BackgroundImage")));
            this.buttonDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonDown.FlatAppearance.BorderSize = 0;
            this.buttonDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonDown.Location = new System.Drawing.Point(22, 3);
            this.buttonDown.Name = "buttonDown";
            this.buttonDown.Size = new System.Drawing.Size(23, 16);
            this.buttonDown.TabIndex = 1;
            this.buttonDown.UseVisualStyleBackColor = true;
            this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
            this.buttonDown.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.buttonDown_PreviewKeyDown);
            // 
            // panelHour
            // 
            this.panelHour.Controls.Add(this._timeInputTextBox);
            this.panelHour.Location = new System.Drawing.Point(46, 0);
            this.panelHour.Name = "panelHour";
            this.panelHour.Size = new System.Drawing.Size(73, 22);
            this.panelHour.TabIndex = 13;
            // 
            // _timeInputTextBox
            // 
            this._timeInputTextBox.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this._timeInputTextBox.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._timeInputTextBox.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Overwrite;
            this._timeInputTextBox.Location = new System.Drawing.Point(0, 0);
            this._timeInputTextBox.Margin = new System.Windows.Forms.Padding(0);
            this._timeInputTextBox.Name = "_timeInputTextBox";
            this._timeInputTextBox.Size = new System.Drawing.Size(73, 21);
            this._timeInputTextBox.TabIndex = 4;
            this._timeInputTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this._timeInputTextBox.Leave += new System.EventHandler(this.timeInputTextBox_Leave);
            // 
            // UpDownTimer
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.buttonPageUp);
            this.Controls.Add(this.panelHour);
            this.Controls.Add(this.buttonUp);
            this.Controls.Add(this.buttonDown);
            this.Controls.Add(this.buttonPageDown);
            this.DoubleBuffered = true;
            this.MaximumSize = new System.Drawing.Size(166, 22);
            this.MinimumSize = new System.Drawing.Size(166, 22);
            this.Name = "UpDownTimer";
            this.Size = new System.Drawing.Size(166, 22);
            this.panelHour.ResumeLayout(false);
            this.panelHour.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
