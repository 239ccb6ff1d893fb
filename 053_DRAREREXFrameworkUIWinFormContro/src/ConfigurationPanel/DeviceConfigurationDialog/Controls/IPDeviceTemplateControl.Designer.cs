#region Using Directives

using System;
using System.ComponentModel;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

#endregion

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.Controls
{
    public class IPDeviceTemplateControl : GridControl, IIPDeviceTemplateControl
    {
        #region IPDeviceTemplateControl Data
        private bool _isAutoDetectStarted;
        private IContainer components;
        private System.Windows.Forms.Button _autoDetectButton;
        private System.Windows.Forms.Button _autoDetectResetButton;
        #endregion //IPDeviceTemplateControl Data

        #region Constructor

        public IPDeviceTemplateControl()
        {
            InitializeComponent();
        }

        #endregion //Constructor

        #region Public Events

        public event EventHandler AutoDetectCanceled;
        public event EventHandler AutoDetectStarted;
        public event EventHandler AutoDetectReset;
        #endregion //Public Events

        #region Public Properties
        public bool IsAutoDetectStarted
        {
            get
            {
                return _isAutoDetectStarted;
            }
            set
            {
                _isAutoDetectStarted = value;
                _autoDetectButton.Text = _isAutoDetectStarted
                    ? StringResources.DeviceConfiguration_AutoDetectStopButton_Text
                    : StringResources.DeviceConfiguration_AutoDetectStartButton_Text;
            }
        }


        public override IDeviceConfigurationDialogStyle Style
        {
            get { return base.Style; }
            set
            {
                base.Style = value;

                _autoDetectButton.Size = Style.AutoDetectButtonSize;
                _autoDetectResetButton.Size = Style.AutoDetectButtonSize;
            }
        }

        #endregion //Public Properties

        #region  Public methods

        public void AutoDetectStopped()
        {
            _autoDetectButton.Text = StringResources.DeviceConfiguration_AutoDetectStartButton_Text;
            IsAutoDetectStarted = false;
            PropertiesGroupBox.Enabled = true;

            Refresh();
        }
        #endregion

        #region Protected Methods

        protected override void RealignControls()
        {
            base.RealignControls();
            if(_autoDetectButton != null)
            {
                PlaceControlOnTheMainPanel(_autoDetectButton, null, PropertiesGroupBox);
                PlaceControlOnTheMainPanel(_autoDetectResetButton, _autoDetectButton, PropertiesGroupBox);
            }

        }

        protected override int PropertiesGroupBoxHeight
        {
            get
            {
                return base.PropertiesGroupBoxHeight - _autoDetectButton.Height - 2 * _autoDetectButton.Margin.Vertical;
            }
        }

        #endregion //Protected Methods

        #region Private Methods


        private void autoDetectResetButton_Click(object sender, EventArgs e)
        {
            CallHelper.Call(AutoDetectReset, this);
        }


        private void autoDetectButton_Click(object sender, EventArgs e)
        {
            // If button was clicked when autodetect is started it means that it needs to be canceled
            if (IsAutoDetectStarted)
            {
                CallHelper.Call(AutoDetectCanceled, this);
            }
            else
            {
                // doing auto detection
                _autoDetectButton.Text = StringResources.DeviceConfiguration_AutoDetectStopButton_Text;
                IsAutoDetectStarted = true;
                CallHelper.Call(AutoDetectStarted, this);
            }
        }
        #endregion //Private Methods

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            components = new Container();

            AutoScaleMode = AutoScaleMode.Font;

            // _autoDetectButton
            _autoDetectButton = new System.Windows.Forms.Button
            {
                Text = StringResources.DeviceConfiguration_AutoDetectStartButton_Text
            };
            _autoDetectButton.Click += autoDetectButton_Click;
            ToolTip.SetToolTip(_autoDetectButton, StringResources.DeviceConfiguration_AutoDetectStartButton_ToolTip);

            Controls.Add(_autoDetectButton);

            // _autoDetectResetButton
            _autoDetectResetButton = new System.Windows.Forms.Button
            {
                Text = StringResources.DeviceConfiguration_AutoDetectResetButton_Text
            };

            _autoDetectResetButton.Click += autoDetectResetButton_Click;
            ToolTip.SetToolTip(_autoDetectResetButton, StringResources.DeviceConfiguration_AutoDetectResetButton_ToolTip);

            Controls.Add(_autoDetectResetButton);
        }

        #endregion //Component Designer code
    }
}
